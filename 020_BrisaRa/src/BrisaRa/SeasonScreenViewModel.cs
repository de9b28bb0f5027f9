/*
 * Runs the season pass screen. It follows the player's current season from the player season
 * service, builds or updates the rewards scroll when that season changes, and previews a selected
 * reward on the plinth or name tag. RefreshView is the main path. It runs on enable and on player
 * season and season pass update events, swaps the season through UpdateSeason, then after a short
 * delay sets tier-skip state on each reward component. Reward selection arrives as a grid preview
 * event and flows through PreviewReward into SetPreviewType, while Equip starts a coroutine
 * guarded by _equipRoutine. Update polls server time to flag when the season has ended.
 */
using DG.Tweening;
using MIVAREX.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using Events;
using FallGuys.Player.Protocol.Client.Seasons;
using FG.Common.CMS;
using Rennelor.Tools.MVVM;
using UI;
using UnityEngine;
using FG.Common;
using FG.Common.UI;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Catapult;
using BrisaRa.CatapultServices;
using BrisaRa.CatapultServices.Utils;
using BrisaRa.UI.Core;
using FallGuys.Match.Protocol.Client;
using Rennelor.Tools.Utils;
using Catapult.Protocol;
using Catapult.Network.Time;
using BrisaRa.Store;
using Deeplink = FG.Common.Deeplink;

namespace BrisaRa
{
    public class SeasonScreenViewModel : FocusableViewModel
    {
        /// <summary>
        /// Seconds of real time between progress refreshes in Update, measured against
        /// Time.realtimeSinceStartup.
        /// </summary>
        [SerializeField] float _timeRefreshPeriod;
        [SerializeField] ItemDefinitionViewModel _selectedItemViewModel;
        [SerializeField] SeasonProgressViewModel _seasonProgressViewModel;

        [Header("Preview")]
        [SerializeField] private float _nameTagScalePunch = 0.1f; 
        [SerializeField] private float _nameTagScalePunchDuration = 0.2f;

        [SerializeField] private float _currencyScalePunch = 5;
        [SerializeField] private float _currencyScalePunchDuration = 0.2f;

        [SerializeField] SeasonScreenRewardsScrollViewModel _rewardsScroll = null;
        /// <summary>
        /// Null until the first delayed pass in RefreshView fills it from the rewards scroll's
        /// children.
        /// </summary>
        SeasonRewardViewModel[] _seasonRewardComponents = null;

        /// <summary>
        /// Both groups, and both buttons below, must be assigned for OnEnable to wire
        /// up-navigation. Only the fame group becomes a button's top focusable.
        /// </summary>
        [SerializeField] FocusableGroup _rewardsScrollFocusableFameGroup = null;
        [SerializeField] FocusableGroup _rewardsScrollFocusableInstantGroup = null;

        [SerializeField] FocusableButton _focusableButtonPurchaseSeasonPass = null;
        [SerializeField] FocusableButton _focusableButtonEnterTierSkips = null;      
       
        [SerializeField] SeasonPassUpgradeButtonViewModel _seasonPassPurchaseButtonVM = null;
        [SerializeField] TierSkipButtonViewModel _tierSkipButtonVM = null;

        [SerializeField] private TweenOnButton _tweenEquipButton;
        [SerializeField, Space] private PlinthController _plinthController;

        [SerializeField] private NameTagViewModel _nameTag;

        private MainMenuManager _mainMenuManager;
        
        /// <summary>
        /// Starts at 0, so the first refresh happens once real time passes _timeRefreshPeriod.
        /// </summary>
        private float _lastTimeRefresh = 0;

        private ITimeRemoteService _timeService;
        /// <summary>
        /// Season activity is checked against server time minus one second. For example, a server
        /// time of 12:00:01 is tested as 12:00:00.
        /// </summary>
        private static readonly TimeSpan ServerDiffThreshold = TimeSpan.FromSeconds(1);

