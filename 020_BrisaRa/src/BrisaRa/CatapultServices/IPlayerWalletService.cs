/*
 * Gets its Wallet property from IWalletProvider and adds remote load and fetch calls. It also
 * declares local changes, which add kudos from completed rounds and set crown shards, and a
 * boolean check of one payment line for enough currency.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Wallet;
using FallGuys.Store.Protocol.Client.Dtos;

namespace BrisaRa.CatapultServices
{
  public interface IPlayerWalletService : IWalletProvider, IConnectionRemoteService, IItemHandler
  {
    IObservable<Message> Load();
    IObservable<Result<WalletDto>> GetWallet();
    void AddKudos(System.Collections.Generic.List<CompletedRoundDto> completedRounds);
    void SetCrownShards(int crownShards);
    bool CheckIfEnoughCurrency(ItemPaymentLineDto itemPaymentLineDto);
  }
}
