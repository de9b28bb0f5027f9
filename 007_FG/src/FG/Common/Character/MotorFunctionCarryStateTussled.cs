/*
 * Short stumble after a carried object is lost in a tussle. Begin fires the Impact trigger and
 * gives the upper-body layer full weight, and the base class is given the Stumble state on the
 * UpperBody layer as its animation. End resets the trigger and sets the layer weight back to 0, so
 * a later state starts clean.
 */
using UnityEngine;
using FG.Common.Character.MotorSystem;
using static FallGuysCharacterController;

namespace FG.Common.Character
{
    public class MotorFunctionCarryStateTussled : MotorFunctionExitAfterAnim
    {
		private static readonly int stumbleTrigger = (int)new HashedAnimatorString("Impact");
		private static readonly int stumbleAnimState = (int)new HashedAnimatorString("Stumble");

		public MotorFunctionCarryStateTussled()
			: base(false,
				   false,
				   false,
				   false,
				   false)
		{
		}

        protected override int AnimStateHash => stumbleAnimState;
        protected override string AnimLayerName => "UpperBody";
        /// <summary>
        /// Unlike the carry state, this state does not require Dive.
        /// </summary>
        private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[]
		{
			MotorResource.ID.UpperBody,
			MotorResource.ID.Tag,
		};
		public override MotorResource.ID[] RequiredResources => StateRequiredResources;

		public override void Begin(int prevState)
		{
			base.Begin(prevState);

			MotorAgent.Animator.SetTrigger(stumbleTrigger);
			MotorAgent.Animator.SetLayerWeight(FallGuysCharacterController.UpperBodyLayerIndex, 1f);
		}

		public override void End(int nextState)
		{
			base.End(nextState);

			MotorAgent.Animator.ResetTrigger(stumbleTrigger);
			MotorAgent.Animator.SetLayerWeight(FallGuysCharacterController.UpperBodyLayerIndex, 0f);
		}

	}
}
