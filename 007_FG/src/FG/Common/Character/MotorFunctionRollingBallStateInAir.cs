/*
 * Moves a rolling-ball character while it is off the ground. Each fixed step pushes the rigidbody
 * along the player's XZ input, scaled by a speed curve and a boost factor, then clamps speed and
 * turns the ball at the aerial turn rate. UpdateState lets the base class decide first, then hands
 * over to the ground-rolling state once the character touches ground or _shouldRollOnGround is
 * set. Begin clears that flag so a value left from an earlier stint cannot send the ball straight
 * back to rolling.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;
using static FG.Common.Character.MotorSystem.MotorResource;

namespace FG.Common.Character
{
    [FGResolve("Character")]
    public sealed class MotorFunctionRollingBallStateInAir : MotorFunctionRollingBallStateBase
    {
        /// <summary>
        /// Cached ID of the ground-rolling state, which is the only transition this state requests
        /// itself.
        /// </summary>
        private static readonly int rollingBallMovingState = MotorFunctionState.GetID<MotorFunctionRollingBallStateMove>();

        private static readonly ID[] StateRequiredResources =
        {
            MotorResource.ID.UpperBody,
            MotorResource.ID.Airborne,
            MotorResource.ID.Movement,
            MotorResource.ID.Jostle,
            MotorResource.ID.Dive,
            MotorResource.ID.Stop,
            MotorResource.ID.BeingGrabbed
        };

        public override float MaxBaseSpeed => _rollingBallData.RollingBallMaxAerialSpeed;
        public override ID[] RequiredResources => StateRequiredResources;

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            _shouldRollOnGround = false;
        }

        public override int UpdateState()
        {
            int baseResult = base.UpdateState();
            // Determine if the player should switch between in air and on ground.
            if (baseResult != -1)
                return baseResult;

            if (_shouldRollOnGround || _character.IsTouchingGround)
                return rollingBallMovingState;

            return -1;
        }

        public override void OnManagedFixedUpdate_Local()
        {
            base.OnManagedFixedUpdate_Local();

            // In a vactube no steering or rotation is applied; only the base update runs.
            if (_character.IsInVactube)
                return;

            Vector3 playerInput = GetXZInput();
            UpdateAerialMovement(playerInput);
            Vector3 xzVelocity = _character.XZVelocity;
            UpdateRollingBallRotation(playerInput, xzVelocity, _rollingBallData.RollingBallAerialTurnSpeed);
        }

        private void UpdateAerialMovement(Vector3 playerInput)
        {
            // Input under magnitude 0.5 (0.25 squared) counts as none, and the ball decelerates
            // along the aerial drag curve instead.
            if (playerInput.sqrMagnitude < 0.25f)
            {
                _movementMotorFunction.SlowToStop(_rollingBallData.RollingBallAerialDragCurve);
                return;
            }

            // Speed as a fraction of the ground max speed is the key into the aerial curve: 6 / 12
            // = 0.5.
            float currentSpeedFactor =
                _characterRigidbody.velocity.magnitude / _rollingBallData.RollingBallMaxSpeed;

            float aeralScalingCurve =
                _rollingBallData.RollingBallAerialScalingCurve.Evaluate(currentSpeedFactor);

            float speedBoostFactor = GetSpeedBoostFactor();

            float force = _rollingBallData.RollingBallAerialForce * aeralScalingCurve * speedBoostFactor *
                          Time.fixedDeltaTime;
            Vector3 calcForce = playerInput * force;
            _characterRigidbody.AddForceMT(calcForce, ForceMode.VelocityChange);
            // The clamp uses the rolling-ball motor function's MaxSpeed, not this state's
            // MaxBaseSpeed.
            _characterRigidbody.velocity =
                _characterRigidbody.velocity.ClampXZMagnitude(_rollingBallMotorFunction
                    .MaxSpeed); // Clamp before updating RB.
        }

        private const float MinAerialAnimationSpeed = 0.3f;
        protected override float CalculateAnimSpeed(float currentSpeed)
        {
            var baseAnimationSpeed = base.CalculateAnimSpeed(currentSpeed);
            // Floors the spin animation at 0.3 so the ball keeps turning visibly in the air even
            // when slow.
            return Mathf.Max(baseAnimationSpeed, MinAerialAnimationSpeed);
        }
    }
}
