/*
 * Declares reward and purchase processing over a remote connection. Rewards can be fetched, or
 * claimed all at once, by a DTO collection, by id strings or by one command. The DTO-collection
 * overload yields a UniRx Unit, while the id overload yields a RewardClaimedDto result. Completed
 * purchases go in and come out as observables of the same DTO types. Added and removed items are
 * processed in batches or tried singly, and TryAddItem and TryRemoveItem return a bool.
 */
using System;
using System.Collections.Generic;
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public interface IRewardService : IConnectionRemoteService
    {
        IObservable<Message> Load();
        IObservable<Result<UnclaimedRewardsDto>> GetUnclaimedRewards();
        /// <summary>
        /// calledExplicitly defaults to false when omitted.
        /// </summary>
        IObservable<Result<ClaimedRewardsDto>> ClaimAllUnclaimedRewards(bool calledExplicitly = false);
        IObservable<Unit> ClaimRewards(ICollection<RewardDto> rewards);
        IObservable<Result<RewardClaimedDto>> ClaimRewards(IEnumerable<string> rewards);
        IObservable<Result<RewardClaimedDto>> ClaimReward(ClaimRewardCommand command);

        IObservable<SymphonyCompletedPurchaseDto> ProcessSymphonyCompletedPurchase( SymphonyCompletedPurchaseDto completedPurchaseDto);
        IObservable<CompletedPurchaseDto> ProcessCompletedPurchase( CompletedPurchaseDto completedPurchasesDto);
        IObservable<CompletedPurchasesDto> ProcessCompletedPurchases( CompletedPurchasesDto completedPurchasesDto);

        IObservable<Unit> ProcessItemsAdded(List<ItemAddedDto> itemsAdded);
        IObservable<Unit> ProcessItemsRemoved(List<ItemRemovedDto> itemsRemoved);
        bool TryAddItem(ItemAddedDto itemAdded);
        bool TryRemoveItem(ItemRemovedDto itemRemoved);
    }
}
