/*
 * Idle jostle state that switches to the active state as soon as the trigger tracker reports any
 * nearby character.
 */
namespace FG.Common.Character
{
    using MotorSystem;
    using UnityEngine;

    public sealed class MotorFunctionJostleStateInactive : MotorFunctionState
    {
        private static readonly int jostleActiveStateID = GetID<MotorFunctionJostleStateActive>();

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            
            // Called after base.Begin with the active state's ID, whose required resources are
            // Jostle and BeingGrabbed.
            OnlyUpdateIfResourcesAvailableFor(jostleActiveStateID);
        }

        public override int UpdateState()
        {
            if (MotorAgent.CharacterTriggerTracker.HasCharacters)
            {
                return jostleActiveStateID;
            }

            return base.UpdateState();
        }

        public MotorFunctionJostleStateInactive() : base(false, false, false)
        {
        }
    }
}
