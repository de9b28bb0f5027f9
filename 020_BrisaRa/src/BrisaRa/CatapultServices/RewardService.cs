/*
 * Claims player rewards from the remote service, applies what they grant to the local inventory,
 * and unpacks store purchase results into item grants and further reward claims. Each request goes
 * through a new request sender built with the default error-handling policy. Responses are handled
 * inside Do side effects, so they are applied as results reach a subscriber. Granted items go
 * through one generic item handler fetched at construction, and outcomes are announced as events
 * through the global Broadcaster. The purchase methods add plain items during the call, collect
 * items of content type "rewards" as reward IDs, claim those in order, and then emit the purchase
 * DTO.
 */
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Protocol;
using Events;
using MIVAREX.Utility;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class RewardService : BaseConnectionRemoteService, IRewardService
    {
        /// <summary>
        /// Fetched once in the constructor; every add and remove in this class goes through this
        /// handler.
        /// </summary>
        private readonly IItemHandler _itemHandler;

        public RewardService()
        {
            _itemHandler = ServiceUtils.GetGenericItemHandler();
        }

        /// <summary>
        /// Loading claims everything pending as an implicit call, so an empty claim broadcasts
        /// NoUnclaimedRewardsExistEvent with false; the typed result stream is returned as
        /// IObservable&lt;Message&gt; through IObservable covariance.
        /// </summary>
        public IObservable<Message> Load()
        {
            return ClaimAllUnclaimedRewards(false);
        }

        #region Get unclaimed rewards
        /// <summary>
        /// Query only: unlike the claim paths, it changes no inventory and broadcasts nothing.
        /// </summary>
        public IObservable<Result<UnclaimedRewardsDto>> GetUnclaimedRewards()
        {
            var query = new GetUnclaimedRewardsQuery().ToMessage();

            return SendRequest<GetUnclaimedRewardsQuery, UnclaimedRewardsDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, query);
        }
        #endregion

        #region Claim reward
        /// <summary>
        /// calledExplicitly is only forwarded to NoUnclaimedRewardsExistEvent, so listeners can
        /// tell a caller-triggered claim from the one made by Load.
        /// </summary>
        public IObservable<Result<ClaimedRewardsDto>> ClaimAllUnclaimedRewards(bool calledExplicitly)
        {

            Debug.Log("[RewardService] Claim all rewards");

            var command = CommandFactory.CreateClaimRewardsCommand();
            var message = command.ToMessage();

            // Do runs the processing for each result a subscriber receives, before the subscriber
            // sees it.
            return SendRequest<ClaimRewardsCommand, ClaimedRewardsDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message)
                .Do(result => ProcessClaimedRewards(result, calledExplicitly));
        }

        /// <summary>
        /// A failed response or one with a null body returns early with no event.
        /// </summary>
        void ProcessClaimedRewards(Result<ClaimedRewardsDto> result, bool calledExplicitly)
        {
            if (!result.IsSuccess || result.Body == null)
            {
                return;
            }

            ClaimedRewardsDto claimedRewardsDto = result.Body;
            var claimedRewards = claimedRewardsDto.ClaimedRewards;

            if (claimedRewards != null && claimedRewards.Count > 0)
            {
                Debug.Log($"[RewardService] Processing claimed rewards => Count: {claimedRewards.Count}");
                // Each entry's Key is passed as the rewardId of its own OnRewardClaimedEvent, so
                // every reward is applied and announced on its own before the aggregate
                // ClaimedAllUnclaimedRewardsEvent.
                foreach (var reward in claimedRewards)
                {
                    ProcessRewardClaimed(reward.Value, reward.Key);
                }

                Broadcaster.Instance.Broadcast(new ClaimedAllUnclaimedRewardsEvent(claimedRewards));
            }
            else
            {
                // Reached both when ClaimedRewards is null and when it is empty.
                Broadcaster.Instance.Broadcast(new NoUnclaimedRewardsExistEvent(calledExplicitly));
            }

            // Rewards the server still lists as unclaimed after this claim are only logged; no
            // further claim is made for them here.
            UnclaimedRewardsDto unclaimedRewardsDto = claimedRewardsDto.UnclaimedRewards;

            if (unclaimedRewardsDto?.Rewards != null && unclaimedRewardsDto.Rewards.Count > 0)
            {
                Debug.Log($"[RewardService] Unclaimed rewards exists, not processing it... :( => Count: {unclaimedRewardsDto.Rewards.Count}");
            }
        }

        /// <summary>
        /// An empty collection emits a single Unit without sending any request; rewards is read
        /// through Count first, so it cannot be null.
        /// </summary>
        public IObservable<Unit> ClaimRewards(ICollection<RewardDto> rewards)
        {
            if (rewards.Count == 0)
            {
                return Observable.ReturnUnit();
            }

            // Lazy projection of rewards to their IDs, enumerated once inside
            // ClaimAndProcessRewards.
            IEnumerable<string> rewardIds()
            {
                foreach (var reward in rewards)
                {
                    yield return reward.Id;
                }
            }

            return ClaimAndProcessRewards(rewardIds());
        }

        /// <summary>
        /// One claim command is built per ID up front, then Concat subscribes to the claims one
        /// after another in list order. ContinueWith waits for the last one to finish and emits a
        /// single Unit in place of all the claim results.
        /// </summary>
        IObservable<Unit> ClaimAndProcessRewards(IEnumerable<string> rewards)
        {
            var observables = new List<IObservable<Result<RewardClaimedDto>>>();
            foreach (string rewardId in rewards)
            {
                var command = CommandFactory.CreateClaimRewardCommand(rewardId);
                observables.Add(ClaimReward(command));
            }
            if (observables.Count > 0)
            {
                return observables.Concat().ContinueWith(Observable.ReturnUnit());
            }
            return Observable.ReturnUnit();
        }

        /// <summary>
        /// Same ordering as ClaimAndProcessRewards, but each claim result is passed through; with
        /// no IDs it emits one null Result instead of completing empty, so subscribers must handle
        /// null.
        /// </summary>
        public IObservable<Result<RewardClaimedDto>> ClaimRewards(IEnumerable<string> rewards)
        {
            var observables = new List<IObservable<Result<RewardClaimedDto>>>();
            foreach (string rewardId in rewards)
            {
                var command = CommandFactory.CreateClaimRewardCommand(rewardId);
                observables.Add(ClaimReward(command));
            }
            if (observables.Count > 0)
            {
                return observables.Concat();
            }
            return Observable.Return((Result<RewardClaimedDto>)null);
        }

        /// <summary>
        /// Every single and batched claim passes through here; Do applies the gained items and
        /// broadcasts with the default rewardId, since only the claim-all path supplies keys.
        /// </summary>
        public IObservable<Result<RewardClaimedDto>> ClaimReward(ClaimRewardCommand command)
        {
            var message = command.ToMessage();
            return SendRequest<ClaimRewardCommand, RewardClaimedDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message)
                    .Do(ProcessRewardClaimed);
        }

        /// <summary>
        /// Failed results are skipped; successful ones are unwrapped and handed to the DTO
        /// overload.
        /// </summary>
        void ProcessRewardClaimed(Result<RewardClaimedDto> result)
        {
            if (!result.IsSuccess)
            {
                return;
            }
            RewardClaimedDto rewardClaimed = result.Body;

            ProcessRewardClaimed(rewardClaimed);
        }

        /// <summary>
        /// rewardId is supplied only by ProcessClaimedRewards; calls from ClaimReward get the
        /// default.
        /// </summary>
        void ProcessRewardClaimed(RewardClaimedDto rewardClaimed, string rewardId = "")
        {
            if (rewardClaimed.ItemsGained != null && rewardClaimed.ItemsGained.Count > 0)
            {
                foreach (ItemAddedDto itemAddedDto in rewardClaimed.ItemsGained)
                {
                    TryAddItem(itemAddedDto);
                }
            }

            // Lost items are only logged as a warning; inventory is not reduced for them here.
            if (rewardClaimed.ItemsLost != null && rewardClaimed.ItemsLost.Count > 0)
            {
                Debug.LogWarning($"[RewardService] Items lost not being processed {rewardClaimed.ItemsLost.Count}");
            }

            // Broadcast even when nothing was gained or lost.
            Broadcaster.Instance.Broadcast(new OnRewardClaimedEvent(rewardClaimed, rewardId));
        }

        /// <summary>
        /// A null DTO or one with no items is emitted unchanged at once. Otherwise the items go
        /// through ProcessItemsAdded, which also handles rewards and fame_tier_skip, and the DTO is
        /// emitted after that completes.
        /// </summary>
        public IObservable<SymphonyCompletedPurchaseDto> ProcessSymphonyCompletedPurchase(SymphonyCompletedPurchaseDto completedPurchaseDto)
        {
            if (completedPurchaseDto?.Items == null || completedPurchaseDto.Items.Count == 0)
            {
                return Observable.Return(completedPurchaseDto);
            }

            var itemsAdded = completedPurchaseDto.Items;

            return ProcessItemsAdded(itemsAdded)
                .ContinueWith(Observable.Return(completedPurchaseDto));
        }

        /// <summary>
        /// Unlike the Symphony path, fame_tier_skip gets no special case here and goes to
        /// TryAddItem. Plain items are added during this call; reward claims are chained into the
        /// returned observable, and the DTO follows them.
        /// </summary>
        public IObservable<CompletedPurchaseDto> ProcessCompletedPurchase(CompletedPurchaseDto completedPurchaseDto)
        {
            if (completedPurchaseDto?.Items == null || completedPurchaseDto.Items.Count == 0)
            {
                return Observable.Return(completedPurchaseDto);
            }

            List<string> rewardIds = new List<string>();

            foreach (ItemAddedDto itemAddedDto in completedPurchaseDto.Items)
            {
                // Items of content type "rewards" are not added to inventory; the ID from
                // GetItemId is claimed as a reward instead.
                if (itemAddedDto.ContentType == "rewards")
                {
                    rewardIds.Add(itemAddedDto.GetItemId());
                }
                else
                {
                    TryAddItem(itemAddedDto);
                }
            }

            if (rewardIds.Count > 0)
            {
                return ClaimRewards(rewardIds).ContinueWith(Observable.Return(completedPurchaseDto));
            }

            return Observable.Return(completedPurchaseDto);
        }

        /// <summary>
        /// Each purchase is passed to ProcessCompletedPurchase while the list is built, so all
        /// their plain item adds happen during this call. Concat then runs the returned streams in
        /// order, and the aggregate DTO is emitted once they all complete.
        /// </summary>
        public IObservable<CompletedPurchasesDto> ProcessCompletedPurchases(CompletedPurchasesDto completedPurchasesDto)
        {
            if (completedPurchasesDto?.PurchaseDtos == null || completedPurchasesDto.PurchaseDtos.Count == 0)
            {
                return Observable.Return(completedPurchasesDto);
            }

            var observables = new List<IObservable<CompletedPurchaseDto>>();
            foreach (CompletedPurchaseDto completedPurchase in completedPurchasesDto.PurchaseDtos)
            {
                observables.Add(ProcessCompletedPurchase(completedPurchase));
            }

            if (observables.Count > 0)
            {
                return observables.Concat().ContinueWith(Observable.Return(completedPurchasesDto));
            }

            return Observable.Return(completedPurchasesDto);
        }

        /// <summary>
        /// A null list emits Unit at once; an empty list reaches the same result after the loop.
        /// </summary>
        public IObservable<Unit> ProcessItemsAdded(List<ItemAddedDto> itemsAdded)
        {
            if (itemsAdded == null)
            {
                return Observable.ReturnUnit();
            }

            List<string> rewardIds = new List<string>();

            // Three routes: reward IDs are collected for claiming; fame_tier_skip starts a
            // claim-all that is subscribed here and is not part of the returned stream, so the
            // caller may complete first and only its errors are logged; anything else is added
            // directly.
            foreach (ItemAddedDto itemAddedDto in itemsAdded)
            {
                if (itemAddedDto.ContentType == "rewards")
                {
                    rewardIds.Add(itemAddedDto.GetItemId());
                }
                else if (itemAddedDto.ContentType == "fame_tier_skip")
                {
                    // Claim all unclaimed rewards to get the latest data
                    ClaimAllUnclaimedRewards(false)
                        .SubscribeAndLogAnyErrors($"[RewardService] Claiming unclaimed rewards");
                }
                else
                {
                    TryAddItem(itemAddedDto);
                }
            }

            if (rewardIds.Count > 0)
            {
                return ClaimRewards(rewardIds).ContinueWith(Observable.ReturnUnit());
            }

            return Observable.ReturnUnit();
        }

        /// <summary>
        /// Removal happens during the call; the returned Unit adds nothing but lets callers chain
        /// this like the other processing methods.
        /// </summary>
        public IObservable<Unit> ProcessItemsRemoved(List<ItemRemovedDto> itemsRemoved)
        {
            if (itemsRemoved != null)
            {
                foreach (ItemRemovedDto itemRemovedDto in itemsRemoved)
                {
                    TryRemoveItem(itemRemovedDto);
                }
            }

            return Observable.ReturnUnit();
        }
        #endregion

        #region Item Handler
        /// <summary>
        /// Failure is logged and returned, never thrown; every caller in this class ignores the
        /// return value.
        /// </summary>
        public bool TryAddItem(ItemAddedDto itemAdded)
        {
            bool wasSuccess = _itemHandler.TryAddItem(itemAdded);
            if (!wasSuccess)
            {
                GDbg.DebugLogWarning($"[StoreRemoteService] Can't add item [{itemAdded.ContentType}.{itemAdded.ContentId}]");
            }
            return wasSuccess;
        }

        public bool TryRemoveItem(ItemRemovedDto itemRemoved)
        {
            bool wasSuccess = _itemHandler.TryRemoveItem(itemRemoved);
            if (!wasSuccess)
            {
                GDbg.DebugLogWarning($"[StoreRemoteService] Can't remove item [{itemRemoved.ContentType}.{itemRemoved.ContentId}]");
            }
            return wasSuccess;
        }
        #endregion

        /// <summary>
        /// A new sender and a new default error-handling policy are created for every request.
        /// </summary>
        IRequestSender CreateRequestSender()
        {
            var errorHandlingPolicy = CatapultServicesManager.CreateDefaultErrorHandlingPolicy();
            return new RequestSenderWithErrorHandling(errorHandlingPolicy);
        }
    }
}
