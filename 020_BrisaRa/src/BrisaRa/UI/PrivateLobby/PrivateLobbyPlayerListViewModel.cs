/*
 * Drives the private lobby player list screen. It builds PrivateLobbyPlayerData items from the
 * lobby service's members and exposes them through PlayerList for the bound entry views, then
 * wires the generated entry objects into a toggle group and the carousel input handler. Lobby
 * update events only set a flag, and InFocusUpdate acts on it at most once every five seconds
 * unless the action menu forces a refresh. It also opens the per-player action menu for the
 * selected entry and runs the kick flow: a confirmation popup, hiding the row, sending the host
 * kick request and restoring the row on failure. Debug events add or remove fake rows.
 */
using DeviceIO;
using FG.Common;
using Events;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using BrisaRa.CatapultServices;
using BrisaRa.UI.Core;
using FGDebug;
using Rennelor.Tools.MVVM;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI.PrivateLobby
{
    public class PrivateLobbyPlayerListViewModel : ScreenViewModel
    {
        /// <summary>
        /// Minimum gap between throttled refreshes, compared with Time.time.
        /// </summary>
        private const float UpdateFrequencyInSecs = 5.0f; //5s

        [SerializeField]
        private SimpleCarrouselInputHandler _inputHandler = null;

        [SerializeField]
        private Transform _playersParentTransform = null;

        [SerializeField]
        private ToggleGroup _playersToggleGroup = null;

        [DefaultToFirstInstanceAttribute(typeof(LocalisedStrings))]
        [SerializeField]
        protected LocalisedStrings _localisedStrings = null;

        /// <summary>
        /// True only while the GameObject exists and is active in the hierarchy; kick replies use
        /// it to skip row restoring once the screen has gone.
        /// </summary>
        public bool IsPopupActive => this.gameObject && this.gameObject.activeInHierarchy;

        /// <summary>
        /// Stays null until the client is in a lobby, then is rebuilt in place on each refresh.
        /// </summary>
        public List<PrivateLobbyPlayerData> PlayerList { get; private set; }

        /// <summary>
        /// Assigned when the action menu is opened; OnDisable closes the menu through this
        /// reference.
        /// </summary>
        private PrivateLobbyPlayerActionViewModel _playerActionViewModel = null;
        private ILobbyService _lobbyService = null;
        /// <summary>
        /// Holds kick request subscriptions; clearing it in OnDestroy disposes any that are still
        /// pending, as UniRx does on Clear.
        /// </summary>
        private CompositeDisposable _kickPlayerSubs = new CompositeDisposable();
        private List<GameObject> _cachedPlayersGameObjectList = new List<GameObject>();
        private PrivateLobbyPlayerListEntryViewModel _selectedPlayer = null;
        /// <summary>
        /// Set by lobby update events and cleared by UpdatePlayerList; together with
        /// _lastUpdateTime it throttles refreshes.
        /// </summary>
        private bool _lobbyUpdated = false;
        private float _lastUpdateTime;
        private EventSystem.Handle? _lobbyUpdatedEventHandle = null;
        private EventSystem.Handle? _lobbyLeftEventHandle = null;
        private EventSystem.Handle? _debugAddFakePlayers = null;
        private EventSystem.Handle? _debugRemoveFakePlayers = null;

        private string _playerCountMessage;
        public string PlayerCountMessage { get { return _playerCountMessage; } private set { _playerCountMessage = value; RaisePropertyChanged("PlayerCountMessage", _playerCountMessage); } }

        protected override void Awake()
        {
            base.Awake();
            // The service is fetched in Awake, so it is in place before OnEnable calls
            // UpdatePlayerList.
            this._lobbyService = CatapultServices.CatapultServices.Instance.LobbyService;
        }

        private void OnEnable()
        {
            // The list is rebuilt each time the screen is enabled, before the event handlers are
            // registered.
            UpdatePlayerList();

            _lobbyUpdatedEventHandle = Broadcaster.Instance.Register<PrivateLobbyUpdatedEvent>(HandlePrivateLobbyUpdated);
            _lobbyLeftEventHandle = Broadcaster.Instance.Register<PrivateLobbyLeftEvent>(HandlePrivateLobbyLeftEvent);
            _debugAddFakePlayers = Broadcaster.Instance.Register<GlobalDebug.DebugAddPlobbiesFakePlayers>(Debug_DynamicAddFakePlayers);
            _debugRemoveFakePlayers = Broadcaster.Instance.Register<GlobalDebug.DebugRemovePlobbiesFakePlayers>(Debug_DynamicRemoveFakePlayers);
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            SetupNavPrompts();
        }

        private void SetupNavPrompts()
        {
            var promptsToShow = new Dictionary<NavPrompt, Action>()
            {
                { NavPrompt.Close, OnBackPressed }
            };

            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(promptsToShow));
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();

            // A NavPromptChanged with no prompts clears the Close prompt while another screen has
            // focus.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        protected override void InFocusUpdate()
        {
            base.InFocusUpdate();
            // Example: a refresh at t=10 followed by an update event at t=12 is picked up on the
            // first focused frame after t=15. With no event, nothing is rebuilt however long
            // passes, and events received while out of focus wait until focus returns.
            if (_lobbyUpdated && Time.time - _lastUpdateTime > UpdateFrequencyInSecs)
            {
                UpdatePlayerList();
            }
        }

        private void OnDisable()
        {
            // The null-conditional covers teardown where the broadcaster no longer exists.
            Broadcaster.Instance?.Deregister(_lobbyUpdatedEventHandle);
            Broadcaster.Instance?.Deregister(_lobbyLeftEventHandle);
            Broadcaster.Instance?.Deregister(_debugAddFakePlayers);
            Broadcaster.Instance?.Deregister(_debugRemoveFakePlayers);

            // A menu still referenced here is closed, so it deregisters its own lobby handler and
            // hides.
            if (_playerActionViewModel != null)
            {
                _playerActionViewModel.ToggleOpen(false);
            }
        }

        protected override void OnDestroy()
        {
            _kickPlayerSubs.Clear();

            base.OnDestroy();
        }

        private void HandlePrivateLobbyUpdated(PrivateLobbyUpdatedEvent evt)
        {
            _lobbyUpdated = true;
        }

        private void HandlePrivateLobbyLeftEvent(PrivateLobbyLeftEvent evt)
        {
            HideScreen();
        }

        private void UpdatePlayerList()
        {
            // The default host local client is not in the lobby, in such case just show the players count as 1.
            if (!_lobbyService.IsInLobby)
            {
                // The early return leaves PlayerList, the entry objects, the throttle clock and
                // the pending flag untouched.
                PlayerCountMessage = _localisedStrings.GetString("players_list") + " (1)"; 
                return;
            }

            // The first build sizes the list to the lobby's maximum size; later builds clear and
            // reuse the same instance, so anything holding the reference sees the new contents.
            bool hasPlayerListBeenPopulated = PlayerList != null;

            if (!hasPlayerListBeenPopulated)
            {
                PlayerList = new List<PrivateLobbyPlayerData>(_lobbyService.Lobby.MaxSize);
            }
            else
            {
                PlayerList.Clear();
            }

            var members = _lobbyService.Lobby.Members;
            for (int i = 0, count = members.Count; i < count; ++i)
            {
                var member = members[i];
                // Null member slots are skipped, so PlayerList.Count can be lower than
                // Members.Count.
                if (member != null)
                {
                    // The key built from platform and external account name is what entry rows use
                    // to look up display names.
                    var playerKey = PlayerDetailsService.MakePlayerKey(member.PlatformId, member.ExternalAccountName);

                    var playerData = new PrivateLobbyPlayerData
                    {
                        IsHost = member.Role == LobbyMemberRole.Host,
                        MemberId = (CrossPlatformMemberID)member.Id,
                        PrivateLobbyPlayerListVM = this,
                        PlayerKey = playerKey
                    };

                    PlayerList.Add(playerData);
                }
            }

            // Explicitly raise "PlayerList" property change event if the player list is used by the entry list
            RaisePropertyChanged("PlayerList");

            // Wiring toggles and input is deferred to a coroutine, because the entry objects for
            // the new list are only in place after the next frame.
            StartCoroutine(SetUpPlayerList());

            _lastUpdateTime = Time.time;
            _lobbyUpdated = false;

            // Example: three members give the localised players_list text followed by " (3)".
            PlayerCountMessage = string.Format("{0} ({1})", _localisedStrings.GetString("players_list"), PlayerList.Count);
        }

        private IEnumerator SetUpPlayerList()
        {
            // Wait until scroll view is updated in the next frame.
            yield return null;

            _cachedPlayersGameObjectList.Clear();

            // Iterate the content view (or autocomplete content view), 
            // find the toggles and setup their group. And keep local copy of each toggle game object
            // in a list for updating the input handler.

            for (var i = 0; i < _playersParentTransform.childCount; ++i)
            {
                var child = _playersParentTransform.GetChild(i).gameObject;
                Toggle toggle = child.GetComponent<Toggle>();
                // Children without a Toggle are skipped, so only player rows join the toggle group
                // and the carousel options.
                if (toggle != null)
                {
                    toggle.group = _playersToggleGroup;
                    _cachedPlayersGameObjectList.Add(child);
                }
            }

            if (_inputHandler != null)
            {
                // The carousel keeps its current index across refreshes, clamped to the new list
                // length; for example, index 5 with 4 players becomes 3.
                var currentIndex = Mathf.Clamp(_inputHandler.CurrentIndex, 0, PlayerList.Count - 1); //index should always within PlayerList range
                _inputHandler.SetOptions(_cachedPlayersGameObjectList.ToArray(), currentIndex);
            }
        }

        /// <summary>
        /// Only records the entry; opening the menu and kicking both act on the recorded entry.
        /// </summary>
        public void PlayerSelected(PrivateLobbyPlayerListEntryViewModel playerVM)
        {
            _selectedPlayer = playerVM;
        }

        public void OpenPlayerActionsMenu()
        {
            // No new menu is created while a reference to one is held.
            if (_playerActionViewModel != null)
            {
                return;
            }

            // Initialise runs before ToggleOpen, so the menu has its entry and buttons before it
            // subscribes to lobby events.
            if (CanOpenPlayerActionsMenu(_selectedPlayer))
            {
                // The menu is shown on the default stack with a 0.3 second fade and the popup
                // input map.
                var screenMetaData = new ScreenMetaData
                {
                    ScreenStack = ScreenStackType.Default,
                    Transition = ScreenTransitionType.FadeInAndOut,
                    TransitionTime = 0.3f,
                    RewiredMap = RewiredConsts.Category.Popup,
                };

                _playerActionViewModel = UIManager.Instance.ShowScreen<PrivateLobbyPlayerActionViewModel>(screenMetaData);
                _playerActionViewModel.Initialise(_selectedPlayer, this);
                _playerActionViewModel.ToggleOpen(true);
            }
        }

        public bool CanOpenPlayerActionsMenu(PrivateLobbyPlayerListEntryViewModel playerVM)
        {
            // Only host can invite/kick
            bool canOpenPlayerActionsMenu = _lobbyService.IsLobbyHost && !playerVM.IsHost;
            return canOpenPlayerActionsMenu;
        }

        /// <summary>
        /// The action menu calls this to rebuild at once, without waiting for the five-second
        /// throttle.
        /// </summary>
        public void ForceRefreshPlayerList()
        {
            UpdatePlayerList();
        }

        private void HandleKickPlayerPopupClosed(bool wasOk, PrivateLobbyPlayerListEntryViewModel playerEntryViewModel)
        {
            // The menu input map is re-enabled whichever button closed the popup.
            RewiredManager.Instance.EnableMap(RewiredConsts.Category.Menu);

            if (wasOk)
            {
                // Hide UI element, until the reply for the kick invitation comes back
                // in case of a failure, we want to show the player back
                playerEntryViewModel.gameObject.SetActive(false);
                // The member ID is converted to a string for the request. A reply goes to the
                // success handler and an error to the failure handler, and the subscription is
                // kept so it can be disposed on destroy.
                var subscription = _lobbyService.HostKickMember((string)playerEntryViewModel.MemberId)
                    .Subscribe(result => HandleKickPlayerRequestSucceeded(result, playerEntryViewModel), error => HandleKickPlayerRequestFailed(error, playerEntryViewModel));
                _kickPlayerSubs.Add(subscription);
            }
        }

        /// <summary>
        /// Runs for any reply, including one reporting failure. The list is rebuilt and the action
        /// menu closed before the popup-active check, so that state is reset even after the screen
        /// is hidden; the row only reappears while the screen is active and the result is not a
        /// success.
        /// </summary>
        private void HandleKickPlayerRequestSucceeded(Catapult.Protocol.Result<LobbyDto> result, PrivateLobbyPlayerListEntryViewModel playerEntryViewModel)
        {
            UpdatePlayerList();

            _selectedPlayer = null;
            _playerActionViewModel.ToggleOpen(false);

            if (!IsPopupActive)
            {
                // do not handle any response if view is out of scope
                return;
            }

            if (!result.IsSuccess)
            {
                playerEntryViewModel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// An error also rebuilds the list and clears the selection, but leaves the action menu
        /// open; the hidden row comes back only while the screen is active.
        /// </summary>
        private void HandleKickPlayerRequestFailed(Exception error, PrivateLobbyPlayerListEntryViewModel playerEntryViewModel)
        {
            UpdatePlayerList();

            _selectedPlayer = null;

            if (IsPopupActive)
            {
                playerEntryViewModel.gameObject.SetActive(true);
            }
        }

        public void OnBackPressed()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel);

            // Listeners are told the list closed before this screen hides.
            Broadcaster.Instance.RaiseEvent(new PlayerListClosed());

            HideScreen();
        }

        public void OnKickPressed()
        {
            if (_selectedPlayer != null)
            {
                // The host checks are repeated here because the action menu's kick button calls
                // this directly.
                if (!_selectedPlayer.IsHost &&
                    CatapultServices.CatapultServices.Instance.LobbyService.IsLobbyHost)
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);

                    // Both close callbacks re-enable the menu map. The OK/Cancel lambda reads
                    // _selectedPlayer when the button is pressed, not when the popup is shown.
                    PopupManager.Instance.Show(PopupInteractionType.Query,
                       new ModalMessageData
                       {
                           Title = "lobby_kick_player_title",
                           Message = "lobby_kick_player_message",
                           ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                           OkButtonType = UIModalMessage.OKButtonType.Disruptive,
                           OnClosed = (value) => RewiredManager.Instance.EnableMap(RewiredConsts.Category.Menu),
                           OnCloseButtonPressed = (wasOk) => HandleKickPlayerPopupClosed(wasOk, _selectedPlayer)
                       }
                    );
                }
            }
        }

        /// <summary>
        /// Invoked when the player in the action menu leaves or is kicked; hiding the active popup
        /// is how an open kick confirmation for that player is dismissed.
        /// </summary>
        public void OnSelectedPlayerLeft()
        {
            // if using the kick popup, need to exit
            if (PopupManager.Instance.HasActivePopup)
            {
                PopupManager.Instance.HideActivePopup();
            }
        }

        private void Debug_DynamicAddFakePlayers(GlobalDebug.DebugAddPlobbiesFakePlayers evt)
        {
            // Adds the configured number of fake rows without touching the lobby service. The
            // current count, as a string, is passed to the player details service and used as the
            // member ID, so with 4 real players the fakes get IDs 4, 5 and so on. The next
            // UpdatePlayerList rebuilds from lobby members and drops them.
            var fakePlayers = SROptions.Current.FakePlayersToAdd;
            for (var i = 0; i < fakePlayers; i++)
            {
                var playerKey = PlatformServices.Current.PlayerDetailsService.AddOrUpdatePlayer(PlayerDetailsService.NameSource.PrivateLobby, ClientBuildDetails.Platform, PlayerList.Count.ToString(), Guid.NewGuid().ToString(), false);

                var playerData = new PrivateLobbyPlayerData
                {
                    MemberId = (CrossPlatformMemberID)PlayerList.Count.ToString(),
                    PrivateLobbyPlayerListVM = this,
                    PlayerKey = playerKey
                };
                PlayerList.Add(playerData);
            }

            // Explicitly raise "PlayerList" property change event if the player list is used by the entry list
            RaisePropertyChanged("PlayerList");

            StartCoroutine(SetUpPlayerList());
        }

        private void Debug_DynamicRemoveFakePlayers(GlobalDebug.DebugRemovePlobbiesFakePlayers evt)
        {
            // Rows come off the end of the list. Example: with 5 rows and a count of 3, indices 4,
            // 3 and 2 are removed; with 3 rows nothing is removed.
            var fakePlayers = SROptions.Current.FakePlayersToAdd;
            var currentPlayerCount = PlayerList.Count;

            // Remove fake players. Prevent removing local player. We don't want this to crash if someone removes too many fake players.
            if (currentPlayerCount > fakePlayers)
            {
                for (var i = 0; i < fakePlayers; i++)
                {
                    PlayerList.RemoveAt(PlayerList.Count - 1);
                }

                // Explicitly raise "PlayerList" property change event if the player list is used by the entry list
                RaisePropertyChanged("PlayerList");

                StartCoroutine(SetUpPlayerList());
            }
        }
    }
}
