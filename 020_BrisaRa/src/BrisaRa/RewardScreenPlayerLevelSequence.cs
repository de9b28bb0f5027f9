/*
 * Animates the crown-rank bar after an episode. It totals the crowns to add from the episode, from
 * crown shards and from season rewards, then fills the bar one tier at a time. Each pass adds
 * crowns up to the current tier's UnlocksAt and animates the bar over a share of the fill time.
 * When the tier is reached, it sends a rank metric and plays the level-up tween and any tier
 * reward. SetupPlayerLevel runs in preparation and again at the start of PerformRoutine, so crowns
 * added through AddCrownsEarnedBySeasonRewards in between are included.
 */
using System.Collections;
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

namespace BrisaRa
{
    public class RewardScreenPlayerLevelSequence : RewardScreenSequence
    {
        [SerializeField] ProgressViewModel _playerLevelProgress = null;
        [SerializeField] PlayerLevelBaseViewModel _playerLevelViewModel = null;
        [SerializeField] PlayerLevelRewardScreenTween _playerLevelTween = null;

        int _crownsAfterEpisode = 0;
        int _remainingCrownsEarned = 0;
        /// <summary>
        /// Accumulates over calls to AddCrownsEarnedBySeasonRewards and is never reset in this
        /// class, so every later SetupPlayerLevel includes it.
        /// </summary>
        int _crownsEarnedBySeasonRewards = 0;
        int _crownsBeforeEpisode = 0;
        int _currentCrownCount = 0;
        Tween _currentTween = null;

        EventInstance _audioInstance;

        protected void Awake()
        {
            if (_playerLevelTween != null)
            {
                // Turns the arm wave off at the tween's punch, ahead of the explicit switch-off in
                // PlayerLevelLevelUpRoutine.
                _playerLevelTween.onPunchReward.AddListener(() => { _rewardScreen.SetAnimatorArmWave(false); });
            }
        }

        protected override void PrepareSequenceImplementation(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot)
        {
            SetupPlayerLevel(completedEpisodeDto);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            AudioManager.StopAudioEvent(ref _audioInstance);
        }

        void SetupPlayerLevel(CompletedEpisodeDto episodeDto)
        {
            // Any missing service or level along the chain gives 0.
            _crownsAfterEpisode = CatapultServices.CatapultServices.Instance?.PlayerLevelService?.PlayerLevel?.EarnedCrowns ?? 0;
            _remainingCrownsEarned = (episodeDto?.GetCrownsEarnedFromEpisodeQuantity() ?? 0) + _crownsEarnedBySeasonRewards + (episodeDto?.GetCrownsEarnedFromCrownShardsQuantity() ?? 0);

            // Without a snapshot, or in debug, the start equals the current total, so the bar
            // begins already at the final count.
            if (IsDebug || _previousSnapshot == null)
            {
                _crownsBeforeEpisode = _crownsAfterEpisode;
            }
            else
            {
                _crownsBeforeEpisode = _previousSnapshot.PlayerLevelSnapshot.EarnedCrowns;
            }

            _currentCrownCount = _crownsBeforeEpisode;

            _playerLevelViewModel.SetCrownCount(_currentCrownCount);
        }

