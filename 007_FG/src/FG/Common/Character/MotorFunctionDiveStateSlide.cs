/*
 * Runs the ground slide that follows a dive. Begin tops the rigidbody up to a minimum slide speed,
 * or back to the speed of a slide left by a jump under 1.8 seconds ago, and sets up animation, IK,
 * speed overrides, impact thresholds and local-only VFX. Each local fixed tick pushes the body
 * along the surface plane with forward and sideways accelerations, clamps it to MaxSpeed and turns
 * the character. UpdateState leaves for the land state when too slow, or for the in-air slide
 * state once off the ground. GetSlopeFactor writes _isDownhill, _slopeAngle and _slopeFactor,
 * which MaxSpeed and the speed-boost factor read later in the same tick.
 */
using FG.Common.Audio;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;
using Time = UnityEngine.Time;

namespace FG.Common.Character
{
    public sealed class MotorFunctionDiveStateSlide : MotorFunctionState
    {
        // Static Members

        private static readonly int diveLandStateId = GetID<MotorFunctionDiveStateLand>();
        private static readonly int slideInAirStateId = GetID<MotorFunctionDiveStateSlideInAir>();

        /// <summary>
        /// Animator parameter hashes computed once, so the animator calls below take ints rather
        /// than strings.
        /// </summary>
        private static readonly int slideAnimParam = (HashedAnimatorString)"Sliding";
        private static readonly int slideFallingAnimParam = (HashedAnimatorString)"SlideFalling";

        private static readonly int slideTurnAnimParam = (HashedAnimatorString)"SlideTurn";
        private static readonly int slideSpeedAnimParam = (HashedAnimatorString)"SlideSpeed";

        /// <summary>
        /// Resources this state claims while active; RequiredResources hands back this shared
        /// array.
        /// </summary>
        private static readonly MotorResource.ID[] StateRequiredResources = {
            MotorResource.ID.UpperBody,
            MotorResource.ID.LowerBody,
            MotorResource.ID.Movement,
            MotorResource.ID.Jostle,
            MotorResource.ID.Dive,
            MotorResource.ID.BeingGrabbed
        };

        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        // Member Fields

        private MotorFunctionJump _motorFunctionJump;
        private MotorFunctionDive _motorFunctionDive;
        private MotorFunctionMovement _motorFunctionMovement;
        private MotorTaskMove _moveTask;
        private MotorTaskRagdoll _ragdollTask;
        private MotorTaskDive _diveTask;

        private CharacterControllerData _characterData;
        /// <summary>
        /// One event object reused for every local fixed-tick update, so the tick allocates
        /// nothing; End clears it.
        /// </summary>
        private readonly OnLocalPlayerSlideUpdated _onLocalPlayerSlideUpdated = new OnLocalPlayerSlideUpdated();

        /// <summary>
        /// Refreshed through the out parameter in UpdateModifiers on each UpdateState call, then
        /// read by MaxSpeed and GetSpeedBoostForceFactor.
        /// </summary>
        [SerializeField]
        private SpeedBoostInstance _moveSpeedBoost = new SpeedBoostInstance();

        SurfaceModifier _currentVFXSurfaceModifier;
        FallGuysCharacterController _character;

        Vector3 _projectedInput;
        Vector3 _projectedForward;
        /// <summary>
        /// Squared limits filled in Init so they can be compared against sqrMagnitude without a
        /// square root.
        /// </summary>
        float _sqrSlideStopSpeedThreshold;
        float _sqrSlideMinSpeed;
        float _sqrSlideMaxSpeed;
        /// <summary>
        /// Slope results written by GetSlopeFactor. The forward-force call runs after the sideways
        /// one, so after a tick they describe the forward slope.
        /// </summary>
        float _slopeFactor;
        float _forwardFactor;
        float _sidewaysFactor;
        float _slopeAngle;

        /// <summary>
        /// Current values move toward the desired ones in steps; End resets all four to zero.
        /// </summary>
        float _currentAnimTurn;
        float _desiredAnimTurn;
        float _currentAnimSpeed;
        float _desiredAnimSpeed;

        /// <summary>
        /// Written only when a jump interrupts the slide, and read by the next Begin to restore
        /// momentum.
        /// </summary>
        float _lastSlideTime;
        float _lastSlideSpeedSqr;
        float _localSlideTolerance;

        bool _isDownhill;
        bool _slidingIsTopSpeed;

        const float SlidingTimeNotificationThreshold = 1f;

        /// <summary>
        /// Local-player slide totals, sent out and zeroed each time the time reaches one second,
        /// with any rest sent in End.
        /// </summary>
        float _slidingTime;
        float _slidingDistance;
        Vector3 _prevPosition;

