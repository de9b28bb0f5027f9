/*
 * Runs the main menu. Awake subscribes to login, nameplate, nickname, targets and party-prompt
 * events, and OnDestroy drops them. A Play press first passes an anti-cheat check and is then
 * refused while IsInBlockingTransition reports any animation, purchase, open menu, newsfeed or
 * reward flow in progress. Otherwise the connect animation plays, and Connect runs from its
 * callback to start solo matchmaking or toggle the party ready state. Gaining focus sets
 * navigation prompts and input maps and then runs OnBecameActive, which replays the intro
 * animation and registers the party-matchmaking listener if it is not held.
 */
using Events;
using System;
using UnityEngine;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using System.Collections.Generic;
using static Rennelor.Tools.MVVM.PropertyBinding;
using BrisaRa.ShowSelector;
using BrisaRa.Store;
using BrisaRa.UI;
using FG.Common;
using FG.Common.UI;
using static FG.Common.PartyService;
using FG.Common.CMS;
using FG.Common.ServiceLocator;

namespace BrisaRa
{
    /// <summary>
    /// Marker event with no payload.
    /// </summary>
    public class OnTransitionToCustomiser : IEvent
    {
        public OnTransitionToCustomiser() { }
    }

    /// <summary>
    /// Broadcasting this lets other code start a connect, with or without the play animation; Awake
    /// routes it to TryConnect with the MainMenu start point.
    /// </summary>
    public class TryConnect : IEvent
    {
        public bool SkipAnimation;

        public TryConnect() { }
    }

    public class MainMenuViewModel : FocusableViewModel
    {

        [SerializeField] private NameTagViewModel _namePlate = null;
        [SerializeField] private MainMenuPartyDisplay _mainMenuPartyDisplay = null;
        [SerializeField][DefaultToFirstInstance] private PlayerProfile _playerProfile = null;
        [SerializeField] private Animation _transition = null;
        [SerializeField] private MainMenuShowSelectorPlayButtonViewModel _showSelectorPlayButton = null;

        /// <summary>
        /// Static so IsInBlockingTransition can read it without an instance. It is set when the
        /// connect animation starts and cleared in Connect, OnEnable and OnBecameActive, so an
        /// interrupted animation does not keep presses blocked after the menu is re-enabled or
        /// refocused.
        /// </summary>
        private static bool _isPlayButtonAnimating = false;

        [Serializable]
        public class Data
        {
            public MainMenuFallGuy[] PartyFallGuys;
        }

        public PlayerProfile PlayerProfile => _playerProfile;
        public MainMenuPartyDisplay MainMenuPartyDisplay => _mainMenuPartyDisplay;

        /// <summary>
        /// ShowSelectorEnabled and ShowSelectorPipActive are write-only: values are pushed to
        /// bindings through RaisePropertyChanged and are not stored here. ShowSelectorEnabled
        /// defaults to true through the attribute.
        /// </summary>
        [DefaultPropertyValue(true)]
        public bool ShowSelectorEnabled { set { RaisePropertyChanged(nameof(ShowSelectorEnabled), value, true); } }
        public bool ShowSelectorPipActive { set { RaisePropertyChanged(nameof(ShowSelectorPipActive), value); } }

        public bool ShowNavigationOverlaySpacer
        {
            get => _showNavigationOverlaySpacer;
            set
            {
                _showNavigationOverlaySpacer = value;
                RaisePropertyChanged(nameof(ShowNavigationOverlaySpacer), _showNavigationOverlaySpacer);
            }
        }
        /// <summary>
        /// Starts true; the spacer is hidden whenever the open-party prompt is visible.
        /// </summary>
        private bool _showNavigationOverlaySpacer = true;

        /// <summary>
        /// Meaningful only while _partyEventRegistered is true. The flag stops repeated focus gains
        /// from registering twice and stops a handle from being deregistered twice.
        /// </summary>
        private EventSystem.Handle _allPartyMembersReadyEvent;
        private bool _partyEventRegistered = false;

        private const string AnimationInKey = "A_UI_In";
        private const string AnimationIdleKey = "A_UI_Idle";
        private const string AnimationConnectKey = "A_UI_Connect";
        private const string k_exitGamePopupTitle = "exit";
        private const string k_exitGamePopupMessage = "are_you_sure";
        /// <summary>
        /// Set once the intro animation has played and cleared when matchmaking starts; OnEnable
        /// jumps to the idle animation only while it is set.
        /// </summary>
        private bool _animationInitialized = false;
        private GameObject[] _menuViews = new GameObject[3];

        private MainMenuManager _mainMenuManager;

