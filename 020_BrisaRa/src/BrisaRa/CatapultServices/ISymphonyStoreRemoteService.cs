/*
 * Declares all Symphony stores and the current one. Its refresh timing covers the last update, a
 * nullable next target time, a settable ShouldUpdate and a read-only
 * ShouldUpdateAfterStoreGainsFocus, and it also exposes IsUpdating and StoreExists. PurchaseBundle
 * needs both the PaymentOption and the product. ProcessSyncedEntitlements takes the bare sync
 * result with its sync point type, not the wrapping Result used by IStoreRemoteService.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public interface ISymphonyStoreRemoteService : IConnectionRemoteService
    {
        SymphonyStoresDto SymphonyStores { get; }
        SymphonyStoreDto CurrentStore { get; }

        DateTime? LastUpdate { get; }
        DateTime? NextUpdateTargetDateTime { get; }
        bool ShouldUpdate { get; set; }
        bool ShouldUpdateAfterStoreGainsFocus { get; }
        bool IsUpdating { get; }
        bool StoreExists { get; }

        IObservable<Message> Load();
        IObservable<SymphonyCompletedPurchaseDto> PurchaseBundle(PaymentOption payment, SymphonyFGProduct fgProduct);
        IObservable<Unit> ProcessSyncedEntitlements(SyncEntitlementsResult syncedEntitlements, SyncPointType syncType);
        IObservable<Result<SymphonyStoresDto>> DebugGetAllSymphonyStoresByDate(DateTime targetDate);
    }
}
