
/*
 * Sends a copyable, default-constructible message by ref to ready clients.
 */
namespace FG.Common
{
	public interface INetworkMessageTransmitter
	{
		void SendMessageToReadyClients<TMsg>(ref TMsg msg, FG_NetworkManager.DeliveryType channelType)
			where TMsg: GameMessageBase, ICopyable<TMsg>, new();
	}
}
