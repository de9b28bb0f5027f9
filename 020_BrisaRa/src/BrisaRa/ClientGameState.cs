/*
 * ClientGameStateData bundles the configuration, network object manager, end-of-round orchestrator
 * and client player manager into one readonly value that is handed to every client state.
 * ClientGameState is the abstract base for those states: it keeps the owning state machine and
 * that data, and leaves each lifecycle hook of GameStateMachine.IGameState to subclasses.
 * ReturnToMainMenu passes the disconnect reason and this state's TryToOverrideNextState to
 * GlobalGameStateClient, so the return to the lobby can ask the current state which
 * post-disconnect state to use.
 */
using FG.Common;

using GameStateMachine = FG.Common.GameStateMachine;

using MIVAREX.Utility;

namespace BrisaRa
{
    public struct ClientGameStateData
    {
        public readonly CommonConfig configuration;
        public readonly MIVAREXNetObjectManager netObjectManager;
        public readonly EndOfRoundFlowOrchestrator endOfRoundFlowOrchestrator;
        public readonly ClientPlayerManager clientPlayerManager;

        public ClientGameStateData(CommonConfig configuration, MIVAREXNetObjectManager netObjectManager, EndOfRoundFlowOrchestrator endOfRoundFlowOrchestrator, ClientPlayerManager clientPlayerManager)
        {
            this.configuration = configuration;
            this.netObjectManager = netObjectManager;
            this.endOfRoundFlowOrchestrator = endOfRoundFlowOrchestrator;
            this.clientPlayerManager = clientPlayerManager;
        }
    }

    abstract class ClientGameState: GameStateMachine.IGameState
    {
        protected readonly GameStateMachine _gsm;
        protected readonly ClientGameStateData _gameStateData;

        public abstract void Initialise();
        public abstract void ProcessDebugInput();
        public abstract void ProcessInput();
        public abstract void OnDisconnect();
        public abstract void Update(float deltaTime);
        public abstract void FixedUpdate(float fixedDeltaTime);
        public abstract void Teardown();

        /// <summary>
        /// Returning null means this state does not pick a post-disconnect state; subclasses
        /// override this to choose one.
        /// </summary>
        public virtual PostDisconnectState? TryToOverrideNextState()
        {
            return null;
        }

        protected ClientGameState(GameStateMachine gsm, ClientGameStateData gameStateData)
        {
            _gsm = gsm;
            _gameStateData = gameStateData;
        }

        protected void ReturnToMainMenu(EnumDisconnectReasonGraceful disconnectionReason)
        {
            // The enum reason is passed as an int, and the method group is passed as a callback
            // rather than called here, so the override is read when the lobby return asks for it.
            Singleton<GlobalGameStateClient>.Instance.ReturnToMainLobby((int)disconnectionReason, TryToOverrideNextState);
        }
    }
}
