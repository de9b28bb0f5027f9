/*
 * Connects the client to a game server at a given address and port, and retries on failure before
 * giving up. The constructor stores the target and registers for lobby-leave events. Initialise
 * starts a join request, and Update polls it every frame; once connected, Update hands the network
 * manager to the global client state and replaces this state with StateConnectionAuthentication.
 * Disconnects go through HandleFailedConnection, which either counts the attempt and arms a timed
 * retry that Update carries out, or, at the retry limit, shows an error popup whose OK button
 * enters a disconnecting state.
 */
using MIVAREX.Utility;
using FG.Common;
using UnityEngine;
using FG.Common.CMS;
using FG.Common.AnalyticsEventTimeTracker;
using FG_UnityInternetNetworkManager = FG.Common.FG_UnityInternetNetworkManager;
using GameMessageFactory = FG.Common.GameMessageFactory;
using Events;
using FGDebug;
using static CatapultAnalyticsClient.Networking;
using BrisaRa.Qos;
using BrisaRa.UI;

namespace BrisaRa
{
    /// <summary>
    /// Client state for opening the transport connection only; the server's accept or refuse answer
    /// is handled by the next state.
    /// </summary>
    internal class StateConnectToGame : ClientMatchmakingGameState
    {
        private FG.Common.GameMessageClientConnectClient.ClientType _clientType;
        private readonly int _numLocalPlayers;
        private bool _wantsToSpectate;
        protected readonly EventSystem.Handle _leaveLobbyEventHandle;
        /// <summary>
        /// Pending join request. It is set by InitiateNetworkConnectRequest and cleared on success,
        /// failure or Teardown, and Update treats a null value as "no attempt in flight".
        /// </summary>
        private FG_NetworkManager.NetworkRequest _networkRequest = null;
        private ClientNetworkMessageProcessor _messageProcessor = null;
        private string _serverIPAddr = null;
        private int _serverPort = 0;
        private string _entryToken = null;
        /// <summary>
        /// Failures since the last success or give-up. With MaxReconnects at 2, the counts go 0→1
        /// and 1→2 on the first two failures, and the third failure (count 2 &gt;= 2) gives up.
        /// </summary>
        private int _failedConnectionAttemptCount = 0;
        /// <summary>
        /// Real time of the most recent failure; Update measures the retry delay from here.
        /// </summary>
        private float _startTime;
        private int _secondsBetweenReconnects;
        private int _maxReconnects;
        /// <summary>
        /// Lets Update start a new attempt once the request is null; cleared when
        /// HandleFailedConnection gives up.
        /// </summary>
        private bool _shouldReconnect = true;

        public StateConnectToGame(
            GameStateMachine gsm, 
            string serverIPAddr, 
            int serverPort, 
            string entryToken, 
            bool connectAsSpectator,
            ClientGameStateData gameStateData,
            int numLocalPlayers,
            bool shouldReconnect
        ) : base(gsm, gameStateData)
        {
            var isAutomatedClient = GlobalGameStateClient.Instance.IsAutomatedClient;
            var clientType = isAutomatedClient ? FG.Common.GameMessageClientConnectClient.ClientType.Automated : FG.Common.GameMessageClientConnectClient.ClientType.Regular;

            _gameStateData.endOfRoundFlowOrchestrator.ReturnToMenuAtRoundEnd();

            // Registered in the constructor rather than Initialise, so re-running Initialise for
            // each retry never registers the lobby handler twice; Teardown releases it.
            _leaveLobbyEventHandle = Broadcaster.Instance.Register<LeavePrivateLobbyEvent>(HandleLeaveLobby);
            
            _serverIPAddr = serverIPAddr;
            _serverPort = serverPort;
            _entryToken = entryToken;
            _numLocalPlayers = numLocalPlayers;
            _clientType = clientType;
            _wantsToSpectate = connectAsSpectator;
            _shouldReconnect = shouldReconnect;
            Events.Broadcaster.Instance.Broadcast(new CancelQosCheck());
        }

        public override void ProcessDebugInput() {}
        public override void ProcessInput() { }

