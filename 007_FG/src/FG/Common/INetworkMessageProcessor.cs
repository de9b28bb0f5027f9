
/*
 * Handles each received message, and a disconnection with an internal-error flag.
 */
namespace FG.Common
{
	public interface INetworkMessageProcessor
	{
		void processMessage(GameConnection pFrom, GameMessageBase msg);
		void handleDisconnection(GameConnection netConn, bool hasInternalError);
	}
}
