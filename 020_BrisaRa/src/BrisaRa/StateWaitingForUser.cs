/*
 * Defines a client game state that does no work on input or per frame; its one behaviour is on
 * disconnect, where it hands the lost connection to the global client game state unless the game
 * has already ended.
 */
using FG.Common;

namespace BrisaRa
{
    internal class StateWaitingForUser : ClientGameState
    {
        public StateWaitingForUser(FG.Common.GameStateMachine gsm, ClientGameStateData gameStateData) : base(gsm, gameStateData)
        {
        }

        public override void ProcessDebugInput()
        {
        }

        public override void ProcessInput()
        {
        }

        /// <summary>
        /// Entering and leaving this state does no setup or cleanup.
        /// </summary>
        public override void Initialise()
        {
        }

        public override void Update(float deltaTime)
        {
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
        }

        public override void Teardown()
        {
        }

        public override void OnDisconnect()
        {
            // Returning early means a disconnect after the game has ended never reaches the
            // unexpected-disconnection handling below.
            if (MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.GameStateView.IsGameEnded)
                return;
            MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.HandleUnexpectedDisconnection();
        }
    }
}
