/*
 * Receives a callback with the net object once its spawn finishes.
 */
namespace FG.Common
{
	public interface IPostSpawnListener
	{
		void OnSpawnFinished(MIVAREXNetObject netObject);
	}
}
