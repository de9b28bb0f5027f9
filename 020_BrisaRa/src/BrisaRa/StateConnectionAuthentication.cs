/*
 * Waits for the game server's reply to the client's connect handshake and decides what happens
 * next. A participant or spectator acceptance records the permission, unsubscribes from further
 * replies, and fires success events and analytics. Refusals are sorted into retry, re-matchmake or
 * error outcomes. A retriable refusal starts a countdown in Update that rebuilds
 * StateConnectToGame for the last connected server; a final refusal disconnects gracefully,
 * reports some codes, and then either re-matchmakes or shows an error popup. When the server later
 * signals level loading, the local party member's game state is set and control passes to
 * StateGameLoading with the recorded permission.
 */
using MIVAREX.Utility;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using Events;
using FG.Common.AnalyticsEventTimeTracker;
using BrisaRa.UI;
using BrisaRa.UI.Core;

namespace BrisaRa
{
    internal class StateConnectionAuthentication : ClientMatchmakingGameState
    {
        /// <summary>
        /// Message keys shown in the error popup and also used as analytics reasons; each refusal
        /// branch below picks one.
        /// </summary>
        public const string ErrorServerNotReady = "connection_error_server_not_ready";
        public const string ErrorGameAlreadyStarted = "connection_error_game_in_progress";
        public const string ErrorRefusedAccessToEpisode = "connection_error_episode_in_progress";
        public const string ErrorUpdateClient = "connection_error_update_client";
        public const string ErrorPlayerAlreadyConnected = "connection_error_player_already_connected";
        public const string ErrorBadRequest = "connection_error_bad_request";
        public const string ErrorTicketCheckFailed = "connection_error_ticket_check_failed";
        public const string ErrorUnknown = "connection_error_something_went_wrong";
        /// <summary>
        /// How a server response is handled: success, retry with a fallback if retries run out,
        /// re-matchmake, or a hard error.
        /// </summary>
        private enum ConnectResult
        {
            Succeeded,
            AttemptReconnect_ErrorIfPersists,
            AttemptReconnect_CancelAndRematchmakeIfPersists,
            CancelAndRematchmake,
            Error
        }

        // After a failed conenction to the server, this will be the amount of tries 
        // before it fails and return the player to the main menu.
        private const int MaxReconnectAttempts = 3;

        /// <summary>
        /// Set only on a successful response; StateGameLoading and the party game state both read
        /// it.
        /// </summary>
        private GamePermission m_gamePermission;
        /// <summary>
        /// May be null; only used through a null-conditional call to stop menu music.
        /// </summary>
        private MainMenuManager _mainMenuManager;

        // For reconnecting, even if our connection is not successful.
        private bool _isCountingDownToReconnect = false;
        /// <summary>
        /// Seconds left before reconnecting, decreased by Update each frame.
        /// </summary>
        private float _countdownToReconnect = 0f;

        public StateConnectionAuthentication(FG.Common.GameStateMachine gsm, ClientGameStateData gameStateData) : base(gsm, gameStateData) { }

        public override void ProcessDebugInput() { }
        public override void ProcessInput() { }

        public override void Initialise()
        {
            SetupCancelEvents();
            SetupPartyStatusChangedEvents();
            SetupSessionClosedEvent();

            // Both dispatcher subscriptions are removed in Teardown; the connect handler may also
            // be removed earlier.
            CGMDespatcher.m_onGameServerConnectedClient += HandleGameServerConnectedClient;
            CGMDespatcher.HandleStartLoadingLevel += HandleStartLoadingLevel;
            _mainMenuManager = GlobalGameStateClient.Instance.TryFindMainMenuManager();
        }

        public override void Update(float deltaTime)
        {
            // For example, a countdown of 3 at a frame time of 0.016s elapses after about 188
            // frames.
            if (_isCountingDownToReconnect)
            {
                _countdownToReconnect -= deltaTime;
                if (_countdownToReconnect <= 0)
                {
                    Debug.Log("[StateConnectionAuthentication] Switching to server connect screen.");
                    var serverIp = GlobalGameStateClient.Instance.LastConnectedServerAddress;
                    var serverPort = GlobalGameStateClient.Instance.LastConnectedServerPort;
                    var entryToken = GlobalGameStateClient.Instance.LastConnectedEntryToken;
                    // Spectator mode on reconnect comes from the debug setting, not from how the
                    // first attempt was made.
                    var isSpectator = FGDebug.GlobalDebug.DebugJoinAsSpectatorEnabled;
                    // Target address, port and token are those of the last transport connection
                    // the global client state recorded.
                    var stateConnectToGame = new StateConnectToGame(_gsm, serverIp, serverPort, entryToken, isSpectator, _gameStateData, GlobalGameStateClient.Instance.NumberLocalPlayersToRequest(), false);
                    _gsm.ReplaceCurrentState(stateConnectToGame);
                }
            }
        }

