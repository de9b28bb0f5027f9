/*
 * Keeps a local copy of the player's level record and keeps it in step with the server and the
 * reward system. Load first fetches the level through GetPlayerLevel, which stores a successful
 * body in PlayerLevel and broadcasts a PlayerLevelUpdateEvent. If that record reports unclaimed
 * rewards, Load then hands off to the reward service to claim them. A later
 * ClaimedAllUnclaimedRewardsEvent marks the matching levels acknowledged, and if crowns were won
 * it starts another Load. AddProgress patches the cached record from progress data without a
 * server round trip.
 */
using System;
using Catapult;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Protocol;
using Events;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.PlayerLevel;
using UniRx;
using UnityEngine;
using Handle = Events.EventSystem.Handle;

namespace BrisaRa.CatapultServices
{
    public class PlayerLevelService : BaseConnectionRemoteService, IPlayerLevelService
    {
        private IRewardService _rewardService;

        /// <summary>
        /// Kept so that the registration made in the constructor can be removed in the finalizer.
        /// </summary>
        private Handle? _onClaimedAllUnclaimedRewardsHandle;

        /// <summary>
        /// Null until the first successful GetPlayerLevel. After that, AddProgress and the claim
        /// handler change the object in place.
        /// </summary>
        public PlayerLevelDto PlayerLevel { get; private set; }
        
        public PlayerLevelService(IRewardService rewardService)
        {
            _rewardService = rewardService;

            _onClaimedAllUnclaimedRewardsHandle = Broadcaster.Instance.Register<ClaimedAllUnclaimedRewardsEvent>(OnClaimedAllUnclaimedRewards);
        }

        ~PlayerLevelService()
        {
            Broadcaster.Instance.Deregister(_onClaimedAllUnclaimedRewardsHandle);
        }

        /// <summary>
        /// The level must be fetched first because the claim decision reads the fresh record. The
        /// stream yields either the level result or the reward service's claim reply, so callers
        /// should treat the Message generically.
        /// </summary>
        public IObservable<Message> Load()
        {
            return GetPlayerLevel()
                .ContinueWith(TryClaimUnclaimedLevels);
        }

        /// <summary>
        /// Returns the server result without touching the cache. It uses the default request sender
        /// rather than the error-handling sender built by CreateRequestSender.
        /// </summary>
        public IObservable<Result<PlayerLevelProgressDto>> GetUnclaimedPlayerLevelRewards()
        {
            var request = new GetUnclaimedPlayerLevelRewardsQuery();
            
            return SendRequest<GetUnclaimedPlayerLevelRewardsQuery, PlayerLevelProgressDto>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage());
        }

        /// <summary>
        /// The event is broadcast even on failure, so listeners then get the previous record, which
        /// is null before any success.
        /// </summary>
        private void UpdateCache(Result<PlayerLevelDto> result)
        {
            if (result.IsSuccess)
            {
                PlayerLevel = result.Body;
            }

            RaisePlayerLevelUpdateEvent();
        }

        /// <summary>
        /// A failed fetch is passed on unchanged, so the caller of Load still sees the error
        /// result.
        /// </summary>
        private IObservable<Message> TryClaimUnclaimedLevels(Result<PlayerLevelDto> result)
        {
            if (!result.IsSuccess)
            {
                return Observable.Return(result);
            }

            if (result.Body.HasUnclaimedRewards())
            {
                DebugLog("Detected unclaimed rewards, claiming rewards...");
                
                // The claim reply replaces the level result in the stream. The cached record is
                // adjusted only later, through OnClaimedAllUnclaimedRewards.
                return _rewardService.ClaimAllUnclaimedRewards(false);
            }

            DebugLog("No unclaimed rewards, continue.");
            
            return Observable.Return(result);
        }
        
        public IObservable<Result<PlayerLevelDto>> GetPlayerLevel()
        {
            DebugLog("Get player level...");
            
            var request = new GetPlayerLevelQuery().ToMessage();

            // Do runs UpdateCache on each result before subscribers see it, so PlayerLevel is
            // already current when they react.
            return SendRequest<GetPlayerLevelQuery, PlayerLevelDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, request)
                .Do(UpdateCache);
        }

        /// <summary>
        /// Without a cached record, or with zero crowns, nothing is applied, including any unlocked
        /// levels. Example: cached EarnedCrowns 10 plus earnedCrowns 3 gives 13. Each
        /// LevelsUnlocked key is then used directly as an index into Levels.
        /// </summary>
        public void AddProgress(int earnedCrowns, PlayerLevelProgressDto progress)
        {
            if (PlayerLevel == null || earnedCrowns == 0)
            {
                return;
            }
            
            DebugLog($"Progress detected... Crowns: {earnedCrowns}");
            
            PlayerLevel.EarnedCrowns += earnedCrowns;
            
            if (progress?.LevelsUnlocked != null)
            {
                foreach (var pair in progress.LevelsUnlocked)
                {
                    int index = pair.Key;
                    
                    var reward = pair.Value;

                    var state = PlayerLevel.Levels[index];

                    state.UnlockedAt = reward.EarnedAt;
                    
                    state.IsAcknowledged = true;
                    
                    state.RewardId = reward.Id;
                }
            }
            
            RaisePlayerLevelUpdateEvent();
        }

        private IRequestSender CreateRequestSender()
        {
            return new RequestSenderWithErrorHandling(CatapultServicesManager.CreateDefaultErrorHandlingPolicy());
        }
        
        private void RaisePlayerLevelUpdateEvent()
        {
            Broadcaster.Instance.Broadcast(new PlayerLevelUpdateEvent(PlayerLevel));
        }

        /// <summary>
        /// Only levels that are unacknowledged, have a reward id and appear in RewardsClaimed
        /// change. Their unlock time becomes the local UTC now.
        /// </summary>
        private void OnClaimedAllUnclaimedRewards(ClaimedAllUnclaimedRewardsEvent evt)
        {
            if (PlayerLevel?.Levels == null)
            {
                DebugLog("PlayerLevel or Levels are null, ignoring claim all rewards event...");
                return;
            }

            foreach (var level in PlayerLevel.Levels)
            {
                if (!level.IsAcknowledged && !string.IsNullOrEmpty(level.RewardId) && evt.RewardsClaimed.ContainsKey(level.RewardId))
                {
                    DebugLog($"Set reward acknowledged. Index: {level.Index} | RewardId: {level.RewardId}");
                    
                    level.IsAcknowledged = true;
                    level.UnlockedAt = DateTime.UtcNow;
                }
            }

            // Crowns or crown shards can change the level, so the record is reloaded. That Load
            // may claim again, and its errors only reach the Unity log.
            if (evt.RewardsClaimed.ItemWasEarned("currencies", "crowns") || evt.RewardsClaimed.ItemWasEarned("currencies", "crown_shards"))
            {
                DebugLog("Crowns earned, requesting player level...");
                Load().SubscribeWithOnError(Debug.LogError);
            }
        }
        
        /// <summary>
        /// Calls to this method, including building their interpolated strings, are compiled away
        /// unless DEBUG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugLog(string message)
        {
            Debug.Log($"[{nameof(PlayerLevelService)}] {message}");
        }
    }
}
