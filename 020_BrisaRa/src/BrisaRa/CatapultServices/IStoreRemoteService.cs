/*
 * Declares primary and secondary StoreDto values, refresh state, and a Load that yields a Message.
 * PurchaseBundle takes a PaymentOption and yields a CompletedPurchaseDto.
 * ProcessSyncedEntitlements takes the Result wrapping an entitlement sync and signals with Unit.
 */
using System;
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos;
using UniRx;

namespace BrisaRa.CatapultServices
{
  public interface IStoreRemoteService : IConnectionRemoteService
  {
    StoreDto PrimaryStore { get; }
    StoreDto SecondaryStore { get; }

    DateTime? LastUpdate { get; }
    bool ShouldUpdate { get; set; }

    IObservable<Message> Load();

    IObservable<CompletedPurchaseDto> PurchaseBundle(PaymentOption payment);

    IObservable<Unit> ProcessSyncedEntitlements(Result<SyncEntitlementsResult> syncedEntitlements);
  }
}