        /// <summary>
        /// Runs once on entry and again from Update for every retry, so every step here is repeated
        /// per attempt.
        /// </summary>
        public override void Initialise()
        {
            Broadcaster.Instance.Broadcast(new GlobalDebug.DebugOnServerIPChange() {ip = _serverIPAddr, port = _serverPort});
            GameMessageFactory.Initialize(isServer: false);

            SetupCancelEvents();
            SetupPartyStatusChangedEvents();
            SetupSessionClosedEvent();
            // The assert inside holds on retries because HandleFailedConnection nulls the request
            // before a retry can be armed.
            InitiateNetworkConnectRequest();
            GlobalGameStateClient.Instance.StoreServiceDataSnapshot();

            Broadcaster.Instance.Broadcast(new ClientMetricsInitializeCollectionsEvent());
            
            if (_gameStateData.clientPlayerManager != null)
            {
                _gameStateData.clientPlayerManager.IsPlayerEliminatedInEpisode = false;
            }
            
            // Retry settings are reread from CMS on each attempt; they are only consulted after a
            // failure.
            _secondsBetweenReconnects = CMSGlobalSettings.SecondsBetweenReconnects;
            _maxReconnects = CMSGlobalSettings.MaxReconnects;
        }

        public override void Update(float deltaTime)
        {
            // A null request with _shouldReconnect set means a failure armed a retry. For example,
            // with SecondsBetweenReconnects 5 and a failure at 10.0s, the retry fires on the first
            // frame after 15.0s of unscaled real time.
            if (_networkRequest == null && _shouldReconnect)
            {
                float curTime = Time.realtimeSinceStartup;
                if ((curTime - _startTime) > _secondsBetweenReconnects)
                {
                    // The cancel, party and session handlers are torn down before Initialise sets
                    // them up again, so they are not doubled.
                    TeardownCancelEvents();
                    TeardownPartyStatusChangedEvents();
                    TeardownSessionClosedEvent();
                    Initialise();
                }
            }
            
            if (_networkRequest != null && _networkRequest.IsConnected)
            {
                GDbg.assert(_networkRequest.NetworkManager.ConnectionToServer != null);
                // The local network ID is stamped on the connection before the manager is given to
                // the global client state.
                _networkRequest.NetworkManager.ConnectionToServer.LocalNetworkID = GlobalGameStateClient.Instance.GetLocalClientNetworkID();
                GlobalGameStateClient.Instance.SetNetworkManager(_networkRequest.NetworkManager, _entryToken);

                Debug.LogFormat("[StateConnectToGame] We're connected to the server! Host = {0}:{1}",
                    GlobalGameStateClient.Instance.LastConnectedServerAddress, 
                    GlobalGameStateClient.Instance.LastConnectedServerPort
                );
                GlobalGameStateClient.Instance.InitializeConnectionToServer(_wantsToSpectate, _clientType, _gameStateData, GlobalGameStateClient.Instance.NumberLocalPlayersToRequest(), _entryToken);
                
                // Cleared so that Teardown, which aborts any non-null request, cannot abort the
                // connection now owned by the global client state.
                _networkRequest = null;
                _failedConnectionAttemptCount = 0;

                // The next state waits for the server's reply to the connect handshake sent just
                // above.
                var delayedConnectionState = new StateConnectionAuthentication(_gsm, _gameStateData);
                _gsm.ReplaceCurrentState(delayedConnectionState);
            }
        }

        public override void FixedUpdate(float fixedDeltaTime) { }

        /// <summary>
        /// Any disconnect while in this state counts as one failed connection attempt.
        /// </summary>
        public override void OnDisconnect()
        {
            HandleFailedConnection();
        }
        
        private void InitiateNetworkConnectRequest()
        {
            Debug.Log(string.Format("[StateConnectToGame] InitiateNetworkConnectRequest with server IP: {0}:{1}", _serverIPAddr, _serverPort));
            
            GDbg.assert(_networkRequest == null);
            
            // Disconnections seen by this processor go to the global client handler. The returned
            // request is polled by Update.
            _messageProcessor = new ClientNetworkMessageProcessor(GlobalGameStateClient.Instance.HandleDisconnection);
            _networkRequest = FG_UnityInternetNetworkManager.JoinServer(_serverIPAddr, _serverPort, _messageProcessor, _gameStateData.configuration);
            GDbg.assert(_networkRequest != null);
        }

