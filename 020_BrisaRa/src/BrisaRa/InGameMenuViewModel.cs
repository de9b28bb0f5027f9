/*
 * Runs the in-game menu screen. Initialise stores the game manager and Rewired player 0, and picks
 * the report action and the report button label. Start links the menu to the party panel so that
 * moving left hands navigation over to it. Menu buttons open report windows, a leave-match popup
 * or a settings popup screen. Focus changes publish navigation prompts, and the back prompt or
 * ToggleOpen(false) hides the screen. OnClosed and Cleanup undo what Start and the report buttons
 * set up. Initialise must run before focus updates, because ProcessInput reads the player it
 * stores.
 */
using System;
using System.Collections.Generic;
using Events;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.UI;

namespace BrisaRa
{
    public class InGameMenuViewModel : BrisaRa.UI.Core.ScreenViewModel, INavigationProvider, IPointerEnterHandler
    {
        [SerializeField] private RectTransform _menuTransform = null;
        [SerializeField] private SimpleCarrouselInputHandler _menuInputHandler = null;
        [SerializeField] private ToggleGroup _toggleGroup = null;
        /// <summary>
        /// Start gives the menu this anchored X position only when a party menu gets linked.
        /// Otherwise the position is left as laid out.
        /// </summary>
        [SerializeField] private float _horizontalOffset = 200f;

        private ClientGameManager _clientGameManager = null;
        private IPartyMenuPanel _partyMenu = null;
        private InGameMenuSettingsViewModel _settingsViewModel = null;
        private Rewired.Player _rewiredPlayer = null;

        public ToggleGroup ToggleGroup
        {
            get
            {
                return _toggleGroup;
            }
        }

        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField] private LocalisedStrings _localisedStrings = null;
        private const string kInGameMenuReportKey = "wle_reporting_ugc_button";
        private const string kInGameMenuReportPlayerKey = "ingame_menu_report";
        /// <summary>
        /// Report action picked in Initialise. OnReportButtonEventTriggered invokes it with the
        /// play-sound flag and does nothing while it is null.
        /// </summary>
        private Action<bool> _onReportButtonEventTriggeredAction = null;
        private string _localisationKey = string.Empty;
        private string _reportButtonText;
        public string ReportButtonText
        {
            get => _reportButtonText;
            set
            {
                _reportButtonText = value;
                RaisePropertyChanged(nameof(ReportButtonText));
            }
        }

        public void Initialise(ClientGameManager manager)
        {
            _clientGameManager = manager;
            _rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);

