/*
 * Tracks episodes whose completion rewards timed out and retries one claim-all request from the
 * main menu. A timeout adds a record keyed by episode id, and a later CompleteEpisode message for
 * that id removes it. Returning to the menu sends ClaimAllUnclaimedRewards when three conditions
 * hold: the service can send, no attempt ran in the last three minutes, and at least one record is
 * five minutes old. A success or no-rewards event clears records older than thirty seconds and
 * resets the failure count. Two failures in a row drop every record.
 */
using System;
using System.Collections.Generic;
using Catapult;
using FallGuys.Player.Protocol.Client.Rewards;
using UnityEngine;

namespace BrisaRa
{
    // Handles retrying to claim rewards when a player has completed an episode
    // but they were not received automatically when completion was sent
    public class UnclaimedRewardsManager : IDisposable
    {
        /// <summary>
        /// One timed-out episode and the UTC time the timeout was seen; the delays below are
        /// measured from that time.
        /// </summary>
        private struct UnclaimedRewardRecord
        {
            public string EpisodeId;
            public DateTime EndedAt;
        }

        private readonly CatapultServices.IRewardService _rewardService;

        /// <summary>
        /// Keyed by episode id, so the age checks and clearing work per episode even though one
        /// request covers them all.
        /// </summary>
        private readonly Dictionary<string, UnclaimedRewardRecord>
            _unclaimedRewardRecords
                = new Dictionary<string, UnclaimedRewardRecord>(4);

        private static readonly TimeSpan DelayUntilAttemptingToClaim = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan DelayBetweenClaimAttempts = TimeSpan.FromMinutes(3);
        /// <summary>
        /// Records younger than this survive a finished claim, so one added within the last 30
        /// seconds, possibly after the request was sent, is kept for a later attempt.
        /// </summary>
        private static readonly TimeSpan MinTimePassedToClearRecord = TimeSpan.FromSeconds(30);

        private const int ClearAfterConsecutiveFailedAttempts = 2;

        private Events.EventSystem.Handle _rewardNotReceivedEventHandle;
        private Events.EventSystem.Handle _completeEpisodeReceivedEventHandle;
        private Events.EventSystem.Handle _returnedToMainMenuEventHandle;
        private Events.EventSystem.Handle _rewardsClaimedEventHandle;
        private Events.EventSystem.Handle _noUnclaimedRewardsExistEventHandle;

        private int _consecutiveFailedClaimAttempts;
        private IDisposable _claimSubscription;
        /// <summary>
        /// Set when a request starts and again when it finishes, so the three-minute wait counts
        /// from the later of the two.
        /// </summary>
        private DateTime? _lastClaimAttemptAt;

        public UnclaimedRewardsManager(CatapultServices.IRewardService rewardService)
        {
            _rewardService = rewardService;

            _rewardNotReceivedEventHandle = Events.Broadcaster.Instance.Register<StateWaitingForRewards.TimedOutEvent>(OnCompletedEpisodeRewardsNotReceived);
            _completeEpisodeReceivedEventHandle = Events.Broadcaster.Instance.Register<Catapult.Network.RemoteServices.CompleteEpisodeReceivedEvent>(OnCompletedEpisodeReceived);
            _returnedToMainMenuEventHandle = Events.Broadcaster.Instance.Register<OnMainMenuDisplayed>(OnReturnedToMainMenu);
            _rewardsClaimedEventHandle = Events.Broadcaster.Instance.Register<CatapultServices.ClaimedAllUnclaimedRewardsEvent>(OnClaimRequestsSucceeded);
            _noUnclaimedRewardsExistEventHandle = Events.Broadcaster.Instance.Register<CatapultServices.NoUnclaimedRewardsExistEvent>(OnNoUnclaimedRewardsExist);
        }

        private void OnCompletedEpisodeRewardsNotReceived(StateWaitingForRewards.TimedOutEvent evt)
        {
            var unclaimedRewardRecord = new UnclaimedRewardRecord
            {
                EpisodeId = evt.EpisodeId,
                EndedAt = DateTime.UtcNow
            };
            // Dictionary.Add throws ArgumentException if the same episode id times out twice
            // before being removed.
            _unclaimedRewardRecords.Add(evt.EpisodeId, unclaimedRewardRecord);
            Debug.Log($"[UnclaimedRewardsManager] Added episode id {evt.EpisodeId} to list. We'll attempt to claim all unclaimed rewards later if we don't get the CompleteEpisodeDto first");
        }

        private void OnCompletedEpisodeReceived(Catapult.Network.RemoteServices.CompleteEpisodeReceivedEvent evt)
        {
            string episodeId = evt.CompleteEpisodeDto.EpisodeId;
            // Remove returns false for episodes that never timed out, so only tracked ones are
            // logged.
            if (_unclaimedRewardRecords.Remove(episodeId))
            {
                Debug.Log($"[UnclaimedRewardsManager] Received CompleteEpisodeDto with id {episodeId}. Rewards will be claimed automatically, removing from list ({_unclaimedRewardRecords.Count} remain)");
            }
        }

