/*
 * Plays the stumble on the upper-body layer. Begin fires the Impact trigger and raises that
 * layer's weight to 1; End resets the trigger and lowers the weight to 0. The base class gets the
 * layer name and the Stumble state hash.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;
using static FG.Common.Character.MotorSystem.MotorResource;

namespace FG.Common.Character
{
    [FGResolve]
    public sealed class MotorFunctionStumbleStateStumbleBackwards: MotorFunctionExitAfterAnim
    {
        private static readonly int stumbleTrigger = new HashedAnimatorString("Impact");
        private static readonly int animStateHash = new HashedAnimatorString("Stumble");

        private static readonly ID[] StateRequiredResources =
        {
            MotorResource.ID.UpperBody
        };
        
        protected override string AnimLayerName => "UpperBody";
        protected override int AnimStateHash => animStateHash;

        public override ID[] RequiredResources => StateRequiredResources;

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            MotorAgent.Animator.SetTrigger(stumbleTrigger);
            MotorAgent.Character.SetDesiredAnimLayerWeight(FallGuysCharacterController.UpperBodyLayerIndex, 1.0f, 0.1f);
        }

        public override void End(int nextState)
        {
            // Resetting the trigger keeps a pending Impact from replaying the stumble once the
            // state has ended.
            MotorAgent.Animator.ResetTrigger(stumbleTrigger);
            MotorAgent.Character.SetDesiredAnimLayerWeight(FallGuysCharacterController.UpperBodyLayerIndex, 0.0f, 0.5f);
        }
    }
}