        /// <summary>
        /// _forwardFactor is the dot product of projected forward and input, so a value below -0.25
        /// means the stick points mostly backwards, which brings in drag.
        /// </summary>
        private const float MinForwardFactorToStartDecelerating = -0.25f;
        /// <summary>
        /// Grace period after the slide begins before losing ground contact can move the state to
        /// the in-air slide.
        /// </summary>
        private const float MinTimeBeforeIsGroundedCheck = 0.5f;
        private const float DebugRaycastYOffset = 0.25f;
        private const float MinDownhillSlopeFactor = 1f;
        private const float MaxDownhillSlopeFactor = 2f;
        private const float MinUphillSlopeFactor = 0.3f;
        private const float MaxUphillSlopeFactor = 1f;
        private const float AnimSpeedChangeFactor = 2f;
        private const float AnimTurnChangeFactor = 0.9f;
        private const float SpeedMomentumJumpBuffer = 1.8f;

        // Raised slightly with the surface relative OnManagedUpdate offset to make the impact more visible
        private const float SlideVfxSplashYOffset = 2f;

        /// <summary>
        /// GetSpeedBoostForceFactor maps a move-speed multiplier m to m * 0.25 + 0.75, so m = 1
        /// gives 1.0 and m = 2 gives 1.25.
        /// </summary>
        private const float SlideSpeedBoostMultSlope = 0.25f;
        private const float SlideSpeedBoostMultYIntercept = 0.75f;

        private const float AngleEpsilon = 1f;
        private const float MinSpeedBoostFactor = 1f;
        /// <summary>
        /// ToAngleAxis can give angles up to 360, and anything past 180 is folded back into the
        /// shorter turn.
        /// </summary>
        private const float MaxRotationAngle = 180f;
        private const float FullRotationAngle = 360f;

        // Public Methods

        public MotorFunctionDiveStateSlide() : base(false, true, true, true, false) { }

        // Protected Methods

        protected override void Init()
        {
            base.Init();

            _moveTask = GetTask<MotorTaskMove>();
            _ragdollTask = GetTask<MotorTaskRagdoll>();
            _diveTask = GetTask<MotorTaskDive>();
            _characterData = MotorAgent.CharacterData;

            // Squared once here because these character settings are only read during Init.
            var slideStopSpeedThreshold = _characterData.slideStopSpeedThreshold;
            _sqrSlideStopSpeedThreshold = slideStopSpeedThreshold * slideStopSpeedThreshold;
            var slideMinSpeed = _characterData.slideMinSpeed;
            _sqrSlideMinSpeed = slideMinSpeed * slideMinSpeed;
            var slideMaxSpeed = _characterData.slideMaxSpeed;
            _sqrSlideMaxSpeed = slideMaxSpeed * slideMaxSpeed;
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            _motorFunctionJump = GetOtherMotorFunction<MotorFunctionJump>();
            _motorFunctionMovement = GetOtherMotorFunction<MotorFunctionMovement>();
            _motorFunctionDive = GetMotorFunction<MotorFunctionDive>();
            _character = MotorAgent.Character;

            // Cache this value so we don't have to fetch it every frame since this value never changes without Fall Guys being restarted.
            _localSlideTolerance = PlatformManager.GetLocalSlideTolerance();

            var rigidbody = MotorAgent.RigidBody;
            SurfaceModifier surface = _character.CurrentSurfaceModifier;

            // If we recently slid, queue up extra speed
            if (Time.time - _lastSlideTime < SpeedMomentumJumpBuffer)
            {
                // The target is the larger of the old slide speed and the minimum. With an old
                // speed of 10 and a current speed of 7, the velocity is scaled to 10 and keeps its
                // direction.
                float newMomentumSpeedSqr = Mathf.Max(_lastSlideSpeedSqr, _sqrSlideMinSpeed);

                // only scale up the momentum if it's below the minimum momentum
                if (rigidbody.velocity.sqrMagnitude < newMomentumSpeedSqr)
                {
                    // A zero velocity normalizes to zero, so a body at rest stays at rest here.
                    rigidbody.velocity = rigidbody.velocity.normalized * Mathf.Sqrt(newMomentumSpeedSqr);
                }
            }
            else if (rigidbody.velocity.sqrMagnitude < _sqrSlideMinSpeed)
            {
                rigidbody.velocity = rigidbody.velocity.normalized * _characterData.slideMinSpeed;
            }

            // IK is off for the whole slide and back on in End.
            MotorAgent.GrabController.IKController.EnableIK(onOff: false);
            MotorAgent.Animator.SetBool(slideAnimParam, true);
            // The override is keyed by this state, so ClearSpeedOverrides(this) in End removes
            // only this entry, and OnManagedUpdate_Local updates it every frame.
            MotorFunctionMovement.OverrideSpeeds(this, _characterData.slideMaxSpeed);
            _character.AnimatedPlayerVelocity = rigidbody.velocity;

            MotorAgent.RagdollController.StopIgnoringSurfaceModifier(surface);
            // Impact thresholds are swapped for slide values until End clears them with the same
            // key.
            MotorAgent.RagdollController.OverrideImpactThresholds(this, _characterData.slideImpactPreAdaptedThresholdSqd, _characterData.slideImpactPostAdaptedThreshold, _character.LastStoodOnSurfaceModifier);

            // The dive request has now been consumed by entering the slide, so it is queued for
            // clearing.
            MotorAgent.QueueClearMotorTaskRequest(_diveTask);

            if (MotorAgent.IsLocalPlayer)
            {
                _currentVFXSurfaceModifier = surface;
                // Sets the start point so that the first RecordDistance call measures from where
                // the slide began.
                _prevPosition = _character.CachedTransform.position;

                _character.CharacterEventSystem.RaiseEvent<VfxContinuousSurfaceEvent>(
                    FGEventFactory.GetVfxContinuousSurfaceEvent(
                        surface,
                        state: true));

                _character.CharacterEventSystem.RaiseEvent<VfxSplashSurfaceEvent>(
                    FGEventFactory.GetVfxSplashSurfaceEvent(
                        surface,
                        _character.SurfaceNormal,
                        _character.CachedTransform.position + (_character.CachedTransform.up * SlideVfxSplashYOffset)));

                // Vibration strength comes from speed as a share of slide max speed. At 5 against
                // a max of 10 the curve is sampled at 0.5.
                var velocityRatio = rigidbody.velocity.magnitude / _characterData.slideMaxSpeed;
                var vibration = _characterData.slideVibrationCurve.Evaluate(velocityRatio);

                FallGuysCharacterControllerInput.RequestVibration(_character, vibration);
            }

            // The anim speed and turn sent here are zero, since End resets them and the fields
            // start at zero.
            _character.CharacterEventSystem.RaiseEvent<AudioDiveSlideStartEvent>(
                FGEventFactory.GetAudioDiveSlideStartEvent(
                    surface,
                    _currentAnimSpeed,
                    _currentAnimTurn));
        }

