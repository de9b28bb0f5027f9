/*
 * Turns server episode notifications into local state updates and game events. Round reports are
 * re-broadcast as they arrive. A completed-episode message is stored in _completedEpisodeDto and
 * announced as received before metrics. When a later ClientMetricsProcessedEvent confirms the
 * episode arrived, live events and challenges are refreshed, challenge rewards are claimed into
 * the stored episode, and progress is re-fetched. Local services are then updated and
 * CompleteEpisodeReceivedEvent is broadcast, so the stored episode must arrive before the metrics
 * event.
 */
using System;
using System.Collections.Generic;
using Catapult.Network;
using Catapult.Network.Requests;
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Protocol;
using Events;
using FG.Common;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.UI;
using FGDebug;
using FallGuys.Player.Protocol.Client.Challenges;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Rewards;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;
using Catapult;

namespace Catapult.Network.RemoteServices {
    public class EpisodeRemoteService : BaseConnectionRemoteService, IEpisodeService, IConnectionRemoteService {
        private IPlayerWalletService _walletService;
        private IPlayerSeasonService _seasonService;
        private IPlayerLevelService _playerLevelService;
        private IRewardService _rewardService;
        /// <summary>
        /// Shared by the whole chain: set by OnEpisodeCompleted, filled in by the claim and
        /// progress steps, then passed to UpdateServicesAndBroadcastCompleteEpisodeReceived. A
        /// newer completion message replaces it.
        /// </summary>
        private CompletedEpisodeDto _completedEpisodeDto;

        public IObservable<Message<RoundReportDto>> OnRoundReportNotificationReceived {
            get { return OnIncomingMessage<Message<RoundReportDto>>(); }
        }

        public IObservable<Message<CompletedEpisodeDto>> OnCompletedEpisodeNotificationReceived {
            get { return OnIncomingMessage<Message<CompletedEpisodeDto>>(); }
        }

        public EpisodeRemoteService(IPlayerWalletService walletService, IPlayerSeasonService seasonService,
            IRewardService rewardService, IPlayerLevelService playerLevelService) {
            _walletService = walletService;
            _seasonService = seasonService;
            _rewardService = rewardService;
            _playerLevelService = playerLevelService;
            OnRoundReportNotificationReceived.Subscribe(OnRoundReportReceived);
            OnCompletedEpisodeNotificationReceived.Subscribe(OnEpisodeCompleted);
            ((EventSystem)Broadcaster.Instance).Register<ClientMetricsProcessedEvent>(ChallengeMetricsProccessed);
        }

        private void OnRoundReportReceived(Message<RoundReportDto> message) {
            Broadcaster.Instance.Broadcast(new RoundReportReceivedEvent(message.Body));
        }

        /// <summary>
        /// Stores the body without finishing the episode; the rest waits for
        /// ChallengeMetricsProccessed. With GlobalDebug.DebugForceRewardsTimeout set, the body is
        /// neither stored nor announced.
        /// </summary>
        private void OnEpisodeCompleted(Message<CompletedEpisodeDto> message) {
            if (GlobalDebug.DebugForceRewardsTimeout) { }
            else {
                _completedEpisodeDto = message.Body;
                Broadcaster.Instance.Broadcast(default(CompleteEpisodeReceivedBeforeMetricsEvent));
            }
        }

        /// <summary>
        /// Acts only when the metrics event reports the completed episode. GetLiveEvents must
        /// finish first; its result is discarded and ContinueWith then requests challenge groups. A
        /// missing or failed result, or an error from either request, goes to
        /// HandleRewardsRequestError, and nothing is broadcast from here.
        /// </summary>
        private void ChallengeMetricsProccessed(ClientMetricsProcessedEvent clientMetricEvent) {
            if (!clientMetricEvent.CompletedEpisodeReceived) { }
            else {
                CatapultServices.Instance.LiveEventsService.GetLiveEvents().ContinueWith(_ =>
                    CatapultServices.Instance.ChallengesService.GetPlayerChallengeGroups()).Subscribe(result => {
                    if (result != null && result.IsSuccess) { HandleChallengeUpdate(result); }
                    else { HandleRewardsRequestError("GetChallengesAfterMetricUpdate", new Exception("Error refreshing challenges")); }
                }, error => HandleRewardsRequestError("RefreshLiveEventsAndChallenges", error));
            }
        }

