/*
 * Marks objects that can be restored through a single Refurbish call.
 */
namespace FG.Common
{
	public interface IRefurbishable
	{
		void Refurbish();
	}
}