        private EventSystem.Handle? _nicknameOptionSelectedHandle;
        private EventSystem.Handle? _nameplateOptionSelectedHandle;
        private EventSystem.Handle? _targetsUpdatedHandle;
        private EventSystem.Handle? _onTryConnectHandle;

        private EventSystem.Handle? _loginSuccessfully;
        private EventSystem.Handle? _openPartyPromptChangedHandle;
        private EventSystem.Handle? _generateNamedHandle;

        /// <summary>
        /// False when there is no loader instance or the loader has not reached the
        /// fully-loaded-with-CMS state; it guards the rewards-manager query below.
        /// </summary>
        private static bool IsCmsLoaded => CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.FullyLoadedWithCMS;

        /// <summary>
        /// True if any listed state is active. Because &amp;&amp; stops at the first false operand,
        /// the rewards singleton is queried only once CMS content is loaded and the feature is
        /// enabled.
        /// </summary>
        public static bool IsInBlockingTransition()
        {
            return _isPlayButtonAnimating
                || ExecuteActionAfterToggleTween.IsExecuting
                || StoreManagerViewModel.ProcessingTransaction
                || MainMenuPartyDisplay.IsMenuOpen
                || MainMenuManager.IsShowSelectorOpening
                || MainMenuManager.IsSwitchableViewBeingAnimated
                || NewsfeedWidgetViewModel.IsNewsfeedActive
                || NewsfeedWidgetCycleViewModel.IsNewsfeedActive
                || (IsCmsLoaded && SymphonyRewardsManager.IsFeatureEnabled && Singleton<SymphonyRewardsManager>.Instance.IsShowingSymphonyRewardFlow);
        }

        protected override void Awake()
        {
            base.Awake();

            // Resolved once through the service locator; the assert reports a missing service in
            // the context of this object.
            _mainMenuManager = Service<MainMenuManager>.Get();
            GDbg.assert(_mainMenuManager != null, context: this);

            // Each handle is kept so OnDestroy can deregister it. A successful login and a name or
            // visibility change both refresh the nameplate from the local player.
            _loginSuccessfully = Broadcaster.Instance.Register<LoginSuccessfulEvent>(_ => UpdateNicknameDisplay());
            _nameplateOptionSelectedHandle = Broadcaster.Instance.Register<OnNameplateOptionSelected>(OnNameplateChanged);
            _nicknameOptionSelectedHandle = Broadcaster.Instance.Register<OnNicknameOptionSelected>(OnNicknameChanged);
            _onTryConnectHandle = Broadcaster.Instance.Register<TryConnect>(arg => TryConnect(arg.SkipAnimation, MatchmakingStartPoint.MainMenu));
            _generateNamedHandle = Broadcaster.Instance.Register<PlayerNameOrVisibilityChanged>(_ => UpdateNicknameDisplay());
            // On each targets update, the show selector's enabled state is re-read from
            // PlayerTargetSettings.
            _targetsUpdatedHandle = Broadcaster.Instance.Register<CatapultServices.OnTargetsUpdatedEvent>(_ => ShowSelectorEnabled = PlayerTargetSettings.ShowSelectorEnabled);
            _openPartyPromptChangedHandle = Broadcaster.Instance.Register<OnOpenPartyPromptVisibilityChanged>(arg => ShowNavigationOverlaySpacer = !arg.ShowPrompt);
        }

        /// <summary>
        /// Runs near the end of OnGainFocus.
        /// </summary>
        private void OnBecameActive()
        {
            _transition.Play(AnimationInKey);
            _isPlayButtonAnimating = false;
            // Skipped while the handle from an earlier focus gain is still held, so
            // StartPartyMatchmaking is subscribed at most once at a time.
            if (!_partyEventRegistered)
            {
                _allPartyMembersReadyEvent = Broadcaster.Instance.Register<StartPartyMatchmaking>(StartPartyMatchmaking);
                _partyEventRegistered = true;
            }
            _animationInitialized = true;

            // Any open player report window or report list window is closed when the menu becomes
            // active.
            if (Singleton<ReportManager>.Instance.IsPlayerReportWindowOpen)
            {
                Singleton<ReportManager>.Instance.ClosePlayerReportWindow();
            }

            if (Singleton<ReportManager>.Instance.IsPlayerReportListWindowOpen)
            {
                Singleton<ReportManager>.Instance.ClosePlayerReportListWindow();
            }
        }

