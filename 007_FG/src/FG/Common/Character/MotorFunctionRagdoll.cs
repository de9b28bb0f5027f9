/*
 * Manages a character's ragdoll behaviour through four states: inactive, stunned, roll-over and
 * get-up. It also holds the data those states share: the facing direction for getting up, the
 * collider material swap while ragdolled, and an optional override of the stun velocity threshold
 * curve. Threshold checks are forwarded to the inactive state. Bounce-counter and immediate get-up
 * requests reach the stunned state only while it is current, and do nothing otherwise. A network
 * state-change snapshot only copies the get-up facing direction.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionRagdoll : FG.Common.Character.MotorSystem.MotorFunction
    {
        private static readonly int stunnedStateId = MotorFunctionState.GetID<MotorFunctionRagdollStateStunned>();
        
        private readonly FG.Common.Character.MotorSystem.MotorFunctionState[] _originalStates = 
            {
                new MotorFunctionRagdollStateInactive(),
                new MotorFunctionRagdollStateStunned(),
                new MotorFunctionRagdollStateRollOver(),
                new MotorFunctionRagdollStateGetUp(),
            };
            
        protected override FG.Common.Character.MotorSystem.MotorFunctionState[] OriginalStates => _originalStates; 
        
        /// <summary>
        /// Written by the get-up state (in Begin when tasks can be processed, and on each movement
        /// tick with input) and by snapshots. The get-up rotation targets it, and a zero value
        /// means identity rotation.
        /// </summary>
        public Vector3 GetUpFacingDirection
        {
            get;
            set;
        }

        private MotorTaskRagdoll _ragdollMotorTask;
        
        private PhysicMaterial _defaultPhysicsMaterial;

        private MotorFunctionRagdollStateGetUp _getUpState;

        private MotorFunctionRagdollStateInactive _inactiveState;

        protected override void OnPostInit()
        {
            _stateChangeImportance = SnapshotChange.Important;

            // States are looked up once here, so OnPostInit must run before any forwarding method
            // is called.
            _getUpState = GetState<MotorFunctionRagdollStateGetUp>();
            _inactiveState = GetState<MotorFunctionRagdollStateInactive>();
            _ragdollMotorTask = MotorAgent.GetTask<MotorTaskRagdoll>();
            MIVAREX.Utility.GDbg.assert(_getUpState != null, $"Couldn't find a {nameof(MotorFunctionRagdollStateGetUp)} state on MotorAgent {MotorAgent.Character}");
        }

        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
            GetUpFacingDirection = stateSnapshot.GetUpFacingDirection;
        }

        /// <summary>
        /// Records the collider's current shared material, then swaps in the stunned one. The
        /// inactive state calls this in End and restores in Begin. A second call before restoring
        /// would record the stunned material as the default.
        /// </summary>
        public void SetRagdollPhysicsMaterial()
        {
            Collider characterCollider = MotorAgent.Character.Collider;
            _defaultPhysicsMaterial = characterCollider.sharedMaterial;
            characterCollider.sharedMaterial = MotorAgent.CharacterData.stunnedMaterial;
        }

        public void RestoreDefaultPhysicsMaterial()
        {
            // The default is null until the first swap, so a restore before any swap leaves the
            // collider unchanged.
            if (_defaultPhysicsMaterial != null)
            {
                Collider characterCollider = MotorAgent.Character.Collider;
                characterCollider.sharedMaterial = _defaultPhysicsMaterial;
            }
        }

        public bool CheckStunThresholds()
        {
            return _inactiveState.CheckStunThresholds();
        }

        public bool CheckPinThresholdToReact()
        {
            return _inactiveState.CheckPinThresholdToReact();
        }

        /// <summary>
        /// Has no effect unless the stunned state is current.
        /// </summary>
        public void IncrementBounceRagdollResetCounter()
        {
            if (IsCurrentState(stunnedStateId))
            {
                MotorFunctionRagdollStateStunned stunnedState = this.GetState<MotorFunctionRagdollStateStunned>(stunnedStateId);
                stunnedState.IncrementRagdollBounceResetCounter();
            }
        }

        public void RequestRagdollImmediateGetup()
        {
            if (IsCurrentState(stunnedStateId))
            {
                MotorFunctionRagdollStateStunned stunnedState = this.GetState<MotorFunctionRagdollStateStunned>(stunnedStateId);
                stunnedState.RequestRagdollImmediateGetup();
            }
        }

        /// <summary>
        /// When set, this replaces the character data's threshold curve. It stays until cleared,
        /// and the inactive state's Begin clears it, so an override lasts one ragdoll cycle.
        /// </summary>
        private AnimationCurve _stunVelocityThresholdOverride;

        public void OverrideNextStunVelocityThreshold(AnimationCurve velocityThresholdCurve)
        {
            // Only warns; the override is stored either way.
            if (!_ragdollMotorTask.isRequested)
            {
                MIVAREX.Utility.GDbg.DebugLogWarning($"[{nameof(MotorFunctionRagdoll)}] Trying to override stun velocity threshold when the " +
                               $"MotorTaskRagdollis not requested. Please only override this value when you are sure you are going into ragdoll.");
            }
            
            _stunVelocityThresholdOverride = velocityThresholdCurve;
        }

        public void ClearStunVelocityThreshold()
        {
            _stunVelocityThresholdOverride = null;
        }

        public AnimationCurve CurrentStunnedVelocityThresholdCurve
        {
            get
            {
                if (_stunVelocityThresholdOverride != null)
                {
                    return _stunVelocityThresholdOverride;
                }

                return MotorAgent.CharacterData.getUpSpeedThresholdOverTime;
            }
        }

        /// <summary>
        /// Uses the body's up axis, flattened to the horizontal, as the forward direction. The
        /// rotation is set as the desired rotation and also applied to the transform at once,
        /// turning by at most getUpRotateToInAirSpeed degrees in this call.
        /// </summary>
        public void TransitionToInAir()
        {
            Vector3 facingForward = MotorAgent.Character.CachedTransform.up;
            facingForward.y = 0.0f;
            facingForward.Normalize();
            Quaternion rotation = Quaternion.LookRotation(facingForward, Vector3.up);
            MotorAgent.Character.SetDesiredRotation(rotation, MotorAgent.CharacterData.getUpRotateToInAirSpeed);
            MotorAgent.Character.CachedTransform.rotation = Quaternion.RotateTowards(MotorAgent.Character.CachedTransform.rotation, rotation, MotorAgent.CharacterData.getUpRotateToInAirSpeed);
        }
    }
}
