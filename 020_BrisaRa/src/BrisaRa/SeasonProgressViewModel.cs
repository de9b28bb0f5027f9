/*
 * Shows the player's progress in the current season: the fame bar, the tier rank, the season name,
 * the time remaining and the next tier's prize. Login events, re-enabling the object and
 * season-update events each supply a season through UpdateSeason. UpdateSeason then starts a
 * coroutine that waits for the CMS to load before RefreshView applies the season's CMS data,
 * progress and prize and raises every property change. A single pending refresh at a time is kept,
 * and disabling the object cancels it.
 */
using Catapult.Network.Time;
using Events;
using FallGuys.Player.Protocol.Client.Seasons;
using BrisaRa.CatapultServices.Utils;
using FG.Common.Utils;
using BrisaRa.CatapultServices;
using Rennelor.Tools.Utils;
using System;
using UnityEngine;

namespace BrisaRa
{
    public class SeasonProgressViewModel : ProgressViewModel
    {
        private IPlayerSeasonService _playerSeasonService;
        private ITimeRemoteService _timeService;
        private FG.Common.CMS.Season _seasonCMSData;
        /// <summary>
        /// True while a deferred refresh is pending, so repeated updates do not queue more
        /// coroutines.
        /// </summary>
        private bool _isWaitingToUpdate = false;
        private Coroutine _refreshViewCoroutine = null;

        [SerializeField]
        private SeasonPassPanelTimeViewModel _timeViewModel;
        [SerializeField]
        private RewardViewModel _rewardViewModel;

        /// <summary>
        /// The season-update handle lives from OnEnable to OnDisable, and the login handle from
        /// Awake to OnDestroy.
        /// </summary>
        private EventSystem.Handle? _playerSeasonUpdateHandle;
        private EventSystem.Handle? _loginSuccessfully;

        private SeasonHistoryDto CurrentSeason { get; set; }

        /// <summary>
        /// Starts at 1 until a season is applied.
        /// </summary>
        public int SeasonRank { get; private set; } = 1;

        public bool IsInASeason => CurrentSeason != null;

        public bool IsSeasonCompleted { get; private set; } = false;

        public string SeasonDisplayName
        {
            get => _seasonCMSData?.Name ?? "";
        }

        public bool IsSeasonEnabled => PlayerTargetSettings.SeasonsEnabled;

        /// <summary>
        /// True only when a CMS loader exists and reports the Loaded state, which is what the
        /// deferred refresh waits for.
        /// </summary>
        private bool IsCmsLoaded => FG.Common.CMS.CMSLoader.Instance != null && FG.Common.CMS.CMSLoader.Instance.State == FG.Common.CMS.CMSLoaderState.Loaded;

        protected override void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_loginSuccessfully);