        public override void SetData(System.Object data)
        {
            if (data is Data menuData)
            {
                // The party display is updated only for a Data payload, but the show selector play
                // button receives this view model for any payload.
                _mainMenuPartyDisplay.SetData(menuData.PartyFallGuys);
            }
            _showSelectorPlayButton.SetData(this);
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Destroy here removes the components, not their GameObjects, and the fields are
            // nulled afterwards.
            Destroy(_namePlate);
            _namePlate = null;
            Destroy(_mainMenuPartyDisplay);
            _mainMenuPartyDisplay = null;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Cleanup();

            if (_partyEventRegistered)
            {
                Broadcaster.Instance.Deregister(_allPartyMembersReadyEvent);
                _partyEventRegistered = false;
            }
            Broadcaster.Instance.Deregister(_nameplateOptionSelectedHandle);
            Broadcaster.Instance.Deregister(_nicknameOptionSelectedHandle);
            Broadcaster.Instance.Deregister(_onTryConnectHandle);
            Broadcaster.Instance.Deregister(_loginSuccessfully);
            Broadcaster.Instance.Deregister(_generateNamedHandle);
            Broadcaster.Instance.Deregister(_targetsUpdatedHandle);
            Broadcaster.Instance.Deregister(_openPartyPromptChangedHandle);
        }

        public void OnConnectButtonPressed()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.MainMenuPlay, Vector3.zero);