        public override IEnumerator PerformRoutine()
        {
            SetupPlayerLevel(_completedEpisodeDto);
            if (_remainingCrownsEarned == 0)
            {
                yield break;
            }

            _rewardScreen.SetBottomContainerStyle(RewardScreenViewModel.BottomContainerStyle.PlayerLevel);
            yield return CoroutineUtils.WaitForSecondsRealtime.Get(1f); // Don't skip

            while (_remainingCrownsEarned > 0)
            {
                StopFastForward();

                var currentTierInfo = _playerLevelViewModel.PlayerLevelTier;
                // Worked case: tier unlocks at 10, count is 7, 5 crowns are left; this pass adds 3
                // to reach 10 and leaves 2 for the next tier.
                var remainingCrownsToLevelUp = currentTierInfo.UnlocksAt - _currentCrownCount;
                //however, it Could be that remainingCrownsToLevelUp is less than 0, in which case we add all crowns (blitz behaviour)
                if (remainingCrownsToLevelUp <= 0)
                {
                    _currentCrownCount += _remainingCrownsEarned;
                    _remainingCrownsEarned = 0;
                    _playerLevelViewModel.SetCrownCount(_currentCrownCount);
                    break;
                }

                var crownEarned = Mathf.Min(remainingCrownsToLevelUp, _remainingCrownsEarned);
                _currentCrownCount += crownEarned;
                _remainingCrownsEarned -= crownEarned;

                GDbg.assert(_remainingCrownsEarned >= 0, "_remainingCrownsEarned < 0, something got very wrong!");

                var tierUnlockDelta = currentTierInfo.UnlocksAt - currentTierInfo.BeginsAt;
                // The fill time is scaled by the crowns added over the tier's width (UnlocksAt
                // minus BeginsAt), so a partial tier animates faster than a full one.
                var playerLevelViewDuration = _rewardScreenSettings.timeToFillPlayerLevel / tierUnlockDelta * crownEarned;
                _currentTween = _playerLevelProgress.SetCurrentProgressAnimated(_currentCrownCount, playerLevelViewDuration).SetEase(Ease.InOutSine);

                var eventInstance = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.GainingCrownRankLoop, _playerLevelProgress.transform.position);
                if (eventInstance != null)
                {
                    _audioInstance = eventInstance.Value;
                    _audioInstance.start();
                }
                yield return CoroutineUtils.WaitWhileSkippable(_currentTween, FastForwardEnabled);

                StopFastForward();
                AudioManager.StopAudioEvent(ref _audioInstance);

                // Only an exact hit on UnlocksAt counts as a level-up; a pass that runs out of
                // crowns short of it ends the loop without one.
                if (_currentCrownCount == _playerLevelViewModel.PlayerLevelTier.UnlocksAt)
                {
                    var rewards = _playerLevelViewModel.PlayerLevelTier.PlayerLevelData?.Reward?.Contents;

                    SendLevelUpMetric();

                    yield return PlayerLevelLevelUpRoutine(rewards);
                }

                // Advancing the view model's count past the finished tier comes before the next
                // pass reads PlayerLevelTier again.
                _playerLevelViewModel.SetCrownCount(_playerLevelViewModel.CrownCount + crownEarned);
            }

            yield return CoroutineUtils.WaitForSecondsRealtimeSkippable(1f, FastForwardEnabled);
            StopFastForward();
        }

        void SendLevelUpMetric()
        {
            var currentLevelNumber = _playerLevelViewModel.PlayerLevelTier.PlayerLevelIndex;
            var isNewLevelAMilestone = _playerLevelViewModel.PlayerLevelTier.PlayerLevelData.IsMilestone;

            CrownRanksReachedEvent.TrackEvent(currentLevelNumber + 2, isNewLevelAMilestone, _playerLevelViewModel.PlayerLevelTier.PlayerLevelData.UnlocksAt, _playerLevelViewModel.PlayerLevelTier.PlayerLevelData?.Reward);
        }

        /// <summary>
        /// Must be called before PerformRoutine to count, since the total is rebuilt at its start.
        /// </summary>
        public void AddCrownsEarnedBySeasonRewards(int crownsEarned)
        {
            _crownsEarnedBySeasonRewards += crownsEarned;
            UnityEngine.Debug.Log($"Crowns Earned by Season Rewards: {_crownsEarnedBySeasonRewards}");
        }

        IEnumerator PlayerLevelLevelUpRoutine(RewardContents reward)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CrownRankAchieved);

            _rewardScreen.SetAnimatorArmWave(true);
            // Stored in _currentTween so the routine waits for the level-up animation to finish
            // before switching the arm wave off.
            _currentTween = _playerLevelTween.DOLevelUpTween();
            yield return CoroutineUtils.WaitWhile(_currentTween);

            _rewardScreen.SetAnimatorArmWave(false);
            yield return CoroutineUtils.WaitForSeconds.Get(.25f);

            if (reward != null)
            {
                // The reward modal runs to completion before the tween state is restored.
                yield return _rewardScreen.PerformAchievedRewardRoutine(new[] { reward }, ModalRewardType.PlayerLevel);
            }

            // Resets the level-up tween's visuals so another rank reached in the same loop can
            // play it again.
            _playerLevelTween.RestoreState();
        }
    } // class
} // namespace
