/*
 * Active brace state: it holds the upper-body resource and shows the pushing animation on the
 * upper-body layer with ragdoll blending off. It pushes the braced object every fixed update until
 * ShouldBrace returns false.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionBraceStateActive : MotorFunctionState
    {
        private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[]
        {
            MotorResource.ID.UpperBody,
        };
        public override MotorResource.ID[] RequiredResources { get { return StateRequiredResources; } }
        
        /// <summary>
        /// The animator parameter is hashed once and shared by all instances.
        /// </summary>
        private static readonly int animParameter = new HashedAnimatorString("Pushing");
        private static readonly int braceInactiveStateID = GetID<MotorFunctionBraceStateInactive>();
        private MotorFunctionBrace _motorFunctionBrace;

        public MotorFunctionBraceStateActive() : base(false, false, true, false, false) { }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            _motorFunctionBrace = GetMotorFunction<MotorFunctionBrace>();

            MotorAgent.Animator.SetBool(animParameter, true);
            MotorAgent.Character.SetDesiredAnimLayerWeight(FallGuysCharacterController.UpperBodyLayerIndex, 1.0f, 0.1f);
            // Ragdoll blend is zeroed while bracing and restored to 1 in End.
            MotorAgent.RagdollController.RagdollBlend = 0.0f;
        }

        public override int UpdateState()
        {
            // ShouldBrace runs on every update, refreshing the cached hit that the fixed-update
            // push uses.
            if (!_motorFunctionBrace.ShouldBrace())
            {
                return braceInactiveStateID;
            }
            return base.UpdateState();
        }

        public override void OnManagedFixedUpdate_Local()
        {
            _motorFunctionBrace.ApplyBracePushForce();
        }

        public override void End(int nextState)
        {
            MotorAgent.Animator.SetBool(animParameter, false);
            // Fades the upper-body layer out over 0.5 s, slower than the 0.1 s fade-in in Begin.
            MotorAgent.Character.SetDesiredAnimLayerWeight(FallGuysCharacterController.UpperBodyLayerIndex, 0.0f, 0.5f);
            MotorAgent.RagdollController.RagdollBlend = 1.0f;
        }
    }
}