        public override void FixedUpdate(float fixedDeltaTime) { }

        /// <summary>
        /// Unsubscribing twice is harmless, since removing a delegate that is no longer attached
        /// has no effect.
        /// </summary>
        public override void Teardown()
        {
            CGMDespatcher.m_onGameServerConnectedClient -= HandleGameServerConnectedClient;
            CGMDespatcher.HandleStartLoadingLevel -= HandleStartLoadingLevel;
            base.Teardown();
        }

        /// <summary>
        /// Marks the session as errored and leaves recovery to the global client's
        /// unexpected-disconnection handling instead of retrying here.
        /// </summary>
        public override void OnDisconnect()
        {
            Events.Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(SessionStatusUpdateEvent.Status.Error));
            GlobalGameStateClient.Instance.HandleUnexpectedDisconnection();
        }

        /// <summary>
        /// Maps the server's response code to a ConnectResult plus an error key, then either
        /// completes the login or runs the failure path.
        /// </summary>
        private void HandleGameServerConnectedClient(GameMessageServerConnectedClient msg)
        {
            ConnectResult connectResult;
            string errorMessage = null;
            string analyticsReason = null;
            ErrorPopupInfo errorInfo = null;
            // Every refusal branch sets errorMessage and analyticsReason to the same key; the two
            // success branches leave both null.
            switch(msg.ResponseCode)
            {
                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_SUCCESSFUL_PARTICIPANT:
                {
                    Debug.Log($"[StateConnectionAuthentication] Server with id: {msg.ServerId} is allowing us to connect as a participant.");
                    Debug.Log($"[Multiplay Server ID] Server ID is: ${msg.ServerId}");
                    Events.Broadcaster.Instance.Broadcast(new OnServerStatusUpdate("mms_waiting_for_players", null, null));

                    m_gamePermission = GamePermission.Player;
                    connectResult = ConnectResult.Succeeded;
                    break;
                }

                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_SUCCESSFUL_SPECTATOR:
                {
                    Debug.Log($"[StateConnectionAuthentication] Server with id: {msg.ServerId} is allowing us to connect as a spectator");
                    Debug.Log($"[Multiplay Server ID] Server ID is: ${msg.ServerId}");
                    m_gamePermission = GamePermission.Spectator;
                    connectResult = ConnectResult.Succeeded;
                    break;
                }

                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_SERVER_NOT_READY:
                {
                    Debug.Log($"[StateConnectionAuthentication] Server with id: {msg.ServerId} reports that it is not yet ready to accept connections.");
                    // A server that is not yet ready is retried; if it persists, a solo player
                    // re-matchmakes.
                    connectResult = ConnectResult.AttemptReconnect_CancelAndRematchmakeIfPersists;
                    errorMessage = ErrorServerNotReady;
                    analyticsReason = ErrorServerNotReady;
                    break;
                }

                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_ONLINE_GAME_ALREADY_STARTED:
                {
                    Debug.Log("[StateConnectionAuthentication] Server reports that it is already playing a game, and won't accept connections.");
                    // A game already in progress cannot be joined, so there is no retry; a solo
                    // player goes straight to re-matchmaking.
                    connectResult = ConnectResult.CancelAndRematchmake;
                    errorMessage = ErrorGameAlreadyStarted;
                    analyticsReason = ErrorGameAlreadyStarted;
                    break;
                }

                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_REFUSED_ACCESS_TO_EPISODE:
                {
                    Debug.Log("[StateConnectionAuthentication] Sorry, a episode is in progress and we don't qualify for it. Forcing disconnect!");
                    connectResult = ConnectResult.Error;
                    errorMessage = ErrorRefusedAccessToEpisode;
                    analyticsReason = ErrorRefusedAccessToEpisode;
                    break;
                }

                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_FAILED_CHECK_1:
                {
                    Debug.LogError("[StateConnectionAuthentication] Check 1 failed! Forcing disconnect!");
                    connectResult = ConnectResult.Error;
                    errorMessage = ErrorUpdateClient;
                    analyticsReason = ErrorUpdateClient;
                    break;
                }

                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_FAILED_CHECK_2:
                {
                    Debug.LogError("[StateConnectionAuthentication] Check 2 failed! Forcing disconnect!");
                    connectResult = ConnectResult.Error;
                    errorMessage = ErrorUpdateClient;
                    analyticsReason = ErrorUpdateClient;
                    break;
                }

                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_UNIQUE_ID_ALREADY_CONNECTED:
                {
                    Debug.LogError("[StateConnectionAuthentication] Player with our UniqueID already connected! Forcing disconnect!");
                    // A duplicate unique ID is treated like a full server: no retry, and a
                    // re-matchmake for solo players.
                    connectResult = ConnectResult.CancelAndRematchmake;
                    errorMessage = ErrorPlayerAlreadyConnected;
                    analyticsReason = ErrorPlayerAlreadyConnected;
                    break;
                }

                // All four mismatch or lookup failures share the bad-request key and end as hard
                // errors.
                case GameMessageServerConnectedClient.EnumConnectionResponse.LauncherVersionMismatch:
                case GameMessageServerConnectedClient.EnumConnectionResponse.EventNotFound:
                case GameMessageServerConnectedClient.EnumConnectionResponse.ParameterNotFound:
                case GameMessageServerConnectedClient.EnumConnectionResponse.PartyNotFound: {
                    Debug.LogWarning($"[StateConnectionAuthentication] Server refused our connect attempt with response: {msg.ResponseCode}! Forcing disconnect!");
                    connectResult = ConnectResult.Error;
                    errorMessage = ErrorBadRequest;
                    analyticsReason = ErrorBadRequest;
                    break;
                }

                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_TICKET_CHECK_FAILED:
                {
                    Debug.LogWarning("[StateConnectionAuthentication] Error occurred checking Multiplay ticket! Forcing disconnect!");
                    // The only code retried that ends in an error popup rather than re-matchmaking
                    // if it keeps failing.
                    connectResult = ConnectResult.AttemptReconnect_ErrorIfPersists;
                    errorMessage = ErrorTicketCheckFailed;
                    analyticsReason = ErrorTicketCheckFailed;
                    break;
                }

                default:
                {
                    Debug.LogError($"[StateConnectionAuthentication] Unhandled response Code={msg.ResponseCode}. Forcing disconnect!");
                    connectResult = ConnectResult.Error;
                    errorMessage = ErrorUnknown;
                    // Only unknown codes carry ErrorInfo, holding the raw numeric response for the
                    // popup to show.
                    errorInfo = new ErrorPopupInfo(ErrorArea.ServerConnection, (int)msg.ResponseCode);
                    analyticsReason = ErrorUnknown;
                    break;
                }
            }

            // Invariant: success exactly when no error key was set.
            GDbg.assert((connectResult == ConnectResult.Succeeded) == (errorMessage == null));

            if (connectResult == ConnectResult.Succeeded)
            {
                PlatformServices.Current?.AntiCheatClient?.OnConnectToGameServer();
                
                // Later connect replies are ignored once login succeeds; the start-loading
                // subscription stays until Teardown.
                CGMDespatcher.m_onGameServerConnectedClient -= HandleGameServerConnectedClient;

                Events.Broadcaster.Instance.Broadcast(
                    new OnSuccessfulLogin
                    {
                        successMessage = msg
                    }
                );

                CatapultAnalyticsClient.Networking.ConnectedToServerEvent.TrackEvent(
                    MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.NetworkManager.HostIPAddr
                );
                // The party ID is cached only when the party has other members; a solo player
                // caches an empty string.
                var partyId = PartyStateManager.Instance.IsInPartyWithOthers() ? PartyStateManager.Instance.CurrentPartyId : "";
                GlobalGameStateClient.Instance.CachePartyIdForEpisode(partyId);
                if (ShowsManager.Instance != null && ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby)
                {
                    GlobalGameStateClient.Instance.CacheMatchmakingRegion(AnalyticsUtilsClient.GetPrivateLobbyRegionId());        
                }
                CatapultAnalyticsClient.Matchmaking.MatchmakingSuccessfulConnectionToServerEvent.TrackEvent();
                AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "game_server_connected", "falling_waiting_for_players");
            }
            else
            {
                Events.Broadcaster.Instance.Broadcast(new OnUnsuccessfulLogin());
                // Every refusal drops the current connection first, so a retry always goes through
                // a fresh StateConnectToGame.
                DisconnectGracefully(EnumDisconnectReasonGraceful.GameNotStarted);
                
                // Retries happen only for the two AttemptReconnect results, and only while the
                // global unsuccessful-login count is below 3. A count of 2 retries; a count of 3
                // falls through to the final-failure branch.
                if ((connectResult == ConnectResult.AttemptReconnect_ErrorIfPersists ||
                    connectResult == ConnectResult.AttemptReconnect_CancelAndRematchmakeIfPersists) &&
                    GlobalGameStateClient.Instance.UnsuccessfulLoginCount < MaxReconnectAttempts)
                {
                    _isCountingDownToReconnect = true;
                    // The countdown takes its seconds from MaxReconnectAttempts, so the wait
                    // before reconnecting is 3 seconds.
                    _countdownToReconnect = MaxReconnectAttempts;
                }
                else
                {
                    AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "game_server_connection_error", null, true, FinalState.Error, analyticsReason);
                    Events.Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(SessionStatusUpdateEvent.Status.Error));
                    // Resets the count so that a later, separate connect starts with a full set of
                    // retries.
                    GlobalGameStateClient.Instance.ResetUnsuccessfulLoginCount();
                    // We can't or shouldn't keep trying to connect to the game server, stop trying.
                    ReportErrorViaBacktrace(msg.ResponseCode);
                    CGMDespatcher.m_onGameServerConnectedClient -= HandleGameServerConnectedClient;
                    _isCountingDownToReconnect = false;
                    
