/*
 * Receives a callback with the net object as its unspawn begins.
 */
namespace FG.Common
{
	public interface IPreUnspawnListener
	{
		void OnUnspawnBegin(MIVAREXNetObject netObject);
	}
}
