/*
 * Hosts the customiser screen and switches between its top-level button screen and three submenus:
 * outfits, theatrics and interface. It also sends cosmetic changes to the cosmetics service.
 * SetData must supply the plinth controller and top bar before the object is enabled, because
 * OnEnable opens the button screen and that dereferences both. Save requests arrive as broadcast
 * events registered in Awake and deregistered in OnDestroy. Each request shows a shared loading
 * spinner and hides it on completion. A failed loadout or emote request restores the previous
 * selections and raises an error popup, and leaving a submenu that has changes asks whether to
 * keep them.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Loadables;
using FG.Common.UI;
using BrisaRa.Support;
using BrisaRa.UI;
using MIVAREX.Utility;
using UnityEngine;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Rennelor.Logging;
using UniRx;

namespace BrisaRa.Customiser
{
    /// <summary>
    /// Bundles the scene objects that SetData hands to the plinth, the outfit menu, the emotes
    /// section and the top bar.
    /// </summary>
    public struct CustomiserScreenData
    {
        public PlinthController PlinthController;
        public Animator CharacterAnimator;
        public GameObject TopBar;

        public CustomiserScreenData(PlinthController plinthController, Animator characterAnimator, GameObject topBar)
        {
            PlinthController = plinthController;
            CharacterAnimator = characterAnimator;
            TopBar = topBar;
        }
    }

    public class CustomiserScreenViewModel : FocusableViewModel
    {
        /// <summary>
        /// Localisation key used as the title of the keep-or-discard popup shown by ExitSubMenu.
        /// </summary>
        public const string ChangeConfirmHeader = "customizer_confirm_header";

        /// <summary>
        /// Input map that is enabled for player 0 while this screen has focus. OnLoseFocus restores
        /// the earlier map state.
        /// </summary>
        private const int MainMenuInputMap = 13;
        
        [SerializeField] private SwitchableView _switchableView;
        [SerializeField] private SwitchableViewFocusHandler _focusHandler;
        [SerializeField] private CustomiserEmotesSection _emotesSection;
        
        [SerializeField] private OutfitMenuViewModel _outfitMenuViewModel;
        [SerializeField] private TheatricsMenuViewModel _theatricsMenuViewModel;
        [SerializeField] private InterfaceMenuViewModel _interfaceMenuViewModel;

        /// <summary>
        /// The tab input handler's selection is reset on every enable so the screen always reopens
        /// from its first tab.
        /// </summary>
        [SerializeField] private BrisaRa.UI.TabsMenuInputHandler _menuInputHandler;

        /// <summary>
        /// If the profile holds no selections, Awake fills them with an empty set. Every request
        /// command is built from these selections.
        /// </summary>
        [SerializeField]
        [DefaultToFirstInstance(typeof(PlayerProfile))]
        private PlayerProfile _playerProfile;

        private PlinthController _plinthController;
        private GameObject _topBar;
        private Events.EventSystem.Handle _sendUpdateLoadoutRequestEvent;
        private Events.EventSystem.Handle _sendUpdateEmotesRequestEvent;
        private Events.EventSystem.Handle _sendUpdateFavouritesRequestEvent;
        private BrisaRa.UI.LoadingSpinnerHelper _loadingSpinner;
        
        /// <summary>
        /// Holds the loadout and emote request subscriptions so OnDestroy can dispose of any still
        /// pending.
        /// </summary>
        private CompositeDisposable _subscriptions = new CompositeDisposable();
        
        private string _currentScreenText = string.Empty;
        private bool _submenuSupportsRandomize = false;

        /// <summary>
        /// Casts the switchable view's index straight to the enum. The enum values must therefore
        /// match the child view order, the same mapping OpenCustomiserOption uses in reverse.
        /// </summary>
        public CustomiserScreens CurrentScreen { get => (CustomiserScreens)_switchableView.CurrentViewIndex; }
        public string CurrentScreenText
        {
            get => _currentScreenText;
            set
            {
                _currentScreenText = value;
                RaisePropertyChanged(nameof(CurrentScreenText));
            }
        }

        public bool SubmenuSupportsRandomize
        {
            get => _submenuSupportsRandomize;
            set
            {
                _submenuSupportsRandomize = value;
                RaisePropertyChanged(nameof(SubmenuSupportsRandomize));
            }
        }

        /// <summary>
        /// Item IDs for the "no item" choice in each costume slot.
        /// </summary>
        private static readonly List<string> _noneOptionIDs = new List<string>
        {
            "top_none_01",
            "bottom_none_01",
            "monolithic_none_01"
        };

        /// <summary>
        /// Matching is exact and case-sensitive against the three IDs above.
        /// </summary>
        public static bool IsANoneID(string itemId)
        {
            return _noneOptionIDs.Contains(itemId);
        }

        /// <summary>
        /// Data of any other type is logged as an error. The earlier references are then left as
        /// they were.
        /// </summary>
        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is CustomiserScreenData customiserScreenData)
            {
                _plinthController = customiserScreenData.PlinthController;
                _outfitMenuViewModel.SetAnimator(customiserScreenData.CharacterAnimator);
                _topBar = customiserScreenData.TopBar;

                _emotesSection.SetData(new CustomiserEmotesSectionData(customiserScreenData.CharacterAnimator));
            }
            else
            {
                MTLog.Debug.LogError(Category.NetworkFSS, "Data was not CustomiserScreenData");
            }
        }

        /// <summary>
        /// Registering here rather than in OnEnable keeps save requests handled while the screen is
        /// disabled, until OnDestroy deregisters them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            
            _sendUpdateLoadoutRequestEvent = Events.Broadcaster.Instance.Register<OnSendUpdateLoadoutRequest>(OnSendUpdateLoadoutRequest);
            _sendUpdateEmotesRequestEvent = Events.Broadcaster.Instance.Register<OnSendUpdateEmotesRequest>(OnSendUpdateEmotesRequest);
            _sendUpdateFavouritesRequestEvent = Events.Broadcaster.Instance.Register<OnSendFavouritesRequest>(OnSendFavouritesRequest);
            
            if (_playerProfile.CustomisationSelections == null)
            {
                _playerProfile.CustomisationSelections = new CustomisationSelections();
            }

            _loadingSpinner = new LoadingSpinnerHelper();
        }

         /// <summary>
         /// The 0.5 second delay lasts only while the screen is enabled. OnDisable sets it back to
         /// 0. Every enable resets the tabs and returns to the button screen, even if a submenu was
         /// open when the screen was last disabled.
         /// </summary>
         private void OnEnable()
        {
            // increase timer before loading options.
            if (LoadableAssetManager.Instance != null)
            {
                LoadableAssetManager.Instance.AssetLoadDelay = 0.5f;
            }

            _menuInputHandler.ResetTabSelection();
            OpenCustomiserOption(CustomiserScreens.SelectButtons);
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            _focusHandler.OnParentViewGainedFocus();
            RewiredManager.Instance.EnableMap(MainMenuInputMap, 0, false);
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            _focusHandler.OnParentViewLostFocus();
            
            // In case we were showing nav prompts from a submenu
            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
            RewiredManager.Instance.RestorePreviousMapState(0, false);
        }

        private void OnDisable()
        {
            if (LoadableAssetManager.Instance != null)
            {
                LoadableAssetManager.Instance.AssetLoadDelay = 0;
            }
        }

        /// <summary>
        /// The button screen shows the top bar, clears the title and sets the music parameter to 1.
        /// Every submenu hides the bar, titles itself with the lower-cased enum name, sets the
        /// parameter to 2 and plays the enter sound. Randomise is only offered in Outfits. The
        /// plinth character is hidden only in Interface. The enum value is also used as the view
        /// index, so Outfits switches to the child view at that same index.
        /// </summary>
        public void OpenCustomiserOption(CustomiserScreens option)
        {
            bool isSelectButtonsScreen = option == CustomiserScreens.SelectButtons;
            if (isSelectButtonsScreen)
            {
                _topBar.SetActive(true);
                CurrentScreenText = "";

                AudioManager.SetGlobalParam(AudioManager.EventMasterData.MainMenuMusicParam, 1f);
            }
            else
            {
                _topBar.SetActive(false);
                // Uses the requested option, so this is the text of the screen being opened.
                CurrentScreenText = option.ToString().ToLower();
                
                AudioManager.SetGlobalParam(AudioManager.EventMasterData.MainMenuMusicParam, 2f);
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserEnter);
            }
            
            SubmenuSupportsRandomize = (option == CustomiserScreens.Outfits);
            _plinthController.SetState(option == CustomiserScreens.Interface ? PlinthController.State.None : PlinthController.State.Character);
            var defaultViewIndex = (int)option;
            _switchableView.SetView(defaultViewIndex);
        }

        /// <summary>
        /// Checks only the submenu currently shown. With no pending change it leaves at once and
        /// discards. Otherwise it shows an OK/Cancel popup, and the popup's result is passed as
        /// keepChanges, so OK saves and Cancel discards.
        /// </summary>
        public void ExitSubMenu()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.MainMenuMidBack);
            bool isAnOptionChanged = false;
            string changeMessage = string.Empty;
            switch (CurrentScreen)
            {
                case CustomiserScreens.Outfits:
                    if (_outfitMenuViewModel.IsAnOptionSelected())
                    {
                        isAnOptionChanged = true;
                        changeMessage = _outfitMenuViewModel.ChangeConfirmMessage();
                    }
                    break;
                case CustomiserScreens.Theatrics:
                    if (_theatricsMenuViewModel.IsAnOptionSelected())
                    {
                        isAnOptionChanged = true;
                        changeMessage = _theatricsMenuViewModel.ChangeConfirmMessage();
                    }
                    break;
                case CustomiserScreens.Interface:
                    if (_interfaceMenuViewModel.IsAnOptionSelected())
                    {
                        isAnOptionChanged = true;
                        changeMessage = _interfaceMenuViewModel.ChangeConfirmMessage();
                    }
                    break;
            }

            if (isAnOptionChanged)
            {
                var popupData = new ModalMessageData
                {
                    Title = ChangeConfirmHeader,
                    Message = changeMessage,
                    LocaliseMessage = UIModalMessage.LocaliseOption.Localised,
                    ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                    OkButtonType = UIModalMessage.OKButtonType.Positive,
                    OkTextOverrideId = "graphics_settings_save",
                    CancelTextOverrideId = "graphics_settings_discard",
                    OnCloseButtonPressed = wasOk => DoExitSubMenu(wasOk)
                };
                PopupManager.Instance.Show(PopupInteractionType.Query, popupData, null);
            }
            else
            {
                DoExitSubMenu(false);
            }
        }

        /// <summary>
        /// The submenu handles keep-or-discard before the view switches back, while CurrentScreen
        /// still names that submenu. Calling it on the button screen skips the switch and just
        /// reopens the button screen.
        /// </summary>
        public void DoExitSubMenu(bool keepChanges)
        {
            switch (CurrentScreen)
            {
                case CustomiserScreens.Outfits:
                    _outfitMenuViewModel.HandleExitScreen(keepChanges);
                    break;
                case CustomiserScreens.Theatrics:
                    _theatricsMenuViewModel.HandleExitScreen(keepChanges);
                    break;
                case CustomiserScreens.Interface:
                    _interfaceMenuViewModel.HandleExitScreen(keepChanges);
                    break;
            }
            
            OpenCustomiserOption(CustomiserScreens.SelectButtons);
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.MainMenuMusicParam, 1f);
        }

        /// <summary>
        /// Sends the profile's current selections. On success the spinner is hidden and the
        /// response body goes to the event's callback. On failure the profile is rolled back to the
        /// selections the event carried.
        /// </summary>
        private void OnSendUpdateLoadoutRequest(OnSendUpdateLoadoutRequest updateLoadoutEvent)
        {
            ShowSpinner();
            var selections = _playerProfile.CustomisationSelections;
            var command = CommandFactory.CreateConfigureLoadoutCommandInstance(selections);
            var request = CatapultServices.CatapultServices.Instance.PlayerCosmeticsService.ConfigureLoadout(command)
                .Subscribe(result =>
                {
                    HideSpinner(result);
                    updateLoadoutEvent.OnSuccess?.Invoke(result.Body);
                }, error => HandleConfigureRequestFailed(error, updateLoadoutEvent.PreviousSelections, false));

            _subscriptions.Add(request);
        }
        
        /// <summary>
        /// Same flow as the loadout request, but built from the emote selections, and a failure
        /// passes isEmotes as true so no option events are rebroadcast.
        /// </summary>
        private void OnSendUpdateEmotesRequest(OnSendUpdateEmotesRequest updateEmotesRequest)
        {
            ShowSpinner();
            var command = CommandFactory.CreateConfigureEmotesCommandInstance(_playerProfile.CustomisationSelections);
            var request = CatapultServices.CatapultServices.Instance.PlayerCosmeticsService.ConfigureEmotes(command)
                .Subscribe(result =>
                {
                    HideSpinner(result);
                    updateEmotesRequest.OnSuccess?.Invoke(result.Body);
                }, error => HandleConfigureRequestFailed(error, updateEmotesRequest.PreviousSelections, true));

            _subscriptions.Add(request);
        }

        /// <summary>
        /// The profile is restored before the events are broadcast, so listeners read the reverted
        /// values. The costume event is raised three times, once each for the top, bottom and
        /// full-costume options. Emote failures skip these broadcasts, but every failure shows the
        /// same error popup and reports under the endpoint's name.
        /// </summary>
        private void HandleConfigureRequestFailed(System.Exception error, CustomisationSelections previousSelections, bool isEmotes)
        {
            HideSpinner();
            _playerProfile.CustomisationSelections = previousSelections;
            var selections = _playerProfile.CustomisationSelections;

            if (!isEmotes)
            {
                Events.Broadcaster.Instance.Broadcast(new OnColourOptionSelected(selections.ColourOption));
                Events.Broadcaster.Instance.Broadcast(new OnPatternOptionSelected(selections.PatternOption));
                Events.Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(selections.CostumeTopOption));
                Events.Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(selections.CostumeBottomOption));
                Events.Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(selections.CostumeFullOption));
                Events.Broadcaster.Instance.Broadcast(new OnFaceplateOptionSelected(selections.FaceplateOption));
                Events.Broadcaster.Instance.Broadcast(new OnNicknameOptionSelected(selections.NicknameOption));
                Events.Broadcaster.Instance.Broadcast(new OnNameplateOptionSelected(selections.NameplateOption));
            }

            PopupUtils.ShowErrorPopup("request_error", "request_error_save_config", null, null);

            string endpointName = isEmotes ? "ConfigureEmotes" : "ConfigureLoadout";
            BacktraceManager.BacktraceInstance?.SendForFailedRequest(endpointName, error);
        }

        /// <summary>
        /// The command carries only the added and removed favourite IDs, not the whole selection
        /// set. A failure broadcasts those same lists so listeners can undo them, then shows the
        /// shared error popup.
        /// </summary>
        private void OnSendFavouritesRequest(OnSendFavouritesRequest updateFavouritesRequest)
        {
            ShowSpinner();

            var command = CommandFactory.CreateUpdateFavouritesCommand(updateFavouritesRequest.FavouriteIdsAdded, updateFavouritesRequest.FavouriteIdsRemoved);
            
            CatapultServices.CatapultServices.Instance.PlayerCosmeticsService.ConfigureFavourites(command)
                .Subscribe(result => HandleFavouriteSuccess(result, updateFavouritesRequest), error => HandleFavouriteError(error, updateFavouritesRequest));  
        }

        private void HandleFavouriteError(System.Exception error, OnSendFavouritesRequest favouriteRequest)
        {
            HideSpinner();
            Events.Broadcaster.Instance.Broadcast(new OnFavouritesSubmissionFailed(favouriteRequest.FavouriteIdsAdded,
                favouriteRequest.FavouriteIdsRemoved));
            PopupUtils.ShowErrorPopup("request_error", "request_error_save_config", null, null);

            BacktraceManager.BacktraceInstance?.SendForFailedRequest("updateFavourites", error);
        }

        private void HandleFavouriteSuccess(Catapult.Protocol.Result obj, OnSendFavouritesRequest favouriteRequest)
        {
            HideSpinner();
        }

        private void ShowSpinner()
        {
            _loadingSpinner.ShowSpinner();
        }

        /// <summary>
        /// The parameter lets the method serve as a success callback for loadout results; its value
        /// is not read.
        /// </summary>
        private void HideSpinner(Catapult.Protocol.Result<LoadoutDto> ignore = null)
        {
            _loadingSpinner.HideSpinner();
        }

        /// <summary>
        /// Disposing the subscriptions drops any pending loadout or emote callbacks before the
        /// handlers are deregistered.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _subscriptions?.Dispose();
            
            Events.Broadcaster.Instance.Deregister(_sendUpdateLoadoutRequestEvent);
            Events.Broadcaster.Instance.Deregister(_sendUpdateEmotesRequestEvent);
            Events.Broadcaster.Instance.Deregister(_sendUpdateFavouritesRequestEvent);
        }
    }
}