                    // The active default-stack screen is hidden only when no TopBarViewModel
                    // screen is found in that stack.
                    if (UIManager.Instance.GetScreen<TopBarViewModel>(ScreenStackType.Default) == null)
                    {
                        UIManager.Instance.HideActiveScreenInStack(ScreenStackType.Default);
                    }
                    _gameStateData.endOfRoundFlowOrchestrator.ReturnToMenuAtRoundEnd();

                    // Only players outside a party re-matchmake. For example, a solo player whose
                    // server stays not ready moves to the disconnecting state, while a party
                    // member in the same case gets the error popup.
                    var shouldRematchmake = !PartyStateManager.Instance.IsInParty() && (connectResult == ConnectResult.CancelAndRematchmake || connectResult == ConnectResult.AttemptReconnect_CancelAndRematchmakeIfPersists);
                    if (GlobalGameStateClient.Instance.AttemptingToMatchMakeIntoEpisode && shouldRematchmake)
                    {
                        Debug.Log("[StateConnectionAuthentication] Failed to connect to game server due to: " + errorMessage + ", attempting to disconnect or re-matchmake");
                        GlobalGameStateClient.Instance.SwitchToDisconnectingState(EnumDisconnectReasonGraceful.ClientRequestedDisconnect, 2.0f);
                    }
                    else
                    {
                        // The popup path ends matchmaking; party members also cancel party
                        // matchmaking.
                        GlobalGameStateClient.Instance.AttemptingToMatchMakeIntoEpisode = false;
                        if (PartyStateManager.Instance.IsInParty())
                        {
                            Events.Broadcaster.Instance.Broadcast(new CancelMatchmakingEvent(true, true));
                            PartyStateManager.Instance.MatchmakerHandler?.DeregisterEvents();
                        }
                        // Closing the popup is what moves the client to the disconnecting state.
                        PopupManager.Instance.Show(
                            PopupInteractionType.Error,
                            new BrisaRa.UI.ModalMessageData()
                            {
                                Title = DefaultConnectionErrorTitle,
                                Message = errorMessage,
                                ErrorInfo = errorInfo,
                                ModalType = UIModalMessage.ModalType.MT_OK,
                                OnCloseButtonPressed = ignoreMe => GlobalGameStateClient.Instance.SwitchToDisconnectingState(EnumDisconnectReasonGraceful.ClientRequestedDisconnect, 2.0f),
                                Priority = PopupMessagePriority.ReturnToMainMenu
                            }
                        );
                    }
                }
            }
        }

        // Disconnect, ending the connection gracefully
        private static void DisconnectGracefully(EnumDisconnectReasonGraceful reason)
        {
            // Order matters: the graceful message goes out while the connection is still open,
            // then the connection is closed and the network manager shut down.
            GlobalGameStateClient.Instance.SendGracefulDisconnectToServer(reason);

            GlobalGameStateClient.Instance.NetworkManager.ConnectionToServer.Disconnect(EnumDisconnectReasonForced.ClientDisconnectingGracefully);

            GlobalGameStateClient.Instance.ShutdownNetworkManager();
        }

        #region "levelReadyEvent"
        /// <summary>
        /// Runs when the server tells the client to start loading the level; this ends the
        /// authentication phase.
        /// </summary>
        private void HandleStartLoadingLevel()
        {
            FG.Benchmarking.RuntimeProfiler.StartRecording();
            Events.Broadcaster.Instance.Broadcast(new OnGameStartingEvent());
            // Only the matchmaker cleanup checks for a missing party manager;
            // SetLocalMemberPartyStateGameStart uses the instance without a check.
            var hasPartySystem = PartyStateManager.Instance != null;
            if (hasPartySystem)
            {
                PartyStateManager.Instance.MatchmakerHandler?.DeregisterEvents();
            }
            SetLocalMemberPartyStateGameStart();

            UnityEngine.Debug.Log("[StateConnectionAuthentication] Server is asking us to get ready for the game - Switching to loading game state.");
            _mainMenuManager?.StopMusic(false);
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "get_ready_message_received", "loading_screen");
            Events.Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(SessionStatusUpdateEvent.Status.DisableCancel));
            // The permission recorded at connect time decides whether the loading state sets up a
            // player or a spectator.
            StateGameLoading next = new StateGameLoading(
                _gsm, 
                _gameStateData, 
                m_gamePermission, 
                GlobalGameStateClient.Instance.IsAutomatedClient,
                GlobalGameStateClient.Instance.IsInServerProcess
            );
            _gsm.ReplaceCurrentState(next);
        }

        /// <summary>
        /// Skipped while the local player is still joining. Otherwise a Player becomes InEpisode,
        /// and any other permission becomes Spectating.
        /// </summary>
        private void SetLocalMemberPartyStateGameStart()
        {
            if (!PartyStateManager.Instance.IsLocalPlayerJoining())
            {
                PartyService.MemberGameState gameStartingState = m_gamePermission == GamePermission.Player ? PartyService.MemberGameState.InEpisode : PartyService.MemberGameState.Spectating;
                PartyStateManager.Instance.SetLocalMemberGameState(gameStartingState);
            }
        }

        #endregion

        /// <summary>
        /// Publishes an error or stop-matchmaking session status, then defers to the base
        /// cancellation.
        /// </summary>
        protected override void OnCancelMatchmaking(bool skipSplash = true, bool isError = false)
        {
            var sessionStatus = isError ? SessionStatusUpdateEvent.Status.Error : SessionStatusUpdateEvent.Status.StopMatchmaking;
            Events.Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(sessionStatus));
            base.OnCancelMatchmaking(skipSplash, isError);
        }

        /// <summary>
        /// Reports only check, ticket, version and lookup failures. Not-ready, already-started,
        /// refused-episode, duplicate-ID and unknown codes send nothing.
        /// </summary>
        private void ReportErrorViaBacktrace(GameMessageServerConnectedClient.EnumConnectionResponse response)
        {
            var shouldReport = false;
            switch (response)
            {
                // all reasons to fail based on server state the player won't be able to do anything about
                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_FAILED_CHECK_1:
                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_FAILED_CHECK_2:
                case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_TICKET_CHECK_FAILED:
                case GameMessageServerConnectedClient.EnumConnectionResponse.LauncherVersionMismatch:
                case GameMessageServerConnectedClient.EnumConnectionResponse.EventNotFound:
                case GameMessageServerConnectedClient.EnumConnectionResponse.ParameterNotFound:
                case GameMessageServerConnectedClient.EnumConnectionResponse.PartyNotFound:
                    shouldReport = true;
                    break;
                default:
                    shouldReport = false;
                    break;
            }
            
            if (shouldReport)
            {
                // The response code's name is appended so that each failure kind shows up as a
                // distinct report.
                FGReporting.SendReport("StateConnectionAuthentication - GameServerConnectFailed - " + response);
            }
        }
    }
}
