/*
 * Shows the currency totals earned in an episode and then decides whether a separate crown reward
 * is shown. Preparation reads crowns and crown shards from the episode, decides whether crown
 * shards are the top reward and zeroes every counter. The coroutine then sets kudos, fame, crown
 * shards and live-event XP in one step each, with a looping sound and a skippable pause when any
 * of them grew. Each counter setter raises notifications for the value and its matching Show flag,
 * so bound UI updates the number and its visibility together. After OnBadgeAndCurrencyComplete
 * fires, the crown step runs unless crown shards are enabled and are the top reward.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using FallGuys.Player.Protocol.Client.Episodes;
using FG.Common.CMS;
using static FG.Common.Prefab_UI_RewardBase;
using BrisaRa.CatapultServices;
using BrisaRa.LiveEvents;
using BrisaRa.PlayerLevel;
using BrisaRa.PlayerLevel.UI;
using FMOD.Studio;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;

namespace BrisaRa
{
    public class RewardScreenCurrencySequence : RewardScreenSequence
    {
        const string kShardsToCrownConversionKey = "shards_to_crown";
        int ShardsToCrownsConversionRate = 4;  //DEFAULT Value

        [Header("Events")]
        public UnityEvent OnUserVictory;
        public UnityEvent OnBadgeAndCurrencyComplete;

        int _kudosEarned = 0;
        public int KudosEarned
        {
            get => _kudosEarned;
            set
            {
                _kudosEarned = value;
                // Raising the Show flag together with the value keeps visibility in step with the
                // count: going from 0 to 50 both updates the figure and turns ShowKudosEarned
                // true.
                RaisePropertiesChanged( nameof(KudosEarned), nameof(ShowKudosEarned));
            }
        }
        public bool ShowKudosEarned => KudosEarned > 0;

        int _fameEarned = 0;
        public int FameEarned
        {
            get => _fameEarned;
            set
            {
                _fameEarned = value;
                RaisePropertiesChanged( nameof(FameEarned), nameof(ShowFameEarned));
            }
        }
        public bool ShowFameEarned => FameEarned > 0;

        int _crownsEarned = 0;
        public int CrownsEarned
        {
            get => _crownsEarned;
            set
            {
                _crownsEarned = value;
                RaisePropertiesChanged( nameof(CrownsEarned), nameof(ShowCrownEarned));
            }
        }
        public bool ShowCrownEarned => CrownsEarned > 0;

        int _crownShardsEarned = 0;
        public int CrownShardsEarned
        {
            get => _crownShardsEarned;
            set
            {
                _crownShardsEarned = value;
                // Unlike the kudos, fame and crown setters, this one and the live-event XP setter
                // use the deferred notification call.
                RaisePropertiesChangedDeferred( nameof(CrownShardsEarned), nameof(ShowCrownShardsEarned));
            }
        }
        public bool ShowCrownShardsEarned => CrownShardsEarned > 0;

        int _liveEventXpEarned = 0;
        public int LiveEventXpEarned
        {
            get => _liveEventXpEarned;
            set
            {
                _liveEventXpEarned = value;
                RaisePropertiesChangedDeferred( nameof(LiveEventXpEarned), nameof(ShowLiveEventXpEarned));
            }
        }
        public bool ShowLiveEventXpEarned => LiveEventXpEarned > 0;
        /// <summary>
        /// Filled from the active live event during preparation; left unchanged when live events
        /// are off or none is active.
        /// </summary>
        public string LiveEventRewardIconDLCId { get; private set; }

        /// <summary>
        /// Set only through SetSeasonActive; fame is counted only when this is true, so that call
        /// has to come before PerformRoutine.
        /// </summary>
        bool _isInSeason;

        EventInstance _audioInstance;

        bool _topRewardIsCrownShards;

        int _estimatedCrownShardsEarned = 0;
        int _estimatedCrownsEarned = 0;

        protected override void PrepareSequenceImplementation(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot)
        {
            UpdateShardsToCrownConversionRate();
            UpdateLiveEventRewardIcon();

            _estimatedCrownsEarned = completedEpisodeDto.GetCrownsEarnedFromEpisodeQuantity();
            _estimatedCrownShardsEarned = completedEpisodeDto.GetCrownsShardsEarnedQuantity();

            // Also true when no shards and no crowns were earned, so a zero-reward episode takes
            // the crown-shard branch in PerformRoutine and skips the crown step.
            _topRewardIsCrownShards = _estimatedCrownShardsEarned >= 0 && _estimatedCrownsEarned == 0;
            if (_topRewardIsCrownShards)
            {
                DebugLog($"Reward is crown shards! => CrownShardsEarned: {_estimatedCrownShardsEarned} | Crowns earned: {_estimatedCrownsEarned}");
            }
            else
            {
                DebugLog($"Reward is crowns! => Crowns earned: {_estimatedCrownsEarned}");
            }

            // Zeroing here makes the remaining-amount sums in PerformCurrencyRewardSequence start
            // from nothing; with 50 kudos earned, 50 minus 0 is added once.
            KudosEarned = 0;
            CrownsEarned = 0;
            FameEarned = 0;
            CrownShardsEarned = 0;
            LiveEventXpEarned = 0;
        }

        public override IEnumerator PerformRoutine()
        {
            yield return PerformCurrencyRewardSequence();

            OnBadgeAndCurrencyComplete.Invoke();

            // With crown shards disabled, the crown step runs even when shards were picked as the
            // top reward.
            if (PlayerTargetSettings.CrownShardsEnabled && _topRewardIsCrownShards)
            {
                if (_completedEpisodeDto.UserWonEpisode())
                {
                    OnUserVictory.Invoke();
                }
            }
            else
            {
                yield return PerformCrownSequence();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            AudioManager.StopAudioEvent(ref _audioInstance);
        }

        public void SetSeasonActive(bool seasonActive)
        {
            _isInSeason = seasonActive;
        }

        void UpdateShardsToCrownConversionRate()
        {
            var settingsEconomyData = CMSLoader.Instance.CMSData.SettingsEconomy;
            if (settingsEconomyData.TryGetValue(kShardsToCrownConversionKey, out var settingsEconomy))
            {
                ShardsToCrownsConversionRate = (int)settingsEconomy.Value;
            }
        }

        void UpdateLiveEventRewardIcon()
        {
            if (PlayerTargetSettings.LiveEventsEnabled)
            {
                var liveEvent = Singleton<LiveEventsManager>.Instance.GetActiveLiveEvent();
                if (liveEvent != null)
                {
                    this.LiveEventRewardIconDLCId = liveEvent.RewardIconId;
                }
            }
        }

        IEnumerator PerformCurrencyRewardSequence()
        {
            // Defers the start by one frame before any sound begins.
            yield return null;

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GainingRewardsStart);

            var eventInstance = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.GainingRewardsLoop);
            if (eventInstance != null)
            {
                _audioInstance = eventInstance.Value;
                _audioInstance.start();
            }

            var kudosRemaining = 0;
            var fameRemaining = 0;
            var crownShardsRemaining = 0;
            var liveEventXpRemaining = 0;

            if (PlayerTargetSettings.LiveEventsEnabled && _previousSnapshot != null)
            {
                // Subtracting what is already shown and adding only positive differences means a
                // second run adds nothing; with a difference of 120 and 0 shown, 120 is added.
                liveEventXpRemaining = Singleton<LiveEventsManager>.Instance.GetDiffXp(_previousSnapshot.LiveEvent) - LiveEventXpEarned;
                if (liveEventXpRemaining > 0)
                {
                    LiveEventXpEarned += liveEventXpRemaining;
                }
            }

            kudosRemaining = _completedEpisodeDto.GetKudosEarnedQuantity() - KudosEarned;
            if (kudosRemaining > 0)
            {
                KudosEarned += kudosRemaining;
            }

            if(PlayerTargetSettings.SeasonsEnabled && _isInSeason)
            {
                // fameRemaining stays 0 when seasons are off or no season is active, so fame
                // cannot trigger the pause below.
                fameRemaining = _completedEpisodeDto.GetFameEarnedQuantity() - FameEarned;
                if (fameRemaining > 0)
                {
                    FameEarned += fameRemaining;
                }
            }

            if (PlayerTargetSettings.CrownShardsEnabled)
            {
                crownShardsRemaining = _estimatedCrownShardsEarned - CrownShardsEarned;
                if (crownShardsRemaining > 0)
                {
                    CrownShardsEarned += crownShardsRemaining;
                }
            }

            // Give some time to the scene if there were rewards above 0
            if (kudosRemaining > 0 || fameRemaining > 0 || crownShardsRemaining > 0 || liveEventXpRemaining > 0)
            {
                yield return CoroutineUtils.WaitForSecondsSkippable(_rewardScreenSettings.waitTimeAfterCurrencies, FastForwardEnabled);
                StopFastForward();
            }

            // Stopped on both paths, so the loop never outlives this step.
            AudioManager.StopAudioEvent(ref _audioInstance);
            StopFastForward();

            yield break;
        }

        IEnumerator PerformCrownSequence()
        {
            // Subtracts crowns already counted, including any added by the crown-shard sequence;
            // nothing is shown when the result is zero or less.
            var earnedCrowns = _estimatedCrownsEarned - CrownsEarned;

            if (earnedCrowns > 0)
            {
                CrownsEarned = earnedCrowns;
                OnUserVictory.Invoke();

                AudioManager.PlayRewardScreenCurrency();

                // Give some time to the scene if there were rewards above 0
                yield return CoroutineUtils.WaitForSeconds.Get(_rewardScreenSettings.waitTimeAfterCrown);
                StopFastForward();
            }
        }

        [Conditional("DEBUG")]
        void DebugLog(object message)
        {
            var logMessage = string.Format("[{0}] {1}", nameof(RewardScreenCurrencySequence), message);
            UnityEngine.Debug.Log(logMessage);
        }
    } // class
} // namespace
