/*
 * Idle air state: it moves to the in-air state whenever the character is not touching ground, and
 * Begin passes that state's ID to OnlyUpdateIfResourcesAvailableFor.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionAirStateInactive : MotorFunctionState
    {
        private static readonly int inAirStateId = GetID<MotorFunctionAirStateInAir>();

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            OnlyUpdateIfResourcesAvailableFor(inAirStateId);
        }
        
        public override int UpdateState()
        {
            if (!MotorAgent.Character.IsTouchingGround)
            {
                return inAirStateId;
            }
            return base.UpdateState();
        }
    }
}
