/*
 * A read-only event struct carrying a wallet DTO for broadcast through the event system.
 */
using Events;
using FallGuys.Player.Protocol.Client.Wallet;

namespace BrisaRa.CatapultServices
{
	public readonly struct WalletUpdateEvent : IEvent
	{
		public WalletDto Wallet { get; }

		public WalletUpdateEvent(WalletDto wallet)
		{
			Wallet = wallet;
		}
	}
}
