/*
 * Drives the party panel. It binds to a voice party manager and keeps a set of member slots in
 * step with party events: one local slot, plus remote slots that are filled in join order and
 * compacted when someone leaves. It switches between an expanded screen and a collapsed view that
 * sits on an overlay stack. Configure must run once before anything else, because it stores the
 * manager, links the slots to the collapsed view and fills the navigation list that selection,
 * invites and input all index into. Game state changes, permission loading and member updates all
 * lead to SortAndUpdateRemoteMembers, UpdateUIBindings and ToggleOpenPartyPrompts, which recompute
 * the bound visibility flags.
 */
using Events;
using System;
using System.Collections.Generic;
using DG.Tweening;
using FG.Common;
using FG.Common.Fraggle;
using static FG.Common.GameStateMachine;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using static Rennelor.Tools.MVVM.PropertyBinding;
using PartyMenu;
using PlayEveryWare.EpicOnlineServices;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrisaRa
{
    /// <inheritdoc cref="ScreenViewModel" />
    public class PartyMenuViewModel : ScreenViewModel, IPartyMenuPanel, IPointerEnterHandler
    {
        /// <summary>
        /// Slot for the local player; it is always navigation index 0, and the local container is
        /// offset from it when the panel is collapsed.
        /// </summary>
        [SerializeField] private PartyMenuMemberItem _localMember = null;
        /// <summary>
        /// Remote member slots. InitializeMemberItemButtons writes indices 0 to 2, so at least
        /// three entries are needed. SortMembers keeps the occupied ones at the front.
        /// </summary>
        [SerializeField] private List<PartyMenuMemberItem> _remoteMembers = new List<PartyMenuMemberItem>();

        /// <summary>
        /// Raises the move and select events. They are only subscribed while this screen has focus
        /// (see OnGainFocus and OnLoseFocus).
        /// </summary>
        [SerializeField]
        private MenuInputHandler _inputHandler;

        [SerializeField] private ToggleGroup _toggleGroup;
        [SerializeField] private RectTransform _localMemberContainer;
        [SerializeField] private PartyMenuButton _buttonLeaveParty;
        [SerializeField] private PartyMenuButton _buttonReportPlayer;
        [SerializeField] private PartyMenuButton _buttonLeaveVoiceChat;
        [SerializeField] private GameObject _openProfileShortcutTextContainer;

        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField]
        private LocalisedStrings _localisedStrings;

        private IVoicePartyManager _voicePartyManager = null;

        /// <summary>
        /// Flat selection order: local member at 0, remote slots at 1 to _remoteMembers.Count, then
        /// the leave party, report and leave voice chat buttons. It is filled once at the end of
        /// Configure and emptied by Cleanup.
        /// </summary>
        private List<ISelectableItem> _navigationList = new List<ISelectableItem>();
        /// <summary>
        /// Cached result of CheckHasVoicePermission. UpdateUIBindings uses it, and
        /// OnLocalMemberRtcRoomConnectionChanged compares it with the room connection state.
        /// </summary>
        private bool _hasPermission = false;
        /// <summary>
        /// Last open-party prompt visibility that was broadcast, kept so ToggleOpenPartyPrompts
        /// only broadcasts when the value changes.
        /// </summary>
        private bool _showOpenPartyPrompt = false;
        /// <summary>
        /// Latch for the party toggle button. It is set on press and cleared on release, so one
        /// press toggles the panel at most once.
        /// </summary>
        private bool _updatingExpandedView = false;
        /// <summary>
        /// Index into _navigationList of the selected item, or -1 when nothing is selected.
        /// </summary>
        private int _selectedIndex = -1;
        /// <summary>
        /// Count of occupied remote slots. After sorting, navigation index _numberOfRemoteMembers +
        /// 1 is the first empty remote slot, which EnableInviteOnLastEmptySpot uses to place the
        /// invite.
        /// </summary>
        private int _numberOfRemoteMembers = 0;

        /// <summary>
        /// Mirrors the local member's left-voice-chat state. It is seeded from the manager in
        /// InitializeCallbacks and refreshed in OnMemberDetailsUpdated.
        /// </summary>
        private bool _userHasLeftVoiceChat;

        private bool _isInMainMenu = true;
        private bool _isPlayingGame = false;
        /// <summary>
        /// False while a game is playing or in private lobby or level editor states. The party
        /// prompt then cannot expand the panel, and OnGameStateChanged collapses it.
        /// </summary>
        private bool _allowExpandedViewFromGameState = true;

        /// <summary>
        /// True between subscribing to OnLoadedPermissions and receiving it. This prevents a second
        /// subscription and drives the loading overlay.
        /// </summary>
        private bool _waitingForPermissions = false;

        /// <summary>
        /// Broadcaster registration handles, kept so OnDestroy can deregister them.
        /// </summary>
        private System.Nullable<Events.EventSystem.Handle> _nameplateChangedEventHandle;
        private System.Nullable<Events.EventSystem.Handle> _reloadGameEventHandler;

        private PartyMenuCollapsedViewModel _collapsedView;
        private ScrimViewModel _scrim;
        private Rewired.Player _player;
        private INavigationProvider _navigationProvider;
        private MainMenuManager _mainMenuManager;
        private ISelectableItem _selectedItem;

        private bool _isExpanded = false;

        /// <summary>
        /// Setter-only bound properties: each assignment pushes the value through
        /// RaisePropertyChanged, and nothing is cached here.
        /// </summary>
        [DefaultPropertyValue(true)]
        public bool ShowLeaveParty
        {
            set => RaisePropertyChanged(nameof(ShowLeaveParty), value);
        }

        public bool ShowToggleVoiceChat
        {
            set => RaisePropertyChanged(nameof(ShowToggleVoiceChat), value);
        }
        public bool ShowReportUser
        {
            set => RaisePropertyChanged(nameof(ShowReportUser), value);
        }
        /// <summary>
        /// Whether the full panel is open. SetVisibility and TogglePartyMenuVisibility change it,
        /// and most visibility rules read it.
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded), _isExpanded);
            }
        }

        private bool _showCollapsedView = false;
        /// <summary>
        /// Backing state for the collapsed member strip, which is also copied to
        /// _collapsedView.ShowMembers.
        /// </summary>
        public bool ShowCollapsedView
        {
            get => _showCollapsedView;
            set
            {
                _showCollapsedView = value;
                RaisePropertyChanged(nameof(ShowCollapsedView), _showCollapsedView);
            }
        }

        public bool ShowPermissionsLoadingOverlay
        {
            set
            {
                RaisePropertyChanged(nameof(ShowPermissionsLoadingOverlay), value);
            }
        }

        private bool _showClosePartyPrompt = false;

        public bool ShowClosePartyPrompt
        {
            get => _showClosePartyPrompt;
            set
            {
                _showClosePartyPrompt = value;
                RaisePropertyChanged(nameof(ShowClosePartyPrompt), _showClosePartyPrompt);
            }
        }
        
        //No need to set the prompt visibility OnEnable, as PartyUIManager will update the visibility for us.
        public void OnEnable()
        {
            // Refreshes the cached voice permission and the bound button visibility each time the
            // object is enabled.
            CheckPermissions();
        }

        /// <summary>
        /// One-time setup; a second call returns at once because _voicePartyManager is already set.
        /// InitializeCallbacks must run first, since later steps read _voicePartyManager. The
        /// collapsed view must exist before member slots are linked to it. When already in a party,
        /// the local member is applied straight away, and InitializeMemberList then replays every
        /// member from PartyStateManager. InitializeNavigationList runs near the end, so steps
        /// before it that walk _navigationList see an empty list.
        /// </summary>
        public void Configure(IVoicePartyManager voicePartyManager, bool isAlreadyInParty, IPartyMember localPartyMember = null)
        {
            if (_voicePartyManager != null)
            {
                return;
            }

            InitializeCallbacks(voicePartyManager);
            InitializeBottomRowButtons();
            InitializeMemberItemButtons();

            SortAndUpdateRemoteMembers();
            SetToggleGroup(_toggleGroup);

            ToggleOpenPartyPrompts();

            if (isAlreadyInParty)
            {
                OnMemberJoined(localPartyMember);
                OnPartyInitialize();
            }

            InitializeInput();

            InitializeNavigationList();
            InitializeMemberList();
        }

        private void InitializeCallbacks(IVoicePartyManager voicePartyManager)
        {
            //Core
            _voicePartyManager = voicePartyManager;
            // Seeded from the manager's current state so later logic starts from the right value.
            _userHasLeftVoiceChat = !_voicePartyManager.IsVoiceChatEnabled();
            _voicePartyManager.OnInitialize += OnPartyInitialize;
            _voicePartyManager.OnLocalMemberRTCRoomConnectionChanged += OnLocalMemberRtcRoomConnectionChanged;
            _voicePartyManager.OnMemberJoinedParty += OnMemberJoined;
            _voicePartyManager.OnRemoteMemberLeftParty += OnRemoteMemberLeftTheParty;
            _voicePartyManager.OnLocalMemberLeftParty += OnLocalMemberLeftTheParty;
            _voicePartyManager.OnMemberDetailsUpdated += OnMemberDetailsUpdated;
            _voicePartyManager.OnMemberUpdateReceiving += OnMemberUpdateReceiving;
            // Nameplate changes from elsewhere in the game re-render the local member through
            // HandleNameplateChanged.
            _nameplateChangedEventHandle = Broadcaster.Instance.Register<OnNameplateOptionSelected>(HandleNameplateChanged);

            // Read from State to set Party UI Visibility
            GlobalGameStateClient.Instance.OnStateChanged += OnGameStateChanged;
            
            //UI
            _reloadGameEventHandler = Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGameEvent);
        }

        private void InitializeBottomRowButtons()
        {
            // Each button is given this panel first, and then its click handler. Each handler
            // receives the button's bool argument.
            _buttonLeaveParty.Initialize(this);
            _buttonLeaveVoiceChat.Initialize(this);
            _buttonReportPlayer.Initialize(this);

            _buttonLeaveParty.AddOnClickCallback(ShowLeavePartyConfirmationPopup);
            _buttonReportPlayer.AddOnClickCallback(OnShowReportView);
            _buttonLeaveVoiceChat.AddOnClickCallback(OnLeaveVoiceChat);
        }

        private void InitializeMemberItemButtons()
        {
            // The collapsed view goes on the loading-screen overlay stack, stays through RemoveAll
            // and does not take focus, so it stays visible over other screens.
            ScreenMetaData metadata = new ScreenMetaData
            {
                ScreenStack = ScreenStackType.LoadingScreenOverlay,
                KeepInStackDuringRemoveAll = true,
                ShouldTakeFocus = false
            };

            _collapsedView = UIManager.Instance.ShowScreen<PartyMenuCollapsedViewModel>(metadata);
            _collapsedView.InitPromptButton(OnPartyPromptPressed);

            // Collapsed view member 0 pairs with the local slot and members 1 to 3 with remote
            // slots 0 to 2, so each expanded item drives its collapsed counterpart.
            _localMember.InitLocalMember(this, _collapsedView.GetMember(0));
            for (int i = 1; i < 4; i++)
            {
                _remoteMembers[i-1].InitRemoteMember(this, _collapsedView.GetMember(i));
            }
        }
        
        private void InitializeInput()
        {
            // Input is read from Rewired player 0. Update and InFocusUpdate return early until
            // this is set.
            _player = ReInput.players.GetPlayer(0);
            
            if (RewiredManager.HasInstance)
            {
                // Enables the permanent party shortcuts map so the toggle and push-to-talk actions
                // can be read in Update.
                RewiredManager.Instance.EnablePermanentMap(RewiredConsts.Category.PartyMenuPermanentShortcuts);
            }
        }
        
        private void InitializeNavigationList()
        {
            // The order here defines the navigation indices that IsVerticalNavigationItem and
            // EnableInviteOnLastEmptySpot depend on.
            _navigationList.Add(_localMember);

            foreach (var member in _remoteMembers)
            {
                _navigationList.Add(member);
            }
            
            _navigationList.Add(_buttonLeaveParty);
            _navigationList.Add(_buttonReportPlayer);
            _navigationList.Add(_buttonLeaveVoiceChat);
        }

        /// <summary>
        /// Clear runs before Cleanup because Cleanup destroys and empties _remoteMembers, which
        /// Clear needs to reset. Every subscription made in InitializeCallbacks, SetupExpandedView
        /// and InitializeInput is then undone. Removing OnPermissionsLoaded is harmless even if it
        /// was never added, since removing an absent delegate from a C# event does nothing.
        /// </summary>
        protected override void OnDestroy()
        {
            Clear();
            Cleanup();

            if (_voicePartyManager != null)
            {
                _voicePartyManager.OnInitialize -= OnPartyInitialize;
                _voicePartyManager.OnLocalMemberRTCRoomConnectionChanged -= OnLocalMemberRtcRoomConnectionChanged;
                _voicePartyManager.OnMemberJoinedParty -= OnMemberJoined;
                _voicePartyManager.OnRemoteMemberLeftParty -= OnRemoteMemberLeftTheParty;
                _voicePartyManager.OnLocalMemberLeftParty -= OnLocalMemberLeftTheParty;
                _voicePartyManager.OnMemberDetailsUpdated -= OnMemberDetailsUpdated;
                _voicePartyManager.OnMemberUpdateReceiving -= OnMemberUpdateReceiving;
                _voicePartyManager = null;
            }

            if (Broadcaster.Instance != null)
            {
                Broadcaster.Instance.Deregister(_nameplateChangedEventHandle);
                _nameplateChangedEventHandle = null;

                // The reload handle is only deregistered when present, then cleared so this cannot
                // run twice.
                if (_reloadGameEventHandler != null)
                {
                    Broadcaster.Instance.Deregister(_reloadGameEventHandler);
                    _reloadGameEventHandler = null;
                }
            }
            
            VoiceChatPermissionsHandler.OnLoadedPermissions -= OnPermissionsLoaded;
            
            if (GlobalGameStateClient.Instance)
            {
                GlobalGameStateClient.Instance.OnStateChanged -= OnGameStateChanged;
            }

            if (RewiredManager.HasInstance)
            {
                RewiredManager.Instance.DisablePermanentMap(RewiredConsts.Category.PartyMenuPermanentShortcuts);
            }
            
            base.OnDestroy();
        }

        /// <summary>
        /// Replays the current membership through OnMemberJoined. Remote members fill slots in
        /// PartyStateManager index order.
        /// </summary>
        private void InitializeMemberList()
        {
            PartyStateManager psm = PartyStateManager.Instance;
            if (psm != null && psm.IsInParty())
            {
                int length = psm.GetNumMembers();
                for (int i = 0; i < length; i++)
                {
                    var id = psm.GetMemberIdByIndex(i);
                    var member = psm.GetPartyMember(id);

                    OnMemberJoined(member);
                }
            }
        }

        /// <summary>
        /// Tears down the views. Destroy on these components removes the component, not its
        /// GameObject. Both lists are emptied and _localMember is nulled, so later code that walks
        /// them finds nothing.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            _collapsedView.DisposePromptButton();
            
            Destroy(_buttonLeaveParty);
            Destroy(_buttonReportPlayer);
            Destroy(_buttonLeaveVoiceChat);
            
            _navigationList.Clear();

            foreach (PartyMenuMemberItem member in _remoteMembers)
            {
                Destroy(member);
            }
            _remoteMembers.Clear();

            Destroy(_localMember);
            _localMember = null;
        }

        /// <summary>
        /// Empties every remote slot and then re-sorts, which also recomputes invites, bindings and
        /// prompts for an empty party.
        /// </summary>
        private void Clear()
        {
            foreach (PartyMenuMemberItem member in _remoteMembers)
            {
                if (member != null)
                {
                    member.SetMember(null);
                }
            }
            
            SortAndUpdateRemoteMembers();
        }

        /// <summary>
        /// Handles the permanent shortcuts outside the focused update. Toggle presses go through
        /// OnPartyPromptPressed, so they obey the same game state and input checks as the on-screen
        /// prompt.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            if (_player == null)
            {
                return;
            }

            if (!_updatingExpandedView && _player.GetButtonDown(RewiredConsts.Action.PartyMenuPermanentShortcuts_Party_Toggle))
            {
                _updatingExpandedView = true;
                OnPartyPromptPressed();
            }
            else if (_player.GetButtonUp(RewiredConsts.Action.PartyMenuPermanentShortcuts_Party_Toggle))
            {
                _updatingExpandedView = false;
            }
            
            // Push-to-talk follows the button: pressing sends true and releasing sends false.
            if (_player.GetButtonDown(RewiredConsts.Action.PartyMenuPermanentShortcuts_ActivateMic))
            {
                _voicePartyManager.OnPushToTalkPressed(true);
            }
            else if (_player.GetButtonUp(RewiredConsts.Action.PartyMenuPermanentShortcuts_ActivateMic))
            {
                _voicePartyManager.OnPushToTalkPressed(false);
            }
        }

        protected override void InFocusUpdate()
        {
            base.InFocusUpdate();

            if (_player == null)
            {
                return;
            }

            // Cancel is passed to the in-game navigation provider, if one has been set by
            // OnInGameMenuToggled.
            if (_player.GetButtonDown(RewiredConsts.Action.PartyMenu_Party_Cancel))
            {
                if (_navigationProvider != null)
                {
                    _navigationProvider.CancelNavigation();
                }
            }

            // Panel visibility toggle is in the focus update so that it won't open while "editing" a frontend custom nameplate.
            if (!_isPlayingGame && CanAllowToggleInput())
            {
                if (_player.GetButtonDown(RewiredConsts.Action.PartyMenuPermanentShortcuts_Party_Close))
                {
                    SetVisibility(false);
                }
            }
        }

        /// <summary>
        /// Vetoes panel toggling in these cases: the in-game menu button is held; the player is in
        /// a private lobby or the level editor while collapsed (an open panel can still be closed
        /// there); the main menu is on its splash screen; or the Epic overlay holds exclusive
        /// input.
        /// </summary>
        private bool CanAllowToggleInput()
        {
            if (_player.GetButton(RewiredConsts.Action.Default_OpenInGameMenu))
            {
                return false;
            }

            if ((ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby
                || FraggleCommonManager.Instance.IsInLevelEditor) && !IsExpanded)
            {
                return false;
            }

            if (_mainMenuManager != null && _mainMenuManager.IsOnSplashScreen)
            {
                return false;
            }

            if (EOSManager.Instance != null && EOSManager.Instance.IsOverlayOpenWithExclusiveInput())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only a real change of state toggles the panel. With forceUpdate, an unchanged state
        /// still refreshes the UI, for example SetVisibility(false, true) while already collapsed.
        /// </summary>
        public void SetVisibility(bool value, bool forceUpdate = false)
        {
            if (IsExpanded != value)
            {
                TogglePartyMenuVisibility();
            }
            else if (forceUpdate)
            {
                UpdateUI();
            }
        }
        /// <summary>
        /// The flag is flipped before setup, so SetupExpandedView and SetupCollapsedView, and
        /// anything they trigger, already see the new value.
        /// </summary>
        private void TogglePartyMenuVisibility()
        {
            IsExpanded = !IsExpanded;
            if (IsExpanded)
            {
                SetupExpandedView();
            }
            else
            {
                SetupCollapsedView();
            }
        }

        /// <summary>
        /// After the cached screen is shown or hidden, the member items, prompts, selection and
        /// bindings are brought in line with IsExpanded.
        /// </summary>
        public override void ToggleScreenFromCache(bool showScreen)
        {
            base.ToggleScreenFromCache(showScreen);
            UpdateUI();
        }

        /// <summary>
        /// Selection is cleared here, so whoever opens the panel is responsible for picking the
        /// first selected item.
        /// </summary>
        private void UpdateUI()
        {
            ExpandMemberItems(IsExpanded);
            ToggleOpenPartyPrompts();
            DeselectAllButtons();
            UpdateUIBindings();
        }
        private void SetupExpandedView()
        {
            // If permissions are still loading, it waits for OnLoadedPermissions once, and the
            // guard flag prevents double subscription. Otherwise it reads them now.
            if (VoiceChatPermissionsHandler.IsLoadingPermissions && !_waitingForPermissions)
            {
                _waitingForPermissions = true;
                VoiceChatPermissionsHandler.OnLoadedPermissions += OnPermissionsLoaded;
            }
            else
            {
                CheckPermissions();
            }
            // Starts navigation on the local member.
            TrySelectNavigationButton(0);

            UIManager.Instance.ShowCachedScreen<PartyMenuViewModel>(ScreenStackType.PartyMenu);

            // A scrim is only shown outside gameplay. It takes focus and collapses the panel when
            // clicked.
            if (!_isPlayingGame)
            {
                _scrim = UIManager.Instance.ShowScreen<ScrimViewModel>(new ScreenMetaData { Transition = ScreenTransitionType.FadeInAndOut, TransitionTime = 0.3f, ShouldTakeFocus = true});
                _scrim.SetOnClickCallback(() => { SetVisibility(false); });
            }
        }
        
        /// <summary>
        /// Resets both the tracked selection and every item's visual state. It also clears the
        /// Unity EventSystem selection so no UI element keeps keyboard or controller focus.
        /// </summary>
        private void DeselectAllButtons()
        {
            _selectedIndex = -1;
            _selectedItem = null;
            
            foreach (ISelectableItem item in _navigationList)
            {
                DeselectItem(item);
            }

            UnityEngine.EventSystems.EventSystem current = UnityEngine.EventSystems.EventSystem.current;
            if (current != null)
            {
                current.SetSelectedGameObject(null);
            }
        }
        
        /// <summary>
        /// Hides the scrim if one was shown, removes this screen immediately, and drops any
        /// selection.
        /// </summary>
        private void SetupCollapsedView()
        {
            if (_scrim != null)
            {
                _scrim.HideScreen();
            }
            
            UIManager.Instance.HideScreenImmediate<PartyMenuViewModel>(this);

            DeselectAllButtons();
        }

        /// <summary>
        /// When expanded, the collapsed strip is hidden. When collapsed, it only shows if voice
        /// chat is enabled and at least one remote member is still in voice chat.
        /// </summary>
        private void UpdateCollapsedModelsVisibility(bool isExpanded)
        {
            ShowCollapsedView = !isExpanded;

            if (!isExpanded)
            {
                IVoicePartyManager voicePartyManager = (PartyStateManager.Instance != null) ? PartyStateManager.Instance.VoicePartyManager : null;
                ShowCollapsedView = voicePartyManager != null && voicePartyManager.IsVoiceChatEnabled() && AnyRemoteVoiceMembers();
            }
            
            if (_collapsedView != null)
            {
                _collapsedView.ShowMembers = ShowCollapsedView;
            }
        }

        /// <summary>
        /// Vertical shift of the local member container while collapsed. A negative anchored y
        /// moves it down.
        /// </summary>
        private const float LocalMemberCollapsedOffset = -50f;
        
        /// <summary>
        /// The container position is read from IsExpanded, but the items are expanded or collapsed
        /// according to the argument.
        /// </summary>
        private void ExpandMemberItems(bool value)
        {

            UpdateCollapsedModelsVisibility(value);
            
            if (_localMember)
            {
                _localMemberContainer.anchoredPosition = new Vector2(0, IsExpanded ? 0 : LocalMemberCollapsedOffset);
                _localMember.Expand(value);
            }

            foreach (var member in _remoteMembers)
            {
                if (member != null)
                {
                    member.Expand(value);
                }
            }
        }

        /// <summary>
        /// True if any occupied remote slot holds a member who has not left voice chat. Empty slots
        /// are skipped.
        /// </summary>
        private bool AnyRemoteVoiceMembers()
        {
            foreach (var member in _remoteMembers)
            {
                if (member != null && member.Member != null && !member.Member.HasLeftVoiceChat)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recomputes three prompts. The collapsed view's prompt shows when not playing, not on the
        /// splash screen and voice chat is enabled. The open-party prompt needs the panel
        /// collapsed, both menu switchers on their first view, and either voice chat off or no
        /// remote voice members. The close prompt shows while expanded outside gameplay.
        /// </summary>
        private void ToggleOpenPartyPrompts()
        {
            // The main menu manager is looked up lazily and kept once found, since it may not
            // exist yet on early calls.
            if (_mainMenuManager == null )
            {
                _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
            }
            
            bool isOnFirstTab = false;
            bool isOnSplashScreen = false;
            
            if (_mainMenuManager != null && _mainMenuManager.MainMenuBuilder != null)
            {
                var showSelector = _mainMenuManager.MainMenuBuilder.MainMenuLobbyShowSelectorViewModel;
                isOnFirstTab = _mainMenuManager.MainMenuBuilder.SwitchableView.CurrentViewIndex == 0 
                                && showSelector.SwitchableView.CurrentViewIndex == 0;
                isOnSplashScreen = _mainMenuManager.IsOnSplashScreen;
            }

            if (_collapsedView != null)
            {
                _collapsedView.ShowPrompt = !_isPlayingGame
                                        && !isOnSplashScreen
                                        && _voicePartyManager.IsVoiceChatEnabled();
            }

            var originalPromptState = _showOpenPartyPrompt;
            _showOpenPartyPrompt = !IsExpanded
                                   && isOnFirstTab
                                   && _voicePartyManager != null
                                   && (!_voicePartyManager.IsVoiceChatEnabled() || !AnyRemoteVoiceMembers());

            // Only broadcast if the state has changed.
            if (originalPromptState != _showOpenPartyPrompt)
            {
                Broadcaster.Instance.Broadcast(new OnOpenPartyPromptVisibilityChanged(_showOpenPartyPrompt));
            }

            ShowClosePartyPrompt = IsExpanded && !_isPlayingGame;
        }

        /// <summary>
        /// Entry point for both the on-screen prompt and the toggle shortcut. It is ignored when
        /// the game state or CanAllowToggleInput forbids it.
        /// </summary>
        public void OnPartyPromptPressed()
        {
            if (_allowExpandedViewFromGameState && CanAllowToggleInput())
            {
                TogglePartyMenuVisibility();
            }
        }

        /// <summary>
        /// The local member maps to the local slot. Remote members are matched by user id, and null
        /// is returned when no slot holds them.
        /// </summary>
        private PartyMenuMemberItem GetMemberItem(IPartyMember member)
        {
            if (member.IsLocal)
            {
                return _localMember;
            }
            else
            {
                foreach(var remoteMemberItem in _remoteMembers)
                {
                    if (remoteMemberItem != null && remoteMemberItem.UserId == member.Id)
                    {
                        return remoteMemberItem;
                    }
                }
            }

            return null;
        }

        public void ShowInvitePanel(bool value)
        {
            Broadcaster.Instance?.Broadcast(new SROptions.DisplayDebugPartyUIEvent());
        }
        
        public void OnMuteSelf(bool shouldMute)
        {
            _voicePartyManager.MuteSelf(shouldMute);
        }

        /// <summary>
        /// A blocked member cannot be unmuted from here. The request shows an info popup, with the
        /// member's name as a parameter (null if no slot holds them), and the mute state is left
        /// unchanged. All other requests go to the manager.
        /// </summary>
        public void OnMuteMemberLocally(IPartyMember member, bool shouldMute)
        {
            //Per contract with players, players should not be able to force-unmute blocked parties (e.g., blocked/reported players)
            //This means that players who unmute someone else see the blocked party's voice to return back in the party but no audio until they block/report
            if (member.IsBlocked && !shouldMute)
            {
                var remoteMemberItem = GetMemberItem(member);
                var username = (remoteMemberItem != null) ? remoteMemberItem.Username : null;
                var usernameParams = new string[] { username };

                PopupManager.Instance.Show(PopupInteractionType.Info, new ModalMessageData
                {
                    Title = "popup_voice_cannot_unmute_header",
                    Message = "popup_voice_cannot_unmute",
                    MessageParams = usernameParams,
                    ModalType = UIModalMessage.ModalType.MT_OK
                });
            }
            else
            {
                _voicePartyManager.MuteMemberLocally(member, shouldMute);
            }
        }

        /// <summary>
        /// The leave voice chat button's bool is forwarded as the global voice enabled setting.
        /// </summary>
        private void OnLeaveVoiceChat(bool voiceEnabled)
        {
            VoiceChatEnableHandler.SetEnabled(voiceEnabled);
        }

        /// <summary>
        /// Without a party state manager or voice manager, permission is treated as absent.
        /// Bindings are refreshed either way, so the voice chat toggle hides at once.
        /// </summary>
        private void CheckPermissions()
        {
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                _hasPermission = PartyStateManager.Instance.VoicePartyManager.CheckHasVoicePermission();
            }
            else
            {
                _hasPermission = false;
            }

            UpdateUIBindings();
        }

        /// <summary>
        /// One-shot handler: it unsubscribes itself and clears the wait flag before re-reading
        /// permissions, which also drops the loading overlay through UpdateUIBindings.
        /// </summary>
        private void OnPermissionsLoaded()
        {
            _waitingForPermissions = false;
            VoiceChatPermissionsHandler.OnLoadedPermissions -= OnPermissionsLoaded;
            CheckPermissions();
        }

        private void ShowLeavePartyConfirmationPopup(bool value)
        {
            if (PartyStateManager.Instance != null)
            {
                PartyStateManager.Instance.ShowLeavePartyConfirmationPopup("voice_leave_party", "party_codes_leave_lobby", OnLeaveParty);
            }
        }

        /// <summary>
        /// Nothing happens on cancel. On confirm, the party is left and the remote count is reset
        /// to zero.
        /// </summary>
        private void OnLeaveParty(bool confirmed)
        {
            if (confirmed)
            {
                _voicePartyManager.LeaveParty();
                _numberOfRemoteMembers = 0;
            }
        }

        /// <summary>
        /// Returns when there are no remote slots at all, or when a report window is already open.
        /// </summary>
        private void OnShowReportView(bool reportEnabled)
        {
            if (_remoteMembers.Count <= 0)
            {
                return;
            }

            if (ReportManager.Instance.IsPlayerReportWindowOpen)
            {
                return;
            }

            ShowPlayersListForReporting();
        }

        /// <summary>
        /// Builds one report entry per occupied remote slot. Each entry's callback reports that
        /// account id through the voice manager and then closes the list.
        /// </summary>
        private void ShowPlayersListForReporting()
        {
            if (PlayerTargetSettings.PlayerReportEnabled == false)
            {
                return;
            }

            if (ReportManager.Instance.IsPlayerReportListWindowOpen)
            {
                return;
            }

            var reportData = new List<PlayerReportListData>();

            foreach (var member in _remoteMembers)
            {
                if (member.Member == null)
                {
                    continue;
                }

                var playerData = new PlayerReportListData
                {
                    PlayerKey = member.Member.NameKey,
                    PlayerAccountId = (string)member.Member.Id,
                    PlatformId = member.Member.PlatformId,
                    ReportCallback = (reportListData) =>
                    {
                         _voicePartyManager.ReportUser(reportListData.PlayerAccountId);
                         ReportManager.Instance.ClosePlayerReportListWindow();
                    },
                };

                reportData.Add(playerData);
            }

            ReportManager.Instance.OpenPlayerReportList(reportData.ToArray());
        }

        private void OnPartyInitialize()
        {
            OnPartyMembershipChange(false);
        }

        /// <summary>
        /// Permission is re-read only when the cached value disagrees with the new connection
        /// state, for example when it was true and the room disconnected.
        /// </summary>
        private void OnLocalMemberRtcRoomConnectionChanged(bool isConnected)
        {
            // Room connection state changed, update permissions in case the platform uses a VOIP layer for party voice
            if (_hasPermission != isConnected)
            {
                CheckPermissions();
            }
        }

        /// <summary>
        /// Leave party and report are shown only in the main menu when in a party with others. The
        /// voice chat toggle needs the permission and a build that includes voice chat; the == true
        /// test makes a missing manager count as false.
        /// </summary>
        private void UpdateUIBindings()
        {
            bool isInPartyWithOther = false;

            if (PartyStateManager.Instance != null)
            {
                isInPartyWithOther = PartyStateManager.Instance.IsInPartyWithOthers();
            }
            
            var showLeaveParty = _isInMainMenu && isInPartyWithOther;
            ShowLeaveParty = showLeaveParty;

            var showToggleVoiceChat = _hasPermission && _voicePartyManager?.IsVoiceChatIncludedInBuild() == true;
            ShowToggleVoiceChat = showToggleVoiceChat;

            ShowPermissionsLoadingOverlay = IsExpanded && _waitingForPermissions;

            ShowReportUser = showLeaveParty;
            
            // If the selected item is one of the buttons that just became hidden, the selection
            // moves back to the local member so it does not stay on an invisible button.
            if (_selectedIndex >= 0 
                && ((!showLeaveParty && (_navigationList[_selectedIndex] == _buttonLeaveParty || _navigationList[_selectedIndex] == _buttonReportPlayer)) 
                    || (!showToggleVoiceChat && _navigationList[_selectedIndex] == _buttonLeaveVoiceChat)))
            {
                TrySelectNavigationButton(0);
            }
        }

        private void DisableInvites()
        {
            foreach (var member in _remoteMembers)
            {
                member?.SetInviteEnabled(false);
            }
        }

        /// <summary>
        /// Main menu covers the reload-to-menu state too, and playing covers loading. Expansion is
        /// disallowed while playing and in private lobby or level editor states, and the panel is
        /// collapsed at once when that happens.
        /// </summary>
        private void OnGameStateChanged(IGameState newState)
        {
            _isInMainMenu = newState is StateMainMenu || newState is StateReloadingToMainMenu;
            _isPlayingGame = newState is StateGameInProgress || newState is StateGameLoading;

            _allowExpandedViewFromGameState = !_isPlayingGame && 
                                              newState is not StatePrivateLobby && 
                                              newState is not StateLevelEditor;

            if(!_allowExpandedViewFromGameState)
            {
                SetVisibility(false);
            }
            
            // Invites are switched off for every slot during gameplay, and then the slots are
            // re-sorted and bindings refreshed.
            if (_isPlayingGame) 
            {
                DisableInvites();
            }
            SortAndUpdateRemoteMembers();
        }

        private void OnReloadGameEvent(ReloadGameEvent evt)
        {
            SetVisibility(false);
        }

        /// <summary>
        /// After leaving a party, selection falls back to the last selectable member slot.
        /// </summary>
        private void OnPartyMembershipChange(bool leftParty)
        {
            UpdateUIBindings();
            if (leftParty)
            {
                SelectLastMember();
            }
        }
        
        /// <summary>
        /// A local join fills the local slot and syncs the leave voice chat button without firing
        /// its callback. A remote join takes the first empty non-null slot and bumps the count.
        /// When every slot is taken, the member is not shown and the count is unchanged.
        /// </summary>
        private void OnMemberJoined(IPartyMember member)
        {
            if (member.IsLocal)
            {
                _localMember.SetMember(member);
                _buttonLeaveVoiceChat.SetPressedWithoutNotify(member.HasLeftVoiceChat);
            }
            else
            {
                foreach (PartyMenuMemberItem memberItem in _remoteMembers)
                {
                    if (memberItem == null || memberItem.Member != null)
                    {
                        continue;
                    }

                    memberItem.SetMember(member);
                    _numberOfRemoteMembers++;
                    break;
                }
            }

            // The selection is cleared only when this screen is on top, and then navigation
            // restarts on the local member.
            if (IsViewOnTop)
            {
                DeselectAllButtons();
            }
            
            TrySelectNavigationButton(0);

            SortAndUpdateRemoteMembers();
        }

        /// <summary>
        /// Null members are ignored. The count is decremented even if no slot held this member, and
        /// then the slots are compacted.
        /// </summary>
        private void OnRemoteMemberLeftTheParty(IPartyMember member)
        {
            if (member == null)
            {
                return;
            }

            PartyMenuMemberItem memberItem = GetMemberItem(member);
            if (memberItem != null)
            {
                memberItem.SetMember(null);
            }

            _numberOfRemoteMembers--;


            if (IsViewOnTop)
            {
                DeselectAllButtons();
            }

            SortAndUpdateRemoteMembers();
        }

        private void OnLocalMemberLeftTheParty()
        {
            LeaveParty();
        }

        /// <summary>
        /// Clears the selection if visible, zeroes the count and empties all remote slots, then
        /// refreshes bindings and selects the last member slot.
        /// </summary>
        private void LeaveParty()
        {
            if (IsViewOnTop)
            {
                DeselectAllButtons();
            }
            
            _numberOfRemoteMembers = 0;
            Clear();

            OnPartyMembershipChange(true);
        }

        /// <summary>
        /// A nameplate change only affects the local member, so it goes through the same refresh
        /// path as a details update.
        /// </summary>
        private void HandleNameplateChanged(OnNameplateOptionSelected evt)
        {
            if (_localMember.Member != null)
            {
                OnMemberDetailsUpdated(_localMember.Member, false);
            }
        }

        /// <summary>
        /// Redraws the member's item. For the local member, it also syncs the voice chat button and
        /// the cached left-voice-chat flag. Prompts and the collapsed strip are then recomputed,
        /// because both depend on who is still in voice chat.
        /// </summary>
        private void OnMemberDetailsUpdated(IPartyMember member, bool updateFromPartyManager) 
        {
            PartyMenuMemberItem memberItem = GetMemberItem(member);
            
            if (memberItem != null)
            {
                memberItem.UpdateGraphics();

                if (member.IsLocal)
                {
                    _buttonLeaveVoiceChat.SetPressedWithoutNotify(member.HasLeftVoiceChat);
                    _userHasLeftVoiceChat = member.HasLeftVoiceChat;
                }

                ToggleOpenPartyPrompts();
                UpdateCollapsedModelsVisibility(IsExpanded);
            }
        }

        /// <summary>
        /// A lighter refresh than OnMemberDetailsUpdated: it redraws the item and syncs the local
        /// voice chat button, but leaves prompts and collapsed visibility alone.
        /// </summary>
        private void OnMemberUpdateReceiving(IPartyMember member)
        {
            PartyMenuMemberItem memberItem = GetMemberItem(member);
            if (memberItem == null)
                return;

            if (member.IsLocal)
            {
                _buttonLeaveVoiceChat.SetPressedWithoutNotify(member.HasLeftVoiceChat);
            }

            memberItem.UpdateGraphics();
        }

        /// <summary>
        /// Sorting must come first so the occupied slots sit at the front before the invite slot is
        /// chosen by count. Bindings, collapsed visibility and prompts follow.
        /// </summary>
        private void SortAndUpdateRemoteMembers()
        {
            SortMembers();
            EnableInviteOnLastEmptySpot();
            UpdateUIBindings();
            UpdateCollapsedModelsVisibility(IsExpanded);
            ToggleOpenPartyPrompts();
        }

        /// <summary>
        /// Moves each member into the earliest empty slot before it, keeping their order. Example:
        /// with slots [empty, A, B], A moves to slot 0, giving [A, empty, B]; at slot 1, B moves
        /// up, giving [A, B, empty]. Each slot that is emptied loses its invite.
        /// </summary>
        private void SortMembers()
        {
            // Bubble sort - only one pass is necessary
            for (int i = 0; i + 1 < _remoteMembers.Count; i++)
            {
                if (_remoteMembers[i].Member != null)
                {
                    // Current spot is occupied
                    continue;
                }

                for (int j = i + 1; j < _remoteMembers.Count; j++)
                {
                    if (_remoteMembers[j].Member == null)
                    {
                        // Keep looking
                        continue;
                    }

                    // Remote member model at index J can be moved to 
                    // the empty spot at index I
                    var secondMember = _remoteMembers[j];
                    secondMember.SetInviteEnabled(false);
                    _remoteMembers[i].SetMember(_remoteMembers[j].Member);
                    secondMember.SetMember(null);
                    break;
                }
            }
        }

        /// <summary>
        /// The invite goes on the first empty remote slot, at navigation index count + 1, and the
        /// slot after it is switched off. Example: with one remote member, index 2 (the second
        /// remote slot) gets the invite and index 3 does not. With three remote members, count + 1
        /// is 4, so no slot is touched. During gameplay, all invites are switched off instead.
        /// </summary>
        private void EnableInviteOnLastEmptySpot()
        {
            // We have the slot before the new one, so if we're not at the limit, this should be there
            if (!_navigationList.IsNullOrEmpty() && _numberOfRemoteMembers + 1 < 4 && _numberOfRemoteMembers + 1 < _navigationList.Count)
            {
                if (_isPlayingGame)
                {
                    DisableInvites();
                    return;
                }

                var memberItem = _navigationList[_numberOfRemoteMembers + 1] as PartyMenuMemberItem;
                if (memberItem != null)
                {
                    memberItem.SetInviteEnabled(true);
                }
                
                // Make sure the rest are not showing
                if (_numberOfRemoteMembers + 2 < 4 && _numberOfRemoteMembers + 2 < _navigationList.Count)
                {
                    memberItem = _navigationList[_numberOfRemoteMembers + 2] as PartyMenuMemberItem;
                    
                    if (memberItem != null)
                    {
                        memberItem.SetInviteEnabled(false);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the provider's toggle group when it has one, otherwise this panel's own group, for
        /// every navigation item.
        /// </summary>
        private void SetNavigationProvider(INavigationProvider provider)
        {
            _navigationProvider = provider;

            if (provider?.ToggleGroup != null)
            {
                SetToggleGroup(provider.ToggleGroup);
            }
            else
            {
                SetToggleGroup(_toggleGroup);
            }
        }

        public void UpdateNavigationPrompts()
        {
            ToggleOpenPartyPrompts();
        }

        private void SetToggleGroup(ToggleGroup group)
        {
            foreach (ISelectableItem item in _navigationList)
            {
                item.SetToggleGroup(group);
            }
        }
        
        /// <summary>
        /// Selects by navigation index by looking the item up and using the item overload.
        /// </summary>
        private void SelectItem(int index)
        {
            var newItem = _navigationList[index];
            SelectItem(newItem);
        }

        /// <summary>
        /// Selecting the current item again does nothing. Otherwise the old item is deselected and
        /// the index is found by reference; it is -1 if the item is not in the list.
        /// </summary>
        public void SelectItem(ISelectableItem newItem)
        {
            if (newItem == _selectedItem)
            {
                return;
            }

            DeselectItem(_selectedItem);
            
            _selectedIndex = _navigationList.FindIndex((item) => item == newItem);
            _selectedItem = newItem;
            _selectedItem.Select(true);
        }

        /// <summary>
        /// Only an item that is actually selected is visually deselected, and then the tracked
        /// selection is reset.
        /// </summary>
        public void DeselectItem(ISelectableItem item)
        {
            if (item == null || !item.IsSelected)
            {
                return;
            }

            item.Select(false);
            _selectedIndex = -1;
            _selectedItem = null;
        }

        public bool TrySelectNavigationButton(int index)
        {
            //Don't reselect the exact same element, that would play an extra, unwanted, sound.
            if (_selectedIndex != -1 && _selectedIndex == index)
            {
                return true;
            }
            
            //Out of bounds of the navigation list, can't select a button not in the list.
            if (index < 0 || index >= _navigationList.Count)
            {
                return false;
            }
            
            var currentItem = _selectedIndex >= 0 ? _navigationList[_selectedIndex] : null;
            var newItem = _navigationList[index];

            if (newItem == null)
            {
                return false;
            }

            // Disabled targets are skipped in the direction of travel. Example: with index 1
            // selected, a request for disabled index 2 retries at 3; with index 3 selected, it
            // retries at 1. Recursion stops with false once it runs off either end of the list.
            if (!newItem.IsEnabled)
            {
                if (currentItem == null && _selectedIndex + 1 >= 0 && _selectedIndex + 1 < _navigationList.Count && _navigationList[_selectedIndex + 1] is { IsEnabled: true })
                {
                    return TrySelectNavigationButton(_selectedIndex + 1);
                }
                return TrySelectNavigationButton((_selectedIndex < index) ? index + 1 : index - 1);
            }
            
            // The previous item is deselected explicitly before the new one is selected by index.
            DeselectItem(currentItem);
            SelectItem(index);
            
            return true;
        }

        /// <summary>
        /// Tries the member slots from index 3 down to the local member at 0, and stops at the
        /// first that can be selected.
        /// </summary>
        private void SelectLastMember()
        {
            for (int i = 3; i >= 0; i--)
            {
                if (TrySelectNavigationButton(i))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// If the item above, or the nearest enabled one above, is in the member column, it moves
        /// up one. Otherwise, as from the button row, it jumps to index _remoteMembers.Count, the
        /// last member slot. If that slot is disabled, TrySelectNavigationButton walks further up
        /// the column.
        /// </summary>
        private void OnInputMoveUp()
        {
            bool isNextMemberAVerticalNavigationItem = IsEnabledForNavigation(_selectedIndex - 1)
                ? IsVerticalNavigationItem(_selectedIndex - 1)
                : IsVerticalNavigationItem(GetNextEnabledIndex(_selectedIndex, false));
                
            if (isNextMemberAVerticalNavigationItem)
            {
                TrySelectNavigationButton(_selectedIndex - 1);
            }
            else
            {
                TrySelectNavigationButton(_remoteMembers.Count);
            }
        }

        /// <summary>
        /// Down only moves within the member column or from no selection. From the last member
        /// slot, for example index 3 with three remote slots, it goes to index 4, the leave party
        /// button.
        /// </summary>
        private void OnInputMoveDown()
        {
            if (IsVerticalNavigationItem(_selectedIndex) 
                || _selectedIndex == -1) // Allow pressing down when no selected item - lets the player select the local member when the prompt appears.
            {
                TrySelectNavigationButton(_selectedIndex + 1);
            }
        }

        /// <summary>
        /// Left and right only move between enabled buttons in the bottom row. Stepping into the
        /// member column is refused.
        /// </summary>
        private void OnInputMoveLeft()
        {
            int newIndex = _selectedIndex - 1;
            if (!IsVerticalNavigationItem(newIndex) && IsEnabledForNavigation(newIndex))
            {
                TrySelectNavigationButton(newIndex);
            }
        }

        private void OnInputMoveRight()
        {
            int newIndex = _selectedIndex + 1;
            if (!IsVerticalNavigationItem(newIndex) && IsEnabledForNavigation(newIndex))
            {
                TrySelectNavigationButton(newIndex);
            }
            else if (_isPlayingGame)
            {
                NavigateToInGameMenu();
            }
        }

        private void OnInputConfirm()
        {
            _selectedItem?.TriggerPrimaryAction();
        }
        
        /// <summary>
        /// Indices 0 to _remoteMembers.Count are member slots, arranged vertically. Later indices
        /// are the bottom buttons. With three remote slots, 0 to 3 are vertical and 4 to 6 are
        /// horizontal.
        /// </summary>
        private bool IsVerticalNavigationItem(int index)
        {
            return index >= 0 && index < _remoteMembers.Count + 1;
        }
        
        private bool IsEnabledForNavigation(int index)
        {
            if (_navigationList == null || index < 0 || index >= _navigationList.Count)
            {
                return false;
            }

            return _navigationList[index].IsEnabled;
        }

        /// <summary>
        /// Scans forward or backward from the index, not including it, for the next enabled item.
        /// Returns -1 if there is none.
        /// </summary>
        private int GetNextEnabledIndex(int index, bool isForward = true)
        {
            if (isForward)
            {
                for (int i = index; i + 1 < _navigationList.Count; i++)
                {
                    if (_navigationList[i + 1].IsEnabled)
                    {
                        return i + 1;
                    }
                }
            }
            else
            {
                for (int i = index; i - 1 >= 0; i--)
                {
                    if (_navigationList[i - 1].IsEnabled)
                    {
                        return i - 1;
                    }
                }
            }

            return -1;
        }
        
        /// <summary>
        /// The navigation handlers are removed before being added, so repeated focus gains do not
        /// subscribe them twice.
        /// </summary>
        public override void OnGainFocus()
        {
            base.OnGainFocus();

            if (_isPlayingGame)
            {
                DisableInvites();
            }

            UnsubscribeNavigationInput();
            SubscribeNavigationInput();
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();

            UnsubscribeNavigationInput();
        }

        /// <summary>
        /// Opens or closes the panel to match the in-game menu, adopts that menu's navigation
        /// provider and toggle group, and then returns control to the in-game menu.
        /// </summary>
        public void OnInGameMenuToggled(bool opened, INavigationProvider provider)
        {
            SetVisibility(opened);
            SetNavigationProvider(provider);
            NavigateToInGameMenu();
        }

        public void NavigateToPartyMenu()
        {
            // Brings this screen forward and selects the local member directly, without the
            // enabled-item skipping that TrySelectNavigationButton does.
            UIManager.Instance.BringScreenToFront<PartyMenuViewModel>(this);
            SelectItem(0);
        }
        
        private void NavigateToInGameMenu()
        {
            // Does nothing without a provider. Otherwise it clears this panel's selection before
            // passing navigation over.
            if (_navigationProvider != null)
            {
                DeselectAllButtons();
                _navigationProvider.NavigateToInGameMenu();
            }
        }
        
        private void SubscribeNavigationInput()
        {
            _inputHandler.onMoveUp += OnInputMoveUp;
            _inputHandler.onMoveDown += OnInputMoveDown;
            _inputHandler.onMoveLeft += OnInputMoveLeft;
            _inputHandler.onMoveRight += OnInputMoveRight;
            _inputHandler.onSelect += OnInputConfirm;
        }

        private void UnsubscribeNavigationInput()
        {
            _inputHandler.onMoveUp -= OnInputMoveUp;
            _inputHandler.onMoveDown -= OnInputMoveDown;
            _inputHandler.onMoveLeft -= OnInputMoveLeft;
            _inputHandler.onMoveRight -= OnInputMoveRight;
            _inputHandler.onSelect -= OnInputConfirm;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // During gameplay, hovering the panel while another screen is on top pulls focus to
            // it.
            if (_isPlayingGame && !IsViewOnTop)
            {
                NavigateToPartyMenu();
            }
        }

        #region UI Callbacks
        
        public void OpenFriendList()
        {
            // Plays the accept sound, then asks the party state manager to start its invite flow.
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
            PartyStateManager.Instance.TryTriggerCoreInviteFlow();
        }
        
        #endregion
    }
}
