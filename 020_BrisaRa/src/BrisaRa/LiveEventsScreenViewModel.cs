/*
 * Drives the live event screen. It reads the active event from the live-events manager, copies its
 * title, description, image ids and expiry into bound properties, and exposes the event's
 * challenges. Milestone rewards in a grid are either claimed or previewed. A claim goes through
 * the manager, then shows a reward popup and, after a delay, equips the reward, restoring the
 * previous loadout if that request fails. Nav prompts are rebuilt on focus, highlight and preview
 * changes. Milestone and manager-update subscriptions are paired between OnEnable and OnDisable,
 * while the green-screen subscription spans Awake to OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Catapult;
using Catapult.Protocol;
using Events;
using FG.Common;
using FG.Common.CMS;
using FG.Common.UI;
using BrisaRa.LiveEvents;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Rennelor.Tools.ParsingUtils;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public class LiveEventsScreenViewModel : FocusableViewModel
    {
        [Header("References")]
        [SerializeField] private RemainingTimeViewModel _remainingTimeViewModel = default;
        [SerializeField] private LiveEventsMilestoneRewardPreviewViewModel _rewardPreviewViewModel = default;
        [SerializeField] private RewardGrid _rewardGrid = default;
        
        [Header("Audio")]
        [AudioEvent, SerializeField] private string _audioOnPopup = default;
        [AudioEvent, SerializeField] private string _audioOnHardCurrencyPopup = default;

        [Header("Reward Claimed Popup")]
        [SerializeField] private float _equipRewardDelay = 0.25f;

        [Space]
        [DefaultToFirstInstance, SerializeField] private PlayerProfile _playerProfile;

        private MainMenuManager _mainMenuManager = default;

        /// <summary>
        /// Assigned only in SetData. OnEnable declares a local of the same name that shadows this
        /// field.
        /// </summary>
        private LiveEventData _liveEventData = default;

        private string _backgroundImageDLCId;
        public string BackgroundImageDLCId
        {
            get { return _backgroundImageDLCId; }
            set { _backgroundImageDLCId = value; RaisePropertyChanged(nameof(BackgroundImageDLCId)); }
        }

        private string _promotionalImageDLCId;

        public string PromotionalImageDLCId
        {
            get { return _promotionalImageDLCId; }
            set { _promotionalImageDLCId = value; RaisePropertyChanged(nameof(PromotionalImageDLCId)); }
        }

        private string _activeEventTitle;

        public string ActiveEventTitle
        {
            get { return _activeEventTitle; }
            set { _activeEventTitle = value; RaisePropertyChanged(nameof(ActiveEventTitle)); }
        }

        private string _activeEventDesc;

        public string ActiveEventDesc
        {
            get { return _activeEventDesc; }
            set { _activeEventDesc = value; RaisePropertyChanged(nameof(ActiveEventDesc)); }
        }

        private bool _isMilestoneRewardPreviewActive;

        public bool IsMilestoneRewardPreviewActive
        {
            get { return _isMilestoneRewardPreviewActive; }
            set { _isMilestoneRewardPreviewActive = value; RaisePropertyChanged(nameof(IsMilestoneRewardPreviewActive)); }
        }

        private bool _isGreenScreenCaptureToolEnabled;

        /// <summary>
        /// Unlike the other properties here, this one raises a change only when the value actually
        /// differs.
        /// </summary>
        public bool IsGreenScreenCaptureToolEnabled
        {
            get => _isGreenScreenCaptureToolEnabled;
            set
            {
                if(_isGreenScreenCaptureToolEnabled != value)
                {
                    _isGreenScreenCaptureToolEnabled = value;
                    RaisePropertyChanged(nameof(IsGreenScreenCaptureToolEnabled));
                }
            }
        }
        
        /// <summary>
        /// When the event has entries, the event's own list instance is returned. Null data or an
        /// empty list yields a new empty list on every read, and an error is logged only in the
        /// null case.
        /// </summary>
        public List<LiveEventChallengeData> ChallengesEntries
        {
            get
            {
                if (_liveEventData != null)
                {
                    if (_liveEventData.ChallengeDatas.Count > 0)
                    {
                        return _liveEventData.ChallengeDatas;
                    }
                }
                else 
                {
                    GDbg.DebugLogError("Live event data shouldn't be null!");
                }

                return new List<LiveEventChallengeData>(0);
            }
        }


        /// <summary>
        /// The green-screen event is registered here rather than in OnEnable, so the screen keeps
        /// tracking the capture tool while disabled. If the menu-background toggle is already on at
        /// startup, the background state is applied immediately.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();

            Broadcaster.Instance.Register<UpdateGreenScreenCaptureToolStateEvent>(OnUpdateGreenScreenCaptureToolStateEvent);
            
            if (Singleton<CaptureToolsManager>.Instance.IsCaptureToolsToggleMenuBackgroundEnabled)
            {
                UpdateBackgroundVisibility(true);
            }
        }

        protected override void OnDestroy()
        {
            Broadcaster.Instance.Deregister<UpdateGreenScreenCaptureToolStateEvent>(OnUpdateGreenScreenCaptureToolStateEvent);
            
            base.OnDestroy();
        }

        /// <summary>
        /// With no active event this returns before any subscription or SetData call, so nothing is
        /// registered for that enable. Otherwise the screen is filled first, and only then are the
        /// milestone and update handlers attached.
        /// </summary>
        private void OnEnable()
        {
            var _liveEventData = Singleton<LiveEventsManager>.Instance.GetActiveLiveEvent();
            if (_liveEventData == null)
            {
                return;
            }
            _remainingTimeViewModel.OnRemainingTimeFinish += OnRemainTimeFinish;

            SetData(_liveEventData);

            Broadcaster.Instance.Register<MilestoneRewardClaimedEvent>(OnMilestoneRewardClaimedEvent);
            Broadcaster.Instance.Register<MilestoneRewardSelectedGridOptionEvent>(OnMilestoneRewardSelected);
            Broadcaster.Instance.Register<MilestoneRewardHighlightedGridOptionEvent>(OnMilestoneRewardHighlighted);

            if (Singleton<LiveEventsManager>.Instance != null)
            {
                Singleton<LiveEventsManager>.Instance.OnLiveEventUpdate += OnLiveEventUpdated; 
            }
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            Singleton<RewiredManager>.Instance.SetActiveMap(RewiredManager.MenuControlMap);
            UpdateNavPrompts();
        }

        /// <summary>
        /// Outside preview, the highlighted option picks the prompt: Collect when it is next to be
        /// claimed, Preview otherwise. Both prompts call the same handler, which decides again for
        /// itself. Touch-back returns to the main menu. Inside preview, both back prompts close the
        /// preview instead.
        /// </summary>
        private void UpdateNavPrompts()
        {
            var prompts = new Dictionary<NavPrompt, Action>();
            if (!IsMilestoneRewardPreviewActive)
            {
                var highlightedOption = _rewardGrid.HighlightedOption;
                if (highlightedOption != null && highlightedOption.TryGetComponent<LiveEventsContainerViewModel>(out var option) && option.IsNextToBeClaimed)
                {
                    prompts.Add(NavPrompt.Collect, TryClaimOrPreviewHighlightedMilestone);
                }
                else
                {
                    prompts.Add(NavPrompt.Preview, TryClaimOrPreviewHighlightedMilestone);
                }
                
                prompts.Add(NavPrompt.TouchBack, _mainMenuManager.SwitchToMainMenuScreen);
            }
            else
            {
                prompts.Add(NavPrompt.Back, SetDefaultView);
                prompts.Add(NavPrompt.TouchBack, SetDefaultView);
            }
            
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(prompts));
        }

        /// <summary>
        /// Restores the input map that was active before OnGainFocus switched it, then broadcasts a
        /// NavPromptChanged built without a prompt map.
        /// </summary>
        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            Singleton<RewiredManager>.Instance.RestorePreviousMapState();
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        /// <summary>
        /// If the active event has ended by the time the screen is disabled,
        /// LiveEventMenuTabChangedEvent is broadcast before the update handler is detached.
        /// </summary>
        private void OnDisable()
        {
            _remainingTimeViewModel.OnRemainingTimeFinish -= OnRemainTimeFinish;
            Broadcaster.Instance.Deregister<MilestoneRewardClaimedEvent>(OnMilestoneRewardClaimedEvent);
            Broadcaster.Instance.Deregister<MilestoneRewardSelectedGridOptionEvent>(OnMilestoneRewardSelected);
            Broadcaster.Instance.Deregister<MilestoneRewardHighlightedGridOptionEvent>(OnMilestoneRewardHighlighted);

            if (Singleton<LiveEventsManager>.Instance != null)
            {
                if (Singleton<LiveEventsManager>.Instance.GetActiveLiveEvent() == null)
                {
                    Broadcaster.Instance.Broadcast(new LiveEventMenuTabChangedEvent());
                }
                Singleton<LiveEventsManager>.Instance.OnLiveEventUpdate -= OnLiveEventUpdated; 
            }
        }

        private void OnMilestoneRewardHighlighted(MilestoneRewardHighlightedGridOptionEvent evt)
        {
            UpdateNavPrompts();
        }

        /// <summary>
        /// This only unsubscribes itself, so the timer's finish callback is handled at most once
        /// per enable.
        /// </summary>
        private void OnRemainTimeFinish()
        {
            _remainingTimeViewModel.OnRemainingTimeFinish -= OnRemainTimeFinish;
        }

        /// <summary>
        /// Input that isn't LiveEventData is ignored. DataCMS and both of its images are read
        /// without null checks, so they must be present. Preview is reset, so each refresh returns
        /// to the grid view, and ChallengesEntries is raised so that bindings re-read the list.
        /// </summary>
        public override void SetData(object data)
        {
            if (!(data is LiveEventData liveEventData))
            {
                return;
            }

            _liveEventData = liveEventData;

            ActiveEventTitle = _liveEventData.DataCMS.Title;
            ActiveEventDesc = _liveEventData.DataCMS.Description;
            BackgroundImageDLCId = _liveEventData.DataCMS.BackgroundImage.Id;
            PromotionalImageDLCId = _liveEventData.DataCMS.PromotionalImage.Id;

            _remainingTimeViewModel.SetExpirationTime(_liveEventData.GetExpirationTime());

            IsMilestoneRewardPreviewActive = false;

            RaisePropertiesChanged(nameof(ChallengesEntries));
        }

        /// <summary>
        /// The active event is re-read on each manager update. When no event is active, the screen
        /// keeps the last data it was given.
        /// </summary>
        private void OnLiveEventUpdated()
        {
            LiveEventData liveEventData = Singleton<LiveEventsManager>.Instance.GetActiveLiveEvent();
            if (liveEventData == null)
            {
                return;
            }
            SetData(liveEventData);
        }

        public void SetPlinthController(PlinthController plinthController)
        {
            _rewardPreviewViewModel?.SetPlinthController(plinthController);
        }

        /// <summary>
        /// The manager claim carries the event's required XP and milestone index. The popup
        /// coroutine starts only in the success callback, with EquipReward as the popup's equip
        /// callback. A failure shows the generic claim-error modal instead.
        /// </summary>
        private void OnMilestoneRewardClaimedEvent(MilestoneRewardClaimedEvent evt)
        {
            LiveEventData liveEvent = Singleton<LiveEventsManager>.Instance.GetActiveLiveEvent();
            
            Singleton<LiveEventsManager>.Instance.ClaimLiveEventMilestoneReward(liveEvent, evt.XpRequired, evt.MilestoneIndex, true, () =>
            {
                StartCoroutine(ShowRewardPopup(evt.RewardContents, EquipReward));
            }, OnClaimLiveEventMilestoneRewardError);
        }
        
        /// <summary>
        /// Opens the reward screen as a faded popup with a scrim and configures it as a Season
        /// reward. It plays the hard-currency sound when the contents include hard currency, then
        /// yields on the popup's reward routine, so the coroutine lasts as long as that routine.
        /// </summary>
        private IEnumerator ShowRewardPopup(RewardContents reward, Action<IItemDefinition> onEquipReward = null)
        {
            ScreenMetaData metaData = new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup,
                Transition = ScreenTransitionType.FadeInAndOut,
                TransitionTime = 0.3f,
                UseScrim = true,
                RewiredMap = 6
            };

            Prefab_UI_RewardDirect rewardPopup = Singleton<UIManager>.Instance.ShowScreen<Prefab_UI_RewardDirect>(metaData);
            rewardPopup.Setup(reward, Prefab_UI_RewardBase.ModalRewardType.Season, null, onEquipReward);

            AudioManager.PlayOneShot(reward.ContainsHardCurrency() ? _audioOnHardCurrencyPopup : _audioOnPopup);

            yield return rewardPopup.PerformRewardRoutine();
        }

        /// <summary>
        /// Items that can't be equipped are skipped. The snapshot of the current loadout is taken
        /// when the delayed action runs, not when the popup calls back. It is taken before the
        /// equip changes the selections.
        /// </summary>
        private void EquipReward(IItemDefinition item)
        {
            if (!item.IsEquippable)
            {
                return;
            }
            
            ActionsUtils.PerformAction(this, _equipRewardDelay, () =>
            {
                var previousCustomisations = new CustomisationSelections();
                _playerProfile?.CustomisationSelections?.CopyTo(previousCustomisations);

                var selectedCustomisations = _playerProfile?.CustomisationSelections;
                PlayerUtils.EquipItemAndSendConfigureLoadoutCommand(item, selectedCustomisations, () => Broadcaster.Instance.Broadcast(new CancelPreviewItemEvent()))
                    .SubscribeWithOnError((error) => HandleConfigureLoadoutRequestFailed(error, previousCustomisations));
            });
        }
        
        /// <summary>
        /// Shows an error popup and reports the failure. The snapshot is restored, and broadcast to
        /// other listeners, only when the current loadout differs from it.
        /// </summary>
        private void HandleConfigureLoadoutRequestFailed(Exception error, CustomisationSelections previousCustomisations)
        {
            PopupUtils.ShowErrorPopup("request_error", "request_error_save_config", null, null);
            global::FGReporting.SendReportForFailedRequest("ConfigureLoadoutOrEmotes", error);
            if (!previousCustomisations.LoadoutSelectionEquals(_playerProfile.CustomisationSelections))
            {
                _playerProfile.CustomisationSelections = previousCustomisations;
                CustomisationSelectionUtils.BroadcastCustomisationSelections(previousCustomisations);
            }
        }

        private void OnClaimLiveEventMilestoneRewardError(Exception e)
        {
            ModalMessageData modalMessageData = new ModalMessageData
            {
                Title = "request_error",
                Message = "request_error_claim_reward",
                ModalType = UIModalMessage.ModalType.MT_OK
            };
            Singleton<PopupManager>.Instance.Show(PopupInteractionType.Error, modalMessageData);
        }

        private void OnMilestoneRewardSelected(MilestoneRewardSelectedGridOptionEvent evt)
        {
            TryClaimOrPreviewMilestone(evt.SelectedOption);
        }

        /// <summary>
        /// The Collect and Preview prompts share this handler. With nothing highlighted, it does
        /// nothing.
        /// </summary>
        private void TryClaimOrPreviewHighlightedMilestone()
        {
            var highlightedOption = _rewardGrid.HighlightedOption;
            if (highlightedOption == null)
            {
                return;
            }
            TryClaimOrPreviewMilestone(highlightedOption);
        }

        /// <summary>
        /// The next claimable milestone is collected. Any other option with reward data opens the
        /// preview, and an option without reward data does nothing. Grid options that lack the
        /// container component only log an error.
        /// </summary>
        private void TryClaimOrPreviewMilestone(GridOption gridOption)
        {
            if (gridOption.TryGetComponent<LiveEventsContainerViewModel>(out var option))
            {
                if (option.IsNextToBeClaimed)
                {
                    option.CollectReward();
                }
                else if(option.RewardItemData != null)
                {
                    SetMilestoneRewardPreview(option.RewardItemData);
                }
            }
            else
            {
                Debug.LogError("Impossible to get LiveEventsContainerViewModel component");
            }
        }

        /// <summary>
        /// The preview flag is set before UpdateNavPrompts runs, so the back prompts replace
        /// Collect or Preview.
        /// </summary>
        private void SetMilestoneRewardPreview(RewardItem rewardItem)
        {
            IsMilestoneRewardPreviewActive = true;
            _rewardPreviewViewModel?.SetData(rewardItem);
            UpdateNavPrompts();
        }

        /// <summary>
        /// This acts only while a preview is open, so back presses in the grid view play no sound
        /// and leave the prompts unchanged.
        /// </summary>
        private void SetDefaultView()
        {
            if (IsMilestoneRewardPreviewActive)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericBack);
                IsMilestoneRewardPreviewActive = false;
                UpdateNavPrompts();
            }
        }
        private void OnUpdateGreenScreenCaptureToolStateEvent(UpdateGreenScreenCaptureToolStateEvent evt)
        {
            UpdateBackgroundVisibility(evt.Enabled);
        }

        /// <summary>
        /// IsMilestoneRewardPreviewActive is also re-raised without changing its value, so its
        /// listeners re-read it whenever the background state is applied.
        /// </summary>
        private void UpdateBackgroundVisibility(bool enabled)
        {
            IsGreenScreenCaptureToolEnabled = enabled;
            RaisePropertyChanged(nameof(IsMilestoneRewardPreviewActive));
        }
    }
}
