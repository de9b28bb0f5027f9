/*
 * Base view model for the private lobby screens. On open it caches the lobby service and its debug
 * flag and subscribes to LobbyEpisodeStartingEvent, which sets IsInMatchMaking; on close it
 * removes that subscription. PlayerCountMessage, CanStart and IsInMatchMaking raise a property
 * change on every set, and ResetVariables returns the last two to false. Cancelling matchmaking is
 * turned into a LeavePrivateLobbyEvent broadcast.
 */
using Events;
using FG.Common;
using BrisaRa.CatapultServices;

namespace BrisaRa.UI.PrivateLobby
{
    /// <summary>
    /// Base of the private lobby screens: they read the lobby the local player is in and leave it
    /// to cancel.
    /// </summary>
    public class PrivateLobbyScreenBaseViewModel : LobbyScreenViewModel
    {
        /// <summary>
        /// Localisation keys for lobby status and host start messages, exposed to subclasses.
        /// </summary>
        protected const string kLobbyStateNoShowSelectedKey = "lobby_state_no_show_selected";
        protected const string kLobbyStateInfoMinimumLocalisationKey = "lobby_state_info_minimum";
        protected const string kPlayersListLocalisationKey = "players_list";
        protected const string kLobbyHostStartPlayersTooManyLocalisationKey = "lobby_host_start_players_too_many";
        protected const string kLobbyHostStartPlayersNotEnoughLocalisationKey = "lobby_host_start_players_not_enough";
        protected const string kLobbyHostNoShowsSelectedKey = "lobby_host_no_shows_selected";

        /// <summary>
        /// Set in OnOpened. IsHost tolerates null, but the other uses assume the screen has been
        /// opened.
        /// </summary>
        protected ILobbyService _lobbyService;
        protected bool _isDebugLobby;

        private EventSystem.Handle _episodeStartingHandle;

        private string _playerCountMessage;
        private bool _canStart;
        private bool _isInMatchMaking;

        public string PlayerCountMessage
        {
            get => _playerCountMessage;
            set
            {
                _playerCountMessage = value;
                RaisePropertyChanged(nameof(PlayerCountMessage));
            }
        }

        public bool CanStart
        {
            get => _canStart;
            set
            {
                _canStart = value;
                RaisePropertyChanged(nameof(CanStart));
            }
        }

        /// <summary>
        /// True once the lobby's episode is starting, i.e. the lobby has moved on to matchmaking.
        /// </summary>
        public bool IsInMatchMaking
        {
            get => _isInMatchMaking;
            private set
            {
                _isInMatchMaking = value;
                RaisePropertyChanged(nameof(IsInMatchMaking));
            }
        }

        public bool IsHost => _lobbyService != null && _lobbyService.IsLobbyHost;

        /// <summary>
        /// Read from ShowsManager on every access, not cached.
        /// </summary>
        public bool IsPrivateLobbyShowSelected => ShowsManager.Instance.IsPrivateLobbyShowSelected;

        protected override void OnOpened()
        {
            // The service and the debug flag are in place before base.OnOpened runs.
            _lobbyService = CatapultServices.CatapultServices.Instance.LobbyService;
            _isDebugLobby = _lobbyService.IsDebugLobby;
            _episodeStartingHandle = Broadcaster.Instance.Register<LobbyEpisodeStartingEvent>(OnPrivateLobbyEpisodeStarting);

            base.OnOpened();
        }

        protected override void OnClosed()
        {
            base.OnClosed();

            // The broadcaster is null-checked here, so closing does not throw if no instance
            // exists at that point.
            Broadcaster.Instance?.Deregister(_episodeStartingHandle);
        }

        protected virtual void OnPrivateLobbyEpisodeStarting(LobbyEpisodeStartingEvent evt)
        {
            // This is the only place that sets it to true; ResetVariables sets it back to false.
            IsInMatchMaking = true;
        }

        protected override void ResetVariables()
        {
            base.ResetVariables();

            CanStart = false;
            IsInMatchMaking = false;
        }

        /// <summary>
        /// Leaving is the private lobby's way of cancelling matchmaking.
        /// </summary>
        protected override void OnMatchmakingCancelled()
        {
            Broadcaster.Instance.Broadcast(new LeavePrivateLobbyEvent { Reason = LeaveLobbyReason.MatchmakingCancelled });
        }
    }
}