            // In a UGC scene the report button opens the UGC report popup with the
            // wle_reporting_ugc_button label. Otherwise it opens the player report list with the
            // ingame_menu_report label. Setting ReportButtonText raises its property change, so
            // the label text updates.
            if (FraggleCommonManager.Instance.IsUGCSceneActive())
            {
                _onReportButtonEventTriggeredAction = OpenInGameMenuReport;
                _localisationKey = kInGameMenuReportKey;
            }
            else
            {
                _onReportButtonEventTriggeredAction = OpenInGameMenuPlayerReportList;
                _localisationKey = kInGameMenuReportPlayerKey;
            }
            ReportButtonText = _localisedStrings.GetString(_localisationKey);
        }

        /// <summary>
        /// Closes any player report or report list window left open and hides the party menu, so
        /// neither outlives this screen.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            if (ReportManager.Instance.IsPlayerReportWindowOpen)
            {
                ReportManager.Instance.ClosePlayerReportWindow();
            }
            if (ReportManager.Instance.IsPlayerReportListWindowOpen)
            {
                ReportManager.Instance.ClosePlayerReportListWindow();
            }
            PartyStateManager.Instance.HidePartyMenu();
        }

        private void Start()
        {
            // Each early return leaves the menu unlinked, with no party panel, no offset and no
            // move-left handler. This happens without a menu transform, in a private lobby, in the
            // level editor, or when no party menu exists.
            if (!_menuTransform)
            {
                return;
            }

            if (ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby
                || FraggleCommonManager.Instance.IsInLevelEditor)
            {
                return;
            }

            _partyMenu = PartyStateManager.Instance.PartyMenu;
            if (_partyMenu == null)
            {
                return;
            }

            // The link runs both ways: the party menu is told the in-game menu is open and is
            // handed this instance. OnClosed clears it again with false and null.
            _partyMenu.OnInGameMenuToggled(true, this);
            _menuTransform.anchoredPosition = new Vector2(_horizontalOffset, 0);

            // Input handler setup
            _menuInputHandler.onMoveLeft += NavigateToPartyMenu;
        }

        protected override void OnClosed()
        {
            if (ReportManager.Instance.IsReportUGCWindowOpen)
            {
                ReportManager.Instance.CloseVisualReportUGCPopup();
            }
            if (_partyMenu != null)
            {
                _partyMenu.OnInGameMenuToggled(false, null);
                _partyMenu = null;
            }

            // Removing a delegate that was never added has no effect, so this is fine when Start
            // returned early.
            _menuInputHandler.onMoveLeft -= NavigateToPartyMenu;
            base.OnClosed();
        }

        private void NavigateToPartyMenu()
        {
            if (!_menuInputHandler)
            {
                return;
            }
            // Moving left is ignored while a UGC level-info request is in progress. The party menu
            // call is also skipped when Start linked none.
            if (ReportManager.Instance.RequestUGCShowingLevelInfoInProgress)
            {
                return;
            }
            _partyMenu?.NavigateToPartyMenu();
        }

        /// <summary>
        /// Brings this screen to the front of the UI stack and resets the carousel navigation.
        /// OnPointerEnter calls it when another screen covers this one.
        /// </summary>
        public void NavigateToInGameMenu()
        {
            BrisaRa.UI.Core.UIManager.Instance.BringScreenToFront<BrisaRa.InGameMenuViewModel>(this);
            _menuInputHandler.ResetNavigation();
        }

        public void CancelNavigation()
        {
            Resume();
        }

        public void ToggleOpen(bool isInGameMenuOpen, bool playSound = true)
        {
            // The analytics navigation event is named ingame/menu when opening and takes the
            // StateGameInProgress type name when closing.
            CatapultAnalytics.NavigationEvent.TrackEvent(isInGameMenuOpen ? "ingame/menu" : typeof(StateGameInProgress).ToString(), CatapultAnalyticsService.EventPriority.Medium);
            
            if (playSound)
            {
                PlaySFX(isInGameMenuOpen);
            }

            if (_settingsViewModel != null)
            {
                _settingsViewModel.ClosePopups();
                _settingsViewModel.HideScreen();
            }

            // Only a false argument hides this screen. True just records the event and the sound,
            // after any held settings screen has been closed.
            if (isInGameMenuOpen == false)
            {
                HideScreen();
            }
        }

        /// <summary>
        /// Calls to PlaySFX, including the evaluation of their arguments, are compiled in only when
        /// FMOD_ENABLED is defined. Without it, ToggleOpen makes no sound.
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        private static void PlaySFX(bool isInGameMenuOpen)
        {
            // The global menu parameter is 1 while open and 0 when closed, and the accept or
            // cancel one-shot follows the same flag.
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMenuParam, isInGameMenuOpen ? 1 : 0);
            AudioManager.PlayOneShot(isInGameMenuOpen ? AudioManager.EventMasterData.GenericAccept : AudioManager.EventMasterData.GenericCancel);
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            // Select has no action, while Back and TouchMenu both call Resume to hide this menu.
            // OnLoseFocus clears the prompts with an empty event.
            var newPrompt = new Dictionary<NavPrompt, Action>
            {
                { NavPrompt.Select, null },
                { NavPrompt.Back, Resume },
                { NavPrompt.TouchMenu, Resume }
            };
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(newPrompt));

            // Moves UI selection back to the carousel's selected item, so controller navigation
            // continues from there.
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(_menuInputHandler.GetSelectedObject());
        }

        protected override void InFocusUpdate()
        {
            base.InFocusUpdate();

            ProcessInput();
        }

        private void ProcessInput()
        {
            // Checked on every in-focus frame. When this Rewired button is pressed,
            // InGameOptionsMenuManager closes its screen instead of this view model hiding itself.
            if (_rewiredPlayer.GetButtonDown(57))
            {
                InGameOptionsMenuManager.Instance.CloseScreen();
            }
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        // --- Implementation: BrisaRa.InGameMenuViewModel --- //
        public void OnReportButtonEventTriggered(bool playSound=true)
        {
            // Syncs the carousel index to the last selected item before the report action runs.
            _menuInputHandler.UpdateCurrentIndexWithLastSelected();
            _onReportButtonEventTriggeredAction?.Invoke(playSound);
        }

        public void OpenInGameMenuReport(bool playSound=true)
        {
            // Open requests are dropped while the screen is being removed. The leave-match and
            // settings openers repeat this guard.
            if (IsBeingRemoved)
            {
                return;
            }
            if (playSound)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
            }
            // Pressing again while the UGC report popup is open still plays the sound but opens
            // nothing new.
            if (!ReportManager.Instance.IsReportUGCWindowOpen)
            {
                ReportManager.Instance.OpenUGCReportPopupCurrentRound();
            }
        }

        public void OpenInGameMenuPlayerReportList(bool playSound=true)
        {
            if (IsBeingRemoved)
            {
                return;
            }
            ReportManager.Instance.OpenInGameMenuPlayerReportList(playSound);
        }

        public void OpenInGameMenuLeaveMatchPopup()
        {
            if (IsBeingRemoved)
            {
                return;
            }
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears);
            LeaveMatchPopupManager.Instance.ShowScreen(LeaveMatchPopupManager.PopupContext.None);
        }

        public void ButtonOpenAudioSettings()
        {
            OpenSettingsOption(SettingsScreens.Audio);
        }
        public void ButtonOpenKeyboardControlsSettings()
        {
            OpenSettingsOption(SettingsScreens.Keyboard);
        }
        public void ButtonOpenJoystickControlsSettings()
        {
            OpenSettingsOption(SettingsScreens.Controller);
        }
        public void ButtonOpenTouchInputSettings()
        {
            OpenSettingsOption(SettingsScreens.Touch);
        }

        private void OpenSettingsOption(SettingsScreens option)
        {
            if (IsBeingRemoved)
            {
                return;
            }
            // While a settings screen reference is held, further requests are ignored.
            if (_settingsViewModel != null)
            {
                return;
            }

            // The data carries the chosen panel to InGameMenuSettingsViewModel.SetData. The screen
            // goes on the popup stack with a 0.3 second fade and a scrim.
            var data = new InGameMenuSettingsData() { SettingsOption = option };
            var metadata = new BrisaRa.UI.Core.ScreenMetaData
            {
                ScreenStack = BrisaRa.UI.Core.ScreenStackType.Popup,
                Transition = BrisaRa.UI.Core.ScreenTransitionType.FadeInAndOut,
                TransitionTime = 0.3f,
                UseScrim = true,
                Data = data,
                RewiredMap = 7
            };
            _settingsViewModel = BrisaRa.UI.Core.UIManager.Instance.ShowScreen<InGameMenuSettingsViewModel>(metadata);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
        }

        private void Resume()
        {
            ToggleOpen(false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Pointer entry only acts when another screen is on top, and then pulls this menu back
            // to the front.
            if (IsViewOnTop == false)
            {
                NavigateToInGameMenu();
            }
        }
    }
}