        /// <summary>
        /// If any challenge reward awaits claiming, claim it and refresh progress first. Otherwise
        /// update services at once, keeping the level and season progress from the server message.
        /// </summary>
        private void HandleChallengeUpdate(Result<ChallengeGroupsDto> challengesResult) {
            var challenges = challengesResult.Body;
            if (challenges.HasRewardsToClaim()) {
                List<string> rewardIds = new List<string>();
                // Collects the RewardId of each challenge that has one and is not acknowledged:
                // {"a", not acknowledged}, {"b", acknowledged} and {empty} yield just ["a"].
                foreach (var chall in challenges.ChallengeGroups) {
                    foreach (var iChallenge in chall.Challenges) {
                        if (!string.IsNullOrEmpty(iChallenge.RewardId) && !iChallenge.IsAcknowledged) {
                            rewardIds.Add(iChallenge.RewardId);
                        }
                    }
                }

                if (_completedEpisodeDto.ItemsAwarded == null) {
                    _completedEpisodeDto.ItemsAwarded = new List<ItemAddedDto>();
                }

                // Successful claim results append their gained items to the stored episode.
                // RefreshPlayerProgress runs only when the stream completes; an error goes to
                // HandleRewardsRequestError instead, and the episode is not broadcast.
                _rewardService.ClaimRewards(rewardIds)
                    .Do(result => {
                    if (result != null && result.IsSuccess) {
                        RewardClaimedDto dto = result.Body;
                        if (dto != null && dto.ItemsGained.Count > 0) {
                            foreach (var item in dto.ItemsGained) { _completedEpisodeDto.ItemsAwarded.Add(item); }
                        }
                    }
                })
                    .DoOnCompleted(RefreshPlayerProgress)
                    .SubscribeWithOnError(error => HandleRewardsRequestError("ChallengeClaimReward", error));
            }
            else { 
                UpdateServicesAndBroadcastCompleteEpisodeReceived(_completedEpisodeDto);
            }
        }

        /// <summary>
        /// Fetches unclaimed player level rewards, then season progress for the current season, in
        /// that order. Each successful body overwrites its field on the stored episode; a failed or
        /// null result leaves the field as it was and the chain continues. With no current season,
        /// null is passed on so the second step changes nothing. Only an error signal skips the
        /// final update.
        /// </summary>
        private void RefreshPlayerProgress() {
            _playerLevelService.GetUnclaimedPlayerLevelRewards()
                .ContinueWith(result => {
                if (result != null && result.IsSuccess) { _completedEpisodeDto.PlayerLevelProgress = result.Body; }
                return _seasonService.PlayerSeason.CurrentSeason != null ? _seasonService.GetSeasonProgress(_seasonService.PlayerSeason.CurrentSeason.SeasonId) : Observable.Return<Result<SeasonProgressDto>>(null);
            })
                .ContinueWith(result => {
                if (result != null && result.IsSuccess) { _completedEpisodeDto.SeasonProgress = result.Body; }
                return Observable.ReturnUnit();
            }).Subscribe(_ => UpdateServicesAndBroadcastCompleteEpisodeReceived(_completedEpisodeDto),
                error => HandleRewardsRequestError("RefreshPlayerProgress", error));
        }

