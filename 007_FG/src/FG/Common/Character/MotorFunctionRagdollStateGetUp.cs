/*
 * Drives the ragdoll get-up state, bringing a character from ragdoll back upright while allowing
 * slowed, ground-following movement. Begin resets pin strengths unless it follows roll-over, caps
 * movement speed, fixes an initial facing direction, fires the animator trigger and queues a clear
 * of the ragdoll task. UpdateState ramps the ragdoll blend and joint pinning over time. It returns
 * to stunned on a new unpinned request or after too long airborne in a fan, and to inactive once
 * upright or when a fan lifts the character. OnManagedFixedUpdate_Local moves and turns the body,
 * and End restores full pinning and blend and removes the speed override.
 */
using System;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionRagdollStateGetUp : MotorFunctionState
    {
        private MotorTaskMove _moveTask;
        private MotorTaskRagdoll _ragdollTask;
        private MotorFunctionMovement _motorFunctionMovement;
        private MotorFunctionRagdoll _motorFunctionRagdoll;
        
        /// <summary>
        /// The trigger is set in Begin and reset in End.
        /// </summary>
        private static readonly int getUpTrigger = (int)new HashedAnimatorString("GetUp");
        
        private static readonly int ragdollStunnedStateId = MotorFunctionState.GetID<MotorFunctionRagdollStateStunned>();
        private static readonly int ragdollRollOverStateId = MotorFunctionState.GetID<MotorFunctionRagdollStateRollOver>();
        
        private const float NotGroundedForceRagdollDuration = 0.1f;

        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        private static readonly MotorResource.ID[] StateRequiredResources = new[]
        {
            MotorResource.ID.LowerBody,
            MotorResource.ID.UpperBody,
            MotorResource.ID.Movement,
            MotorResource.ID.Jostle,
            MotorResource.ID.Stop,
            MotorResource.ID.Tag,
            MotorResource.ID.Dive,
        };
        
        /// <summary>
        /// Seconds spent continuously off the ground; reset on contact and in Begin.
        /// </summary>
        private float _notGroundedTimer;

        /// <summary>
        /// A one-slot buffer lets RaycastNonAlloc run each tick without allocating; only the first
        /// hit is read.
        /// </summary>
        private RaycastHit[] _movementProbeHit = new RaycastHit[1];
        /// <summary>
        /// The probe starts 2.5 units above the character and 2 units ahead, and casts 5 units
        /// down, so it finds ground from 2.5 above to 2.5 below the character's height.
        /// </summary>
        private Vector3 _movementProbeTopPoint = new Vector3(0.0f, 2.5f, 0.0f);
        private float _movementProbeDistance = 5f;

        private MotorFunctionJump _motorFunctionJump = null;
        /// <summary>
        /// Looked up on first use and then cached, since only CanBeInterruptedBy needs it.
        /// </summary>
        private MotorFunctionJump MotorFunctionJump => (_motorFunctionJump != null) ? _motorFunctionJump : (_motorFunctionJump = GetOtherMotorFunction<MotorFunctionJump>());

        private MotorFunctionGrab _motorFunctionGrab = null;
        private MotorFunctionGrab MotorFunctionGrab => (_motorFunctionGrab != null ? _motorFunctionGrab : (_motorFunctionGrab = GetOtherMotorFunction<MotorFunctionGrab>()));


        public MotorFunctionRagdollStateGetUp() : base(false, false, true, false, false)
        {
        }

        protected override void Init()
        {
            base.Init();

            _moveTask = GetTask<MotorTaskMove>();
            _ragdollTask = GetTask<MotorTaskRagdoll>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // Coming from roll-over keeps whatever pin strengths that state left.
            if (prevState != ragdollRollOverStateId)
            {
                // If the GetUpProcedure has been modified by some external effect like CornHat, it may have already
                // started unpinning joints, so only change the total strength by keeping the joint strength the same
                float totalStrength = MotorAgent.RagdollController.OverallPinStrength * MotorAgent.RagdollController.JointsPinStrength;
                // Example: overall 0.5 and joints 0.8 become joints 0.4 and overall 1.0, so the
                // product stays 0.4.
                MotorAgent.RagdollController.JointsPinStrength = totalStrength;
                MotorAgent.RagdollController.OverallPinStrength = 1.0f;
                MotorAgent.RagdollController.RootPinStrength = 1.0f;
            }
            
            // Keep joints pinned until we know this state is running in FixedUpdate
            MotorAgent.RagdollController.ClearRepinDelay();

            // Fetched in each Begin; UpdateState and the fixed update depend on it, so Begin must
            // run before them.
            _motorFunctionRagdoll = GetMotorFunction<MotorFunctionRagdoll>();
            
            // The override is keyed by this state and removed in End.
            MotorFunctionMovement.OverrideSpeeds(this, MotorAgent.CharacterData.getUpMaxSpeed, -1f);
            
            // When we predict a return to this state, the position will get reset by the game server state often
            // Since that's for the most recent input-frame, it will effectively force us to return back to the exact state
            // spot when the input came in, so we can calculate our facing direction once and use it for the remainder of the
            // procedure.
            if (MotorAgent.CanProcessTasks)
            {
                // If the body's up axis is exactly vertical, this flattens to zero and
                // UpdateRotation falls back to identity rotation.
                Vector3 facingForward = MotorAgent.Character.CachedTransform.up;
                facingForward.y = 0.0f;
                facingForward.Normalize();
                _motorFunctionRagdoll.GetUpFacingDirection = facingForward;
            }

            MotorAgent.Animator.SetTrigger(getUpTrigger);

            // Clears the request that led here, so an unpinned request seen later in UpdateState
            // sends the character back to stunned.
            MotorAgent.QueueClearMotorTaskRequest(_ragdollTask);

            if (MotorAgent.IsLocalPlayer)
            {
                MotorAgent.Character.OverrideCollisionModeForLocalPlayer(false);
            }

            // Cached for ApplyMovementDirect and SlowToStop in the fixed update.
            _motorFunctionMovement = GetOtherMotorFunction<MotorFunctionMovement>();

            _notGroundedTimer = 0;
            
            if(DetailedLogs) {
                GDbg.DebugLogWarning($"[{nameof(MotorFunctionRagdollStateGetUp)}]: {MotorAgent.Character.name} entered. Ragdoll task {_ragdollTask}");
            }
        }

        public override int UpdateState()
        {
            // If we get knocked off the edge or anywhere we aren't touching the ground, but we should get cancelled somehow
            if (MotorAgent.Character.IsTouchingGround)
            {
                _notGroundedTimer = 0.0f;
            }
            else
            {
                // Only the fan case acts on this timer; outside a fan, airborne time builds up
                // without effect.
                _notGroundedTimer += Time.deltaTime;

                if (MotorAgent.Character.IsInFan)
                {
                    // Checked before the stun threshold, so when both have passed the character
                    // goes into the air rather than back to stunned.
                    if (_notGroundedTimer > MotorAgent.CharacterData.timeGettingUpNotGroundedInFanTillForceInAir)
                    {
                        _motorFunctionRagdoll.TransitionToInAir();
                        return InactiveStateID();
                    }

                    // Only the locally controlled agent returns itself to stunned here.
                    if (MotorAgent.IsControlledLocally && _notGroundedTimer > MotorAgent.CharacterData.timeGettingUpNotGroundedTillForceRagdoll)
                    {
                        return ragdollStunnedStateId;
                    }
                }
            }

            // Re-evaluated on every update from time in this state, whatever the pin strength is.
            MotorAgent.RagdollController.RagdollBlend = MotorAgent.CharacterData.getUpStandUprightRagdollBlendCurve.Evaluate(TimeActiveLocal);

            float jointsPinStrength = MotorAgent.RagdollController.JointsPinStrength;

            if (jointsPinStrength < 1.0f)
            {
                // Example: a blend-out duration of 0.5 gives 2 per second, so a 0.02 fixed step
                // adds 0.04 per update and joints go from 0.4 to 1.0 in 15 updates. A zero
                // duration gives an infinite rate, which Clamp01 turns into 1.
                float unpinIncrementPerSecond =  1.0f / MotorAgent.CharacterData.getUpBlendOutRagdollDuration;
                jointsPinStrength += unpinIncrementPerSecond * Time.fixedDeltaTime;
                MotorAgent.RagdollController.JointsPinStrength = Mathf.Clamp01(jointsPinStrength);
            }
            
            // Checked before the upright test, so a new knockdown wins even when the body is
            // already nearly upright.
            if (_ragdollTask.isRequested && _ragdollTask.DesiredState == MotorTaskRagdoll.State.Unpinned)
            {
                return ragdollStunnedStateId;
            }

            // Angle in degrees between the body's up axis and world up; below the threshold the
            // character counts as standing.
            float angleFromUpright = Vector3.Angle(MotorAgent.Character.CachedTransform.up, Vector3.up);
            
            if (angleFromUpright < MotorAgent.CharacterData.getUpStandUprightAngleThreshold)
            {
                return InactiveStateID();
            }

            return base.UpdateState();
        }

        public override void End(int nextState)
        {
            base.End(nextState);

            // Resetting keeps a trigger that has not been consumed from firing after this state.
            MotorAgent.Animator.ResetTrigger(getUpTrigger);
            // Runs on every exit, including back to stunned, so pinning and blend are always left
            // at full.
            MotorAgent.RagdollController.JointsPinStrength = 1.0f;
            MotorAgent.RagdollController.RagdollBlend = 1.0f;
            MotorFunctionMovement.ClearSpeedOverrides(this);

            if(DetailedLogs) {
                GDbg.DebugLogWarning($"[{nameof(MotorFunctionRagdollStateGetUp)}]: {MotorAgent.Character.name} exited. Ragdoll task {_ragdollTask}");
            }
        }

        public override void OnManagedFixedUpdate_Local()
        {
            // Movement:
            if (_moveTask.ShouldMove)
            {
                Vector3 desiredMoveNormalized = _moveTask.DesiredMove;
                desiredMoveNormalized.y = 0.0f;
                // Horizontal input length scales the top speed. Example: half-tilted input gives
                // half of getUpMaxSpeed.
                float inputScale = desiredMoveNormalized.magnitude;
                desiredMoveNormalized.Normalize();

                Vector3 facingForward = MotorAgent.Character.CachedTransform.up;

                // When the up axis is within about 25 degrees of vertical, its flattened form is
                // too short to give a stable direction, so the forward axis is used instead.
                if (Mathf.Abs(MotorAgent.Character.CachedTransform.up.y) > 0.9f)
                {
                    facingForward = MotorAgent.Character.CachedTransform.forward;
                }

                facingForward.y = 0.0f;
                facingForward.Normalize();
                float dotRaw = Vector3.Dot(facingForward, desiredMoveNormalized);

                // Maps alignment from -1..1 to 0..1: facing the input gives full speed, facing
                // away gives zero, and perpendicular gives half.
                float dotScale = MIVAREX.Utility.Maths.Map(dotRaw, -1.0f, 1.0f, 0.0f, 1.0f);

                // 1-2 foot in from where we're trying to move, cast down to see what the normal ground angle is.
                // Feed that into directly as our desired direction of travel
                // Scale magnitude of movement by how closely it's aligned with the forward movement axis
                Vector3 desiredDir = desiredMoveNormalized;

                Vector3 probeTopPt = MotorAgent.Character.CachedTransform.position + desiredMoveNormalized * 2.0f + _movementProbeTopPoint;
                int numFound = Physics.RaycastNonAlloc(probeTopPt, Vector3.down, _movementProbeHit, _movementProbeDistance, MotorAgent.CharacterData.groundCheckLayers.layerMask, QueryTriggerInteraction.Ignore);
                
                if (numFound > 0)
                {
                    // The hit point is on the ground ahead, so this direction keeps its vertical
                    // part and movement follows slopes. With no hit, the flat input direction is
                    // used.
                    desiredDir = _movementProbeHit[0].point - MotorAgent.Character.CachedTransform.position;
                    desiredDir.Normalize();
                }

                // Top speed comes from input size, and current speed comes from the time curve
                // scaled by alignment.
                float characterMaxBaseSpeed = inputScale * MotorAgent.CharacterData.getUpMaxSpeed;
                float characterMoveSpeed = MotorAgent.CharacterData.getUpStandUprightSpeedCurve.Evaluate(TimeActiveLocal);
                _motorFunctionMovement.ApplyMovementDirect(desiredDir, characterMaxBaseSpeed, characterMoveSpeed * dotScale);

                // This replaces the facing set in Begin, so the body turns toward where the player
                // steers.
                _motorFunctionRagdoll.GetUpFacingDirection = desiredMoveNormalized;
            }
            else
            {
                // With no input the character slows using the ragdoll ground drag curve.
                _motorFunctionMovement.SlowToStop(MotorAgent.CharacterData.ragdollGroundDragScalingCurve);
            }

            UpdateRotation();
        }
        
        /// <summary>
        /// Rotation speed is the base speed scaled by a curve over time in this state. It is used
        /// as the maximum degrees per call, not per second, both for the desired rotation and for
        /// turning the transform immediately.
        /// </summary>
        private void UpdateRotation()
        {
            // Rotate to upright (desiredMove at 0) and move so we don't remain ragdolled at the startpoint.
            Quaternion characterRot = Quaternion.identity;
            if (_motorFunctionRagdoll.GetUpFacingDirection != Vector3.zero)
            {
                characterRot = Quaternion.LookRotation(_motorFunctionRagdoll.GetUpFacingDirection, Vector3.up);
            }

            float rotationScale = MotorAgent.CharacterData.getUpStandUprightRotationCurve.Evaluate(TimeActiveLocal);

            float rotationSpeed = MotorAgent.CharacterData.getUpStandUprightRotationSpeed * rotationScale;
            MotorAgent.Character.SetDesiredRotation(characterRot, rotationSpeed);
            MotorAgent.Character.CachedTransform.rotation = Quaternion.RotateTowards(MotorAgent.Character.CachedTransform.rotation, characterRot, rotationSpeed);
        }
        
        /// <summary>
        /// Jump may interrupt once getUpJumpInterruptTime has passed. On the server, only the
        /// crown-grab state of the grab function is also allowed. Every other request goes to the
        /// base rule.
        /// </summary>
        internal override bool CanBeInterruptedBy(Common.Character.MotorSystem.MotorFunction requestingMotorFunction, Common.Character.MotorSystem.MotorFunctionState requestingState)
        {
            if (requestingMotorFunction == MotorFunctionJump)
            {
                if (TimeActiveLocal >= MotorAgent.CharacterData.getUpJumpInterruptTime)
                {
                    return true;
                }
            }
            
            if (MotorAgent.IsGameServer)
            {
                // don't allow local players to reach out and grab other players while in the middle of getting back up
                if (requestingMotorFunction == MotorFunctionGrab)
                {
                    // Other grab states fall through to the base rule.
                    if (requestingState == MotorFunctionGrab.GetState<MotorFunctionGrabStateGrabCrown>())
                    {
                        UnityEngine.Debug.Log($"[{nameof(MotorFunctionRagdollStateGetUp)}][{nameof(CanBeInterruptedBy)}] {MotorAgent.Character.name} Trying to request {nameof(MotorFunctionGrab)} & Crown State while in ragdoll!");
                        return true;
                    }
                }
            }
            
            return base.CanBeInterruptedBy(requestingMotorFunction, requestingState);
        }
    }
}
