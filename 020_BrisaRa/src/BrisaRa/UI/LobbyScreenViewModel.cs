using System.Text;
using Events;
using FG.Common;
using FGDebug;
using BrisaRa.UI.Core;
using TMPro;
using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// Base of the lobby screens opened by Prefab_UI_Lobby. It fills the lobby's player count,
    /// phase, server status and lobby status texts, which the lobby prefab owns and passes in as
    /// Data.
    /// </summary>
    public class LobbyScreenViewModel : ScreenViewModel
    {
        public class Data
        {
            public TMP_Text CurrentPlayersText;
            public TMP_Text LobbyPhaseText;
            public TMP_Text ServerStatusText;
            public TMP_Text LobbyStatusText;
        }

        /// <summary>
        /// Player count used in place of the lobby's member count when the debug option asks for
        /// the player list count; it follows the debug fake players added and removed.
        /// </summary>
        public static int _debugPlayerCount;

        [DefaultToFirstInstance(typeof(LocalisedStrings)), SerializeField]
        protected LocalisedStrings _localisedStrings;

        protected TMP_Text _currentPlayersText;
        protected TMP_Text _lobbyPhaseText;
        protected TMP_Text _serverStatusText;
        protected TMP_Text _lobbyStatusText;

        protected int _participants;
        protected int _maxParticipants;
        protected readonly StringBuilder _playerCountSB = new StringBuilder();

        /// <summary>
        /// Set once the matchmaker or game server reports a player count; from then on that count
        /// is shown instead of the pre-connection one.
        /// </summary>
        private bool _connectedToServer;

        private EventSystem.Handle _serverStatusHandle;
        private EventSystem.Handle _matchStatusHandle;
        private EventSystem.Handle _debugAddFakePlayersHandle;
        private EventSystem.Handle _debugRemoveFakePlayersHandle;

        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is Data texts)
            {
                _currentPlayersText = texts.CurrentPlayersText;
                _lobbyPhaseText = texts.LobbyPhaseText;
                _serverStatusText = texts.ServerStatusText;
                _lobbyStatusText = texts.LobbyStatusText;
            }

            ResetVariables();
        }

        protected override void OnOpened()
        {
            base.OnOpened();

            _serverStatusHandle = Broadcaster.Instance.Register<OnServerStatusUpdate>(OnServerStatusUpdate);
            _matchStatusHandle = Broadcaster.Instance.Register<OnMatchStatusUpdate>(OnMatchStatusUpdate);
            _debugAddFakePlayersHandle = Broadcaster.Instance.Register<GlobalDebug.DebugAddPlobbiesFakePlayers>(OnDebugAddFakePlayers);
            _debugRemoveFakePlayersHandle = Broadcaster.Instance.Register<GlobalDebug.DebugRemovePlobbiesFakePlayers>(OnDebugRemoveFakePlayers);

            UpdateLoadingScreenData();
        }

        protected override void OnClosed()
        {
            base.OnClosed();

            // The Broadcaster may already be gone during teardown.
            if (Broadcaster.Instance != null)
            {
                Broadcaster.Instance.Deregister(_serverStatusHandle);
                Broadcaster.Instance.Deregister(_matchStatusHandle);
                Broadcaster.Instance.Deregister(_debugAddFakePlayersHandle);
                Broadcaster.Instance.Deregister(_debugRemoveFakePlayersHandle);
            }
        }

        /// <summary>
        /// Clears the counts and texts so a reopened lobby starts from an empty state.
        /// </summary>
        protected virtual void ResetVariables()
        {
            _participants = 0;
            _maxParticipants = 0;
            _connectedToServer = false;
            _playerCountSB.Clear();

            SetText(_currentPlayersText, string.Empty);
            SetText(_lobbyPhaseText, string.Empty);
            SetText(_serverStatusText, string.Empty);
            SetText(_lobbyStatusText, string.Empty);
        }

        /// <summary>
        /// Called by the lobby prefab twice a second and on show changes: refreshes the counts and
        /// shows each text only when it has something to say.
        /// </summary>
        public virtual void UpdateLoadingScreenData()
        {
            if (!_connectedToServer)
            {
                UpdateLoadingScreenDataPreconnectedToServer();
            }

            ShowText(_currentPlayersText, ShouldShowPlayerCount());
            ShowText(_lobbyPhaseText, ShouldShowPhaseMessage());
            ShowText(_serverStatusText, true);
            ShowText(_lobbyStatusText, true);
        }

        /// <summary>
        /// Fills the texts while no server has reported a count yet. Public matchmaking has no
        /// count of its own before that; lobbies override this with their member count.
        /// </summary>
        protected virtual void UpdateLoadingScreenDataPreconnectedToServer()
        {
        }

        protected virtual bool ShouldShowPhaseMessage()
        {
            return true;
        }

        protected virtual bool ShouldShowPlayerCount()
        {
            return _participants > 0;
        }

        protected virtual void OnMatchmakingCancelled()
        {
            Broadcaster.Instance.Broadcast(new CancelMatchmakingEvent());
        }

        private void OnServerStatusUpdate(OnServerStatusUpdate evt)
        {
            SetText(_serverStatusText, _localisedStrings.GetString(evt.status));
        }

        /// <summary>
        /// A match status names the phase; one that carries a player count also replaces the
        /// shown count, e.g. 40 players found shows "40".
        /// </summary>
        private void OnMatchStatusUpdate(OnMatchStatusUpdate evt)
        {
            SetText(_lobbyPhaseText, _localisedStrings.GetString(evt.status));

            if (evt.numberOfPlayers.HasValue)
            {
                _connectedToServer = true;
                _participants = evt.numberOfPlayers.Value;
                _playerCountSB.Clear();
                _playerCountSB.Append(_participants);
                SetText(_currentPlayersText, _playerCountSB.ToString());
            }

            UpdateLoadingScreenData();
        }

        private void OnDebugAddFakePlayers(GlobalDebug.DebugAddPlobbiesFakePlayers evt)
        {
            _debugPlayerCount = Mathf.Max(_debugPlayerCount, _participants) + SROptions.Current.FakePlayersToAdd;
        }

        /// <summary>
        /// As in the player list, fakes are only removed while more than that many players remain
        /// counted.
        /// </summary>
        private void OnDebugRemoveFakePlayers(GlobalDebug.DebugRemovePlobbiesFakePlayers evt)
        {
            int fakePlayers = SROptions.Current.FakePlayersToAdd;
            if (_debugPlayerCount > fakePlayers)
            {
                _debugPlayerCount -= fakePlayers;
            }
        }

        private static void SetText(TMP_Text text, string value)
        {
            if (text != null)
            {
                text.text = value;
            }
        }

        private static void ShowText(TMP_Text text, bool allowed)
        {
            if (text != null)
            {
                text.gameObject.SetActive(allowed && !string.IsNullOrEmpty(text.text));
            }
        }
    }
}