        /// <summary>
        /// The level service gets the crowns from the episode plus those from crown shards, e.g. 1
        /// + 2 = 3, along with PlayerLevelProgress. A null level service is skipped.
        /// </summary>
        private void UpdateServicesAndBroadcastCompleteEpisodeReceived(CompletedEpisodeDto completedEpisodeDto) {
            if (completedEpisodeDto.Rounds != null) { _walletService.AddKudos(completedEpisodeDto.Rounds); }
            _walletService.SetCrownShards(completedEpisodeDto.CurrentCrownShards);
            ProcessRewards(completedEpisodeDto.ItemsAwarded);
            if (completedEpisodeDto.SeasonProgress != null) { _seasonService.AddProgress(completedEpisodeDto); }
            _playerLevelService?.AddProgress(
                completedEpisodeDto.GetCrownsEarnedFromEpisodeQuantity() + completedEpisodeDto.GetCrownsEarnedFromCrownShardsQuantity(),
                completedEpisodeDto.PlayerLevelProgress);
            // The claim request is started but not awaited, so the broadcast below goes out before
            // it finishes.
            ClaimRewardsIfNeeded(completedEpisodeDto);
            BroadcastCompletedEpisodeReceived(completedEpisodeDto);
        }

        private void BroadcastCompletedEpisodeReceived(CompletedEpisodeDto completedEpisodeDto) {
            Broadcaster.Instance.Broadcast(new CompleteEpisodeReceivedEvent(completedEpisodeDto));
            try { Debug.Log(_completedEpisodeDto.ToHumanFriendlyString()); }
            catch (Exception ex) { Debug.Log("== [CompletedEpisodeDto] ==\n Error: " + ex.Message); }
        }

        private void ClaimRewardsIfNeeded(CompletedEpisodeDto completedEpisodeDto) {
            if (completedEpisodeDto.HasRewardsThatNeedClaiming()) {
                _rewardService.ClaimAllUnclaimedRewards().SubscribeWithOnError(
                    error => HandleRewardsRequestError("ClaimReward", error));
            }
        }

        /// <summary>
        /// The popup appears only while in or moving to the reward screen; the failure report,
        /// tagged with the failing step, is sent every time.
        /// </summary>
        private void HandleRewardsRequestError(string errorTag, Exception error) {
            if (Singleton<GlobalGameStateClient>.Instance.IsInOrTransitioningToRewardScreen()) {
                PopupUtils.ShowErrorPopup("request_error",
                    "request_error_claim_reward");
            }

            FGReporting.SendReportForFailedRequest(errorTag, error);
        }

        /// <summary>
        /// A rejected item is logged and the remaining items are still added; a null or empty list
        /// does nothing.
        /// </summary>
        private void ProcessRewards(List<ItemAddedDto> itemsAwarded) {
            if (itemsAwarded == null || itemsAwarded.Count == 0) { return; }

            foreach (ItemAddedDto iItemDto in itemsAwarded) {
                if (!_rewardService.TryAddItem(iItemDto)) {
                    Debug.LogWarning("[EpisodeRemoteService] Error adding crowns!");
                }
            }
        }

        /// <summary>
        /// Builds a command for one final, qualified round with a new random episode ID and round
        /// index and position 0. Only the level ID, position bracket and content version come from
        /// the caller.
        /// </summary>
        public IObservable<Result> SendProcessCompletedRound(string levelId, int finishedInPositionBracket, string contentVersion) {
            var request = new ProcessCompletedRoundCommand {
                EpisodeId = Guid.NewGuid().ToString(),
                RoundIndex = 0,
                TeamScore = null,
                Position = 0,
                Qualified = true,
                IsFinalRound = true,
                ContentVersion = contentVersion,
                MetricUpdates = null,
                LevelId = levelId,
                TeamPosition = null,
                FinishedInPositionBracket = finishedInPositionBracket,
                WentIntoOvertime = false,
                InfractionsSummary = null,
                ShowId = null,
                IsPrivateLobby = false,
                TeamId = null
            }.ToMessage();
            return SendRequest(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config,
                request);
        }
    }
}
