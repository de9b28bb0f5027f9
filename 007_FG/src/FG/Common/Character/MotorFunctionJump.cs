/*
 * Jump motor function holding an inactive and a lift-off state, plus the checks and force maths
 * those states call. The inactive state asks CanJump before entering lift-off. Lift-off reads
 * JumpForce and CalculateSlopeAdjustedVertical to build the new velocity, then increments
 * ActiveJumpAmount and calls LiftOffUpdateTime. _lastJumpRecordedTime ties these together:
 * lift-off sets it, CanJump refuses a jump while it is set unless the character is touching
 * ground, and OnManagedUpdate_Local clears it after landing. OnPostInit must run before JumpForce
 * is read, because it caches the character and its data.
 */
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common.Character
{
    using MotorSystem;

    public sealed class MotorFunctionJump : MotorFunction
    {
        /// <summary>
        /// Window in seconds during which a jump press that could not be honoured stays buffered;
        /// read by the inactive state.
        /// </summary>
        public const float JumpQueueTime = 0.1f;
        /// <summary>
        /// Grace period after a jump before ground contact may clear the timestamp, so contact
        /// lingering right after lift-off does not reset it.
        /// </summary>
        private const float _minTimePastLastJumpToCheckGroundedState = 0.1f;

        protected override MotorFunctionState[] OriginalStates => _originalStates;
        public float LastJumpTimestamp => _lastJumpRecordedTime;

        private readonly MotorFunctionState[] _originalStates = new MotorFunctionState[]
            { new MotorFunctionJumpStateInactive() , new MotorFunctionJumpStateLiftOff()};

        private readonly int _jumpLiftOffStateID = MotorFunctionState.GetID<MotorFunctionJumpStateLiftOff>();
        private static readonly int jumpStateId = MotorFunctionState.GetID<MotorFunctionJumpStateLiftOff>();
        private FallGuysCharacterController _character;
        private CharacterControllerData _characterData;
        private float _lastJumpRecordedTime = 0f;
        /// <summary>
        /// Incremented by each lift-off.
        /// </summary>
        public uint ActiveJumpAmount = 0;
        
        protected override void OnPostInit()
        {
            base.OnPostInit();
            // Subscribes so OnManagedUpdate_Local runs and can clear the jump timestamp.
            MotorAgent.SubscribeToManagedUpdate_Local(this);
            _character = MotorAgent.Character;
            _characterData = MotorAgent.CharacterData;
        }

        public void LiftOffUpdateTime()
        {
            _lastJumpRecordedTime = Time.time;
        }

        public override void OnManagedUpdate_Local()
        {
            // E.g. a jump at t=10 on the ground again at t=10.05 is not cleared; at t=10.2 with
            // TimeOnGround above 0 it resets to 0, meaning no jump is recorded.
            if (_lastJumpRecordedTime > 0f && MotorAgent.Character.TimeOnGround > 0f && Time.time > _lastJumpRecordedTime + _minTimePastLastJumpToCheckGroundedState)
            {
                _lastJumpRecordedTime = 0f;
            }
        }
        
        /// <summary>
        /// Checks run in order (debug override, allowed transition to lift-off, rolling-ball
        /// bounce, recorded jump, grounded or coyote window, surface normal), and the first failing
        /// check returns false.
        /// </summary>
        public bool CanJump()
        {
            if (AllowInfiniteJumpDebug)
            {
                return true;
            }

            if (!CanGoToState(_jumpLiftOffStateID))
            {
                return false;
            }
        
            FallGuysCharacterController character = MotorAgent.Character;

            if (character.IsRollingBall && character.RollingBallMotorFunction.HasRecentlyBounced())
            {
                return false;
            }

            // Here canCoyote means firmly grounded: touching ground and having collided with it
            // since landing.
            bool canCoyote = character.HasCollidedWithGroundSinceLanding && character.IsTouchingGround;

            // While a jump is still recorded, only a firmly grounded character may jump again.
            if (!canCoyote && _lastJumpRecordedTime > 0f)
            {
                return false;
            }
            
            // Grace window after leaving the ground; e.g. with a coyote time of 0.15 s, a
            // character 0.1 s off a ledge can still jump unless coyote was blocked until a later
            // time.
            bool canAirJump = character.TimeSinceGrounded > 0f && character.TimeSinceGrounded <= CMSGlobalSettings.CharacterJumpCoyoteTime && Time.time > character.CoyoteTimeBlockedEndTime;

            bool canJump = canCoyote || canAirJump;
            
            if (!canJump)
            {
                return false;
            }
        
            // Even inside a valid window, a surface normal that disallows jumping refuses it.
            if (!character.DoesSurfaceNormalAllowJumpAndDive())
            {
                return false;
            }

            return true;
        }

        // On the Y component of this vector, jump is calculated separately, should that change, we need to seperate the X & Z.
        public Vector3 JumpForce
        {
            get
            {
                // The default force is replaced, not combined: rolling uses a speed-scaled force,
                // and being grabbed or grabbing use their own forces.
                Vector3 force = _characterData.jumpForce;

                if (_character.IsRollingBall)
                {
                    CharacterControllerData.RollingBallData rollingBallData = _characterData.rollingBallData;
                    var speed = _character.RigidBody.velocity.magnitude;
                    force = rollingBallData.RollingBallJumpForce;
                    // E.g. a curve value of 1.5 at the current speed gives 1.5 times
                    // RollingBallJumpForce before any momentum multiplier.
                    force *= rollingBallData.RollingBallJumpForcebySpeedCurve.Evaluate(speed);

                    if (_character.RollingBallMotorFunction.HasReachedRollMomentumThreshold)
                    {
                        force *= _characterData.rollingBallData.RollingBallMomentumThresholdMultiplier;
                    }
                }
                else
                {
                    // Being grabbed takes priority over grabbing when both are active.
                    if (MotorAgent.GetMotorFunction<MotorFunctionBeingGrabbed>().IsActive)
                    {
                        force = _characterData.grabbedJumpForce;
                    }
                    else if (MotorAgent.GetMotorFunction<MotorFunctionGrab>().IsActive)
                    {
                        force = _characterData.objectGrabJumpForce;
                    }
                }

                // Applies after every branch above, the rolling ball included.
                if (_character.IsCarrying && _character.CarryObject != null && _character.CarryObject.ShouldOverrideJump)
                {
                    force *= _character.CarryObject.PlayerJumpMultiplier;
                }
                
                return force;
            }
        }

        /// <summary>
        /// Returns a direction between world up and the last surface normal, tilted by a factor
        /// derived from the angle between the facing direction and that normal; Slerp clamps the
        /// factor to 0..1.
        /// </summary>
        public static Vector3 CalculateSlopeAdjustedVertical(FallGuysCharacterController character, Vector3 facingDirection, float slopeAdjustFactor, bool shouldUseSlopeMomentum = false)
        {
            var vectorAngle = Vector3.Angle(facingDirection, character.LastSurfaceNormal);

            // With slope momentum, the factor is (90 - angle) / maxSlopeIncline capped at
            // slopeAdjustFactor, e.g. angle 60, incline 45, cap 0.5 gives min(0.67, 0.5) = 0.5;
            // otherwise the angle goes through Maths.Map from the range 90..90+maxSlopeIncline
            // onto 0..slopeAdjustFactor.
            var adjustFactor = shouldUseSlopeMomentum ? Mathf.Min((90 - vectorAngle) / character.Data.maxSlopeIncline, slopeAdjustFactor) : Maths.Map(vectorAngle, 90, 90 + character.Data.maxSlopeIncline, 0f, slopeAdjustFactor);
            
            var outHeight = Vector3.Slerp(Vector3.up, character.LastSurfaceNormal, adjustFactor);
            return outHeight;
        }

        /// <summary>
        /// When true, CanJump approves every request before any other check.
        /// </summary>
        public static bool AllowInfiniteJumpDebug = false;
    }
}
