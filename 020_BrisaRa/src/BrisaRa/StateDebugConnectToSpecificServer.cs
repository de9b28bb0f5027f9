/*
 * Connects the client to one given server address and port by asking the matchmaking service for a
 * game entry token for that address. Initialise sets the public game mode, wires the cancel, party
 * status and session closed events, then sends the token request and keeps its subscription so
 * Teardown can dispose it. A successful result replaces this state with StateConnectToGame,
 * carrying the token, spectator flag and local player count. A failure result, an error or a
 * disconnect cancels matchmaking.
 */
using FG.Common;
using BrisaRa.CatapultServices;
using System;
using UniRx;
using Catapult.Protocol;
using Catapult.Network.Exceptions;
using MIVAREX.Utility;

namespace BrisaRa
{
    class StateDebugConnectToSpecificServer : ClientMatchmakingGameState
    {
        /// <summary>
        /// The target address and port are fixed at construction and passed unchanged to both the
        /// token request and StateConnectToGame.
        /// </summary>
        string _serverIPAddr = null;
        int _serverPort = 0;
        readonly int _numLocalPlayers;
        bool _wantsToSpectate;
        /// <summary>
        /// This field is null until Initialise sends the request, which is why Teardown disposes it
        /// with a null-conditional call.
        /// </summary>
        IDisposable _requestSubscription;

        public StateDebugConnectToSpecificServer(
            GameStateMachine gsm,
            string serverIPAddr,
            int serverPort,
            bool connectAsSpectator,
            ClientGameStateData gameStateData,
            int numLocalPlayers)
            : base(gsm, gameStateData)
        {
            _serverIPAddr = serverIPAddr;
            _serverPort = serverPort;
            _numLocalPlayers = numLocalPlayers;
            _wantsToSpectate = connectAsSpectator;
        }

        public override void ProcessDebugInput()
        {
        }

        public override void ProcessInput()
        {
        }

        public override void Initialise()
        {
            // The event handlers are set up before the request goes out, so they are already in
            // place while it is pending.
            Singleton<ShowsManager>.Instance.SetSelectedGameModeToPublic();
            SetupCancelEvents();
            SetupPartyStatusChangedEvents();
            SetupSessionClosedEvent();
            SendCreateGameEntryTokenRequest();
        }

        public override void Update(float deltaTime)
        {
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
        }

        public override void Teardown()
        {
            // Disposing the subscription stops the success and failure handlers from running after
            // this state has been torn down.
            _requestSubscription?.Dispose();

            base.Teardown();
        }

        public override void OnDisconnect()
        {
            // In case the game has shut itself down...
            HandleFailedRequest(DefaultConnectionErrorTitle, DefaultConnectionErrorMessage);
        }

        void SendCreateGameEntryTokenRequest()
        {
            IMatchmakingService matchmakingService = CatapultServices.CatapultServices.Instance.MatchmakingService;
            // A completed Result goes to the succeeded handler and an observable error goes to the
            // failed handler.
            _requestSubscription = matchmakingService.CreateGameEntryToken(_serverIPAddr, _serverPort)
                .Subscribe(HandleCreateGameEntryTokenRequestSucceeded, HandleCreateGameEntryTokenRequestFailed);
        }

        void HandleCreateGameEntryTokenRequestSucceeded(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse> result)
        {
            // A delivered Result can still carry a failure; it is wrapped in an exception and sent
            // down the same path as an observable error.
            if (result.IsSuccess)
            {
                // Only the party leader entry token from the response is forwarded to the connect
                // state.
                string gameEntryToken = result.Body.PartyLeaderEntryToken;
                _gsm.ReplaceCurrentState(new StateConnectToGame(_gsm, _serverIPAddr, _serverPort, gameEntryToken, _wantsToSpectate, _gameStateData, _numLocalPlayers, false));
            }
            else
            {
                HandleCreateGameEntryTokenRequestFailed(ErrorResultException.Create(result, null));
            }
        }

        void HandleCreateGameEntryTokenRequestFailed(Exception error)
        {
            // Matchmaking is cancelled first, then the failure is reported under the operation
            // name with the exception.
            HandleFailedRequest(DefaultConnectionErrorTitle, DefaultConnectionErrorMessage);

            FGReporting.SendReportForFailedRequest("CreateGameEntryToken", error, null);
        }

        /// <summary>
        /// Every failure path, including OnDisconnect, ends here and cancels matchmaking through
        /// the base state.
        /// </summary>
        void HandleFailedRequest(string errorTitle, string errorMessage)
        {
            OnCancelMatchmaking();
        }
    }
}