        private SeasonHistoryDto _currentSeason;
        /// <summary>
        /// True whenever a season record is held, whatever its dates. Time-based expiry is tracked
        /// separately through WaitingToRefreshSeason.
        /// </summary>
        private bool IsSeasonActive => _currentSeason != null;

        /// <summary>
        /// Non-null while an equip is in flight. It is cleared only by the equip request's success
        /// or error callback.
        /// </summary>
        private Coroutine _equipRoutine;

        /// <summary>
        /// Each punch tween is kept so that a repeat preview can complete the previous punch before
        /// starting a new one. Without this the scale punches would stack.
        /// </summary>
        private Tween _punchNameTagTween;
        private Tween _crownPreviewTween;
        private Tween _kudosPreviewTween;
        private Tween _gemPreviewTween;

        /// <summary>
        /// Registered in OnEnable and released in OnDisable.
        /// </summary>
        private EventSystem.Handle? _playerSeasonUpdateHandle;
        private EventSystem.Handle? _rewardSelectedHandle;
        /// <summary>
        /// Registered in Start and released in Cleanup.
        /// </summary>
        private EventSystem.Handle? _cmsDataParsedHandle;

        private EventSystem.Handle? _playerSeasonPassesUpdateHandle;

        [Header("References"), SerializeField, DefaultToFirstInstance(typeof(PlayerProfile))]
        private PlayerProfile _playerProfile;
        [SerializeField, DefaultToFirstInstance(typeof(FG.Common.Definition.RewardsSO))] private FG.Common.Definition.RewardsSO _rewardsSO;

        [SerializeField] Rennelor.Tools.MVVM.CollectionBinding _fameRewardsCollectionBinding;

        public IItemDefinition SelectedItemDefinition { get; private set; }
        
        private bool _shouldShowSeasonScreen;

        /// <summary>
        /// Raises a change on every set, even when the value is unchanged.
        /// </summary>
        public bool ShouldShowSeasonScreen
        {
            get => _shouldShowSeasonScreen;
            set
            {
                _shouldShowSeasonScreen = value;
                RaisePropertyChanged(nameof(ShouldShowSeasonScreen), value);
            }
        }

        private bool _shouldShowCelebrationPreview;

        public bool ShouldShowCelebrationPreview
        {
            get => _shouldShowCelebrationPreview;
            set
            {
                // Skips the notification when nothing changed.
                if (_shouldShowCelebrationPreview == value)
                    return;

                _shouldShowCelebrationPreview = value;
                RaisePropertyChanged(nameof(ShouldShowCelebrationPreview), value);
            }
        }

        public bool SelectedIsEquippable { get; private set; }
        private bool _selectedShouldShowItemType = false;

        public bool SelectedShouldShowItemType
        {
            get 
            {
                return _selectedShouldShowItemType;
            }
            private set
            {
                if (_selectedShouldShowItemType != value)
                {
                    _selectedShouldShowItemType = value;
                    RaisePropertyChanged(nameof(SelectedShouldShowItemType), SelectedShouldShowItemType);
                }
            }
        }

        private Season _currentSeasonCMSData;
        private bool _waitingForSeasonRefresh;

        /// <summary>
        /// Set when Update sees the season has ended, and reset only when UpdateSeason takes its
        /// new-season branch. The notification is deferred rather than raised immediately.
        /// </summary>
        public bool WaitingToRefreshSeason
        {
            get => _waitingForSeasonRefresh;
            set
            {
                _waitingForSeasonRefresh = value;
                RaisePropertyChangedDeferred(nameof(WaitingToRefreshSeason));
            }
        }

        /// <summary>
        /// Payload accepted by SetData to replace the serialized plinth controller.
        /// </summary>
        [Serializable]
        public class Data
        {
            public PlinthController PlinthController;
        }
        
        /// <summary>
        /// The time service may be null here. In that case Update does nothing until RefreshView
        /// reads it again. The name tag stays hidden until an interface item is previewed.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            GDbg.Assert(_plinthController != null);

