/*
 * View model for the private lobby screen. On open it clears the start lock, restarts the
 * FragglePlobbiesManager show refresh coroutine when that feature is allowed, and registers for
 * player-list-closed and start-failed events. On close it deregisters those handlers and hides any
 * child screens it opened. The participant count is refreshed in
 * UpdateLoadingScreenDataPreconnectedToServer, and each frame a host recomputes from it whether
 * the show can start. Pressing start broadcasts StartMatchmakingPrivateLobbyEvent once, then stays
 * locked until an open, a reset or a start failure clears the lock.
 */
using Events;
using FG.Common;
using BrisaRa.CatapultServices;
using BrisaRa.UI.Core;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI.PrivateLobby
{
    public class PrivateLobbyScreenViewModel : PrivateLobbyScreenBaseViewModel
    {
        /// <summary>
        /// This is an expression-bodied property, so Rewired player 0 is looked up on every access.
        /// </summary>
        private Player RewiredPlayer => ReInput.players.GetPlayer(0);

        [SerializeField]
        private NavigableMenuInputHandler _inputHandler;

        [SerializeField]
        private DebugLobbyMenuViewModel _debugLobbyShowSelector;

        /// <summary>
        /// These child screen references are set when the screens are opened here and nulled in
        /// OnClosed. A null player list reference is read as the list not being open.
        /// </summary>
        private PrivateLobbyPlayerListViewModel _privateLobbyPlayerListViewModel;

        private PrivateLobbyShowListViewModel _privateLobbyShowListViewModel;

        /// <summary>
        /// Set on the first start press and cleared on open, on reset and when the start fails, so
        /// repeated presses broadcast the start event only once per attempt.
        /// </summary>
        private bool _startButtonLocked = false;

        /// <summary>
        /// The setter raises a change notification with the new value on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public string CannotStartButtonMessage
        {
            get => _cannotStartButtonMessage;
            private set
            {
                _cannotStartButtonMessage = value;
                RaisePropertyChanged(nameof(CannotStartButtonMessage), _cannotStartButtonMessage, false);
            }
        }

        /// <summary>
        /// The handle is kept so that a reopen stops the previous refresh before starting another,
        /// which keeps two refreshes from running together.
        /// </summary>
        private Coroutine _refreshFraggleShowsCoroutine;

        /// <summary>
        /// The registration handles from OnOpened are released in OnClosed. A second OnOpened
        /// without a close in between would overwrite them, so the two calls are expected to
        /// alternate.
        /// </summary>
        private EventSystem.Handle _onPlayerListClosed;

        private EventSystem.Handle _onStartMatchmakingFailed;

        private string _cannotStartButtonMessage;

        private bool _showCode;

        public bool ShowCode
        {
            get => _showCode;
            set
            {
                _showCode = value;
                // Unlike CannotStartButtonMessage, the notification passes null instead of the new
                // value.
                RaisePropertyChanged(nameof(ShowCode), null, false);
            }
        }

        protected override void OnPrivateLobbyEpisodeStarting(LobbyEpisodeStartingEvent evt)
        {
            base.OnPrivateLobbyEpisodeStarting(evt);

            // Nav prompts are refreshed only when the player list screen has not been opened from
            // here.
            if (_privateLobbyPlayerListViewModel == null)
            {
                Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
            }
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            // The lock is cleared so that a freshly opened screen can always start once.
            _startButtonLocked = false;

            if (FragglePlobbiesManager.Instance.IsFeatureAllowed)
            {
                if (_refreshFraggleShowsCoroutine != null)
                {
                    // The running refresh is stopped first so it is not duplicated by the new one.
                    StopCoroutine(_refreshFraggleShowsCoroutine);
                }
                _refreshFraggleShowsCoroutine = StartCoroutine(FragglePlobbiesManager.Instance.RefreshFraggleShows());
            }

            _onPlayerListClosed = Broadcaster.Instance.Register<PlayerListClosed>(OnPlayerListClosed);
            // A failed start clears the lock, which lets the host press start again.
            _onStartMatchmakingFailed = Broadcaster.Instance.Register<StartMatchmakingFailedPrivateLobbyEvent>(_ => _startButtonLocked = false);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            Broadcaster.Instance.Deregister(_onPlayerListClosed);
            Broadcaster.Instance.Deregister(_onStartMatchmakingFailed);

            if (_privateLobbyPlayerListViewModel != null)
            {
                _privateLobbyPlayerListViewModel.HideScreen();
            }

            if (_privateLobbyShowListViewModel != null)
            {
                _privateLobbyShowListViewModel.HideScreen();
            }

            // The references are nulled after hiding so that later null checks treat both child
            // screens as closed.
            _privateLobbyPlayerListViewModel = null;
            _privateLobbyShowListViewModel = null;
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            // The input handler gains and loses focus together with the screen, after the base
            // call in each case.
            _inputHandler.OnGainFocus();
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            _inputHandler.OnLoseFocus();
        }

        protected override void UpdateLoadingScreenDataPreconnectedToServer()
        {
            // The screen opens a frame after the create or join request, before its reply brings the lobby.
            if (!_lobbyService.IsInLobby)
            {
                // Nothing is updated here, including the status text, until the lobby reply has
                // arrived.
                return;
            }

            int participants = _lobbyService.Lobby.Members.Count;
            int maxParticipants = _lobbyService.Lobby.MaxSize;

            // This debug option replaces the real member count with
            // LobbyScreenViewModel._debugPlayerCount.
            if (SROptions.Current.ToggleUsePlayerlistCountForStartShowButton)
            {
                participants = LobbyScreenViewModel._debugPlayerCount;
            }

            // The player count text is rebuilt only when the count or the maximum changes. For
            // example, 3 members, a maximum of 8 and a selected show give "3/8"; with no show
            // selected the text is just "3".
            if (participants != _participants || _maxParticipants != maxParticipants)
            {
                _participants = participants;
                _maxParticipants = maxParticipants;

                bool isShowSelected = ShowsManager.Instance.IsPrivateLobbyShowSelected;

                // The shared StringBuilder is cleared before reuse so no text from the previous
                // build remains.
                _playerCountSB.Clear();
                _playerCountSB.Append(_participants);

                if (isShowSelected)
                {
                    _playerCountSB.Append("/");
                    _playerCountSB.Append(_maxParticipants);
                }

                _currentPlayersText.text = _playerCountSB.ToString();
            }

            // This runs on every call. It picks the no-show or the minimum-players message and
            // fills its placeholder with MinSizeToStart.
            _lobbyStatusText.text = string.Format(_localisedStrings.GetString(!ShowsManager.Instance.IsPrivateLobbyShowSelected ?
                kLobbyStateNoShowSelectedKey : kLobbyStateInfoMinimumLocalisationKey), _lobbyService.Lobby.MinSizeToStart);
        }

        public override void UpdateLoadingScreenData()
        {
            base.UpdateLoadingScreenData();

            if (_inputHandler != null)
            {
                _inputHandler.CheckCurrentSelection();
            }

            // The player count message is formatted as label plus count in brackets: a label L
            // with 5 participants gives "L (5)".
            PlayerCountMessage = string.Format("{0} ({1})", _localisedStrings.GetString(kPlayersListLocalisationKey), _participants);
        }

        public void OpenPlayerList()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, default);

            // The reference is kept so OnClosed can hide the list and the episode-start check can
            // see that it is open.
            _privateLobbyPlayerListViewModel = UIManager.Instance.ShowScreen<PrivateLobbyPlayerListViewModel>();
        }

        public void OnPlayerListClosed(PlayerListClosed evt)
        {
            // Nav prompts are refreshed after the list closes only while matchmaking is in
            // progress.
            if (IsInMatchMaking)
            {
                Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
            }
        }

        public void OpenShowSelector()
        {
            if (_isDebugLobby)
            {
                // The debug selector is shown without keeping a reference, so OnClosed does not
                // hide it.
                UIManager.Instance.ShowScreen<DebugLobbyMenuViewModel>();
            }
            else
            {
                _privateLobbyShowListViewModel = UIManager.Instance.ShowScreen<PrivateLobbyShowListViewModel>();
            }
        }

        protected override void Update()
        {
            base.Update();

            // Only the host recomputes the start button state, and it does so every frame.
            if (IsHost)
            {
                UpdateStartButtonState();
            }
        }

        protected override void InFocusUpdate()
        {
            base.InFocusUpdate();

            // GetButtonDown is true only on the frame Rewired action 84 is pressed, so each press
            // toggles ShowCode once.
            if (RewiredPlayer.GetButtonDown(84))
            {
                ShowCode = !ShowCode;
            }
        }

        private void UpdateStartButtonState()
        {
            if (_lobbyService != null
                && _lobbyService.Lobby != null
                && IsPrivateLobbyShowSelected)
            {
                // Starting needs MinSizeToStart <= participants <= maximum. With a minimum of 2
                // and a maximum of 4: 1 participant gives the not-enough message, 5 give the
                // too-many message, and 3 set CanStart while leaving the message as it was.
                bool greaterThanMinPlayers = _participants >= _lobbyService.Lobby.MinSizeToStart;
                bool validmin = greaterThanMinPlayers && _participants <= _maxParticipants;
                CanStart = validmin;

                if (!CanStart)
                {
                    CannotStartButtonMessage = _localisedStrings.GetString(greaterThanMinPlayers ?
                        kLobbyHostStartPlayersTooManyLocalisationKey :
                        kLobbyHostStartPlayersNotEnoughLocalisationKey);
                }
            }
            else
            {
                // Without a lobby or a selected show, starting is blocked and the no-show message
                // is shown.
                CanStart = false;
                CannotStartButtonMessage = _localisedStrings.GetString(kLobbyHostNoShowsSelectedKey);
            }
        }

        public void OnStartButtonPressed()
        {
            // While the lock is set, repeated presses neither play sound nor broadcast again.
            if (_startButtonLocked)
                return;

            _startButtonLocked = true;
            AudioManager.PlayOneShot(AudioManager.EventMasterData.MainMenuPlay, default);
            // Broadcasts a default-valued StartMatchmakingPrivateLobbyEvent, because the event
            // carries no data.
            Broadcaster.Instance.Broadcast<StartMatchmakingPrivateLobbyEvent>(default);
        }

        public void OnShowCodePressed()
        {
            ShowCode = !ShowCode;
        }

        protected override void ResetVariables()
        {
            // The message is chosen before any count is known: not-enough when a show is selected,
            // otherwise no-show. The base reset then runs last.
            CannotStartButtonMessage = _localisedStrings.GetString(ShowsManager.Instance.IsPrivateLobbyShowSelected ?
                kLobbyHostStartPlayersNotEnoughLocalisationKey : kLobbyHostNoShowsSelectedKey);
            ShowCode = false;
            _startButtonLocked = false;
            base.ResetVariables();
        }
    }
}
