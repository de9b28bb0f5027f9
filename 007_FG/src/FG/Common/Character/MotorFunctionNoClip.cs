/*
 * Owns the inactive and active no-clip states and the velocity and rotation helpers they call.
 * Each helper scales its input by a value from character data. Every helper carries Conditional
 * attributes, so calls to it are dropped at compile time unless DEBUG, FORCESRDEBUGGER or SHOW is
 * defined.
 */
using UnityEngine;

namespace FG.Common.Character {
    public sealed class MotorFunctionNoClip : MotorSystem.MotorFunction {
        private static readonly int noClipModeParam = new HashedAnimatorString("NoClipMode");
        private readonly MotorSystem.MotorFunctionState[] _originalStates = {
            new MotorFunctionNoClipStateInactive(),
            new MotorFunctionNoClipStateActive()
        };
        
        private System.Collections.Generic.List<Rigidbody> _characterRigidbodies;
        protected override MotorSystem.MotorFunctionState[] OriginalStates => _originalStates;

        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("FORCESRDEBUGGER")]
        [System.Diagnostics.Conditional("SHOW")]

        public void ApplyHorizontalMovement(Vector3 direction) {
            // Replaces the whole velocity including y, so any vertical movement must be applied
            // after this call. For example, a direction of (1,0,0) with a speed of 10 gives
            // (10,0,0).
            MotorAgent.RigidBody.velocity = direction * MotorAgent.CharacterData.noClipHorizontalSpeed;
        }

        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("FORCESRDEBUGGER")]
        [System.Diagnostics.Conditional("SHOW")]
        public void ApplyVerticalMovement(float magnitude) {
            Vector3 current = MotorAgent.RigidBody.velocity;
            // Only y is replaced, so horizontal speed set just before is kept.
            current.y = magnitude * MotorAgent.CharacterData.noClipVerticalSpeed;
            MotorAgent.RigidBody.velocity = current;
        }

        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("FORCESRDEBUGGER")]
        [System.Diagnostics.Conditional("SHOW")]
        public void ApplyFloatingMovement() {
            Vector3 current = MotorAgent.RigidBody.velocity;
            // The vertical speed follows sin(t·π·f)·A and swings between -A and +A with a period
            // of 2/f seconds. For example, f = 0.5 gives a four-second bob.
            current.y = Mathf.Sin(Time.fixedTime * Mathf.PI * MotorAgent.CharacterData.noClipFloatingFrequency) * MotorAgent.CharacterData.noClipFloatingAmplitude;
            MotorAgent.RigidBody.velocity = current;
        }

        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("FORCESRDEBUGGER")]
        [System.Diagnostics.Conditional("SHOW")]
        public void ApplyRotation(Vector3 direction) {
            MotorAgent.Character.SetDesiredRotation(Quaternion.LookRotation(direction), MotorAgent.CharacterData.noClipTurnSpeed);
        }
    }
}