        private void OnReturnedToMainMenu(OnMainMenuDisplayed evt)
        {
            var episodes = _unclaimedRewardRecords.Count;
            if (episodes == 0)
            {
                return;
            }

            var now = DateTime.UtcNow;
            // True means the last attempt was under three minutes ago. An attempt two minutes
            // earlier defers; one three minutes earlier lets the claim proceed.
            var passedDeferDuration = _lastClaimAttemptAt.HasValue &&
                                      (now - _lastClaimAttemptAt.GetValueOrDefault()) < DelayBetweenClaimAttempts;
            if (passedDeferDuration)
            {
                Debug.Log($"[UnclaimedRewardsManager] Defer attempt to claim {episodes} rewards, already attempted too recently");
                return;
            }

            if (!_rewardService.CanSendRequests)
            {
                Debug.Log($"[UnclaimedRewardsManager] Unable to attempt to claim {episodes} rewards, not connected");
                return;
            }

            // One old-enough record triggers the claim-all request, which covers every tracked
            // episode, so the loop stops at the first match. With records 6 and 2 minutes old, a
            // single request is sent.
            foreach (var unclaimedRewardRecord in _unclaimedRewardRecords.Values)
            {
                var timePassed = now - unclaimedRewardRecord.EndedAt;
                var canClaim = timePassed >= DelayUntilAttemptingToClaim;
                if (canClaim)
                {
                    AttemptToClaimRewards();
                    return;
                }
            }

            Debug.Log($"[UnclaimedRewardsManager] {episodes} unclaimed rewards exist but were too recent to be claimed");
        }

        /// <summary>
        /// Skips the menu checks for the wait, the connection and the record count, so it sends
        /// even with no records tracked.
        /// </summary>
        public void ForceAttemptToClaimRewards()
        {
            AttemptToClaimRewards();
        }

        private void AttemptToClaimRewards()
        {
            Debug.Log($"[UnclaimedRewardsManager] Claiming rewards for {_unclaimedRewardRecords.Count} episodes");
            _lastClaimAttemptAt = DateTime.UtcNow;
            // Only the failure path is subscribed here; success arrives through the broadcast
            // events registered in the constructor. The field holds just the latest subscription,
            // which Dispose releases.
            _claimSubscription = _rewardService
                .ClaimAllUnclaimedRewards()
                .SubscribeWithOnError(HandleClaimRewardsFailed);
        }

        private void OnClaimRequestsSucceeded(CatapultServices.ClaimedAllUnclaimedRewardsEvent evt)
        {
            var episodes = _unclaimedRewardRecords.Count;
            if (episodes > 0)
            {
                Debug.Log($"[UnclaimedRewardsManager] Finished claiming rewards for {_unclaimedRewardRecords.Count} episodes");
            }
            OnClaimAttemptFinished();
        }

        private void HandleClaimRewardsFailed(Exception error)
        {
            // Reset only by OnClaimAttemptFinished. With the limit of 2, the second failure in a
            // row empties the list, and later timeouts start tracking afresh.
            _consecutiveFailedClaimAttempts++;
            Debug.LogWarning($"[UnclaimedRewardsManager] Failed to claim rewards (attempt {_consecutiveFailedClaimAttempts}/{ClearAfterConsecutiveFailedAttempts})");
            if (_consecutiveFailedClaimAttempts >= ClearAfterConsecutiveFailedAttempts)
            {
                Debug.LogWarning($"[UnclaimedRewardsManager] Hit ClearAfterConsecutiveFailedAttempts limit, clearing tracked records for all episodes");
                _unclaimedRewardRecords.Clear();
            }
        }

        private void OnNoUnclaimedRewardsExist(CatapultServices.NoUnclaimedRewardsExistEvent evt)
        {
            // The no-rewards case still finishes the attempt, so records older than thirty seconds
            // are cleared as if claimed.
            if (evt.CalledExplicitly)
            {
                Debug.Log("[UnclaimedRewardsManager] No unclaimed rewards exist, it's likely that completing the episode didn't trigger any rewards that needed to be claimed");
            }

            OnClaimAttemptFinished();
        }

        private void OnClaimAttemptFinished()
        {
            CheckToClearRewardsRecords();
            _consecutiveFailedClaimAttempts = 0;
            _lastClaimAttemptAt = DateTime.UtcNow;
        }

        private void CheckToClearRewardsRecords()
        {
            var episodes = _unclaimedRewardRecords.Count;
            if (episodes == 0)
            {
                return;
            }

            var now = DateTime.UtcNow;
            // Keys are gathered first and removed after the loop, because removing from a
            // Dictionary while enumerating it throws InvalidOperationException. A record added 10
            // seconds ago stays; one 45 seconds old goes.
            var removed = new List<string>(episodes);
            foreach (var kvp in _unclaimedRewardRecords)
            {
                var record = kvp.Value;
                var timePassed = now - record.EndedAt;
                var timePassedEnough = timePassed >= MinTimePassedToClearRecord;
                if (timePassedEnough)
                {
                    removed.Add(kvp.Key);
                }
            }

            var removedCount = removed.Count;
            for (var i = 0; i < removedCount; i++)
            {
                _unclaimedRewardRecords.Remove(removed[i]);
            }

            Debug.Log($"[UnclaimedRewardsManager] Cleared {removedCount} records");
        }

        public void Dispose()
        {
            _claimSubscription?.Dispose();

            // Deregistration is skipped when the broadcaster is already gone, while the claim
            // subscription is disposed either way.
            if (Events.Broadcaster.Instance != null)
            {
                Events.Broadcaster.Instance.Deregister(_rewardNotReceivedEventHandle);
                Events.Broadcaster.Instance.Deregister(_completeEpisodeReceivedEventHandle);
                Events.Broadcaster.Instance.Deregister(_returnedToMainMenuEventHandle);
                Events.Broadcaster.Instance.Deregister(_rewardsClaimedEventHandle);
                Events.Broadcaster.Instance.Deregister(_noUnclaimedRewardsExistEventHandle);
            }
        }
    }
}
