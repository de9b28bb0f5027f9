/*
 * Gives read-only Wallet access, which IPlayerWalletService also implements.
 */
using FallGuys.Player.Protocol.Client.Wallet;

namespace BrisaRa.CatapultServices
{
  public interface IWalletProvider
  {
    WalletDto Wallet { get; }
  }
}
