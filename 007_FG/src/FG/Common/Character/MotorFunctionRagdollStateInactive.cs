using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    /// <summary>
    /// Default ragdoll state. It routes ragdoll task requests to stunned or get-up, and on the
    /// owning client starts a stun when pin strength and tilt cross the thresholds.
    /// </summary>
    public sealed class MotorFunctionRagdollStateInactive : MotorFunctionState
    {
        private static readonly int ragdollStunnedStateId = MotorFunctionState.GetID<MotorFunctionRagdollStateStunned>();
        private static readonly int ragdollGetupStateId = MotorFunctionState.GetID<MotorFunctionRagdollStateGetUp>();

        /// <summary>
        /// Degrees per second at which the expected rotation follows the desired one, so a full
        /// turn is tracked in one second.
        /// </summary>
        private const float DesiredToExpectedRotationSpeed = 360f;
        private Quaternion _expectedRotation; 

        private MotorTaskRagdoll _ragdollTask;
        
        private MotorFunctionRagdoll _ragdollMotorFunction;

        public MotorFunctionRagdollStateInactive() : base(false, false, false, false, false)
        {
        }
        
        protected override void Init()
        {
            base.Init();
            
            _ragdollTask = GetTask<MotorTaskRagdoll>();
            _ragdollMotorFunction = GetMotorFunction<MotorFunctionRagdoll>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            _expectedRotation = MotorAgent.Character.DesiredRotation;
            
            // Local and Online Character Only - At the start of the game, DidStuff isn't valid because it's all pending removal, restoring the physics material causes an error
            // restore physics material from when stunned.
            if (prevState != -1)
            {
                _ragdollMotorFunction.RestoreDefaultPhysicsMaterial();    
            }

            // Any one-off stun velocity override ends when the character is back to normal.
            _ragdollMotorFunction.ClearStunVelocityThreshold();
        }

        public override int UpdateState()
        {
            if (_ragdollTask != null)
            {
                if (_ragdollTask.isRequested)
                {
                    if (_ragdollTask.DesiredState == MotorTaskRagdoll.State.Unpinned)
                    {
                        return ragdollStunnedStateId;
                    }
                    
                    // Both the normal and forced get-up requests go to the same get-up state.
                    if((_ragdollTask.DesiredState == MotorTaskRagdoll.State.GetUp) || (_ragdollTask.DesiredState == MotorTaskRagdoll.State.ForcedGetUp))
                    {
                        return ragdollGetupStateId;
                    }
                }
            }

            // SC-12342 We are overshooting the DesiredRot of the Character because we haven't 
            // applied the rotation yet. We solve this by making sure that we constantly update the 
            // expected direction.
            if (MotorAgent.IsControlledLocally)
            {
                _expectedRotation = Quaternion.RotateTowards(_expectedRotation, MotorAgent.Character.DesiredRotation, DesiredToExpectedRotationSpeed * Time.deltaTime);
                
                if (CheckStunThresholds())
                {
                    if (_ragdollTask != null)
                    {
                        // The owning client raises the ragdoll task itself, so the stun is
                        // requested through the task and not just as a local state change.
                        _ragdollTask.isRequested = true;
                        _ragdollTask.DesiredState = MotorTaskRagdoll.State.Unpinned;
                        
                        if(DetailedLogs) {
                            GDbg.DebugLog($"[{nameof(MotorFunctionRagdollStateInactive)}]: {MotorAgent.Character.name} request ragdoll task with state MotorTaskRagdoll.State.Unpinned");
                        }
                    }
                    
                    return ragdollStunnedStateId;
                }
            }

            return base.UpdateState();
        }

        public bool CheckStunThresholds()
        {
            float pinStrength = MotorAgent.RagdollController.OverallPinStrength;

            // Only local players can react to being below thresholds for pinning, server is authority on pinning for
            // remote players and ignores our attempts at unpinning them
            if (pinStrength <= MotorAgent.CharacterData.pinThresholdImmediateStun)
            {
                return true;
            }

            if (CheckPinThresholdToReact())
            {
                // Unlike originally, we are now checking our facing direction against the Desired Rotation, to provide
                // tighter control over our Ragdoll behaviour, even though Rotation is not applied immediately.
                float facingAngle = Vector3.Angle(_expectedRotation * Vector3.up, MotorAgent.Character.CachedTransform.up);

                // Tilt limit is 90 minus fallOverAngle. With fallOverAngle 30, tilting over 60
                // degrees from the expected up stuns.
                if (facingAngle > 90.0f - MotorAgent.CharacterData.fallOverAngle)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        public bool CheckPinThresholdToReact()
        {
           return MotorAgent.RagdollController.OverallPinStrength <= MotorAgent.CharacterData.pinThresholdToReact;
        }

        public override void End(int nextState)
        {
            // Set the physics material back to stunned when exiting this state
            // This will currently yield that the physics material gets reset every time there is a state change
            var ragdollMotorFunctionn = GetMotorFunction<MotorFunctionRagdoll>();
            ragdollMotorFunctionn.SetRagdollPhysicsMaterial();

            base.End(nextState);
        }
    }
}