        public override void End(int nextState)
        {
            base.End(nextState);

            MotorAgent.GrabController.IKController.EnableIK(onOff: true);
            _character.ClearRaycastToFloorOffset();
            MotorAgent.Animator.SetBool(slideAnimParam, false);
            _desiredAnimTurn = 0f;
            _currentAnimTurn = 0f;
            _desiredAnimSpeed = 0f;
            _currentAnimSpeed = 0f;

            _character.CharacterEventSystem.RaiseEvent<AudioDiveSlideStopEvent>(
                FGEventFactory.GetAudioDiveSlideStopEvent());

            MotorFunctionMovement.ClearSpeedOverrides(this);
            MotorAgent.RagdollController.ClearImpactThresholds(this, _character.LastStoodOnSurfaceModifier);

            // The falling flag is raised before the in-air state begins, so the animator switches
            // without a frame gap; that state clears it in its End.
            if (nextState == slideInAirStateId)
            {
                MotorAgent.Animator.SetBool(slideFallingAnimParam, true);
            }

            if (MotorAgent.IsLocalPlayer)
            {
                // Stops the continuous VFX on the surface last recorded, which may differ from the
                // one started in Begin because UpdateState tracks surface changes.
                _character.CharacterEventSystem.RaiseEvent<VfxContinuousSurfaceEvent>(
                    FGEventFactory.GetVfxContinuousSurfaceEvent(
                        _currentVFXSurfaceModifier,
                        state: false));

                _currentVFXSurfaceModifier = null;

                // Sends any slide left over below the one-second chunk. The top-speed flag is
                // reset only here, so it fires at most once per slide.
                if (_slidingTime > 0)
                {
                    Events.Broadcaster.Instance.Broadcast(new LocalPlayerSlideEvent(_slidingTime, _slidingDistance));
                    _slidingTime = 0;
                    _slidingDistance = 0;
                    _slidingIsTopSpeed = false;
                }
            }

            // Clears the reused event so the next slide starts from fresh values.
            _onLocalPlayerSlideUpdated.Clear();
        }

        private void UpdateModifiers()
        {
            var currentTime = MotorAgent.GameState.SimulationTime;

            // Uses the shared simulation time rather than local time, so every client picks the
            // same active boost.
            MotorAgent.SpeedBoostManager.GetCurrentActiveSpeedBoost(currentTime, out _moveSpeedBoost);
        }