            TryConnect();
        }

        /// <summary>
        /// The check runs only when a platform and anti-cheat service exist. If online play is
        /// disallowed, an error popup shows the service's message, localised or not as the service
        /// specifies, and the connect stops.
        /// </summary>
        public void TryConnect(bool skipAnim = false, MatchmakingStartPoint matchmakingStartPoint = MatchmakingStartPoint.MainMenu)
        {
            IAntiCheatClientService antiCheat = PlatformServices.Current?.AntiCheatClient;
            if (antiCheat != null && !antiCheat.AllowOnlinePlay)
            {
                Singleton<PopupManager>.Instance.Show(
                    PopupInteractionType.Error,
                    new ModalMessageData
                    {
                        Title = "anticheat_error_title",
                        Message = antiCheat.ErrorMessage.Message,
                        ModalType = UIModalMessage.ModalType.MT_OK,
                        LocaliseMessage = antiCheat.ErrorMessage.Localise ? UIModalMessage.LocaliseOption.Localised : UIModalMessage.LocaliseOption.NotLocalised
                    });
                return;
            }

            ConnectInitiateTransition(skipAnim, matchmakingStartPoint);
        }

        private void ConnectInitiateTransition(bool skipAnim, MatchmakingStartPoint matchmakingStartPoint)
        {
            // Presses during a blocking transition are dropped without feedback.
            if (IsInBlockingTransition())
            {
                return;
            }

            // With skipAnim, Connect runs at once. Otherwise the play-button flag blocks further
            // presses until the animation callback runs Connect.
            if (skipAnim)
            {
                Connect();
            }
            else
            {
                _isPlayButtonAnimating = true;
                AnimationUtils.PlayAnimationWithCallback(_transition, AnimationConnectKey, () => Connect(), this);
            }

            // The start point is recorded after Connect has run or been scheduled; with skipAnim,
            // Connect and any matchmaking it starts happen before this assignment.
            _mainMenuManager.MatchmakingStartPointType = matchmakingStartPoint;
        }

        private void Connect()
        {
            _isPlayButtonAnimating = false;

            // Outside a party with others, matchmaking starts directly. With others, only the
            // ready state toggles, and matchmaking waits for a StartPartyMatchmaking event.
            if (!PartyStateManager.Instance.IsInPartyWithOthers())
            {
                StartMatchmaking();
            }
            else
            {
                SwitchReadyState();
            }
        }

        public void OnReadyButtonPressed()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.MainMenuPlay, Vector3.zero);
            SwitchReadyState();
        }

        /// <summary>
        /// Any state other than CommittedToGame becomes CommittedToGame, and CommittedToGame
        /// becomes WaitingInLobby. For example, pressing Ready twice from the lobby first commits
        /// and then returns to the lobby.
        /// </summary>
        private void SwitchReadyState()
        {
            if (PartyStateManager.Instance.LocalMemberGameState != MemberGameState.CommittedToGame)
            {
                PartyStateManager.Instance.SetLocalMemberGameState(MemberGameState.CommittedToGame);
            }
            else
            {
                PartyStateManager.Instance.SetLocalMemberGameState(MemberGameState.WaitingInLobby);
            }
        }

        public void NotImplemented()
        {
            Debug.LogWarning("Not implemented!");
        }

        /// <summary>
        /// The profile's customisation selections are copied to the global game state before
        /// ConnectEvent is broadcast. Clearing _animationInitialized stops OnEnable from jumping to
        /// the idle animation until OnBecameActive runs again.
        /// </summary>
        private void StartMatchmaking()
        {
            Singleton<GlobalGameStateClient>.Instance.CustomisationSelections = _playerProfile.CustomisationSelections;
            Broadcaster.Instance.Broadcast(new ConnectEvent(_playerProfile));
            AudioManager.PlayOneShot(AudioManager.EventMasterData.LobbyFall, Vector3.zero);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.Searching, Vector3.zero);
            _animationInitialized = false;
        }

        /// <summary>
        /// Deregisters first, so a repeated StartPartyMatchmaking event cannot start matchmaking
        /// twice before the next focus gain registers the listener again.
        /// </summary>
        private void StartPartyMatchmaking(StartPartyMatchmaking obj)
        {
            if (_partyEventRegistered)
            {
                Broadcaster.Instance.Deregister(_allPartyMembersReadyEvent);
                _partyEventRegistered = false;
            }
            StartMatchmaking();
        }

        public void InviteFriendsOrOpenGroupMenu()
        {
            // Forwarded to the party display only when the main menu manager was resolved in
            // Awake.
            if (_mainMenuManager != null)
            {
                _mainMenuPartyDisplay.InviteFriendsOrOpenGroupMenu();
            }
        }

        private void OnNameplateChanged(OnNameplateOptionSelected evt)
        {
            _namePlate.SetNameplateOption(evt.NameplateOption);
        }

        private void OnNicknameChanged(OnNicknameOptionSelected evt)
        {
            _namePlate.UpdateNickname(evt.NicknameOption);
        }

        public void UpdateNicknameDisplay()
        {
            _namePlate.UpdateDisplayWithLocalPlayer();
        }

        private void OnEnable()
        {
            // Re-enabling clears any leftover play-button lock and refreshes the show selector pip
            // from whether the shows manager has any pip.
            _isPlayButtonAnimating = false;
            ShowSelectorPipActive = Singleton<ShowsManager>.Instance.HasAnyPip();

            if (_animationInitialized)
            {
                _transition.Play(AnimationIdleKey);
            }
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            Broadcaster.Instance.Broadcast<MainMenuGainFocusEvent>(default);

            EventSystem eventSystem = Broadcaster.Instance;
            // Only PlayEmote, which is unbound, and NativeBack, which asks before quitting, are
            // published as prompts.
            Dictionary<NavPrompt, Action> navigationInput = new Dictionary<NavPrompt, Action>
            {
                { NavPrompt.PlayEmote, null },
                { NavPrompt.NativeBack, ShowQuitGamePopup }
            };
            eventSystem.RaiseEvent(new NavPromptChanged(navigationInput));

            Broadcaster.Instance.RaiseEvent(
                new MenuSubscreenOpenCloseEvent(false, true, 1)
            );

            if (PartyStateManager.Instance != null && PartyStateManager.Instance.PartyMenu != null)
            {
                PartyStateManager.Instance.PartyMenu.UpdateNavigationPrompts();
            }

            // Map 5's enabled state is read before SetActiveMaps replaces the active set with maps
            // 1 and 25. Map 5 is re-enabled afterwards only if it had been on, so its state
            // survives the switch.
            bool wasMapEnabled = Singleton<RewiredManager>.Instance.IsMapEnabled(
                5,
                0,
                true
            );
            Singleton<RewiredManager>.Instance.SetActiveMaps(
                new HashSet<int> { 1, 25 },
                0,
                false
            );
            if (wasMapEnabled)
            {
                Singleton<RewiredManager>.Instance.EnableMap(5, 0, false);
            }

            OnBecameActive();

            // The same gain-focus event was broadcast before the prompts, input maps and
            // OnBecameActive; this second broadcast follows them.
            Broadcaster.Instance.Broadcast<MainMenuGainFocusEvent>(default);
        }

        private void OnDisable()
        {
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();

            Broadcaster.Instance.Broadcast<MainMenuLoseFocusEvent>(default);

            // An empty NavPromptChanged clears the prompts set in OnGainFocus.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());

            if (PartyStateManager.Instance != null && PartyStateManager.Instance.PartyMenu != null)
            {
                PartyStateManager.Instance.PartyMenu.UpdateNavigationPrompts();
            }
        }

        private void ShowQuitGamePopup()
        {
            Singleton<PopupManager>.Instance.Show(
                PopupInteractionType.Info,
                new ModalMessageData
                {
                    Title = k_exitGamePopupTitle,
                    Message = k_exitGamePopupMessage,
                    ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                    OnCloseButtonPressed = wasOk =>
                    {
                        // Only the OK choice quits; Cancel just closes the popup.
                        if (wasOk)
                        {
                            ApplicationUtils.Quit();
                        }
                    }
                });
        }
    }
}
