/*
 * Runs the breakout after a grab ends by force. It fires the stumble and grab-break animator
 * triggers and raises the upper-body layer. It pushes grabber and target apart with equal and
 * opposite forces, marks a stealable carrier as tussled, and gives the target invulnerability and
 * a grab cooldown. It also raises a grab-break VFX event. The base class ends the state after the
 * "Stumble" animation state has played. End resets the triggers and the layer weight and clears
 * the grab target.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionPlayerGrabStateBreak : MotorFunctionExitAfterAnim
    {
        protected override string AnimLayerName => "UpperBody";

        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        protected override int AnimStateHash => animStateHash;

        private static readonly int stumbleTrigger = (int)new HashedAnimatorString("Impact");
        private static readonly int grabBreakTrigger = (int)new HashedAnimatorString("GrabBreak");
        private static readonly int animStateHash = (int)new HashedAnimatorString("Stumble");

        private static readonly MotorResource.ID[] StateRequiredResources =
        {
            MotorResource.ID.UpperBody, MotorResource.ID.Jostle, MotorResource.ID.LowerBody, MotorResource.ID.Dive
        };

        private MotorFunctionPlayerGrab _motorFunctionPlayerGrab;

        public MotorFunctionPlayerGrabStateBreak() : base(false, false, false, false, false)
        {
        }

        protected override void Init()
        {
            base.Init();
            _motorFunctionPlayerGrab = GetMotorFunction<MotorFunctionPlayerGrab>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // Both triggers are set here and reset in End, so a trigger left unconsumed cannot
            // fire again later.
            MotorAgent.Animator.SetTrigger(stumbleTrigger);
            MotorAgent.Animator.SetTrigger(grabBreakTrigger);

            // Show hurt because this state shows played being pushed.
            MotorAgent.Character.SetDesiredAnimLayerWeight(FallGuysCharacterController.UpperBodyLayerIndex, 1f, 0.0f);

            // Push both characters in opposite directions.
            FallGuysCharacterController grabbedCharacter = _motorFunctionPlayerGrab.GetGrabbedCharacter();
            // With no target, only the animation and layer weight are applied; the push, vibration
            // and target effects are skipped.
            if (grabbedCharacter == null) return;

            // The force points from the target toward the grabber. With the grabber at (2,0,0),
            // the target at (0,0,0) and a separation force of 10, the grabber gets (10,0,0) and
            // the target gets (-10,0,0).
            Vector3 force = (MotorAgent.Character.CachedTransform.position -
                             grabbedCharacter.CachedTransform.position).normalized *
                            MotorAgent.CharacterData.playerGrabBreakSeparationForce;

            MotorAgent.RigidBody.AddForceMT(force);
            grabbedCharacter.RigidBody.AddForceMT(-force);

            FallGuysCharacterControllerInput.RequestVibration(MotorAgent.Character,
                MotorAgent.CharacterData.playerGrabBreakFinalVibration);

            FallGuysCharacterControllerInput.RequestVibration(grabbedCharacter,
                MotorAgent.CharacterData.playerGrabBreakFinalVibration);

            var carrier = grabbedCharacter.MotorAgent.GetMotorFunction<MotorFunctionCarry>();
            var carryObj = carrier.CarryObject;
            // The carrier is marked as tussled only when its object can be stolen.
            if (carryObj != null && carryObj.CanBeStolen)
            {
                carrier.Tussled = true;
            }

            var bgMotor = grabbedCharacter.MotorAgent.GetMotorFunction<MotorFunctionBeingGrabbed>();
            // The released target is protected by an invulnerability window and a grab cooldown on
            // its own grab function.
            bgMotor.StartInvulnerablityWindow();

            MotorFunctionGrab otherGrab = grabbedCharacter.MotorAgent.GetMotorFunction<MotorFunctionGrab>();
            otherGrab.StartGrabCooldown();

            // This is the same point as the Active state's ComputeGrabPoint: 0.25 units toward the
            // grabber and 1 unit up.
            var grabPos = grabbedCharacter.CachedTransform.position;
            grabPos += (MotorAgent.Character.CachedTransform.position - grabPos).normalized * 0.25f;
            grabPos += Vector3.up;

            MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxGrabBreakEvent(grabbedCharacter, grabPos));
        }

        /// <summary>
        /// The grab target is cleared here because the Active state's End leaves the target for
        /// this state to clean up.
        /// </summary>
        public override void End(int nextState)
        {
            MotorAgent.Animator.ResetTrigger(stumbleTrigger);
            MotorAgent.Animator.ResetTrigger(grabBreakTrigger);
            MotorAgent.Character.SetDesiredAnimLayerWeight(FallGuysCharacterController.UpperBodyLayerIndex, 0f, 0.0f);
            _motorFunctionPlayerGrab.ClearGrabTarget();
        }
    }
}
