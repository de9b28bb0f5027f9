/*
 * Runs the limp, stunned ragdoll phase. Entry drops joint and root pinning to zero and, for a
 * locally controlled character, broadcasts stun events. Each frame, UpdateState drives the flail
 * animation, landing and falling audio, and the timers that decide when to leave. Each physics
 * step applies player-steered rolling, in-air tumbling and drag. It exits to roll-over after the
 * body has settled for a delay, straight to get-up when the player has rolled it face-down or a
 * forced get-up is pending, or to the in-air transition when stuck in a fan; End restores pinning
 * and clears the ragdoll request depending on the next state.
 */
using FG.Common.Audio;
using FG.Common.Character.MotorSystem;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common.Character
{
    /// <summary>
    /// The ragdolled, stunned state.
    /// </summary>
    public sealed partial class MotorFunctionRagdollStateStunned : MotorFunctionState, IFallingAudio
    {
        /// <summary>
        /// State kept for the IFallingAudio helpers called as this.PlayFallingAudio and
        /// this.StopFallingAudio.
        /// </summary>
        public bool HasPlayedFallingVOSound { get; set; }
        public EventInstance FallEventInstance { get; set; }

        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        private static readonly int ragdollGetupStateId = GetID<MotorFunctionRagdollStateGetUp>();
        private static readonly int ragdollRollOverStateId = GetID<MotorFunctionRagdollStateRollOver>();

        private static readonly HashedAnimatorString flailAnimParam = new HashedAnimatorString("Flail");

        /// <summary>
        /// Static, so one instance of each event is shared by every stunned state and rebroadcast
        /// each time.
        /// </summary>
        private static readonly LocalPlayerStunnedEvent stunnedEventInstance = new LocalPlayerStunnedEvent();
        private static readonly LocalPlayerStunnedCollideEvent stunnedCollideEventInstance = new LocalPlayerStunnedCollideEvent();
        /// <summary>
        /// Per-state instance whose Collider is filled just before broadcast and cleared in End.
        /// </summary>
        private LocalPlayerStunnedMetricEvent _stunnedMetricEvent = new LocalPlayerStunnedMetricEvent();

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

        /// <summary>
        /// Seconds in a row that CanGetUp has held without intentional rolling; reset whenever
        /// CanGetUp fails.
        /// </summary>
        private float _stoppedMovingTimer;
        /// <summary>
        /// Seconds of continuous ground contact; zeroed on any airborne frame, so a positive value
        /// also means grounded now.
        /// </summary>
        private float _groundedTimer;
        private MotorTaskMove _moveTask;
        private MotorTaskRagdoll _ragdollTask;

        /// <summary>
        /// Written each physics step by UpdateMovement and read by UpdateState to choose direct
        /// get-up over roll-over.
        /// </summary>
        private bool _isIntentionallyRolling = false;
        public bool _wasOnAir = false;

        private MotorFunctionMovement _motorFunctionMovement;
        private MotorFunctionRagdoll _motorFunctionRagdoll;

        /// <summary>
        /// Last collider seen by CheckForRollingBumping, so a collide event fires once per new
        /// contact rather than every step.
        /// </summary>
        private Collider _lastBump = null;
        private int _ragdollBounceResetCounter;
        /// <summary>
        /// Set by RequestRagdollImmediateGetup and consumed by the next UpdateState.
        /// </summary>
        private bool _forcedGetUpRequested;

        /// <summary>
        /// Seconds of TimeActiveLocal after which an airborne, locally controlled character in a
        /// fan leaves the ragdoll.
        /// </summary>
        private const float ExitRagdollIfInFanAfterTime = 2f;

        public MotorFunctionRagdollStateStunned() : base(false, false, true, false, false) { }

        protected override void Init()
        {
            base.Init();

            _moveTask = GetTask<MotorTaskMove>();
            _ragdollTask = GetTask<MotorTaskRagdoll>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // Per-stun values are reset here because the same state object is reused for each
            // stun.
            _ragdollBounceResetCounter = 0;
            _forcedGetUpRequested = false;
            _lastBump = null;

            if (MotorAgent.IsControlledLocally)
            {
                Events.Broadcaster.Instance.Broadcast(stunnedEventInstance);

                Collider lastCollider = MotorAgent.RagdollController.LastCollisionObject;
                if(lastCollider != null)
                {
                    _stunnedMetricEvent.Collider = lastCollider;
                    Events.Broadcaster.Instance.Broadcast(_stunnedMetricEvent);
                }
            }

            var ragdollController = MotorAgent.RagdollController;

            // Zero pinning leaves the body fully physics driven until End or the roll-over state
            // raises it again.
            ragdollController.JointsPinStrength = 0f;
            ragdollController.RootPinStrength = 0f;

            _stoppedMovingTimer = 0f;
            _groundedTimer = 0f;
            _wasOnAir = false;
            _motorFunctionMovement = GetOtherMotorFunction<MotorFunctionMovement>();
            _motorFunctionRagdoll = GetMotorFunction<MotorFunctionRagdoll>();

            if(MotorAgent.Character.LastStoodOnSurfaceModifier.SupportSliding)
            {
                _motorFunctionRagdoll.OverrideNextStunVelocityThreshold(MotorAgent.CharacterData.getUpSpeedThresholdOverTimeWhenSliding);
            }
            if (DetailedLogs)
            {
                GDbg.DebugLogWarning($"[{nameof(MotorFunctionRagdollStateStunned)}]: {MotorAgent.Character.name} entered. Ragdoll task {_ragdollTask}");
            }
        }

        public override int UpdateState()
        {
            // True only at or above the flail height and past the flail delay; it then swaps the
            // full ragdoll blend of 1 for the flail blend and turns the flail animation on.
            bool flailOnGround = ((MotorAgent.Character.HeightFromFloor >= MotorAgent.CharacterData.stunnedFlailAboveGroundHeight) &&
                               (TimeActiveLocal >= MotorAgent.CharacterData.stunnedFlailDelay));

            MotorAgent.RagdollController.RagdollBlend = (flailOnGround) ? MotorAgent.CharacterData.stunnedFlailRagdollBlend : 1f;
            MotorAgent.Animator.SetBool(flailAnimParam, flailOnGround);

            // A landing after any airborne frame plays one impact sound, because _wasOnAir is
            // cleared right after.
            if (MotorAgent.Character.IsTouchingGround)
            {
                _groundedTimer += Time.deltaTime;

                this.StopFallingAudio(MotorAgent.Character);
                if (_wasOnAir)
                {
                    _wasOnAir = false;
                    MotorAgent.Character.FXController.PlaySurfaceSound(AudioManager.EventMasterData.Impact);
                }
            }
            else
            {
                // Zeroing here makes CanGetUp's grounded checks start over after every bounce.
                _groundedTimer = 0f;
                this.PlayFallingAudio(MotorAgent.Character);
                _wasOnAir = true;
                
                //This is a temporary solution, if the character is being blown around in the fan latter on the rigidbody compensation will stop effecting it and it'll be stuck
                if(MotorAgent.Character.IsInFan && TimeActiveLocal > ExitRagdollIfInFanAfterTime && MotorAgent.IsControlledLocally)
                {
                    _ragdollTask.isRequested = false;
                    _ragdollTask.DesiredState = MotorTaskRagdoll.State.Pinned;
                    GDbg.DebugLog($"[{nameof(MotorFunctionRagdollStateStunned)}] Character is in the fan and being in stunned state too long");
                    GetMotorFunction<MotorFunctionRagdoll>().TransitionToInAir();
                    // Returning the inactive state id hands control to the in-air transition
                    // started above.
                    return InactiveStateID();
                }
            }

            // Checked before CanGetUp, so a forced get-up ignores minimum stun time and speed; End
            // keeps this request set for the get-up state.
            if (_forcedGetUpRequested)
            {
                _ragdollTask.isRequested = true;
                _ragdollTask.DesiredState = MotorTaskRagdoll.State.ForcedGetUp;
                return ragdollGetupStateId;
            }

            if (CanGetUp())
            {
                // A player rolling the body skips roll-over and goes to get-up once its forward is
                // within the roll-over threshold of the reversed surface normal; until then the
                // settle timer does not run.
                if(_isIntentionallyRolling)
                {           
                    var upFacingDirection = -1f * MotorAgent.Character.SurfaceNormal;
                    if(Vector3.Angle(MotorAgent.Character.CachedTransform.forward, upFacingDirection) <= MotorAgent.CharacterData.getUpRollOverAngleThreshold)
                    {
                        return ragdollGetupStateId;
                    }
                }
                else
                {
                    // Example: with a 0.5 s getUpDelay, the body must stay able to get up for more
                    // than 0.5 s in a row before roll-over starts.
                    _stoppedMovingTimer += Time.deltaTime;
                    if (_stoppedMovingTimer > MotorAgent.CharacterData.getUpDelay)
                    {
                        return ragdollRollOverStateId;
                    }
                }
            }
            else
            {
                _stoppedMovingTimer = 0f;
            }

            // On the game server, a stun with no ragdoll request goes to get-up only between 0.1 s
            // and 0.5 s after entry.
            if(MotorAgent.IsGameServer && !_ragdollTask.isRequested && TimeActiveLocal >= 0.1f && TimeActiveLocal < 0.5f) {
                return ragdollGetupStateId;
            }
            else if (MotorAgent.IsGameServer && _ragdollTask.isRequested  &&
                _ragdollTask.DesiredState == MotorTaskRagdoll.State.ForcedGetUp) {
                return ragdollGetupStateId;
            }
            else
            {
                return base.UpdateState();
            }
        }

        public override void End(int nextState)
        {
            base.End(nextState);
            _stunnedMetricEvent.Collider = null;

            this.StopFallingAudio(MotorAgent.Character);

            // Roll-over ramps the joints from their current value itself, so full pinning is
            // forced back only on other exits.
            if (nextState != ragdollRollOverStateId)
            {
                var ragdollController = MotorAgent.RagdollController;
                ragdollController.JointsPinStrength = 1f;
                ragdollController.RootPinStrength = 1f;
            }

            // A forced get-up keeps its request so the get-up state can read it; every other exit
            // clears the request.
            if(nextState == ragdollGetupStateId &&
                _ragdollTask.isRequested &&
                _ragdollTask.DesiredState == MotorTaskRagdoll.State.ForcedGetUp) {
                // do not change ragdoll state here
            }
            else {
                _ragdollTask.isRequested = false;
            }

            MotorAgent.Animator.SetBool(flailAnimParam, false);

            if (DetailedLogs)
            {
                GDbg.DebugLogWarning($"[{nameof(MotorFunctionRagdollStateStunned)}]: {MotorAgent.Character.name} exited. Ragdoll task {_ragdollTask}");
            }
        }

        public override void OnManagedFixedUpdate_Local()
        {
            CheckForRollingBumping();
            UpdateMovement();
        }

        private void CheckForRollingBumping()
        {
            if (!MotorAgent.IsControlledLocally)
                return;

            Collider currentBump = MotorAgent.RagdollController.LastCollisionObject;

            if (currentBump == _lastBump)
                return;

            // Stored before the null check, so losing contact and then touching the same collider
            // again counts as a new bump.
            _lastBump = currentBump;

            if (currentBump == null)
                return;

            GameObject go = currentBump.gameObject;

            if (go == null)
                return;

            bool isPlayerCollider = GameStateView.Instance.IsPlayerCollider(currentBump);

            if (isPlayerCollider)
                Events.Broadcaster.Instance.Broadcast(stunnedCollideEventInstance);
        }

        private void UpdateMovement()
        {
            // Reset every step, so it is true only if the ground branch rolled the body in this
            // step.
            _isIntentionallyRolling = false;
            if (_moveTask.ShouldMove)
            {
                // Input is ignored until stunnedMovementDelay has passed, but drag below still
                // applies.
                if (TimeActiveLocal >= MotorAgent.CharacterData.stunnedMovementDelay)
                {
                    Vector3 direction = _moveTask.DesiredMove;
                    float directionMagnitude = direction.magnitude;
                    // Split into a unit direction and a magnitude so the helpers scale force by
                    // stick strength separately.
                    direction /= directionMagnitude;
                    if (MotorAgent.Character.IsTouchingGround)
                    {
                        UpdateGroundMovement(direction, directionMagnitude);
                    }
                    else
                    {
                        UpdateAirMovement(direction, directionMagnitude);
                    }
                }
            }

            UpdateDrag();
        }

        private bool UpdateGroundMovement(Vector3 direction, float inputMagnitude)
        {
            Vector3 characterUp = MotorAgent.Character.CachedTransform.up;

            //Verify if the characters front is close enough to stand up -> allow rolling or not
            if (Vector3.Angle(characterUp, MotorAgent.Character.SurfaceNormal) < MotorAgent.CharacterData.stunnedGroundMovementMinAngle)
            {
                // Example: with a 30° minimum, an up axis within 30° of the surface normal gets no
                // force and returns false.
                return false;
            }

            // Horizontal direction of the character's up axis, the heading the body lies along.
            Vector3 upFlattened = characterUp;
            upFlattened.y = 0f;
            upFlattened.Normalize();

            //Check if the desired move is forward or backward in relation to the character's direction
            float desiredAngle = Vector3.SignedAngle(direction, upFlattened, Vector3.up);
            float moveSign = Mathf.Sign(desiredAngle);
            // The sign chooses the roll direction, and multiplying by it yields the absolute
            // angle.
            float absMoveAngle = (moveSign * desiredAngle);

            // Folds the angle into 0 to 90°, so input toward head or feet both read as small
            // angles: 120° becomes 60°, while straight sideways input stays at 90°.
            if (absMoveAngle > 90f)
            {
                absMoveAngle = (180 - absMoveAngle);
            }
            //If the angle between the desired move and the forward direction is greater than the threshold, roll the character in the desired direction
            if (absMoveAngle >= MotorAgent.CharacterData.stunnedGroundRollVsMoveAngle)
            {
                // Torque about the body's long axis rolls it sideways, applied as an instant spin
                // change each step and scaled by input.
                float torqueForce = MotorAgent.CharacterData.rollingTurnSpeed * moveSign * inputMagnitude;
                Vector3 torque = characterUp * torqueForce;
                MotorAgent.RigidBody.AddTorque(torque, ForceMode.VelocityChange);
                _isIntentionallyRolling = true;
            }
            //If the rigidbody is going down-hill in the direction intended by the player when their facing forward
            //we add force to the rigidbody in the direction of the joystick
            else if (MotorAgent.Character.CachedTransform.forward.y < 0f)
            {
                // The force grows with current speed along the surface, so a body at rest gets
                // none and a faster slide is pushed harder along the input.
                Vector3 projectedVelocity = Vector3.ProjectOnPlane(MotorAgent.RigidBody.velocity, MotorAgent.Character.SurfaceNormal);
                float projectedVelocityMagnitude = projectedVelocity.magnitude;
                float accelerationFactor = MotorAgent.Character.CurrentSurfaceModifier.AccelerationCurveModifier;

                Vector3 velocity = direction * projectedVelocityMagnitude * accelerationFactor * MotorAgent.CharacterData.rollingMaxSpeed * inputMagnitude;
                MotorAgent.RigidBody.AddForceMT(velocity, ForceMode.Acceleration);
            }

            return true;
        }

        private void UpdateAirMovement(Vector3 direction, float inputMagnitude)
        {
            // Crossing world up with the input gives a horizontal axis, so the torque tumbles the
            // body toward the input direction.
            Vector3 cross = Vector3.Cross(Vector3.up, direction);
            Vector3 turnTorque = cross * (MotorAgent.CharacterData.rollingInAirTurnSpeed * inputMagnitude);
            MotorAgent.RigidBody.AddTorque(turnTorque, ForceMode.VelocityChange);

            // Also adds an instant velocity change along the input on every physics step.
            Vector3 movementForce = direction * (MotorAgent.CharacterData.rollingInAirMaxSpeed * inputMagnitude);
            MotorAgent.RigidBody.AddForceMT(movementForce, ForceMode.VelocityChange);

        }

        private void UpdateDrag()
        {
            AnimationCurve dragMultiplyerCurve = ((MotorAgent.Character.IsTouchingGround)) ?
                MotorAgent.CharacterData.ragdollGroundDragScalingCurve :
                MotorAgent.CharacterData.ragdollAerialDragScalingCurve;

            _motorFunctionMovement.SlowToStop(dragMultiplyerCurve);
        }

        private bool CanGetUp()
        {
            if (!MotorAgent.CanProcessTasks)
            {
                return false;
            }

            // Staying grounded longer than maxGroundedStunTime allows get-up regardless of minimum
            // stun time or speed.
            if (_groundedTimer > MotorAgent.CharacterData.maxGroundedStunTime)
            {
                return true;
            }

            // Not grounded this frame, since airborne frames zero the timer.
            if (_groundedTimer <= 0f)
            {
                return false;
            }

            if (TimeActiveLocal < MotorAgent.CharacterData.minStunTime)
            {
                return false;
            }

            if (!IsBelowSpeedThreshold())
            {
                return false;
            }

            return true;
        }

        private bool IsBelowSpeedThreshold()
        {
            // The curve gives the allowed speed at the current time active, and squaring it allows
            // comparison with sqrMagnitude: a 2 m/s limit becomes 4, so velocity (1,1,1), with
            // sqrMagnitude 3, passes.
            float vel = _motorFunctionRagdoll.CurrentStunnedVelocityThresholdCurve.Evaluate(TimeActiveLocal);
            vel *= vel;

            if (MotorAgent.RigidBody.velocity.sqrMagnitude < vel)
            {
                return true;
            }

            // Second check without PushingVelocity, so being pushed alone does not keep the
            // character down.
            Vector3 velocityWithoutPushing = MotorAgent.RigidBody.velocity - MotorAgent.Character.PushingVelocity;
            if (velocityWithoutPushing.sqrMagnitude < vel)
            {
                return true;
            }

            return false;
        }

        public void IncrementRagdollBounceResetCounter()
        {
            if (MotorAgent.IsControlledLocally)
            {
                // Pre-increment: with bounceCountToResetRagdoll at 3, the third call triggers, and
                // the counter restarts at each Begin.
                if (++_ragdollBounceResetCounter >= MotorAgent.CharacterData.bounceCountToResetRagdoll)
                {
                    RequestRagdollImmediateGetup();
                }
            }
        }

        public void RequestRagdollImmediateGetup()
        {
            if (MotorAgent.IsControlledLocally)
            {
                // The horizontal part of up becomes the target forward, turned at the dive in-air
                // rotate speed; the get-up itself happens on the next UpdateState through the
                // flag.
                var upFacingDesiredFlatRotation = Vector3.ProjectOnPlane(MotorAgent.Character.CachedTransform.up, Vector3.up).normalized;
                //align character forward axis with its flattened up axis
                var targetRotation = Quaternion.LookRotation(upFacingDesiredFlatRotation, Vector3.up);

                MotorAgent.Character.SetDesiredRotation(targetRotation, MotorAgent.CharacterData.diveRotateToInAirSpeed);
                _forcedGetUpRequested = true;
            }
        }

        public class LocalPlayerStunnedMetricEvent : Events.IEvent
        {
            /// <summary>
            /// Set in Begin just before broadcast and cleared in End.
            /// </summary>
            public Collider Collider;
        }
    }
}