            _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
            
            _timeService = BrisaRa.CatapultServices.CatapultServices.Instance?.TimeService;

            _nameTag.gameObject.SetActive(false);
        }

        void Start()
        {
            // These two registrations last for the object's lifetime and are released in Cleanup.
            _cmsDataParsedHandle = Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsed);
            _playerSeasonPassesUpdateHandle = Broadcaster.Instance.Register<PlayerSeasonPassesUpdateEvent>((_) => RefreshView());
        }

        /// <summary>
        /// The deeplink handler is registered only when no handle exists yet, so repeated SetData
        /// calls do not subscribe twice.
        /// </summary>
        public override void SetData(object data)
        {
            if (data is Data vmData)
            {
                _plinthController = vmData.PlinthController;
            }

            if (_deeplinkRaisedEventHandler == null)
            {
                _deeplinkRaisedEventHandler =
                    Broadcaster.Instance.Register<Deeplink.DeeplinkRaisedEvent>(OnDeeplinkRaisedEvent);
            }
        }

        protected override void OnDestroy()
        {
            Cleanup();
            base.OnDestroy();
        }

        /// <summary>
        /// Handles are deregistered but not nulled. The deeplink subscription is removed by its
        /// delegate rather than by its handle.
        /// </summary>
        public override void Cleanup()
        {
            if (_cmsDataParsedHandle != null)
            {
                Broadcaster.Instance.Deregister(_cmsDataParsedHandle);
            }
            if (_playerSeasonPassesUpdateHandle != null)
            {
                Broadcaster.Instance.Deregister(_playerSeasonPassesUpdateHandle);
            }
            if (_deeplinkRaisedEventHandler != null)
            {
                Broadcaster.Instance.Deregister<Deeplink.DeeplinkRaisedEvent>(OnDeeplinkRaisedEvent);
            }
        }

        private void OnEnable()
        {
            // Pressing up from the purchase or tier-skip button moves focus to the fame rewards
            // group.
            if (_rewardsScrollFocusableFameGroup != null && _rewardsScrollFocusableInstantGroup != null &&
                _focusableButtonPurchaseSeasonPass != null && _focusableButtonEnterTierSkips != null)
            {
                _focusableButtonPurchaseSeasonPass.topFocusable = _rewardsScrollFocusableFameGroup;
                _focusableButtonEnterTierSkips.topFocusable = _rewardsScrollFocusableFameGroup;
            }

            // The handler is registered before the first RefreshView call, so season updates that
            // arrive from here on also refresh the view.
            _playerSeasonUpdateHandle = Broadcaster.Instance.Register<PlayerSeasonUpdateEvent>((PlayerSeasonUpdateEvent _) =>
            {
                RefreshView();
                ScrollToNextRewardWhenReady();
            });

            RefreshView();
            _rewardSelectedHandle =
                Broadcaster.Instance.Register<SeasonScreenRewardGridPreviewEvent>(PreviewReward);
            ScrollToNextRewardWhenReady();
        }

        /// <summary>
        /// Waits kCenterSelectedRewardDelay, then waits until the fame rewards collection is ready.
        /// IsViewOnTop is checked after each wait because another view may cover this one during
        /// either wait.
        /// </summary>
        private void ScrollToNextRewardWhenReady()
        {
            this.PerformAction(kCenterSelectedRewardDelay, () =>
            {
                if (IsViewOnTop)
                {
                    this.ExecuteAfterPredicate(() => _fameRewardsCollectionBinding.IsCollectionReady, () =>
                    {
                        if (IsViewOnTop)
                        {
                            _rewardsScroll.ScrollToNextReward(true, true);
                        }
                    });
                }
            });
        }

        void OnDisable()
        {
            // Deregisters the handles taken in OnEnable and clears any active preview.
            Broadcaster.Instance.Deregister(_playerSeasonUpdateHandle);
            Broadcaster.Instance.Deregister(_rewardSelectedHandle);

            CancelPreviewReward();
        }

        /// <summary>
        /// Both delays are in seconds.
        /// </summary>
        private const float kCenterSelectedRewardDelay = 0.2f;
        private const float kRewardsInstantiationDelay = 0.1f;
        
        #region Deeplink

        private EventSystem.Handle? _deeplinkRaisedEventHandler;

        /// <summary>
        /// Only local deeplinks are handled. Their stripped segments go to OnDeeplinkSegment.
        /// </summary>
        private void OnDeeplinkRaisedEvent(Deeplink.DeeplinkRaisedEvent evt)
        {
            if (Deeplink.DeeplinkExtensions.IsLocal(evt.Deeplink))
            {
                OnDeeplinkSegment(Deeplink.DeeplinkExtensions.StrippedSegments(evt.Deeplink));
            }
        }

        /// <summary>
        /// Consumes one segment per call, recursing on the rest. For ["seasonpass","upsell"], it
        /// navigates to the Seasons view and then, in the navigation callback, handles ["upsell"]
        /// by opening the season pass popup. Segments it does not recognise are ignored.
        /// </summary>
        private void OnDeeplinkSegment(string[] segments)
        {
            if (segments == null || segments.Length == 0)
            {
                return;
            }

            // The menu manager is looked up again in case Awake found none.
            if (_mainMenuManager == null)
            {
                _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
            }

            switch (segments[0])
            {
                case "seasonpass":
                {
                    _mainMenuManager.DeeplinkNavigateView(MainMenuViews.Seasons, () =>
                    {
                        if (segments.Length > 1)
                        {
                            string[] nextSegments = ArrayUtils.SubArray(segments, 1, segments.Length - 1);
                            OnDeeplinkSegment(nextSegments);
                        }
                    });
                    break;
                }
                case "upsell":
                    _seasonPassPurchaseButtonVM.OpenSeasonPassPopup(ScreenTransitionType.FadeInAndOut);
                    break;
            }
        }
        #endregion

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            // Nav prompts are not changed while the season pass purchasing flow is active.
            if (ShouldShowNavPrompt)
            {
                if (_mainMenuManager == null)
                {
                    _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
                }

                // Select is listed with no action, and TouchBack returns to the main menu screen.
                Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action>
                {
                    { NavPrompt.Select, null },
                    { NavPrompt.TouchBack, _mainMenuManager.SwitchToMainMenuScreen },
                }));
            }

            // The highlight is restored only once the rewards collection has been built.
            if (_fameRewardsCollectionBinding.IsCollectionReady)
            {
                _rewardsScroll.HighlightFirstOrLastOptionHighlighted();
            }

            _seasonPassPurchaseButtonVM.OnGainFocus();
            _tierSkipButtonVM.OnGainFocus();
        }

        private bool ShouldShowNavPrompt =>
            !Singleton<SeasonPass>.Instance.IsSeasonPassPurchasingFlow;

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            // An empty NavPromptChanged event is raised whenever this view loses focus.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        protected override void Update()
        {
            base.Update();

            // Update does nothing until a time service is available.
            if (_timeService == null)
            {
                return;
            }
            
            // The time checks run only while season CMS data exists and the screen is shown.
            if (_currentSeasonCMSData != null && ShouldShowSeasonScreen)
            {
                // Refreshes the progress view at most once per _timeRefreshPeriod. The timestamp
                // advances only when the progress view exists.
                if (Time.realtimeSinceStartup > _lastTimeRefresh + _timeRefreshPeriod)
                {
                    if (_seasonProgressViewModel != null)
                    {
                        _seasonProgressViewModel.RefreshView(null);
                        _lastTimeRefresh = Time.realtimeSinceStartup;
                    }
                }
                // check if season is over
                if (!_currentSeasonCMSData.SeasonIsActive(_timeService.GetCurrentServerTime() - ServerDiffThreshold) &&
                    !WaitingToRefreshSeason)
                {
                    // end season
                    WaitingToRefreshSeason = true;
                    // The flag is set once per season, so this log appears once until a new season
                    // resets it.
                    Debug.Log("Waiting to refresh season...");
                }
            }
            
        }

        /// <summary>
        /// Reads the time service again, because it may have been unavailable in Awake.
        /// </summary>
        private void RefreshView()
        {
            _timeService = CatapultServices.CatapultServices.Instance?.TimeService;

            SeasonHistoryDto latestSeason =
                CatapultServices.CatapultServices.Instance?.PlayerSeasonService?.PlayerSeason
                    ?.CurrentSeason;
            // Compares record instances. A fresh record for the same season still reaches
            // UpdateSeason, which tells the cases apart by SeasonId.
            if (_currentSeason != latestSeason)
            {
                UpdateSeason(latestSeason);
            }
            
            // Delayed so the rewards scroll has time to create its reward children before they are
            // collected.
            this.PerformAction(kRewardsInstantiationDelay,
                (() =>
                {
                    _seasonRewardComponents = _rewardsScroll.GetComponentsInChildren<SeasonRewardViewModel>();
                    if (IsSeasonActive)
                    {
                        FameTierInfo? unlockedInfo = _currentSeason?.GetLastUnlockedTierInfo();
                        // Uses -1 when no tier is unlocked.
                        int index = unlockedInfo?.FameTierIndex ?? -1;
                        for (int i = 0; i < _seasonRewardComponents.Length; i++)
                        {
                            // The second argument is true for components up to the last unlocked
                            // fame tier, offset by the number of instant rewards. With tier index
                            // 3 and 2 instant rewards, components 0 to 5 get true. With no tier
                            // unlocked and 2 instant rewards, components 0 to 1 get true.
                            _seasonRewardComponents[i].SetTierSkipsMode(false, (i <= index + _rewardsScroll.InstantRewards.Count));
                        }
                    }
                }));
        }

        /// <summary>
        /// Ignored while a previous equip is still running, or when the selected item cannot be
        /// equipped.
        /// </summary>
        public void Equip()
        {
            // if prev equip hasn't finished
            if (_equipRoutine != null)
            {
                return;
            }

            if (!_selectedItemViewModel.ItemData.IsEquippable)
            {
                return;
            }

            // Stored so that Equip can reject overlapping requests until a callback clears it.
            _equipRoutine = StartCoroutine(EquipReward(_selectedItemViewModel.ItemData));
        }

        private IEnumerator EquipReward(IItemDefinition item)
        {
            if (!item.IsEquippable)
            {
                // This exits without clearing _equipRoutine, so Equip does not start this routine
                // for such items.
                yield break;
            }

            // Waits for the button tween before sending the request.
            if (_tweenEquipButton != null)
            {
                yield return _tweenEquipButton.ScaleUp();
            }
            
            // Snapshots the selections before equipping, so a failed request can restore them.
            CustomisationSelections previousCustomisations = new CustomisationSelections();
            _playerProfile?.CustomisationSelections?.CopyTo(previousCustomisations);

            // This is the profile's own selections object, passed directly to the equip call.
            CustomisationSelections customisationSelections = _playerProfile?.CustomisationSelections;

            PlayerUtils
            .EquipItemAndSendConfigureLoadoutCommand(item, customisationSelections, () =>
                {
                    // On success, recomputes the equip button state, so an item that is now
                    // equipped is no longer shown as equippable.
                    UpdateSelectedIsEquippable(item);
                    _equipRoutine = null;
                }).SubscribeWithOnError(
                    (Exception e) =>
                    {
                        HandleConfigureLoadoutRequestFailed(e, previousCustomisations);
                        _equipRoutine = null;
                    });
        }

        /// <summary>
        /// Shows an error popup and reports the failure. The saved selections are restored and
        /// broadcast only when the loadout differs from them.
        /// </summary>
        private void HandleConfigureLoadoutRequestFailed(Exception error,
            CustomisationSelections previousCustomisations)
        {
            BrisaRa.UI.PopupUtils.ShowErrorPopup("request_error", "request_error_save_config", null, null);
            FGReporting.SendReportForFailedRequest("ConfigureLoadoutOrEmotes", error, null);

            if (!previousCustomisations.LoadoutSelectionEquals(_playerProfile.CustomisationSelections))
            {
                _playerProfile.CustomisationSelections = previousCustomisations;
                CustomisationSelectionUtils.BroadcastCustomisationSelections(previousCustomisations);
            }
        }

        /// <summary>
        /// For the same SeasonId, it updates the fame tiers in place. Otherwise it resets the
        /// screen flags, rebuilds the tiers, and looks up CMS data for the new season.
        /// </summary>
        private void UpdateSeason(SeasonHistoryDto season)
        {
            // if we're just updating the seasons battle pass
            if (_currentSeason != null && season != null && _currentSeason.SeasonId == season.SeasonId)
            {
                _currentSeason = season;
                _rewardsScroll.UpdateFameTiers(season);
            }
            // if it's a new season
            else
            {
                // Cleared before the new season is assigned, so a stale end-of-season flag does
                // not carry over.
                WaitingToRefreshSeason = false;
                ShouldShowSeasonScreen = false;
                
                _currentSeason = season;
                // With no season, the screen stays hidden and listeners are told everything
                // changed.
                if (_currentSeason == null)
                {
                    RaiseAllPropertiesChanged();
                    return;
                }
                
                _rewardsScroll.SetFameTiers(season);
                
                _currentSeasonCMSData = null;
                // CMS data stays null when the season has no id or no CMS entry matches it. The
                // screen is then hidden, and Update skips its time checks.
                if (_currentSeason.SeasonId != null)
                {
                    if (CMSUtils.TryGetSeasonCMSData(_currentSeason.SeasonId, out Season season1))
                    {
                        _currentSeasonCMSData = season1;
                    }
                }

                // The screen is shown only when seasons are enabled and CMS data was found.
                ShouldShowSeasonScreen = PlayerTargetSettings.SeasonsEnabled &&
                                         _currentSeasonCMSData != null;
            }
            RaiseAllPropertiesChanged();
        }

        public void PreviewReward(SeasonScreenRewardGridPreviewEvent evt)
        {
            int index = evt.SelectedIndex;
            SeasonRewardData seasonReward = evt.SelectedReward;
            string rewardContentId = evt.RewardContentId;

            // Previews are ignored until season CMS data is loaded.
            if (_currentSeasonCMSData == null)
            {
                return;
            }
            
            // An unknown reward, or one with no items, clears the selection and the preview.
            if (!_rewardsSO.TryGetReward(rewardContentId, out RewardContents rewards) || rewards.Items.Length == 0)
            {
                _selectedItemViewModel.SetData(null);
                CancelPreviewReward();
                return;
            }
            
            // only showing 1 item per display case for now;
            RewardItem rewardMeta = rewards.Items[0];
            // The item definition is resolved from the item's group and item id.
            IItemDefinition currReward = CMSDatabaseSO.GetAssetWithId(rewardMeta.GroupIdString, rewardMeta.ItemId);

            UpdateSelectedIsEquippable(currReward);
            
            _selectedItemViewModel.SetData(currReward);

            PreviewReward(currReward, rewards.Items[0].Quantity, seasonReward.IsPremium);

            // Runs after SetData so that it reads the newly selected item's type.
            UpdateSelectedShouldShowItemType(_selectedItemViewModel);
        }
        
        private void UpdateSelectedShouldShowItemType(ItemDefinitionViewModel selectedItemViewModel)
        {
            // Hides the item-type label only for the crowns currency.
            bool shouldHideCrownItemType = selectedItemViewModel.ItemType == ItemType.Currency &&
                                           "crowns" == selectedItemViewModel.ItemData.ItemId;
            SelectedShouldShowItemType = !shouldHideCrownItemType;
        }

        private void PreviewReward(IItemDefinition item, int quantity = 1, bool isPremium = false)
        {
            // The previous preview is cancelled first, so each new PreviewItemEvent follows a
            // cancel event.
            CancelPreviewReward();
            
            // A null item leaves the preview in its cancelled state.
            if (item == null)
            {
                return;
            }

            SelectedItemDefinition = item;
            RaisePropertyChanged(nameof(SelectedItemDefinition));

            if (item.ItemType == ItemType.Interface)
            {
                PreviewInterface(item);
            }
            else if (item.ItemType == ItemType.Currency)
            {
                // Gems take the hard-currency path. Other currencies go to PreviewCurrency, which
                // animates only crowns and kudos.
                if (item.ItemId == "gems")
                {
                    PreviewHardCurrency(item);
                }
                else
                {
                    PreviewCurrency(item);
                }
            }

            // The option is set only for VictoryOption items. SetPreviewType needs it to request a
            // celebration preview.
            VictoryOption victoryOption = null;
            if (item is VictoryOption option)
            {
                victoryOption = option;
            }

            SetPreviewType(item.ItemType, item.ItemId, victoryOption);
            Broadcaster.Instance.Broadcast(new PreviewItemEvent(item, quantity).SetId(PreviewEventId.SeasonPass).SetPremium(isPremium));
        }
        
        /// <summary>
        /// Leaves SelectedIsEquippable unchanged when nothing is selected in the scroll.
        /// </summary>
        private void UpdateSelectedIsEquippable(IItemDefinition itemDefinition)
        {
            SeasonRewardData currSelected = _rewardsScroll.GetCurrentlySelected();
            if (currSelected == null)
            {
                return;
            }
            // True only when the selected reward is unlocked, the item can be equipped, and the
            // item is not already equipped.
            SelectedIsEquippable = currSelected.IsUnlocked && itemDefinition.IsEquippable &&
                                   !_playerProfile.CustomisationSelections.IsEquipped(itemDefinition);
            Debug.LogWarning($"Selected reward Equip button active = {SelectedIsEquippable} " +
                             $"(unlocked = {currSelected.IsUnlocked}; " +
                             $"equippable = {itemDefinition.IsEquippable}; " +
                             $"alreadyEquipped = {_playerProfile.CustomisationSelections.IsEquipped(itemDefinition)}");
            RaisePropertyChanged(nameof(SelectedIsEquippable));
        }

        /// <summary>
        /// A previewed nameplate is shown with the player's current nickname, and a previewed
        /// nickname with the current nameplate. Other interface items leave the name tag as it was
        /// but still punch it.
        /// </summary>
        private void PreviewInterface(IItemDefinition item)
        {
            switch (item)
            {
                case NameplateOption _:
                {
                    string localPlayerKey = Singleton<GlobalGameStateClient>.Instance.GetLocalPlayerKey();

                    NicknameOption currNicknameOption = _playerProfile.CustomisationSelections?.NicknameOption;

                    _nameTag.UpdateDisplay(localPlayerKey, ClientBuildDetails.Platform, currNicknameOption,
                        (NameplateOption) item);
                    break;
                }
                case NicknameOption _:
                {
                    string localPlayerKey = Singleton<GlobalGameStateClient>.Instance.GetLocalPlayerKey();

                    NameplateOption currNameplateOption = _playerProfile.CustomisationSelections?.NameplateOption;

                    _nameTag.UpdateDisplay(localPlayerKey, ClientBuildDetails.Platform,
                        (NicknameOption) item, currNameplateOption);
                    break;
                }
            }

            // Completing the previous punch resets the scale before the new punch starts.
            _punchNameTagTween?.Complete();
            _punchNameTagTween = _nameTag.transform.DOPunchScale(_nameTagScalePunch * Vector3.one,
                _nameTagScalePunchDuration);
        }

        /// <summary>
        /// Only crowns and kudos are animated here. Other ids do nothing.
        /// </summary>
        private void PreviewCurrency(IItemDefinition item)
        {
            if (string.Equals(item.ItemId, "crowns"))
            {
                _crownPreviewTween?.Complete();
                _crownPreviewTween =
                    _plinthController.CrownRoot.transform.DOPunchScale(_currencyScalePunch * Vector3.one,
                        _currencyScalePunchDuration);
            }
            else if (string.Equals(item.ItemId, "kudos"))
            {
                _kudosPreviewTween?.Complete();
                _kudosPreviewTween =
                    _plinthController.KudosRoot.transform.DOPunchScale(_currencyScalePunch * Vector3.one,
                        _currencyScalePunchDuration);
            }
        }

        /// <summary>
        /// Animates only when the id is gems.
        /// </summary>
        private void PreviewHardCurrency(IItemDefinition item)
        {
            if (string.Equals(item.ItemId, "gems"))
            {
                _gemPreviewTween?.Complete();
                _gemPreviewTween =
                    _plinthController.GemRoot.transform.DOPunchScale(_currencyScalePunch * Vector3.one,
                        _currencyScalePunchDuration);
            }
        }

        /// <summary>
        /// Clears the selected item, broadcasts a cancel for the season pass preview, and resets
        /// the plinth through SetPreviewType with ItemType.None.
        /// </summary>
        private void CancelPreviewReward()
        {
            SelectedItemDefinition = null;
            RaisePropertyChanged(nameof(SelectedItemDefinition));
            
            Broadcaster.Instance.Broadcast((new CancelPreviewItemEvent()).SetId(PreviewEventId.SeasonPass));
            
            SetPreviewType(ItemType.None);
        }

        /// <summary>
        /// The name tag is visible only for interface items. Currency ids select the matching
        /// plinth state, and unmatched currencies leave the state unchanged. A celebration item
        /// with a victory option requests a celebration preview and empties the plinth. Any other
        /// type, including None, shows the character.
        /// </summary>
        private void SetPreviewType(ItemType itemType, string itemId = "", VictoryOption victoryOption = null)
        {
            _nameTag.gameObject.SetActive(itemType == ItemType.Interface);
            ShouldShowCelebrationPreview = victoryOption != null && itemType == ItemType.Celebration;

            switch (itemType)
            {
                case ItemType.Interface:
                    _plinthController.SetState(PlinthController.State.None);
                    break;
                case ItemType.Currency:
                    if (string.Equals(itemId, "kudos"))
                    {
                        _plinthController.SetState(PlinthController.State.Kudos);
                    }
                    else if (string.Equals(itemId, "crowns"))
                    {
                        _plinthController.SetState(PlinthController.State.Crown);
                    }
                    else if (string.Equals(itemId, "gems"))
                    {
                        _plinthController.SetState(PlinthController.State.Gems);
                    }
                    break;

                case ItemType.Celebration:
                    if (victoryOption != null)
                    {
                        Broadcaster.Instance.Broadcast(new RequestCelebrationPreview
                        {
                            VictoryOption = victoryOption
                        });
                        _plinthController.SetState(PlinthController.State.None);
                    }
                    break;
                default:
                    _plinthController.SetState(PlinthController.State.Character);
                    break;
            }
        }

        /// <summary>
        /// Clearing _currentSeason before the call forces UpdateSeason's new-season branch, so CMS
        /// data is looked up again after it is parsed.
        /// </summary>
        private void OnCMSDataParsed(CMSDataParsedEvent evt)
        {
            if (_currentSeason != null)
            {
                SeasonHistoryDto season = _currentSeason;
                _currentSeason = null;
                UpdateSeason(season);
            }
        }

        /// <summary>
        /// Delegates to the season pass singleton.
        /// </summary>
        public bool HasCurrentSeasonPass => Singleton<SeasonPass>.Instance.HasCurrentSeasonPass;
    }
}
