/*
 * Defines a client game state whose input, lifecycle and disconnect hooks all have empty bodies,
 * so while the state machine runs it, this state reacts to nothing.
 */
using UniRx;
using FG.Common;
using BrisaRa.UI;


namespace BrisaRa
{
    internal class StateTesting : ClientGameState
    {
        /// <summary>
        /// Passes the machine and state data straight to the base class and keeps no state of its
        /// own.
        /// </summary>
        public StateTesting(FG.Common.GameStateMachine gsm, ClientGameStateData clientGameStateData) : base(gsm, clientGameStateData)
        {
        }

        public override void ProcessDebugInput()
        {
        }

        public override void ProcessInput()
        {
        }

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

        /// <summary>
        /// A disconnect here triggers no handling.
        /// </summary>
        public override void OnDisconnect()
        {
        }
    }
}