        public override int UpdateState()
        {
            UpdateModifiers();

            // The stop-speed check runs before the airborne check, so a slow body goes to landing
            // even while in the air.
            if (MotorAgent.RigidBody.velocity.sqrMagnitude < _sqrSlideStopSpeedThreshold)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog("[MotorFunctionDiveStateSlide] Player is lower than the Stop speed threshold, transitioning to LandState.");
                }

                return diveLandStateId;
            }

            // Ownership is not required because not being grounded after a slide setup has started should be uniform
            if (TimeActiveLocal >= MinTimeBeforeIsGroundedCheck && !_character.IsTouchingGround)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog("[MotorFunctionDiveStateSlide] Player no longer touching the ground, transitioning to SlideInAirState.");
                }

                return slideInAirStateId;
            }

            if (MotorAgent.IsLocalPlayer)
            {
                RecordDistance();

                // Progress is sent in chunks of at least one second. The top-speed event is
                // checked only at those moments and fires once per slide.
                if (_slidingTime >= SlidingTimeNotificationThreshold)
                {
                    Events.Broadcaster.Instance.Broadcast(new LocalPlayerSlideEvent(_slidingTime, _slidingDistance));
                    _slidingTime = 0;
                    _slidingDistance = 0;

                    if (!_slidingIsTopSpeed && MotorAgent.RigidBody.velocity.sqrMagnitude >= _sqrSlideMaxSpeed)
                    {
                        _slidingIsTopSpeed = true;
                        Events.Broadcaster.Instance.Broadcast(new LocalPlayerSlideTopSpeedEvent());
                    }
                }

                SurfaceModifier newSurface = _character.CurrentSurfaceModifier;

                // When the surface changes, the old surface's continuous VFX stops and the new
                // one's starts, each only if that surface plays sliding VFX and has pool data. A
                // null surface starts nothing.
                if (newSurface != _currentVFXSurfaceModifier)
                {
                    bool updateVfx = _currentVFXSurfaceModifier != null
                        && _currentVFXSurfaceModifier.PlaySlidingVFX
                        && _currentVFXSurfaceModifier.ContinuousSlideVFXPoolData != null;

                    if (updateVfx)
                    {
                        _character.CharacterEventSystem.RaiseEvent<VfxContinuousSurfaceEvent>(
                            FGEventFactory.GetVfxContinuousSurfaceEvent(
                                _currentVFXSurfaceModifier,
                                state: false));
                    }

                    updateVfx = newSurface != null
                        && newSurface.PlaySlidingVFX
                        && newSurface.ContinuousSlideVFXPoolData != null;

                    if (updateVfx)
                    {
                        _character.CharacterEventSystem.RaiseEvent<VfxContinuousSurfaceEvent>(
                            FGEventFactory.GetVfxContinuousSurfaceEvent(
                                newSurface,
                                state: true));
                    }

                    _currentVFXSurfaceModifier = newSurface;
                }
            }


            // All exit checks passed, so the base class decides what to return.
            return base.UpdateState();
        }

        // Interface Implementations

        public override void OnManagedFixedUpdate_Local()
        {
            // The floor raycast offset is renewed every tick while sliding and cleared by End in
            // this state and in the in-air state.
            _character.OverrideRaycastToFloorOffset(MotorAgent.CachedTransform.up * _characterData.slideRaycastForwardOffset);

            // No slide forces are applied while airborne; UpdateState handles the move to the
            // in-air state.
            if (!_character.IsTouchingGround)
            {
                return;
            }

            // On a surface that can't be slid on, the body is only slowed along the stop curve and
            // none of the forces, clamp or rotation below run.
            if (!_motorFunctionDive.DoesSurfaceSupportSliding())
            {
                _motorFunctionMovement.SlowToStop(_characterData.slideSlowToStopCurve);
                return;
            }

            Rigidbody characterRigidbody = _character.RigidBody;
            SurfaceModifier currentSurfaceModifier = _character.CurrentSurfaceModifier;

            // The ratio feeds every curve below. At 6 against a max of 12 it is 0.5, and it can go
            // above 1.
            var velocityRatio = characterRigidbody.velocity.magnitude / _characterData.slideMaxSpeed;
            var inputMagnitude = 0f;
            Vector3 resultantSidewaysForce = Vector3.zero;

            // With no move input, both factors are zeroed. This means MaxSpeed adds no extra
            // forward speed, no input force is added to the forward force, and the zero sideways
            // force makes RotateCharacter face along the velocity.
            if (_moveTask.ShouldMove)
            {
                // The transform's up axis is passed as the forward axis, since RotateCharacter
                // points up along the velocity.
                CalculateInputVectorsAndFactors(_character.LastSurfaceNormal, MotorAgent.CachedTransform.up, out inputMagnitude);

                ApplySidewaysForce(
                    characterRigidbody,
                    _projectedInput,
                    velocityRatio,
                    _characterData.slideSidewaysAccelerationCurve,
                    _characterData.slideSidewaysForce,
                    _sidewaysFactor,
                    inputMagnitude,
                    currentSurfaceModifier.SlideTurningVelocityModifier,
                    out resultantSidewaysForce);

                if (_forwardFactor < MinForwardFactorToStartDecelerating)
                {
                    _motorFunctionMovement.SlowToStop(_characterData.slideDecelerationDragCurve);
                }
            }
            else
            {
                _forwardFactor = 0f;
                _sidewaysFactor = 0f;
            }

            // Forward force is applied even without input, so slopes and curves keep driving the
            // slide.
            ApplyForwardForce(
                characterRigidbody,
                MotorAgent.CachedTransform.up,
                velocityRatio,
                _characterData.slideAccelerationForce,
                currentSurfaceModifier,
                _characterData.slideAccelerationCurve,
                inputMagnitude,
                _forwardFactor,
                _characterData.slideAccelerationInputExtraForce);

            // MaxSpeed reads the factors just updated this tick, so the clamp follows the current
            // slope and input.
            characterRigidbody.velocity = Vector3.ClampMagnitude(characterRigidbody.velocity, MaxSpeed);
            _character.AnimatedPlayerVelocity = characterRigidbody.velocity;

            RotateCharacter(characterRigidbody.velocity, resultantSidewaysForce);

            if (_character.IsLocalPlayer)
            {
                _onLocalPlayerSlideUpdated.Angle = _slopeAngle;
                // An empty name is sent when there is no surface modifier or it has no physic
                // material.
                _onLocalPlayerSlideUpdated.CurrentSurfaceModifierName = currentSurfaceModifier?.PhysicMaterial == null ? string.Empty :
                                                                      currentSurfaceModifier.PhysicMaterial.name;
                _onLocalPlayerSlideUpdated.IsSlidingDownhill = _isDownhill;
                _onLocalPlayerSlideUpdated.SlideForwardFactor = _forwardFactor;
                _onLocalPlayerSlideUpdated.SlideSidewaysFactor = _sidewaysFactor;
                _onLocalPlayerSlideUpdated.SlopeFactor = _slopeFactor;
                _onLocalPlayerSlideUpdated.SlideMaxSpeed = MaxSpeed;
                _onLocalPlayerSlideUpdated.SlideSpeed = characterRigidbody.velocity.magnitude;
                _character.CharacterEventSystem.RaiseEvent<OnLocalPlayerSlideUpdated>(_onLocalPlayerSlideUpdated);
            }
        }

        // Private Methods

        private void CalculateInputVectorsAndFactors(Vector3 surfaceNormal, Vector3 characterForward, out float magnitude)
        {
            Vector3 input = _moveTask.DesiredMove;
            // Input is flattened to the horizontal plane and its length taken before normalizing.
            // This keeps stick strength in magnitude while the direction becomes unit length.
            input.y = 0f;
            magnitude = input.magnitude;
            input.Normalize();

            _projectedInput = Vector3.ProjectOnPlane(input, surfaceNormal);
            _projectedForward = Vector3.ProjectOnPlane(characterForward, surfaceNormal);

            // With input along the forward axis the forward factor is 1 and the sideways factor 0;
            // at right angles they are 0 and 1; straight back they are -1 and 0. On slopes the
            // projections are shorter than 1, so the factors shrink.
            _forwardFactor = Vector3.Dot(_projectedForward, _projectedInput);
            _sidewaysFactor = 1f - Mathf.Abs(_forwardFactor);
        }

        private void ApplyForwardForce(
            Rigidbody characterRigidbody,
            Vector3 characterForward,
            float velocityRatio,
            float accelerationForce,
            SurfaceModifier currentSurfaceModifier,
            AnimationCurve slideScalingCurve,
            float inputMagnitude,
            float forwardFactor,
            float inputForce)
        {
            // The force is (base + input extra * forwardFactor * inputMagnitude) times curve,
            // slope, boost and surface modifier. For example, 10 + 5 * 0.8 * 1 = 14, then 14 * 0.5
            // * 1.2 * 1 * 1 = 8.4.
            var velocityScalingForce = slideScalingCurve.Evaluate(velocityRatio);

            Vector3 surfaceProjectedForward =
                Vector3.ProjectOnPlane(characterForward, _character.LastSurfaceNormal);

            // This call runs after the sideways one in the same tick, so it is the last writer of
            // _isDownhill and _slopeAngle that MaxSpeed sees.
            _slopeFactor = GetSlopeFactor(
                surfaceProjectedForward,
                _characterData.slideMinAngleSlopeFactor,
                _characterData.slideMaxAngleSlopeFactorForward,
                useVelocityRatio: true,
                velocityRatio);

            float totalForce = accelerationForce;

            // Input adds force only when it points at least slightly forward, so backward input
            // never adds negative thrust here.
            if (_moveTask.ShouldMove && forwardFactor > Mathf.Epsilon)
            {
                totalForce += inputForce * forwardFactor * inputMagnitude;
            }

            var speedBoostFactor = GetSpeedBoostForceFactor();

            totalForce *= velocityScalingForce * _slopeFactor * speedBoostFactor *
                            currentSurfaceModifier.SlideVelocityModifier;

            var accelerationForceVector = surfaceProjectedForward * totalForce;

            // Acceleration mode ignores the rigidbody's mass.
            characterRigidbody.AddForceMT(accelerationForceVector, ForceMode.Acceleration);
        }

        private void ApplySidewaysForce(
            Rigidbody characterRigidbody,
            Vector3 input,
            float velocityRatio,
            AnimationCurve sidewaysScalingCurve,
            float sidewaysForce,
            float sidewaysFactor,
            float inputMagnitude,
            float surfaceTurningModifier,
            out Vector3 resultantSidewaysForce)
        {
            // The direction is a whole side, left or right, chosen by the input. Its strength
            // comes from the sideways factor and input magnitude.
            Vector3 sidewaysDirection = GetSidewaysDirection(input);

            Vector3 surfaceProjectedSideways =
                Vector3.ProjectOnPlane(sidewaysDirection, _character.LastSurfaceNormal);

            var curveScalingForce = sidewaysScalingCurve.Evaluate(velocityRatio);
            // No velocity ratio is passed, so the uphill reduction curve is not applied to
            // sideways force.
            var sidewaysSlopeFactor = GetSlopeFactor(
                surfaceProjectedSideways,
                _characterData.slideMinAngleSlopeFactor,
                _characterData.slideMaxAngleSlopeFactorSideways);

            resultantSidewaysForce = surfaceProjectedSideways *
                                     (sidewaysForce * sidewaysFactor * inputMagnitude * sidewaysSlopeFactor * curveScalingForce *
                                      surfaceTurningModifier);

            characterRigidbody.AddForceMT(resultantSidewaysForce, ForceMode.Acceleration);
        }

        // Multiplier value depending on the forward's angle around the X axis
        private float GetSlopeFactor(
            Vector3 forward,
            float slideMinAngleSlopeFactor,
            float slideMaxAngleSlopeFactor,
            bool useVelocityRatio = false,
            float velocityRatio = 0.0f)
        {
            // The angle is measured from world up to the projected vector, and the clamp keeps
            // Acos inside its domain. A level vector gives 90°, and only angles past 91° count as
            // downhill.
            var clampedForward = Mathf.Clamp(forward.y, -1f, 1f);
            var forwardAngle = Mathf.Acos(clampedForward) * Mathf.Rad2Deg;
            _isDownhill = forwardAngle > (90f + AngleEpsilon);

            if (_isDownhill)
            {
                // Downhill: at y = -0.5 the angle is 120°, so the slope is 30°. With a
                // minimum-angle setting of 20 the factor is 1.5, clamped to 1–2.
                _slopeAngle = forwardAngle - 90f;
                var downhillFactor = _slopeAngle / slideMinAngleSlopeFactor;
                return Mathf.Clamp(downhillFactor, MinDownhillSlopeFactor, MaxDownhillSlopeFactor);
            }

            var uphillSpeedReductionFactor =
                useVelocityRatio ?
                _characterData.slideUphillSpeedReductionCurve.Evaluate(velocityRatio) : 1f;

            // Uphill or level: at y = 0.5 the slope is 30°, and with a max of 60 the ratio is 0.5,
            // giving a factor of 0.5. Level ground clamps the ratio to 0.3, giving 0.7, so this
            // branch yields at most 0.7 before the reduction curve.
            _slopeAngle = 90f - forwardAngle;
            var uphillFactor = 1f - Mathf.Clamp(_slopeAngle / slideMaxAngleSlopeFactor, MinUphillSlopeFactor, MaxUphillSlopeFactor);
            return uphillFactor * uphillSpeedReductionFactor;
        }

        // Multiplier value depending on the slope, where a flat surface gives a higher boost
        // which is lost as the player starts going downhill
        private float GetSpeedBoostForceFactor()
        {
            // [0.0, 1.0] Extra speed boost should diminish with faster falls
            float slopeFactorBoostMultFade = Mathf.Clamp01(_slopeAngle / _characterData.speedBoostMultiplierSecondSpeedThreshold);
            float slopeFactor = 1.0f - slopeFactorBoostMultFade;

            float boostMult =
                _moveSpeedBoost.GetMoveSpeedMultiplier(MotorAgent.GameState.SimulationTime);
            float boostFactor  = (boostMult * SlideSpeedBoostMultSlope) + SlideSpeedBoostMultYIntercept;
            boostFactor *= slopeFactor;
            // The result never drops below 1, so a boost can only add force. A multiplier of 2 on
            // level ground gives 1.25, and a multiplier of 1 always gives 1.
            boostFactor = Mathf.Max(boostFactor, MinSpeedBoostFactor);

            return boostFactor;
        }

        private Vector3 GetSidewaysDirection(Vector3 input)
        {
            // A positive dot product means the input lies to the right; zero or negative picks
            // left.
            if (Vector3.Dot(MotorAgent.CachedTransform.right, input) > 0)
            {
                return MotorAgent.CachedTransform.right;
            }

            return -MotorAgent.CachedTransform.right;
        }

        private void RotateCharacter(Vector3 currentVelocity, Vector3 sidewaysForce)
        {
            // The look direction is into the surface and the up axis follows the velocity, which
            // is why the transform's up serves as forward while sliding.
            Vector3 surfaceNormal = -_character.LastSurfaceNormal;
            Transform characterTransform = MotorAgent.CachedTransform;

            // Default to facing forwards
            float angle = 0;

            if (sidewaysForce != Vector3.zero)
            {
                // Sideways force bends the facing velocity by a set proportion, and the look
                // direction is yawed around up. A force half of slideSidewaysForce with a 30° max
                // yaw gives 15°, negative when pushing right.
                currentVelocity += (sidewaysForce * _characterData.slideSidewaysTorqueForceProportion);

                var sidewaysDirection = -Mathf.Sign(Vector3.Dot(characterTransform.right, sidewaysForce));
                angle = sidewaysForce.magnitude / _characterData.slideSidewaysForce * _characterData.slideYawMaxAngle * sidewaysDirection;

                surfaceNormal = Quaternion.AngleAxis(angle, characterTransform.up) * surfaceNormal;
            }

            var forwardVelocityDirection = currentVelocity.normalized;

            // The desired anim turn is the yaw as a share of the max turn angle; UpdateAnimTurn
            // clamps it to -1..1.
            _desiredAnimTurn = angle / _characterData.slideMaxTurnCurveAngle;

            var desiredRotation = Quaternion.LookRotation(surfaceNormal, forwardVelocityDirection);
            var angleDifference = Quaternion.Inverse(characterTransform.rotation) * desiredRotation;
            angleDifference.ToAngleAxis(out float currentAngle, out Vector3 rotationAxis);

            if (currentAngle > MaxRotationAngle)
            {
                currentAngle = FullRotationAngle - currentAngle;
            }

            // The turn speed is scaled by a curve of the remaining angle, so a large mismatch and
            // a small one can turn at different rates.
            var turnSpeedFactor = currentAngle / _characterData.slideMaxTurnCurveAngle;
            var turnSpeed = _characterData.slideTurnSpeed * _characterData.slideTurnCurve.Evaluate(turnSpeedFactor);

            _character.SetDesiredRotation(desiredRotation, turnSpeed);
        }

        private void RecordDistance()
        {
            // Called from UpdateState, so it uses the frame's deltaTime and a straight-line step
            // between frames.
            var currentPosition = _character.CachedTransform.position;
            var deltaDistance = Vector3.Distance(currentPosition, _prevPosition);
            _prevPosition = currentPosition;

            _slidingTime += Time.deltaTime;
            _slidingDistance += deltaDistance;
        }

        private float MaxSpeed
        {
            get
            {
                // Example: base 10, times surface modifier 1.2 gives 12, plus 2 extra for forward
                // input gives 14, times a downhill slope factor of 1.5 gives 21, times a boost
                // multiplier of 1 gives 21.
                SurfaceModifier currentSurfaceModifier = _character.CurrentSurfaceModifier;
                var maxSpeed = _characterData.slideMaxSpeed;

                if (currentSurfaceModifier != null)
                {
                    maxSpeed *= currentSurfaceModifier.SlideVelocityModifier;
                }

                if (_forwardFactor > 0)
                {
                    maxSpeed += _characterData.slideAccelerationExtraSpeed;
                }

                if (_isDownhill)
                {
                    maxSpeed *= _slopeFactor;
                }

                return maxSpeed * _moveSpeedBoost.GetMoveSpeedMultiplier(MotorAgent.GameState.SimulationTime);
            }
        }

        private void UpdateAnimSpeed(float fixedUpdateCounter)
        {
            // The parameter acts as a tolerance: the value steps toward the target only when the
            // gap exceeds it. Each step is AnimSpeedChangeFactor * fixedDeltaTime, for example
            // 0.04 when fixedDeltaTime is 0.02, and the result stays within 0..1.
            _desiredAnimSpeed = (_character.RigidBody.velocity.magnitude / _characterData.slideMaxSpeed);

            if (Mathf.Abs(_desiredAnimSpeed - _currentAnimSpeed) > fixedUpdateCounter)
            {
                _currentAnimSpeed = Mathf.Clamp(Mathf.MoveTowards(_currentAnimSpeed, _desiredAnimSpeed, AnimSpeedChangeFactor * Time.fixedDeltaTime), 0f, 1f);

                MotorAgent.Animator.SetFloat(slideSpeedAnimParam, _currentAnimSpeed);
                _character.AnimationVelocitySlide = _currentAnimSpeed;
            }
        }

        private void UpdateAnimTurn(float fixedUpdateCounter)
        {
            // Unlike speed, the turn always steps toward its target. Only the push to the animator
            // waits until the gap exceeds the tolerance.
            _currentAnimTurn = Mathf.Clamp(Mathf.MoveTowards(_currentAnimTurn, _desiredAnimTurn, AnimTurnChangeFactor * Time.fixedDeltaTime), -1f, 1f);

            if (Mathf.Abs(_desiredAnimTurn - _currentAnimTurn) > fixedUpdateCounter)
            {
                MotorAgent.Animator.SetFloat(slideTurnAnimParam, _currentAnimTurn);
            }
        }

        public override void OnManagedUpdate_Remote()
        {
            // Remote copies advance only anim speed, here with the character's remote tolerance.
            // Turn is never stepped in this method, so audio gets whatever turn value is stored.
            UpdateAnimSpeed(_character.RemoteSlideAnimTolerance);

            _character.CharacterEventSystem.RaiseEvent<AudioDiveSlideUpdateEvent>(
                FGEventFactory.GetAudioDiveSlideUpdateEvent(
                    _currentAnimSpeed, _currentAnimTurn));
        }

        public override void OnManagedUpdate_Local()
        {
            UpdateAnimSpeed(_localSlideTolerance);
            UpdateAnimTurn(_localSlideTolerance);

            _character.CharacterEventSystem.RaiseEvent<AudioDiveSlideUpdateEvent>(
                FGEventFactory.GetAudioDiveSlideUpdateEvent(
                    _currentAnimSpeed, _currentAnimTurn));

            // Keeps the movement speed override in line with the slide's changing MaxSpeed each
            // frame.
            MotorFunctionMovement.UpdateSpeedOverrides(this, MaxSpeed);

            if (MotorAgent.IsLocalPlayer)
            {
                // Debug-only rays showing projected forward, projected input and surface normal.
                var debugRayStart = MotorAgent.CachedTransform.position + Vector3.up * DebugRaycastYOffset;
                PhysicsVisualization.DrawRaycast(debugRayStart, _projectedForward, 4f, color: Color.red, tag: PhysicsVisualization.VisualizationTag.Slide);
                PhysicsVisualization.DrawRaycast(debugRayStart, _projectedInput, 4f, color: Color.yellow, tag: PhysicsVisualization.VisualizationTag.Slide);
                PhysicsVisualization.DrawRaycast(debugRayStart, _character.LastSurfaceNormal, 4f, color: Color.cyan, tag: PhysicsVisualization.VisualizationTag.Slide);
            }
        }

        internal override bool CanBeInterruptedBy(MotorFunction requestingMotorFunction, MotorFunctionState requestingState)
        {
            // HARD NO to jumping if we're in fan no matter what.
            if (requestingMotorFunction == _motorFunctionJump && !_character.IsInFan)
            {
                _motorFunctionDive.ResetAirOrientation(_characterData.slideRotateToJumpSpeed);
                _lastSlideTime = Time.time;

                var r = MotorAgent.RigidBody;
                _lastSlideSpeedSqr = r.velocity.sqrMagnitude;

                _character.CharacterEventSystem.RaiseEvent<VfxSplashSurfaceEvent>(
                    FGEventFactory.GetVfxSplashSurfaceEvent(
                        _character.CurrentSurfaceModifier,
                        _character.SurfaceNormal,
                        _character.CachedTransform.position));

                return true;
            }

            return base.CanBeInterruptedBy(requestingMotorFunction, requestingState);
        }
    }
}
