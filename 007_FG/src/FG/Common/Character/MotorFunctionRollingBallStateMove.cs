/*
 * Moves a rolling-ball character on the ground and runs its surface effects. Each fixed step
 * projects the XZ input onto the last surface normal and picks slope factors from the input's up
 * or down angle. It adds the scaled push straight to the rigidbody velocity, clamps it and
 * broadcasts the step's values. Begin can turn a slow downhill landing from the aerial state into
 * a bounce along the surface, then subscribes to surface changes and starts rolling VFX. End stops
 * the VFX and unsubscribes. Losing ground contact sends control back to the aerial state.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;
using static FG.Common.Character.MotorSystem.MotorResource;

namespace FG.Common.Character
{
    [FGResolve("Character")]
    public sealed class MotorFunctionRollingBallStateMove : MotorFunctionRollingBallStateBase
    {
        /// <summary>
        /// Target of UpdateState as soon as ground contact is lost.
        /// </summary>
        private static readonly int rollingBallStateInAir = MotorFunctionState.GetID<MotorFunctionRollingBallStateInAir>();

        /// <summary>
        /// One shared event object for every Move state, refilled by Init before each broadcast
        /// instead of allocated per step.
        /// </summary>
        private static readonly OnRollingBallMoveUpdated _onRollingBallMoveUpdated = new OnRollingBallMoveUpdated();
        /// <summary>
        /// 25 is 5 squared, so the bounce only applies to landings slower than 5 units per second.
        /// </summary>
        private const float MinVelocityToKeepMomentumSqr = 25.0f;
        /// <summary>
        /// Normalised VFX speeds below this are sent as zero.
        /// </summary>
        private const float VfxAnimThresholdEpsilon = 0.1f;

        /// <summary>
        /// Surface whose continuous VFX is currently on; replaced on surface change and reset to
        /// the default surface in EndSurfaceModifier.
        /// </summary>
        private SurfaceModifier _currentVFXSurfaceModifier = null;
        private bool _isDownhill;
        private float _slopeAccelerationFactor;
        private float _slopeMaxSpeedFactor;
        private float _sqrRollBounceMomentum;
        /// <summary>
        /// Set in UpdateData from BouncePreservedMomentum, with its square kept for direct
        /// comparison against sqrMagnitude.
        /// </summary>
        private float _rollBounceMomentum;


        public override float MaxBaseSpeed => _rollingBallData.RollingBallMaxSpeed;
        public bool IsDownhill => _isDownhill;
        public float SlopeMaxSpeedFactor => _slopeMaxSpeedFactor;

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // Bounce and VFX setup run only for the local player; End checks the same flag, so the
            // handler is only removed where it was added.
            if (MotorAgent.IsLocalPlayer)
            {
                // Ball bounce
                if (prevState == rollingBallStateInAir)
                {
                    float sqrBallSpeed = _characterRigidbody.velocity.sqrMagnitude;
                    // Example: landing at speed 3 (9) with preserved momentum 4 (16) passes both
                    // speed checks; if the landing is also downhill, velocity is redirected along
                    // the surface at speed 4. Unity normalises a near-zero vector to zero, so a
                    // ball landing almost still ends with zero velocity.
                    if (sqrBallSpeed < _sqrRollBounceMomentum && sqrBallSpeed < MinVelocityToKeepMomentumSqr && _character.DiveMotorFunction.IsLandingDownhill())
                    {
                        Vector3 calcVelocity = _characterRigidbody.velocity;
                        Vector3 velocityAlongGround = Vector3
                            .ProjectOnPlane(calcVelocity, _character.SurfaceNormal).normalized;
                        _characterRigidbody.velocity = velocityAlongGround * _rollBounceMomentum;
                    }
                }

                // The subscription made here must be undone by EndSurfaceModifier, or the handler
                // stays on the character after the state ends.
                InitialiseSurfaceModifier();
            }
        }

        public override void End(int nextState)
        {
            base.End(nextState);

            if (MotorAgent.IsLocalPlayer)
            {
                EndSurfaceModifier();
            }
        }

        protected override void UpdateData()
        {
            base.UpdateData();

            float rollBounceMomentum = _rollingBallMotorFunction.BouncePreservedMomentum;
            _rollBounceMomentum = rollBounceMomentum;
            _sqrRollBounceMomentum = rollBounceMomentum * rollBounceMomentum;
        }

        public override int UpdateState()
        {
            // Ground loss is checked before the base, so it overrides any transition the base
            // would return.
            if (!_character.IsTouchingGround)
                return rollingBallStateInAir;

            return base.UpdateState();
        }

        public override void OnManagedUpdate_Local()
        {
            base.OnManagedUpdate_Local();

            // VFX speed is sent from the per-frame update, while movement runs in the fixed
            // update.
            UpdateSurfaceModifiers();
        }
        
        public override void OnManagedFixedUpdate_Local()
        {
            base.OnManagedFixedUpdate_Local();
            
            if (_character.IsInVactube)
                return;
            
            Vector3 playerInput = GetXZInput();
            UpdateRollingMovement(playerInput);
            Vector3 xzVelocity = _character.XZVelocity;
            UpdateRollingBallRotation(playerInput, xzVelocity, _rollingBallData.RollingBallTurnSpeed);
        }

        private void InitialiseSurfaceModifier()
        {
            _currentVFXSurfaceModifier = _character.CurrentSurfaceModifier;
            _character.OnSurfaceModifierChanged += OnSurfaceModifierChanged;

            // On entry the splash is raised once at the contact point, then the continuous effect
            // is turned on, but only if this surface enables rolling VFX.
            if (_currentVFXSurfaceModifier.RollingBallData.PlayRollingVFX)
            {
                _character.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxSplashSurfaceEvent(
                    _currentVFXSurfaceModifier,
                    _character.SurfaceNormal, _character.CachedTransform.position));
                _character.CharacterEventSystem.RaiseEvent(
                    FGEventFactory.GetVfxContinuousSurfaceEvent(_currentVFXSurfaceModifier, true));
            }
        }

        private void EndSurfaceModifier()
        {
            _character.CharacterEventSystem.RaiseEvent(
                FGEventFactory.GetVfxContinuousSurfaceEvent(_currentVFXSurfaceModifier, false));
            // The continuous effect is switched off for the stored surface before it is replaced
            // by the default one.
            _currentVFXSurfaceModifier = _character.DefaultSurfaceModifier;
            _character.OnSurfaceModifierChanged -= OnSurfaceModifierChanged;
        }

        private void OnSurfaceModifierChanged(SurfaceModifier newSurfaceModifier)
        {
            // Notifications for the same surface are ignored. Otherwise the old effect is stopped
            // if it played, and the new one is started if its surface enables it.
            if (!MotorAgent.IsLocalPlayer || _currentVFXSurfaceModifier == newSurfaceModifier)
                return;

            if (_currentVFXSurfaceModifier.RollingBallData.PlayRollingVFX)
            {
                _character.CharacterEventSystem.RaiseEvent(
                    FGEventFactory.GetVfxContinuousSurfaceEvent(_currentVFXSurfaceModifier, false));
            }

            _currentVFXSurfaceModifier = newSurfaceModifier;
            if (_currentVFXSurfaceModifier.RollingBallData.PlayRollingVFX)
            {
                _character.CharacterEventSystem.RaiseEvent(
                    FGEventFactory.GetVfxContinuousSurfaceEvent(_currentVFXSurfaceModifier, true));
            }
        }

        private void UpdateSurfaceModifiers()
        {
            if (!MotorAgent.IsLocalPlayer || !_currentVFXSurfaceModifier.RollingBallData.PlayRollingVFX)
                return;

            // Example: animation speed 0.5 over a VFX max of 10 gives 0.05, below 0.1, so 0 is
            // sent. The value is not clamped above 1.
            var normalisedAnimFactor =
                _currentAnimSpeed / _rollingBallData.RollingBallSurfaceVfxMaxSpeed;
            if (normalisedAnimFactor < VfxAnimThresholdEpsilon)
            {
                normalisedAnimFactor = 0.0f;
            }

            _character.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxSlideUpdateSpeedEvent(
                _currentVFXSurfaceModifier,
                normalisedAnimFactor));
        }

        private void UpdateRollingMovement(Vector3 playerInput)
        {
            // Same 0.5 input deadzone as the aerial state, but the ball slows along the
            // roll-to-stop curve.
            if (playerInput.sqrMagnitude < 0.25f)
            {
                _movementMotorFunction.SlowToStop(_rollingBallData.RollingBallRollToStopCurve);
                return;
            }

            float currentSpeedFactor =
                _characterRigidbody.velocity.magnitude / _rollingBallData.RollingBallMaxSpeed;

            float rollingScalingCurve =
                _rollingBallData.RollingBallScalingCurveBySpeed.Evaluate(currentSpeedFactor);

            // Projecting onto the last surface normal makes the push follow the slope; the
            // result's y component then tells uphill from downhill.
            Vector3 projectedInput = Vector3.ProjectOnPlane(playerInput, _character.LastSurfaceNormal);

            var angle = GetAngleFromInput(projectedInput);

            // Both slope factors are kept in fields for the public getters and the broadcast
            // event.
            _slopeAccelerationFactor =
                _rollingBallData.RollingBallAccelerationSlopeFactorCurve.Evaluate(angle);
            _slopeMaxSpeedFactor =
                _rollingBallData.RollingBallMaxSpeedSlopeFactorCurve.Evaluate(angle);

            float speedBoostFactor = GetSpeedBoostFactor();

            float force = _rollingBallData.RollingBallAccelerationForce * rollingScalingCurve *
                          _slopeAccelerationFactor * speedBoostFactor * Time.fixedDeltaTime;
            Vector3 calcForce = projectedInput * force;
            // Velocity is changed directly instead of through AddForce, then clamped to the motor
            // function's MaxSpeed.
            _characterRigidbody.velocity += calcForce * Time.fixedDeltaTime;
            _characterRigidbody.velocity =
                _characterRigidbody.velocity.ClampXZMagnitude(_rollingBallMotorFunction
                    .MaxSpeed); // Clamp before updating RB.

            // Only the local player broadcasts the step's movement values.
            if (_character.IsLocalPlayer)
            {
                _onRollingBallMoveUpdated.Init(playerInput, _isDownhill, _slopeMaxSpeedFactor,
                    _slopeAccelerationFactor, speedBoostFactor, rollingScalingCurve);
                Events.Broadcaster.Instance.RaiseEvent(_onRollingBallMoveUpdated);
            }
        }

        /**
         * <summary>Converts the projected input vector to an angle relative to the current ground form.</summary>
         *
         * <returns>The angle in degrees. Input facing flat ground or uphill will return a result of 1 while input facing downhill will return a result of up to 90.</returns>
         */
        private float GetAngleFromInput(Vector3 projectedInput)
        {
            // The clamp keeps Acos in range. With y = -0.5 the angle is 120°, above 91, so the
            // step counts as downhill and 30 is returned. With y = 0 the angle is 90, so 1 is
            // returned.
            float projAngle = Mathf.Acos(Mathf.Clamp(projectedInput.y, -1.0f, 1.0f)) * Mathf.Rad2Deg;
            
            _isDownhill = projAngle > 91.0f;
            if (!_isDownhill)
                return 1;

            return projAngle - 90.0f;
        }
    }
}
