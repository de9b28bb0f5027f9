/*
 * Drives a season rewards screen with two scrollable lists: instant rewards taken from the current
 * season pass store bundle, and fame tier rewards taken from a season DTO. SetFameTiers rebuilds
 * both lists and raises change notifications. It then waits a frame and for the fame collection
 * binding to report ready before caching the child SeasonRewardViewModel components.
 * UpdateFameTiers refreshes existing entries in place for another season and defers until the
 * binding is ready. Binding readiness also shows or hides the rewards viewport and closes the
 * loading spinner, while selection methods track the chosen indices and broadcast preview and
 * index-changed events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Events;
using FallGuys.Player.Protocol.Client.Seasons;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;
using Rennelor.Tools.MVVM;
using UnityEngine.UI;
using static Rennelor.Tools.Utils.CoroutineUtils;
using Button = UnityEngine.UI.Button;

namespace BrisaRa
{
    public class SeasonScreenRewardsScrollViewModel : ViewModel
    {
        /// <summary>
        /// Used as the unlock state of every instant reward built in SetFameTiers and refreshed in
        /// UpdateFameTiers_Internal.
        /// </summary>
        public bool HasSeasonPass => Singleton<SeasonPass>.Instance.HasCurrentSeasonPass;

        /// <summary>
        /// True only when the current season pass is enabled and the player target setting allows
        /// the season pass; returns false after logging if the SeasonPass instance is null.
        /// </summary>
        public bool ShowInstantRewards
        {
            get 
            { 
                if(Singleton<SeasonPass>.Instance == null)
                {
                    GDbg.DebugLogError("[SeasonCrownRanksScreenManager][CurrentSeasonRank Property] SeasonPass.Instance is NULL");
                    return false;
                }

                return Singleton<SeasonPass>.Instance.IsCurrentSeasonPassEnabled && PlayerTargetSettings.SeasonPassEnabled; 
            }
 
        }

        public SeasonRewardViewModel[] SeasonRewardComponents => _seasonRewardComponents;

        /// <summary>
        /// The instant grid serves ScrollToFirstReward and ScrollToInstantTierLevelReward; the fame
        /// grid serves the fame scrolling and highlight methods.
        /// </summary>
        [SerializeField] FocusableCenteredListSeasonPass _seasonScreenInstantRewardGrid = null;
        [SerializeField] FocusableCenteredListSeasonPass _seasonScreenFameRewardGrid = null;
        [SerializeField] private SeasonPassFameLayoutGroup _seasonPassFameLayoutGroup;

        public List<SeasonInstantRewardData> InstantRewards { get; private set; } = new List<SeasonInstantRewardData>();
        public List<SeasonTierRewardData> FameTiers { get; private set; } = new List<SeasonTierRewardData>();

        /// <summary>
        /// Selection indices written by SeasonRewardSelected and ScrollToFirstReward, and read back
        /// by GetCurrentlySelected.
        /// </summary>
        int _currentFameRewardIndex = 0;
        int _currentInstantRewardIndex = 0;
        private bool _isInstantRewards;
        /// <summary>
        /// Season last applied; UpdateFameTiers_Internal compares by reference to skip repeats, and
        /// ScrollToNextReward needs it non-null.
        /// </summary>
        SeasonHistoryDto _currentSeason = null;
        private LoadingSpinnerScreenViewModel _loadingSpinner = null;

        [SerializeField] CollectionBinding _fameRewardsCollectionBinding;
        [SerializeField] CanvasGroup _seasonRewardsViewportCanvasGroup;

        /// <summary>
        /// Stays null until UpdateRewardsHierarchy first runs.
        /// </summary>
        SeasonRewardViewModel[] _seasonRewardComponents;

        /// <summary>
        /// Kept so OnDestroy can deregister the same listener that Awake registered.
        /// </summary>
        private EventSystem.Handle? _playerSeasonUpdateHandle = null;
        /// <summary>
        /// Baseline for detecting a season change in HandlePlayerSeasonUpdateEvent.
        /// </summary>
        private PlayerSeasonDto _lastSeason = null;

        private bool _isFameRewardsCollectionReady;

        /// <summary>
        /// The setter acts only on an actual change, so assigning the current value raises no
        /// notification and leaves the canvas group untouched.
        /// </summary>
        public bool IsFameRewardsCollectionReady
        {
            get
            {
                return _isFameRewardsCollectionReady;
            }
            private set
            {
                if (_isFameRewardsCollectionReady != value)
                {
                    _isFameRewardsCollectionReady = value; 
                    RaisePropertyChanged(nameof(IsFameRewardsCollectionReady), null, false);
                    UpdateSeasonRewardsViewportCanvasGroup(value);
                }
            }
        }

        void Awake()
        {
            //Make sure that we start showing the loading spinner when displaying screen in "IsCurrentSeasonPassEnabled"
            if (Singleton<SeasonPass>.Instance.IsCurrentSeasonPassEnabled)
            {
                ShowLoadingSpinner();
            }

            // The setter skips the canvas update when the binding is not ready yet, because the
            // value still equals the default false.
            IsFameRewardsCollectionReady = _fameRewardsCollectionBinding.IsCollectionReady;
            // Called explicitly so the viewport starts hidden and non-interactable even when the
            // setter did nothing.
            UpdateSeasonRewardsViewportCanvasGroup(IsFameRewardsCollectionReady);

            _fameRewardsCollectionBinding.OnCollectionReady += OnCollectionReady;

            // Registered here and removed in OnDestroy.
            _playerSeasonUpdateHandle = Broadcaster.Instance.Register<PlayerSeasonUpdateEvent>(HandlePlayerSeasonUpdateEvent);
        }

        IEnumerator LoadingSpinnerOnSeasonUpdate()
        {
            //Show spinner and wait a little then remove.
            ShowLoadingSpinner();
            // The spinner stays for two seconds whatever the data is doing.
            yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(2f);
            HideLoadingSpinner();
        }

        void HandlePlayerSeasonUpdateEvent(PlayerSeasonUpdateEvent evt)
        {
            // The first event only records the season, so no spinner is shown on the initial
            // update.
            if (_lastSeason == null)
            {
                _lastSeason = evt.PlayerSeason;
            }
            else
            {
                //check if we have a new season
                if (_lastSeason.CurrentSeason.SeasonId != evt.PlayerSeason.CurrentSeason.SeasonId)
                {
                    _lastSeason = evt.PlayerSeason;
                    //only show spinner when gameObject is active.
                    if (gameObject.activeSelf)
                    {
                        // Example: a stored season id A followed by an event with id B shows the
                        // spinner for two seconds; a second event with id B does nothing.
                        StartCoroutine(LoadingSpinnerOnSeasonUpdate());
                    }
                }
            }
        }

        private void UpdateSeasonRewardsViewportCanvasGroup(bool enabled)
        {
            // Hidden means alpha 0 and no interaction, but the objects stay active.
            _seasonRewardsViewportCanvasGroup.alpha = enabled ? 1 : 0;
            _seasonRewardsViewportCanvasGroup.interactable = enabled;
        }

        protected override void OnDestroy()
        {
            // Unsubscribes from both sources before base teardown so neither callback reaches a
            // destroyed object.
            _fameRewardsCollectionBinding.OnCollectionReady -= OnCollectionReady;
            Broadcaster.Instance.Deregister(_playerSeasonUpdateHandle);
            base.OnDestroy();
        }

        void OnCollectionReady(bool ready)
        {
            IsFameRewardsCollectionReady = ready;

            // A false notification hides the viewport but leaves the spinner as it is.
            if(ready)
            {
                HideLoadingSpinner();
            }
        }

        /// <summary>
        /// A null season returns before either list is touched, so the previous rewards stay shown.
        /// </summary>
        public void SetFameTiers(SeasonHistoryDto season)
        {
            if(season == null)
            {
                return;
            }

            _currentSeason = season;

            InstantRewards.Clear();

            if (PlayerTargetSettings.SeasonPassEnabled)
            {
                var bundlesData = CMSLoader.Instance.CMSData.SymphonyStoreBundles;
                // If any link in the chain is null, the id is null.
                string seasonPassContentID = Singleton<SeasonPass>.Instance.CurrentSeason?.SeasonPass?.Bundle?.Id;

                foreach (var kvp in bundlesData)
                {
                    // Only a bundle of season pass type whose id equals the current season pass
                    // bundle id contributes items.
                    if (kvp.Value.BundleOption.BundleType == SymphonyStoreBundleType.SeasonPass && kvp.Value.Id == seasonPassContentID)
                    {
                        // Only the first season pass bundle option is read.
                        int len = kvp.Value.BundleOption.SeasonPassBundleOptions[0].Items.Length;
                        for (int i = 0; i < len; i++)
                        {
                            var item = kvp.Value.BundleOption.SeasonPassBundleOptions[0].Items[i];
                            //temp because we don't want randomizers in the season
                            if (item.Type == SymphonyStoreBundleOptionItemType.Randomizer
                             || item.Type == SymphonyStoreBundleOptionItemType.BoostBundle
                             || item.Type == SymphonyStoreBundleOptionItemType.Conversion)
                            {
                                continue;
                            }

                            var instantReward = new SeasonInstantRewardData(season, item.Id, HasSeasonPass, true);
                            // An entry equal to one already added is skipped, so a bundle listing
                            // the same item twice yields one reward.
                            if (!InstantRewards.Contains(instantReward))
                            {
                                InstantRewards.Add(instantReward);
                            }
                        }
                    }
                }
            }

            // Tiers are added in the same order as season.FameTiers; UpdateFameTiers_Internal
            // depends on this index alignment.
            FameTiers.Clear();

            foreach (SeasonFameTierDto fameTier in season.FameTiers)
            {
                FameTierSingleRewardData fameTierData = fameTier.GetSingleRewardData();
                SeasonTierRewardData seasonTierRewardData = new SeasonTierRewardData(season,
                    fameTier,
                    fameTierData.RewardContentId,
                    fameTierData.IsUnlocked,
                    fameTierData.IsPremium);

                FameTiers.Add(seasonTierRewardData);
            }

            RaisePropertyChanged(nameof(InstantRewards), InstantRewards);
            RaisePropertyChanged(nameof(FameTiers), FameTiers);
            
            // Set the number of items that should be disabled if empty
            if (_seasonPassFameLayoutGroup != null)
            {
                _seasonPassFameLayoutGroup.SetNumberOfItemsBeforeCollection(InstantRewards.Count);
            }

            // Child views are looked up only after the new collections have been bound.
            StartCoroutine(WaitTillNextFrameAndCollectionReady());
        }

        IEnumerator WaitTillNextFrameAndCollectionReady()
        {
            // Waiting for the end of the frame lets the collection binding react to the
            // notifications raised just before.
            yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForEndOfFrame;
            yield return WaitUntil(() => IsFameRewardsCollectionReady);
            UpdateRewardsHierarchy();
        }

        public void UpdateRewardsHierarchy()
        {
            // Unity's GetComponentsInChildren without arguments skips inactive children.
            _seasonRewardComponents = GetComponentsInChildren<SeasonRewardViewModel>();
        }

        /// <summary>
        /// Runs at once if the fame collection is ready; otherwise it passes the update to
        /// ExecuteAfterPredicate with readiness as the predicate.
        /// </summary>
        public void UpdateFameTiers(SeasonHistoryDto season)
        {
            if(IsFameRewardsCollectionReady)
            {
                UpdateFameTiers_Internal(season);
            }
            else
            {
                StartCoroutine(
                    ExecuteAfterPredicate(
                        () => IsFameRewardsCollectionReady,
                        () => UpdateFameTiers_Internal(season)));
            }
        }

        void UpdateFameTiers_Internal(SeasonHistoryDto season)
        {
            // The cache is refreshed even when the update below is skipped.
            UpdateRewardsHierarchy();

            // Reference equality: passing the same season object again changes nothing.
            if (season == null
                || _currentSeason == season)
            {
                return;
            }

            RaisePropertyChanged(nameof(ShowInstantRewards));

            if (_seasonRewardComponents != null)
            {
                // _currentSeason advances only when components are cached, so a later call with
                // the same season can still apply it.
                _currentSeason = season;

                // Instant rewards keep their item ids; only the season and unlock state change,
                // and the store bundle is not read again.
                for(int i = 0; i < InstantRewards.Count; i++)
                {
                    var instantReward = InstantRewards[i];
                    if(instantReward != null)
                    {
                        instantReward.SeasonDto = season;
                        instantReward.IsUnlocked = HasSeasonPass;
                        InstantRewards[i] = instantReward;
                    }
                }

                // The loop is bounded by the current FameTiers count and indexes the new season's
                // tiers, so the new season needs at least that many tiers; any extra tiers are not
                // added.
                for (int i = 0; i < FameTiers.Count; i++)
                {
                    SeasonFameTierDto fameTier = season.FameTiers[i];
                    FameTierSingleRewardData fameTierData = fameTier.GetSingleRewardData();
                    SeasonTierRewardData existingTier = new SeasonTierRewardData(season,
                        fameTier,
                        fameTierData.RewardContentId,
                        fameTierData.IsUnlocked,
                        fameTierData.IsPremium);

                    FameTiers[i] = existingTier;
                }

                RaisePropertyChanged(nameof(InstantRewards));
                RaisePropertyChanged(nameof(FameTiers));
            }
        }

        public void HighlightFirstOrLastOptionHighlighted()
        {
            // A negative value means nothing has been highlighted yet, so it is clamped to the
            // first item.
            if(_seasonScreenFameRewardGrid.LastOptionHighlighted < 0)
            {
                _seasonScreenFameRewardGrid.LastOptionHighlighted = 0;
            }
            _seasonScreenFameRewardGrid.HighlightLastOptionHighlighted(null, false);
        }

        public void ScrollToNextReward(bool forceFocus = true, bool skipSFX = false)
        {
            if (_currentSeason?.FameTiers == null)
            {
                return;
            }

            if (_seasonScreenFameRewardGrid != null)
            {
                // Example: tiers requiring 100, 200 and 300 fame with 150 accrued highlight index
                // 1.
                _seasonScreenFameRewardGrid.HighlightIndexForFameIndex(GetIndexReachedWithFame, forceFocus, skipSFX);
            }
        }

 

        public void ScrollToFirstReward(bool forceFocus = true)
        {
            // Both indices reset, but only the instant grid is asked to highlight its first item.
            _currentInstantRewardIndex = 0;
            _currentFameRewardIndex = 0;
            if (_seasonScreenInstantRewardGrid != null)
            {
                _seasonScreenInstantRewardGrid.SetHighlightFirstItem(0.1f, forceFocus);
            }
        }

        public void ScrollToInstantTierLevelReward(int instantTier, bool forceFocus = true)
        {
            // Tiers are one-based; zero or negative maps to the first item, and tier 3 highlights
            // index 2.
            if (instantTier <= 0)
            {
                instantTier = 1;
            }

            if (_seasonScreenInstantRewardGrid != null)
            {
                _seasonScreenInstantRewardGrid.HighlightIndexForFameIndex(instantTier - 1, forceFocus);
            }
        }

        public void ScrollToTierLevelReward(int fameTier, bool forceFocus = true)
        {
            // Same clamping as the instant version: zero or negative becomes tier 1, and tier 3
            // highlights index 2.
            if (fameTier <= 0)
            {
                fameTier = 1;
            }

            if (_seasonScreenFameRewardGrid != null)
            {
                _seasonScreenFameRewardGrid.HighlightIndexForFameIndex(fameTier - 1, forceFocus);
            }
        }

        /// <summary>
        /// Finds the first tier whose requirement is at least the accrued fame. With requirements
        /// 100, 200 and 300, accrued 100 gives 0 and accrued 350 finds none (-1), which Max turns
        /// into 0.
        /// </summary>
        public int GetIndexReachedWithFame => Mathf.Max(0, FameTiers.FindIndex(x => x.SeasonFameTierDto.FameRequired >= _currentSeason.AccruedFame));

        /// <summary>
        /// The index must be within the chosen list, or the indexing below throws.
        /// </summary>
        public void SeasonRewardSelected(int index, bool isInstantRewards = false)
        {
            _isInstantRewards = isInstantRewards;

            if (!isInstantRewards)
            {
                _currentFameRewardIndex = index;
                // Choosing a fame reward moves the instant index to the last instant reward.
                _currentInstantRewardIndex = InstantRewards.Count - 1;
                Broadcaster.Instance.Broadcast(new SeasonScreenRewardGridPreviewEvent { SelectedIndex = _currentFameRewardIndex, SelectedReward = FameTiers[_currentFameRewardIndex], RewardContentId = FameTiers[_currentFameRewardIndex].RewardContentId });
            }
            else
            {
                _currentInstantRewardIndex = index;
                // Choosing an instant reward resets the fame index to the first tier.
                _currentFameRewardIndex = 0;
                // SelectedReward and the content id are both taken from InstantRewards using the
                // instant index.
                Broadcaster.Instance.Broadcast(new SeasonScreenRewardGridPreviewEvent { SelectedIndex = _currentInstantRewardIndex, SelectedReward = InstantRewards[_currentInstantRewardIndex], RewardContentId = InstantRewards[_currentInstantRewardIndex].RewardContentId });
            }

            // This event carries both indices whichever list was used.
            var evt = new SeasonScreenRewardsScrollCurrentIndexChangedEvent(isInstantRewards, _currentInstantRewardIndex, _currentFameRewardIndex);
            Broadcaster.Instance.RaiseEvent(evt);
        }

        /// <summary>
        /// Returns the instant reward when the last selection was instant and its index is in
        /// range; otherwise it returns the fame tier if that index is in range, or null.
        /// </summary>
        public SeasonRewardData GetCurrentlySelected()
        {
            // Select from current season tiers
            if (_isInstantRewards && (_currentInstantRewardIndex >= 0 && _currentInstantRewardIndex < InstantRewards.Count))
            {
                return InstantRewards[_currentInstantRewardIndex];
            }
            else if (_currentFameRewardIndex >= 0 && _currentFameRewardIndex < FameTiers.Count)
            {
                return FameTiers[_currentFameRewardIndex];
            }
            
            return null;
        }

        private void ShowLoadingSpinner()
        {
            // The returned screen is stored so that HideLoadingSpinner can close it; it opens on
            // the popup stack with a scrim.
            _loadingSpinner = Singleton<UIManager>.Instance.ShowScreen<LoadingSpinnerScreenViewModel>(new ScreenMetaData { ScreenStack = ScreenStackType.Popup, UseScrim = true });          
        }

        private void HideLoadingSpinner()
        {
            // Does nothing if a spinner was never shown.
            _loadingSpinner?.HideScreen();
        }
    }
}
