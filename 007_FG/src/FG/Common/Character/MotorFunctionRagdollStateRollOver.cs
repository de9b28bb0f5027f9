/*
 * Turns a stunned ragdoll face-down before it gets up. On entry it restores root and overall
 * pinning and starts the roll-over animation. Each frame it rotates the character so its forward
 * points against the ground normal, and each physics step it ramps the joints' pin strength back
 * toward 1. It hands over to get-up once the facing is close enough or the roll has run too long,
 * and an unpinned ragdoll request sends it back to stunned. The ragdoll controller's pin strengths
 * and custom center of mass carry across these states, so End chooses what to leave for the next
 * one.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common.Character
{
    /// <summary>
    /// Automatically occurs when stunned to right the character.
    /// </summary>
    public sealed class MotorFunctionRagdollStateRollOver : MotorFunctionState
    {
        #region Properties

        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        #endregion Properties

        #region Variables

        private static readonly int rollOverAnimParam = (int)new HashedAnimatorString("RollOver");
        private static readonly int ragdollStunnedStateId = GetID<MotorFunctionRagdollStateStunned>();
        private static readonly int ragdollGetupStateId = GetID<MotorFunctionRagdollStateGetUp>();

        private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[]
        {
            MotorResource.ID.LowerBody,
            MotorResource.ID.UpperBody,
            MotorResource.ID.Movement,
            MotorResource.ID.Jostle,
            MotorResource.ID.Stop,
            MotorResource.ID.Tag,
            MotorResource.ID.Dive
        };

        private MotorTaskMove _moveTask;
        private MotorTaskRagdoll _ragdollTask;

        /// <summary>
        /// Starts at zero and keeps its last value on frames where the agent cannot process tasks,
        /// because the setter below ignores writes then.
        /// </summary>
        private Vector3 _getUpTargetFacing = Vector3.zero;
        private Vector3 GetUpFacingDirection
        {
            get
            {
                return _getUpTargetFacing;
            }
            set
            {
                if (MotorAgent.CanProcessTasks)
                {
                    _getUpTargetFacing = value;
                }
            }
        }

        #endregion Variables

        #region Lifecycle Methods

        public MotorFunctionRagdollStateRollOver() : base(false, true, true, false, false)
        { }

        protected override void Init()
        {
            base.Init();

            _moveTask = GetTask<MotorTaskMove>();
            _ragdollTask = GetTask<MotorTaskRagdoll>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            RagdollController ragdollController = MotorAgent.RagdollController;
            // Folds the overall factor into the joints value before resetting overall to 1, so
            // their product is unchanged: joints 0.5 with overall 0.4 becomes joints 0.2 with
            // overall 1, and the fixed-step ramp then climbs from 0.2.
            ragdollController.JointsPinStrength *= ragdollController.OverallPinStrength;
            ragdollController.OverallPinStrength = 1f;
            ragdollController.RootPinStrength = 1f;

            ragdollController.CustomCenterOfMassY = ragdollController.CenterOfMassYUnpinned;

            // Makes the current orientation the desired one, so no earlier desired rotation turns
            // the body before UpdateRollOver sets a target.
            MotorAgent.Character.SetDesiredRotation(MotorAgent.Character.CachedTransform.rotation);
            MotorAgent.Animator.SetBool(rollOverAnimParam, true);

            if (DetailedLogs)
            {
                GDbg.DebugLog($"[{nameof(MotorFunctionRagdollStateRollOver)}]: {MotorAgent.Character.name} entered. Ragdoll task {_ragdollTask}");
            }
        }

        public override int UpdateState()
        {
            // The unpinned request is checked first, so it wins over a forced get-up; the forced
            // get-up branch runs only on the game server.
            if(_ragdollTask.isRequested &&
                _ragdollTask.DesiredState == MotorTaskRagdoll.State.Unpinned) {

                return ragdollStunnedStateId;
            }
            else if (MotorAgent.IsGameServer && _ragdollTask.isRequested &&
                _ragdollTask.DesiredState == MotorTaskRagdoll.State.ForcedGetUp) {
                return ragdollGetupStateId;
            }
            else {
                return base.UpdateState();
            }
        }

        public override void End(int nextState)
        {
            base.End(nextState);

            MotorAgent.Animator.SetBool(rollOverAnimParam, false);

            MotorAgent.RagdollController.CustomCenterOfMassY = 0f;

            // Going to get-up leaves the joints at their partly ramped value for that state to
            // continue from; any other exit snaps them to full strength.
            if (nextState != ragdollGetupStateId)
            {
                MotorAgent.RagdollController.JointsPinStrength = 1f;
            }

            if (DetailedLogs)
            {
                GDbg.DebugLog($"[{nameof(MotorFunctionRagdollStateRollOver)}]: {MotorAgent.Character.name} exited. Ragdoll task {_ragdollTask}");
            }
        }

        #endregion Lifecycle Methods

        #region Methods

        public override void OnManagedFixedUpdate_Local()
        {
                float jointsPinStrength = MotorAgent.RagdollController.JointsPinStrength;
                if (jointsPinStrength < 1f)
                {
                    // The rate is 1 / blend-out duration per second: with 0.5 s and a 0.02 s fixed
                    // step, each step adds 0.04, so joints at 0.2 reach 1 after 20 steps, and the
                    // clamp stops any overshoot.
                    float deltaPinStrength = (1f / MotorAgent.CharacterData.getUpBlendOutRagdollDuration);
                    jointsPinStrength += deltaPinStrength * Time.fixedDeltaTime;
                    MotorAgent.RagdollController.JointsPinStrength = Mathf.Clamp01(jointsPinStrength);
                }
        }

        public override void OnManagedUpdate_Local()
        {
            UpdateRollOver();
        }

        private void UpdateRollOver()
        {
            Transform characterTransform = MotorAgent.Character.CachedTransform;
            Vector3 characterUp = characterTransform.up;
            Vector3 flattenedUp = characterUp;
            flattenedUp.y = 0f;
            flattenedUp.Normalize();

            // Reversed ground normal, or straight down when airborne, so the target has the
            // forward pointing into the surface.
            GetUpFacingDirection = -1f * ((MotorAgent.Character.IsTouchingGround) ?
                MotorAgent.Character.SurfaceNormal :
                Vector3.up);
            Vector3 characterForward = characterTransform.forward;
            // Measured about the character's own up axis, so only spin along the body's length
            // counts.
            float angle = Vector3.SignedAngle(characterForward, GetUpFacingDirection, characterUp);
            float absAngle = Mathf.Abs(angle);

            // Example: with a 20° threshold, an angle of 90° keeps rolling while time remains; at
            // 15°, or at any angle once the max duration passes, control drops to the get-up
            // branch.
            if (absAngle > MotorAgent.CharacterData.getUpRollOverAngleThreshold &&
                TimeActiveLocal < MotorAgent.CharacterData.getUpRollOverMaxDuration)
            {
                // The horizontal part of the character's up is the up hint, keeping the head's
                // heading, and the rotation speed is scaled by a curve over time active.
                var targetRotation = Quaternion.LookRotation(GetUpFacingDirection, flattenedUp);
                float rollRotationSpeedModifier = MotorAgent.CharacterData.getUpRollOverRotationCurve.Evaluate(TimeActiveLocal);
                MotorAgent.Character.SetDesiredRotation(targetRotation, MotorAgent.CharacterData.getUpRollOverRotationSpeed * rollRotationSpeedModifier);
            }
            else if (MotorAgent.CanProcessTasks)
            {
                // If tasks cannot be processed, the state stays here and retries next frame.
                _motorFunction.SetState(ragdollGetupStateId);
            }
        }

        #endregion Methods
    }
}