            StopCoroutines();
            base.OnDestroy();
        }

        private void Awake()
        {
            // Registered in Awake rather than OnEnable, so login is still heard while the object
            // is disabled.
            _loginSuccessfully = Broadcaster.Instance.Register<LoginSuccessfulEvent>((_) => OnPlayerLoginSuccessfulEvent());
        }

        private void OnEnable()
        {
            // Registered on each enable and removed on each disable, so season updates only reach
            // an active view.
            _playerSeasonUpdateHandle = Broadcaster.Instance.Register<BrisaRa.CatapultServices.PlayerSeasonUpdateEvent>(OnPlayerSeasonUpdated);

            // Refreshes the enabled flag, then reads the season already held by the service in
            // case it changed while the object was disabled.
            RaisePropertyChanged(nameof(IsSeasonEnabled), IsSeasonEnabled);

            TryUpdateSeason();
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Deregister(_playerSeasonUpdateHandle);
            StopCoroutines();
        }

        private void StopCoroutines()
        {
            if (_refreshViewCoroutine != null)
            {
                StopCoroutine(_refreshViewCoroutine);
                _refreshViewCoroutine = null;
            }

            // Clearing the flag lets a later update schedule a new refresh after a cancelled one.
            _isWaitingToUpdate = false;
        }

        private void OnPlayerSeasonUpdated(BrisaRa.CatapultServices.PlayerSeasonUpdateEvent evt)
        {
            RaisePropertyChanged(nameof(IsSeasonEnabled), IsSeasonEnabled);
            UpdateSeason(evt.PlayerSeason.CurrentSeason);
        }

        /// <summary>
        /// Needs CatapultServices; without it this returns without calling onFinished.
        /// </summary>
        public void RefreshView(Action onFinished = null)
        {
            if (CatapultServices.CatapultServices.Instance == null)
            {
                return;
            }
            if (_timeService == null)
            {
                _timeService = CatapultServices.CatapultServices.Instance.TimeService;
            }

            // Needs a current season; with no season the old view is kept.
            if (CurrentSeason == null)
            {
                // The callback still runs so the pending flag set in UpdateSeason is cleared.
                onFinished.NullSafeInvoke();
                return;
            }
            // On a failed lookup _seasonCMSData is left null, which skips the timer setup here and
            // the prize in RefreshPrize.
            CMSUtils.TryGetSeasonCMSData(CurrentSeason.SeasonId, out _seasonCMSData);
            if (_timeViewModel != null && _seasonCMSData != null)
            {
                _timeViewModel.ShowTimerApproxPrefix = _seasonCMSData.ShowTimerApproxPrefix;
                _timeViewModel.SetExpirationTime(_seasonCMSData.EndTime);
                _timeViewModel.SetRevealTime(_seasonCMSData.RevealTime);
            }

            // Progress and prize are refreshed before RaiseAllPropertiesChanged so bindings read
            // the new rank, completion state and name.
            RefreshSeasonProgress(CurrentSeason);
            RefreshPrize(CurrentSeason);

            RaiseAllPropertiesChanged();

            onFinished.NullSafeInvoke();
        }

        private void TryUpdateSeason()
        {
            // The service is looked up once and cached; a missing service leaves the season null.
            if (_playerSeasonService == null)
            {
                _playerSeasonService = CatapultServices.CatapultServices.Instance.PlayerSeasonService;
            }

            UpdateSeason(_playerSeasonService?.PlayerSeason?.CurrentSeason);
        }

        private void UpdateSeason(SeasonHistoryDto currentSeason)
        {
            // The season is stored even when null, but only a non-null season triggers a refresh,
            // so a null keeps the old view.
            CurrentSeason = currentSeason;
            if (CurrentSeason != null)
            {
                if (_isWaitingToUpdate is false)
                {
                    // Coroutines cannot start on an inactive object, so an update that arrives
                    // while hidden only stores the season until OnEnable tries again.
                    if (gameObject.activeInHierarchy)
                    {
                        _isWaitingToUpdate = true;
                        // The onFinished callback clears the pending flag once the refresh ends.
                        _refreshViewCoroutine = StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCmsLoaded, () => RefreshView(() => _isWaitingToUpdate = false)));
                    }
                }
            }
        }

        private void RefreshSeasonProgress(SeasonHistoryDto season)
        {
            if (season == null)
            {
                return;
            }

            // The tier comes from the season's current accrued fame.
            FameTierInfo fameTierInfo = season.GetTierInfoForFame();
            SetProgress(season.AccruedFame, fameTierInfo.PreviousFameRequired, fameTierInfo.FameRequired);

            // Rank is the one-based tier, and one more once the season is complete; for example
            // index 4 gives rank 5, or 6 at max fame.
            SeasonRank = fameTierInfo.FameTierIndex + 1;

            IsSeasonCompleted = season.AccruedFame >= season.GetMaxFameRequired();
            if (IsSeasonCompleted)
            {
                SeasonRank++;
            }
        }

        private void RefreshPrize(SeasonHistoryDto season)
        {
            if (_rewardViewModel == null || _seasonCMSData == null || season == null)
            {
                return;
            }

            // Shows the reward for the tier the player is working toward, when the CMS has one for
            // that index.
            FameTierInfo fameTierInfo = season.GetTierInfoForFame();
            FG.Common.CMS.RewardContents rewardContents = _seasonCMSData.GetRewardData(fameTierInfo.FameTierIndex);
            if (rewardContents != null)
            {
                _rewardViewModel.SetData(rewardContents);
            }

            IsSeasonCompleted = season.AccruedFame >= season.GetMaxFameRequired();
            // The prize view is hidden once accrued fame reaches the season's maximum and shown
            // otherwise.
            GameObjectUtils.ChangeActive(_rewardViewModel.gameObject, IsSeasonCompleted is false);
        }

        public void OnPlayerLoginSuccessfulEvent()
        {
            // After login the enabled flag may change and the season service may now have data, so
            // both are refreshed.
            RaisePropertyChanged(nameof(IsSeasonEnabled), IsSeasonEnabled);
            TryUpdateSeason();
        }
    }
}
