/*
 * Animates the season fame bar on the reward screen after an episode and awards tier rewards as
 * each tier fills. PrepareSequenceImplementation, run through the base PrepareSequence, looks up
 * the episode's season and sets the bar to the fame the player had before this episode.
 * PerformRoutine then fills the bar tier by tier with the earned fame and runs
 * SeasonLevelUpRoutine each time a tier's requirement is met. Setting CurrentFameTierIndex
 * rebuilds the reward list and bar limits for that tier, so it may only be set once the season is
 * known. Sounds, analytics events and broadcast events go with each level-up.
 */
using Events;
using static CatapultAnalyticsClient.Season;
using DG.Tweening;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Seasons;
using FG.Common.CMS;
using FG.Common.Utils;
using BrisaRa.CatapultServices;
using Rennelor.Tools.Utils;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace BrisaRa
{
    public class RewardScreenSeasonSequence : RewardScreenSequence
    {
        // -- Public Fields
        [SerializeField] private ProgressViewModel _seasonProgress = default;

        [Space]
        [SerializeField, DefaultToFirstInstance] private FG.Common.Definition.SeasonsSO _seasonsSO = default;
        [Space]
        [SerializeField, DefaultToFirstInstance] private FG.Common.Definition.RewardsSO _rewardsSO = default;


        [Header("Events")]
        public UnityEvent OnLevelUp = default;


        // -- Private Fields
        private SeasonHistoryDto _currentSeason;
        private Season _seasonCMSData;
        SeasonRewardData[] _currentRewards = null;
        /// <summary>
        /// Fame shown on the bar; it starts at the pre-episode total and grows as each tier segment
        /// is animated.
        /// </summary>
        private int _currentFame = 0;
        /// <summary>
        /// Fame from this episode still to be shown, read once at the start of PerformRoutine.
        /// </summary>
        private int _fameEarned = 0;
        private Tween _currentTween;
        /// <summary>
        /// Looping fill sound, kept in a field so OnDestroy can stop it if the object goes away
        /// mid-fill.
        /// </summary>
        private FMOD.Studio.EventInstance _audioInstance;
        private bool _shouldShowMaxFameReached = false;
        private bool _shouldShowLevelUp = false;
        private int _currentFameTierIndex = 0;
        private string _seasonTitle;
        private string _seasonSubtitle;


        public SeasonRewardData[] CurrentRewards
        {
            get
            {
                return _currentRewards;
            }
            set
            {
                _currentRewards = value;

                RaisePropertyChanged(nameof(CurrentRewards));
            }
        }

        public bool ShouldShowMaxFameReached
        {
            get => _shouldShowMaxFameReached;
            set
            {
                _shouldShowMaxFameReached = value;

                RaisePropertyChanged(nameof(ShouldShowMaxFameReached));
            }
        }

        public bool ShouldShowLevelUp
        {
            get => _shouldShowLevelUp;
            set
            {
                _shouldShowLevelUp = value;

                RaisePropertyChanged(nameof(ShouldShowLevelUp));
            }
        }

        public int CurrentFameTierIndex
        {
            get => _currentFameTierIndex;
            set
            {
                _currentFameTierIndex = value;

                // Refreshes the reward list and bar limits before the notifications below, so
                // bound views read values for the new tier.
                RefreshRewardProgressView();

                RaisePropertyChanged(nameof(CurrentFameTierIndex));
                RaisePropertyChanged(nameof(CurrentFameTierText));
            }
        }

        /// <summary>
        /// Index is zero-based and the text is one-based, so index 0 shows "1".
        /// </summary>
        public string CurrentFameTierText => (CurrentFameTierIndex + 1).ToString();

        public bool IsInASeason => _currentSeason != null;

        public string SeasonTitle
        {
            get => _seasonTitle;
            set
            {
                _seasonTitle = value;

                RaisePropertyChanged(nameof(SeasonTitle));
            }
        }

        public string SeasonSubtitle
        {
            get => _seasonSubtitle;
            set
            {
                _seasonSubtitle = value;

                RaisePropertyChanged(nameof(SeasonSubtitle));
            }
        }


        // -- Protected Methods
        protected override void PrepareSequenceImplementation(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot)
        {
            // A missing episode counts as zero fame earned.
            _fameEarned = _completedEpisodeDto?.GetFameEarnedQuantity() ?? 0;
            SetupScreenSeasonProgress(completedEpisodeDto?.SeasonProgress?.SeasonId);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            AudioManager.StopAudioEvent(ref _audioInstance);
        }

        private void SetupScreenSeasonProgress(string seasonId)
        {
            // This sentinel id is replaced with the player's current season id, so a debug episode
            // can show whatever season is running.
            if (seasonId == "__debug_current_season__")
            {
                seasonId = CatapultServices.CatapultServices.Instance?.PlayerSeasonService?.PlayerSeason?.CurrentSeason?.SeasonId;
            }

            _currentSeason = CatapultServices.CatapultServices.Instance?.PlayerSeasonService?.GetSeasonById(seasonId);

            // With no matching season, setup stops here and PerformRoutine later exits without
            // showing anything.
            if (IsInASeason is false)
            {
                return;
            }

            if (_seasonsSO != null)
            {
                _seasonsSO.GetSeasonCMSDataFromId(_currentSeason.SeasonId, out _seasonCMSData);
            }

            // If the CMS lookup was skipped or found nothing, title and subtitle keep their
            // previous values.
            if (_seasonCMSData != null)
            {
                SeasonTitle = _seasonCMSData.Name;
                SeasonSubtitle = BuildSubtitleText(_seasonCMSData.StartTime, _seasonCMSData.EndTime);
            }

            // Outside debug the episode's fame is subtracted so the bar starts where it stood
            // before the episode; for example 250 accrued with 40 earned starts at 210.
            if (IsDebug)
            {
                _currentFame = _currentSeason.AccruedFame;
            }
            else
            {
                _currentFame = _currentSeason.AccruedFame - _completedEpisodeDto.GetFameEarnedQuantity();
            }

            ShouldShowMaxFameReached = MaxFameReached();

            // The tier is chosen from the starting fame, and setting the index also loads that
            // tier's rewards.
            FameTierInfo fameTierInfo = _currentSeason.GetTierInfoForFame(_currentFame);
            CurrentFameTierIndex = fameTierInfo.FameTierIndex;

            // At max fame the index moves one past the tier found, and the refresh it triggers
            // leaves the reward list empty.
            if (ShouldShowMaxFameReached)
            {
                CurrentFameTierIndex++;
            }

            // The bar spans the current tier, from the previous tier's requirement to this tier's
            // requirement.
            _seasonProgress.SetProgress(_currentFame, fameTierInfo.PreviousFameRequired, fameTierInfo.FameRequired);
        }

        public override IEnumerator PerformRoutine()
        {
            if (IsInASeason is false)
            {
                yield break;
            }

            _rewardScreen.SetBottomContainerStyle(RewardScreenViewModel.BottomContainerStyle.Seasons);

            // Fixed one-second pause after switching to the season style, which fast forward does
            // not skip.
            yield return CoroutineUtils.WaitForSeconds.Get(1f);

            int fameEarned = _fameEarned;
            // Each pass fills at most one tier; for example fame 80 with 50 earned and a tier
            // needing 100 fills to 100, leaves 30, levels up and then fills the next tier with the
            // rest.
            while (fameEarned > 0 && MaxFameReached() is false)
            {
                StopFastForward();

                // Reads the tier at the current index, which SeasonLevelUpRoutine advances after
                // each level-up.
                FameTierInfo fameTierInfo = _currentSeason.GetTierInfoForLevel(_currentFameTierIndex);
                int previousFameRequired = fameTierInfo.PreviousFameRequired;
                int fameRequired = fameTierInfo.FameRequired;
                _seasonProgress.SetProgressLimits(previousFameRequired, fameRequired);

                // Caps the target at this tier's requirement, and the amount actually shown is
                // removed from the remaining fame.
                int actualEarned = Mathf.Min(_currentFame + fameEarned, fameRequired);
                int actualProgressQuantity = actualEarned - _currentFame;
                fameEarned -= actualProgressQuantity;

                float fillDuration = _rewardScreenSettings.progressFillDuration;
                // With speed-based fill the value passed as duration is computed from the tier's
                // fame span and the settings value instead of being the fixed duration.
                if (_rewardScreenSettings.progressFillIsSpeedBased)
                {
                    fillDuration = (fameRequired - previousFameRequired) / _rewardScreenSettings.progressFillDuration;
                }

                _currentTween = _seasonProgress.SetCurrentProgressAnimated(_currentFame + actualProgressQuantity, fillDuration, Ease.InOutSine)
                    .SetEase(_rewardScreenSettings.progressFillEase)
                    .SetSpeedBased(_rewardScreenSettings.progressFillIsSpeedBased);
                // Updated right away to the tween's target, so the level-up check below compares
                // against the final value and not the animated one.
                _currentFame += actualProgressQuantity;

                // The loop sound starts only when an instance could be created, and it is stopped
                // once the wait below ends.
                FMOD.Studio.EventInstance? audioInstance = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.GainingExpLoop);
                if (audioInstance != null)
                {
                    _audioInstance = (FMOD.Studio.EventInstance)audioInstance;
                    _audioInstance.start();
                }

                yield return CoroutineUtils.WaitWhileSkippable(_currentTween, FastForwardEnabled, true);

                StopFastForward();
                AudioManager.StopAudioEvent(ref _audioInstance);

                // Reaching the requirement exactly means the tier filled, which only happens when
                // the cap above was applied.
                if (_currentFame == fameRequired)
                {
                    // Only the tier's single reward goes into the level-up, and a reward id not
                    // found in _rewardsSO leaves a null entry in the array.
                    FameTierSingleRewardData[] pships = new[] { fameTierInfo.FameTierData.GetSingleRewardData() };
                    RewardContents[] rewards = new RewardContents[pships.Length];
                    for (int i = 0; i < pships.Length; i++)
                    {
                        _rewardsSO.TryGetReward(pships[i].RewardContentId, out rewards[i]);
                    }

                    yield return SeasonLevelUpRoutine(rewards, pships);
                }

                // Stops once the starting fame was already at max, even if fame remains.
                if (ShouldShowMaxFameReached)
                {
                    break;
                }
            }

            // Closing pause that fast forward may skip, timed in real time.
            yield return CoroutineUtils.WaitForSecondsRealtimeSkippable(1f, FastForwardEnabled);
            StopFastForward();
        }

        public bool ShouldEarnReward(FameTierSingleRewardData reward)
        {
            SeasonPass seasonPass = SeasonPass.Instance;
            // Non-premium rewards are always earned, and premium ones are earned when the season
            // pass is off or the player owns it.
            return reward.IsPremium is false || seasonPass.IsCurrentSeasonPassEnabled is false || seasonPass.HasCurrentSeasonPass;
        }

        private IEnumerator SeasonLevelUpRoutine(RewardContents[] rewards, FameTierSingleRewardData[] tierRewardsData)
        {
            // Fires the level-up UnityEvent and shows the level-up state before any reward is
            // checked.
            OnLevelUp.Invoke();
            ShouldShowLevelUp = true;
            bool atLeastOneRewardEarned = false;
            for (int i = 0; i < tierRewardsData.Length; i++)
            {
                // Each earned reward broadcasts its content id so the matching reward container
                // can tween.
                if (ShouldEarnReward(tierRewardsData[i]))
                {
                    Broadcaster.Instance.Broadcast(new RewardContainerTweenEvent(tierRewardsData[i].RewardContentId));
                    atLeastOneRewardEarned = true;
                }
            }

            // The level-up sounds, claim tracking and reward modal happen only when something was
            // earned; otherwise the routine goes straight to the wrap-up steps.
            if (atLeastOneRewardEarned)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.LevelUp);
                AudioManager.PlayOneShot(AudioManager.EventMasterData.LevelUpVO);

                yield return CoroutineUtils.WaitForSeconds.Get(_rewardScreenSettings.delayToShowRewardUI);
                if (rewards != null)
                {
                    for (int i = 0; i < rewards.Length; i++)
                    {
                        // Each reward is tracked against the tier index, which has not yet been
                        // advanced.
                        SeasonClaimRewardEvent.TrackEvent(CurrentFameTierIndex, rewards[i], "normalplay");
                    }

                    yield return _rewardScreen.PerformAchievedRewardRoutine(rewards, FG.Common.Prefab_UI_RewardBase.ModalRewardType.Season);
                }
            }

            SeasonReachTierEvent.TrackEvent(SeasonReachTierEvent.MethodReachedType.NormalPlay, 0);

            ShouldShowLevelUp = false;
            // The wrap-up runs whether or not a reward was earned: hide the level-up state,
            // broadcast the lock event, then advance the tier so the next loop pass and the reward
            // list use the next tier.
            Broadcaster.Instance.Broadcast(new RewardContainerLockEvent());
            CurrentFameTierIndex++;
        }

        private void RefreshRewardProgressView()
        {
            ShouldShowMaxFameReached = MaxFameReached();
            // Cleared first, so at max fame the list stays empty and the bar limits keep their
            // last values.
            CurrentRewards = new SeasonRewardData[] { };

            if (ShouldShowMaxFameReached is false)
            {
                FameTierInfo fameTierInfo = _currentSeason.GetTierInfoForLevel(CurrentFameTierIndex);
                FameTierSingleRewardData[] fameTierRewards = fameTierInfo.FameTierData.GetAllRewardData();
                // The array holds SeasonTierRewardData items but is typed as the base
                // SeasonRewardData, which is what CurrentRewards takes.
                SeasonRewardData[] rewards = new SeasonTierRewardData[fameTierRewards.Length];
                for (int i = 0; i < fameTierRewards.Length; i++)
                {
                    rewards[i] = new SeasonTierRewardData(_currentSeason, fameTierInfo.FameTierData, fameTierRewards[i].RewardContentId, fameTierRewards[i].IsUnlocked, fameTierRewards[i].IsPremium);
                }
                CurrentRewards = rewards;

                _seasonProgress.SetProgressLimits(fameTierInfo.PreviousFameRequired, fameTierInfo.FameRequired);
            }
        }

        private bool MaxFameReached()
        {
            // Compares shown fame, not accrued fame, so during the animation this becomes true
            // only when the bar reaches the season's top requirement.
            return _currentFame >= _currentSeason.GetMaxFameRequired();
        }

        private string BuildSubtitleText(DateTime start, DateTime end)
        {
            // Each date is the current culture's month name followed by the day number, joined
            // with " - ".
            string startDate = $"{System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(start.Month)} {start.Day}";
            string endDate = $"{System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(end.Month)} {end.Day}";

            return startDate + " - " + endDate;
        }
    }
}