        private void HandleLeaveLobby(LeavePrivateLobbyEvent evt)
        {
            OnCancelMatchmaking();
        }

        /// <summary>
        /// Either arms another attempt or, once the count reaches _maxReconnects, abandons
        /// connecting and shows an error to the user.
        /// </summary>
        private void HandleFailedConnection()
        {
            Debug.LogWarning(string.Format("[StateConnectToGame] Client failed to connect with server IP: {0}:{1}", _serverIPAddr, _serverPort));

            // Stops the pending request so it cannot report a late result.
            if (_networkRequest != null)
            {
                _networkRequest.AbortConnection();
                _networkRequest = null;
            }

            if (_failedConnectionAttemptCount >= _maxReconnects)
            {
                _gameStateData.endOfRoundFlowOrchestrator.ReturnToMenuAtRoundEnd();
                _failedConnectionAttemptCount = 0;
                // Stops Update from starting further attempts.
                _shouldReconnect = false;
                
                // Party members also cancel party matchmaking and drop the matchmaker's event
                // hooks.
                if (PartyStateManager.Instance.IsInParty())
                {
                    GlobalGameStateClient.Instance.AttemptingToMatchMakeIntoEpisode = false;
                    Events.Broadcaster.Instance.Broadcast(new CancelMatchmakingEvent(true, true));
                    PartyStateManager.Instance.MatchmakerHandler?.DeregisterEvents();
                }
                
                Events.Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(SessionStatusUpdateEvent.Status.Error));
                // The waiting state becomes current at once. The disconnecting state built next is
                // entered only when the user closes the popup.
                _gsm.ReplaceCurrentState(new StateWaitingForUser(_gsm, _gameStateData));
                StateDisconnectingFromServer stateWhenUserPressesOk = new StateDisconnectingFromServer(
                    _gsm, 
                    _gameStateData, 
                    EnumDisconnectReasonGraceful.GameNotStarted,
                    0,
                    null,
                    true,
                    true
                );
                AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "game_server_connection_error", null, true, FinalState.Error, DefaultConnectionErrorMessage);
                PopupManager.Instance.Show(
                    PopupInteractionType.Error,
                    new BrisaRa.UI.ModalMessageData()
                    {
                        Title = DefaultConnectionErrorTitle,
                        Message = DefaultConnectionErrorMessage,
                        ModalType = UIModalMessage.ModalType.MT_OK,
                        OnCloseButtonPressed = _ => _gsm.ReplaceCurrentState(stateWhenUserPressesOk),
                        Priority = PopupMessagePriority.ReturnToMainMenu
                    }
                );
            }
            else
            {
                // Records the attempt and the failure time that Update's delay check compares
                // against.
                _failedConnectionAttemptCount++;
                _startTime = Time.realtimeSinceStartup;
                _shouldReconnect = true;
                Debug.Log(string.Format("[StateConnectToGame] waiting to reconnect after {0} attempt(s)", _failedConnectionAttemptCount));
            }

            // Runs on both branches, after any retry or give-up bookkeeping.
            global::BrisaRa.CGMDespatcher.disconnect();
        }

        /// <summary>
        /// Publishes an error or stop-matchmaking session status before the base cancellation runs.
        /// </summary>
        protected override void OnCancelMatchmaking(bool skipSplash = true, bool isError = false)
        {
            var sessionStatus = isError ? SessionStatusUpdateEvent.Status.Error : SessionStatusUpdateEvent.Status.StopMatchmaking;
            Events.Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(sessionStatus));
            base.OnCancelMatchmaking(skipSplash, isError);
        }

        public override void Teardown()
        {
            //We abort the connection here to stop it timing out later if the UI is killed while waiting for connection to succeed
            if (_networkRequest != null)
            {
                _networkRequest.AbortConnection();
                _networkRequest = null;
            }
            
            // Pairs with the registration in the constructor.
            Broadcaster.Instance.Deregister(_leaveLobbyEventHandle);

            base.Teardown();
        }
    }
}
