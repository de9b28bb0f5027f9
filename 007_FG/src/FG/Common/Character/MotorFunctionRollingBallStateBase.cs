/*
 * Shared logic for the rolling-ball states of a character's motor function: entering and leaving
 * ball form, roll animation speed and audio driven by speed, steering, stick dead zones,
 * speed-boost scaling and collision-driven bounces. Begin subscribes to character-data changes and
 * to the character's collision event, and End unsubscribes from both, so OnCollision and
 * UpdateData run only while a derived state is active. Ball setup runs only when arriving from the
 * inactive state, and teardown only when returning to it, so moving between ball states keeps the
 * ball in place. A collision that passes the bounce tests sets _shouldBounce and hands the contact
 * to the motor function, and the next UpdateState switches to the bounce state.
 */
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using Rennelor.Strings;
using MIVAREX.Utility;
using Rewired;
using SRF;
using UnityEngine;

namespace FG.Common.Character
{
    /// <summary>
    /// Base class for a rolling ball state.
    /// </summary>
    public abstract class MotorFunctionRollingBallStateBase : MotorFunctionState
    {
        /// <summary>
        /// Returns one shared static array, so every derived state that does not override this
        /// reports the same six resources.
        /// </summary>
        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        /// <summary>
        /// References cached once in Init from MotorAgent so derived states can read them on every
        /// update without looking them up again.
        /// </summary>
        protected FallGuysCharacterController _character;
        protected CharacterControllerData _characterData;
        protected CharacterControllerData.RollingBallData _rollingBallData;
        protected Rigidbody _characterRigidbody;
        
        protected MotorFunctionRollingBall _rollingBallMotorFunction;
        /// <summary>
        /// Unlike the other references, this one is not set in Init; Begin fetches it again each
        /// time a state is entered.
        /// </summary>
        protected MotorFunctionMovement _movementMotorFunction;
        
        /// <summary>
        /// Task handles fetched in Init; the move task supplies the stick input read by GetXZInput.
        /// </summary>
        protected MotorTaskMove _moveMotorTask;
        protected MotorTaskDive _diveTask;
        protected MotorTaskRagdoll _ragdollMotorTask;

        /// <summary>
        /// Overwritten by UpdateModifiers through an out argument on each local update and read by
        /// GetSpeedBoostFactor, so on remote updates it keeps whatever the last local update
        /// stored.
        /// </summary>
        protected SpeedBoostInstance _moveSpeedBoost = new SpeedBoostInstance();

        /// The required resources of the state. See {@link MotorResourceManager}.
        private static readonly MotorResource.ID[] StateRequiredResources =
        {
            MotorResource.ID.UpperBody,
            MotorResource.ID.Movement,
            MotorResource.ID.Jostle,
            MotorResource.ID.Dive,
            MotorResource.ID.Stop,
            MotorResource.ID.BeingGrabbed
        };

        // cached relevant states
        private static readonly int rollingBallInactiveStateID = GetID<MotorFunctionRollingBallStateInactive>();
        /// <summary>
        /// Compared against the states passed to Begin and End, or returned from UpdateState and
        /// CanBeInterruptedBy.
        /// </summary>
        private static readonly int rollingBallBounceStateID = GetID<MotorFunctionRollingBallStateBounce>();
        private static readonly int diveStateDiveID = GetID<MotorFunctionDiveStateDive>();
        private static readonly int rollingBallBeingCarriedStateID = GetID<MotorFunctionRollingBallStateBeingCarried>();

        // relevant animator params
        private static readonly int rollStartAnimParam = (HashedAnimatorString)"StartRoll";
        private static readonly int rollStateAnimParam = (HashedAnimatorString)"Roll";
        private static readonly int rollingSpeedAnimParam = (HashedAnimatorString)"RollingSpeed";
        /// <summary>
        /// The two base-layer animator states that IsDiveLoopBeforeRolling looks for to tell
        /// whether the ball started during a dive.
        /// </summary>
        private static readonly int diveAnimState = (HashedAnimatorString)"FG_Dive";
        private static readonly int diveLoopAnimState = (HashedAnimatorString)"FG_Dive_Loop";

        /// <summary>
        /// Squared XZ speed below which the facing is left unchanged, because a near-zero vector
        /// gives no usable direction; 0.01 squared means about 0.1 units per second.
        /// </summary>
        private const float MinSqrVelocityToFaceDirection = 0.01f;
        /// <summary>
        /// Contacts whose normal is within this many degrees of world up count as ground; for
        /// example a 20° slope counts as ground and a 40° slope does not.
        /// </summary>
        private const float MaxGroundBounceAngle = 25f;
        protected const float MinInputSqrMagnitudeToDrag = 0.25f;
        /// <summary>
        /// Seconds of TimeActiveLocal during which steering is skipped after the ball started out
        /// of a dive animation.
        /// </summary>
        protected const float MinTimeToStartRotatingAfterDive = 0.25f;
        /// <summary>
        /// Length, height offset and lifetime of the debug rays drawn with PhysicsVisualization.
        /// </summary>
        protected const float DebugRaycastLength = 3.5f;
        protected const float DebugRaycastYOffset = 0.15f;
        protected const float DebugRaycastTime = 5f;
        /// <summary>
        /// Last roll speed written to the animator; UpdateAnimSpeed moves it toward
        /// _desiredAnimSpeed and writes only when the gap exceeds a tolerance.
        /// </summary>
        protected float _currentAnimSpeed;
        private float _desiredAnimSpeed;
        /// <summary>
        /// Tolerance used for local updates, read once from the platform in Init; remote updates
        /// use the character's own tolerance instead.
        /// </summary>
        private float _localAnimTolerance;
        /// <summary>
        /// Set by OnCollision when a collision did not bounce, telling derived states whether that
        /// contact was ground.
        /// </summary>
        protected bool _shouldRollOnGround;
        /// <summary>
        /// Latches a pending bounce until UpdateState switches to the bounce state; cleared again
        /// in Begin.
        /// </summary>
        protected bool _shouldBounce = false;
        private const string BaseLayer = "Base Layer";
        /// <summary>
        /// Index of the layer named BaseLayer, looked up in Init; GetLayerIndex gives -1 when no
        /// layer has that name.
        /// </summary>
        private int _baseLayerIndex;
        /// <summary>
        /// True when the ball began during a dive animation; UpdateRollingBallRotation clears it
        /// once the post-dive delay has passed.
        /// </summary>
        protected bool _rollingAfterDiveLoop;

        public virtual float MaxBaseSpeed => 0f;

        /// Whether the state can bounce. Used to bounce if this specific state should bounce in case of collision.
        protected virtual bool CanBounce => true;

        public MotorFunctionRollingBallStateBase() : base(false, true, true, true, false)
        {
        }

        /// Initialize the state.
        protected override void Init()
        {
            // Init must run before Begin or any update, since the other methods read these cached
            // references without null checks.
            _character = MotorAgent.Character;
            _characterRigidbody = MotorAgent.RigidBody;
            _characterData = MotorAgent.CharacterData;
            _rollingBallData = _characterData.rollingBallData;
            _baseLayerIndex = MotorAgent.Animator.GetLayerIndex(BaseLayer);
            _rollingBallMotorFunction = GetMotorFunction<MotorFunctionRollingBall>();
            _moveMotorTask = GetTask<MotorTaskMove>();
            _ragdollMotorTask = GetTask<MotorTaskRagdoll>();
            _diveTask = GetTask<MotorTaskDive>();
            _localAnimTolerance = PlatformManager.GetLocalRollingBallTolerance();
        }

        /// State Functions
        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            // Read from the animator's current base-layer state on entry to every ball state, not
            // only the first.
            _rollingAfterDiveLoop = IsDiveLoopBeforeRolling();

            // Only entry from the inactive state turns the character into a ball; moving between
            // ball states keeps the trigger, VFX, colliders and audio already running.
            if (prevState == rollingBallInactiveStateID)
            {
                MotorAgent.Animator.SetTrigger(rollStartAnimParam);
                MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxRollingBallSpawnEvent());
                EnableRollingBall(true);
                _rollingBallMotorFunction.CreateRollingBallAudioEvent();
            }

            _movementMotorFunction = GetOtherMotorFunction<MotorFunctionMovement>();

            // Forced so the animator gets one roll speed write on entry even when the change is
            // within tolerance.
            UpdateAnimAndSfx(_localAnimTolerance, true);

            _shouldBounce = false;
            // These subscriptions are paired with the unsubscriptions in End; UpdateData is then
            // called once so derived states start from the current data.
            _characterData.OnCharacterDataChanged += UpdateData;
            _character.OnCollision += OnCollision;
            UpdateData();
        }

        /// State Functions
        public override void End(int nextState)
        {
            base.End(nextState);

            // Teardown mirrors the setup in Begin and runs only when leaving for the inactive
            // state; the roll speed parameter is reset to 1 before the Roll flag is cleared.
            if (nextState == rollingBallInactiveStateID)
            {
                MotorAgent.RagdollController.Reset();
                MotorAgent.Animator.SetFloat(rollingSpeedAnimParam, 1f);
                EnableRollingBall(false);
                _ragdollMotorTask.isRequested = false;
                MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxRollingBallMomentumEvent(false));
                RestoreFallGuyCarryObject();
                _rollingBallMotorFunction.StopRollingBallAudio();
            }

            // Unsubscribed whatever the next state is, matching the unconditional subscription in
            // Begin.
            _characterData.OnCharacterDataChanged -= UpdateData;
            _character.OnCollision -= OnCollision;
        }

        private void RestoreFallGuyCarryObject()
        {
            // The carry object is touched only when the global carry setting is on and the
            // character has one.
            if (CMSGlobalSettings.EnableCharacterRollingBallCarry)
            {
                FallGuyCarryObject fallGuyCarryObject = _character.RollingBallCarryObject;
                if (fallGuyCarryObject != null)
                {
                    fallGuyCarryObject.RestoreFallGuyCarryObject();
                }
            }
        }

        private bool IsDiveLoopBeforeRolling()
        {
            // Compares the short name hash of the base layer's current state with the two dive
            // states.
            AnimatorStateInfo animatorStateInfo = MotorAgent.Animator.GetCurrentAnimatorStateInfo(_baseLayerIndex);
            int shortNameHash = animatorStateInfo.shortNameHash;
            return shortNameHash == diveAnimState || shortNameHash == diveLoopAnimState;
        }

        /// <summary>
        /// Broadcast by EnableRollingBall every time ball form is switched on or off, carrying the
        /// affected controller.
        /// </summary>
        public struct FallGuyRollingBallStateChanged : Events.IEvent
        {
            public FallGuysCharacterController CharacterController;

            public FallGuyRollingBallStateChanged(FallGuysCharacterController characterController)
            {
                CharacterController = characterController;
            }
        }

        /// <summary>
        /// Hook run on entry and on every OnCharacterDataChanged while a state is active; empty
        /// here for derived states to fill.
        /// </summary>
        protected virtual void UpdateData() { }
        
        private void EnableRollingBall(bool state)
        {
            // Each line mirrors on the flag: true sets Roll, turns IK and ragdoll unpinning off,
            // sets ragdoll blend to 0, swaps the regular collider for the ball collider and allows
            // slope sliding; false reverses each one.
            MotorAgent.Animator.SetBool(rollStateAnimParam, state);
            MotorAgent.GrabController.IKController.EnableIK(!state);
            MotorAgent.RagdollController.RagdollBlend = state ? 0f : 1f;
            MotorAgent.RagdollController.EnableUnpinning = !state;
            _character.Collider.enabled = !state;
            _character.RollingBallCollider.enabled = state;
            _character.PreventSlopeSliding = !state;
            if (CMSGlobalSettings.EnableCharacterRollingBallCarry)
            {
                FallGuyCarryObject fallGuyCarryObject = _character.RollingBallCarryObject;
                if (fallGuyCarryObject != null)
                {
                    fallGuyCarryObject.enabled = state;
                }
            }

            Events.Broadcaster.Instance.RaiseEvent(new FallGuyRollingBallStateChanged(_character));
        }

        public override int UpdateState()
        {
            // Checks run in priority order: a disabled motor function wins over being carried, and
            // being carried wins over a pending bounce, before the base rules apply.
            if (!_rollingBallMotorFunction.IsEnabled)
                return InactiveStateID();

            if (ShouldTransitionToBeingCarried())
                return rollingBallBeingCarriedStateID;
            else if (_shouldBounce)
                return rollingBallBounceStateID;

            return base.UpdateState();
        }

        public override void OnManagedUpdate_Local()
        {
            // Local updates also refresh the speed boost; the remote update below only drives
            // animation and audio.
            base.OnManagedUpdate_Local();
            UpdateAnimAndSfx(_localAnimTolerance);
            UpdateModifiers();
        }

        public override void OnManagedUpdate_Remote()
        {
            base.OnManagedUpdate_Remote();
            // Remote characters use their own tolerance rather than the local one read in Init.
            UpdateAnimAndSfx(_character.RemoteSlideAnimTolerance);
        }

        /// <summary>
        /// Ball is being carried and the motor function allows it; the being-carried state
        /// overrides this to stop re-entering itself.
        /// </summary>
        protected virtual bool ShouldTransitionToBeingCarried()
        {
            return (_character.IsRollingBallBeingCarried && _rollingBallMotorFunction.CanBeCarried());
        }

        private void UpdateAnimAndSfx(float updateTolerance, bool forceUpdate = false)
        {
            // Skipped on a dedicated game server, but still runs on a combo server, which also
            // presents the character.
            if (MotorAgent.IsGameServer && !MotorAgent.GameState.IsComboServer)
                return;

            // Full 3D speed of the rigidbody, so falling speed also raises the animation and audio
            // rate.
            float velocity = _characterRigidbody.velocity.magnitude;
            UpdateAnimSpeed(updateTolerance, velocity, forceUpdate);
            _rollingBallMotorFunction.UpdateAudioParameters(velocity);
        }

        /// Function to calculate the anim speed.
        /// <param name="currentSpeed">The current speed</param>
        protected virtual float CalculateAnimSpeed(float currentSpeed)
        {
            float minThreshold = _rollingBallData.RollingBallAnimMinSpeedThreshold;
            float maxThreshold = _rollingBallData.RollingBallAnimMaxSpeedThreshold;
            // Maps speed linearly between the thresholds and clamps; e.g. thresholds 2 and 10 with
            // speed 6 give factor 0.5, halfway between the min and max anim speeds, while speeds
            // under 2 or over 10 give the min or max.
            float speedFactor = Mathf.Clamp01((currentSpeed - minThreshold) / (maxThreshold - minThreshold));
            return Mathf.Lerp(_rollingBallData.RollingBallAnimMinSpeed, _rollingBallData.RollingBallAnimMaxSpeed, speedFactor);
        }

        /// Update the anim speed.
        /// <param name="updateTolerance">The update tolerance of the anim speed</param>
        /// <param name="currentSpeed">The current speed</param>
        /// <param name="forceUpdate">If the update should be forced or not</param>
        private void UpdateAnimSpeed(float updateTolerance, float currentSpeed, bool forceUpdate = false)
        {
            _desiredAnimSpeed = CalculateAnimSpeed(currentSpeed);

            // Writes when forced, when the target is more than the tolerance away, or when the
            // target has reached zero but the current value has not; e.g. tolerance 0.1, current
            // 1.0 and desired 1.05 write nothing.
            if (forceUpdate || Mathf.Abs(_desiredAnimSpeed - _currentAnimSpeed) > updateTolerance || (_desiredAnimSpeed.ApproxZero() && !_currentAnimSpeed.ApproxZero()))
            {
                // Each write moves at most RollingBallAnimSpeedChangeFactor times deltaTime, so a
                // large change takes several writes; e.g. factor 2 at 0.02 s per frame moves 0.04
                // per write.
                _currentAnimSpeed = Mathf.MoveTowards(_currentAnimSpeed, _desiredAnimSpeed, _rollingBallData.RollingBallAnimSpeedChangeFactor * Time.deltaTime);
                MotorAgent.Animator.SetFloat(rollingSpeedAnimParam, _currentAnimSpeed);
            }
        }

        /// Function to update the rolling orb rotation
        /// <param name="playerInput">The player input</param>
        /// <param name="moveDir">The last move direction</param>
        /// <param name="turnSpeed">The rate at which the character rotates.</param>
        protected void UpdateRollingBallRotation(Vector3 playerInput, Vector3 moveDir, float turnSpeed)
        {
            // After a dive start, steering waits until the state has been active for
            // MinTimeToStartRotatingAfterDive, then the flag is cleared so the check stops.
            if (_rollingAfterDiveLoop)
            {
                if (TimeActiveLocal < MinTimeToStartRotatingAfterDive)
                    return;

                _rollingAfterDiveLoop = false;
            }

            // move the character in the player input direction
            Vector3 velocity = _characterRigidbody.velocity;
            // Signed turn around world up from the current move direction to the input, clamped to
            // the max turning angle; e.g. a max of 45 with input 90° to the right gives 45.
            float angle = Vector3.SignedAngle(moveDir, playerInput, Vector3.up);
            angle = Mathf.Clamp(angle, -_rollingBallData.RollingBallMaxTurningAngle, _rollingBallData.RollingBallMaxTurningAngle);

            if (_rollingBallMotorFunction.HasReachedRollMomentumThreshold)
                turnSpeed *= _rollingBallData.RollingBallMomentumThresholdMultiplier;

            // Rotates the velocity about world up by angle times turnSpeed times fixedDeltaTime
            // degrees, turning without changing speed; e.g. 45, 2 and 0.02 give 1.8° per call, so
            // it is meant to run once per physics step.
            _characterRigidbody.velocity = Quaternion.AngleAxis(angle * turnSpeed * Time.fixedDeltaTime, Vector3.up) * velocity;

            // set the character's desired rotation to the direction it is currently moving, we're setting this after moving the character to avoid the slight delay
            Vector3 characterMoveDir = _character.XZVelocity;
            // Facing follows the new horizontal velocity, set after the velocity change so the
            // rotation uses this step's direction.
            if (characterMoveDir.sqrMagnitude > MinSqrVelocityToFaceDirection)
            {
                _character.SetDesiredRotation(Quaternion.LookRotation(characterMoveDir), turnSpeed);
            }

            // Debug rays: green is the input, cyan the horizontal move direction, magenta the
            // current facing.
            Vector3 raycastOrigin = _character.CachedTransform.position + Vector3.up * DebugRaycastYOffset;
            PhysicsVisualization.DrawRaycast(raycastOrigin, playerInput.normalized, DebugRaycastLength, Time.fixedDeltaTime, Color.green, PhysicsVisualization.VisualizationTag.RollingBall);
            PhysicsVisualization.DrawRaycast(raycastOrigin, characterMoveDir.normalized, DebugRaycastLength, Time.fixedDeltaTime, Color.cyan, PhysicsVisualization.VisualizationTag.RollingBall);
            PhysicsVisualization.DrawRaycast(raycastOrigin, _character.CachedTransform.forward, DebugRaycastLength, Time.fixedDeltaTime, Color.magenta, PhysicsVisualization.VisualizationTag.RollingBall);
        }

        // grab input
        protected Vector3 GetXZInput()
        {
            // Takes the move task's desired move, drops the vertical part and applies the dead
            // zone to x and z separately, so each axis is judged on its own.
            Vector3 playerInput = _moveMotorTask.DesiredMove;

            playerInput.y = 0;
            float axisDeadZone = _rollingBallData.RollingBallMovementStickDeadZone;
            playerInput.x = ApplyAxisDeadZone(playerInput.x, axisDeadZone);
            playerInput.z = ApplyAxisDeadZone(playerInput.z, axisDeadZone);

            return playerInput;
        }

        /// <summary>
        /// Per axis: magnitudes under deadZone become 0, those over 1 - deadZone snap to ±1, and
        /// the rest pass through unscaled; e.g. with 0.2, 0.1 gives 0, 0.5 gives 0.5 and -0.85
        /// gives -1.
        /// </summary>
        private float ApplyAxisDeadZone(float value, float deadZone)
        {
            float absoluteValue = Mathf.Abs(value);

            //Check if the joystick value is smaller than the deadzone
            if (absoluteValue < deadZone)
            {
                return 0f;
            }

            float valueNormaliser = 1 - deadZone;

            //Check if the joystick value is larger than the max value
            if (absoluteValue > valueNormaliser)
            {
                return Mathf.Sign(value) * 1f;
            }
            else
            {
                return value;
            }
        }
        
        private void UpdateModifiers()
        {
            // Fills _moveSpeedBoost with the boost active at the current simulation time.
            MotorAgent.SpeedBoostManager.GetCurrentActiveSpeedBoost(MotorAgent.GameState.SimulationTime, out _moveSpeedBoost);
        }
        
        protected float GetSpeedBoostFactor()
        {
            // Returns 1 when no boost is active at the simulation time.
            if (!(MotorAgent.SpeedBoostManager.IsSpeedBoostActive(MotorAgent.GameState.SimulationTime)))
            {
                return 1f;
            }

            float rawMultiplier = _moveSpeedBoost.GetMoveSpeedMultiplier(MotorAgent.GameState.SimulationTime);

            // Scaled by RollingBallMaxSpeedBoostFactor and floored at 1 so a boost never slows the
            // ball; e.g. 1.5 times 0.5 gives 0.75, which becomes 1, while 3 times 0.5 gives 1.5.
            return Mathf.Max(rawMultiplier*_rollingBallData.RollingBallMaxSpeedBoostFactor, 1f);
        }

        // Bounce logic
        private void OnCollision(Collision collision)
        {
            // Ignored in states that cannot bounce and while a bounce is already pending, so later
            // contacts cannot replace the first one before the state switches.
            if (!CanBounce || _shouldBounce)
            {
                return;
            }

            CharacterControllerData.RollingBallData.RollingBallBounceData bounceData = GetBounceData(collision);
            if (bounceData == null)
            {
                GDbg.DebugLogWarning("[MotorFunctionRollingBallStateInAir] Could not find BounceData for Rolling Ball, aborting collision");
                return;
            }

            // we don't want to bounce, instead transition to the appropriate state
            bool isCollidingWithGround;
            // A contact that does not bounce still records whether it hit ground, for derived
            // states to act on.
            if (!ShouldBounce(collision, bounceData, out isCollidingWithGround))
            {
                _shouldRollOnGround = isCollidingWithGround;
                return;
            }
            
            _shouldBounce = true;

            // Only the first contact point is passed on, together with the impulse and relative
            // velocity of the whole collision.
            ContactPoint contactPoint = collision.GetContact(0);
            _rollingBallMotorFunction.SendCollisionAndDataToBounceState(new CollisionBounceData(collision.impulse, collision.relativeVelocity, contactPoint.point, contactPoint.normal), bounceData);
        }

        /// <summary>
        /// Picks tuning from a ground flag instead of a contact; the bounce state uses it when no
        /// tuning was supplied.
        /// </summary>
        protected CharacterControllerData.RollingBallData.RollingBallBounceData GetBounceData(bool isTouchingGround)
        {
            return isTouchingGround ? _rollingBallData.RollingBallBounceGroundData : _rollingBallData.RollingBallBounceAirData;
        }

        private CharacterControllerData.RollingBallData.RollingBallBounceData GetBounceData(Collision collision) => IsCollidingHorizontally(collision) ? _rollingBallData.RollingBallBounceGroundData : _rollingBallData.RollingBallBounceAirData;

        /// <summary>
        /// Uses only the first contact's normal; e.g. a floor normal of (0,1,0) gives 0°, counted
        /// as ground, and a vertical wall gives 90°, counted as air.
        /// </summary>
        private static bool IsCollidingHorizontally(Collision collision) => Vector3.Angle(collision.GetContact(0).normal, Vector3.up) < MaxGroundBounceAngle;

        /// <summary>
        /// Checks in order: carried never bounces; a weak impulse or a vactube does not bounce but
        /// still reports ground; jumping while touching ground does not bounce and reports no
        /// ground; a non-ground hit always bounces; a ground hit bounces only if its surface
        /// modifier says so.
        /// </summary>
        private bool ShouldBounce(Collision collision, CharacterControllerData.RollingBallData.RollingBallBounceData bounceData, out bool isCollidingWithGround)
        {
            isCollidingWithGround = false;

            if (_rollingBallMotorFunction.IsBeingCarried)
                return false;

            // if the impulse is lower than the threshold or the character is in a vactube, don't bounce
            float bounceThreshold = bounceData.RollingBallBounceCollisionThreshold;
            // Squared values are compared to avoid a square root; e.g. a threshold of 5 is
            // compared with 25.
            float bounceThresholdSqr = bounceThreshold * bounceThreshold;
            SurfaceModifier surfaceMod;

            if(collision.impulse.sqrMagnitude < bounceThresholdSqr || _character.IsInVactube)
            {
                isCollidingWithGround = IsCollidingHorizontally(collision);
                return false;
            }

            // don't bounce if we're jumping and touching the ground, that allows us to bounce between walls when jumping into them
            if (_character.IsJumping && _character.IsTouchingGround)
                return false;

            isCollidingWithGround = IsCollidingHorizontally(collision);
            if (!isCollidingWithGround)
                return true;

            // Looks up the modifier by the hit collider's shared physics material; no modifier
            // means no ground bounce.
            surfaceMod = Singleton<PhysicsManager>.Instance.GetSurfaceModifier(collision.collider.sharedMaterial);
            return (surfaceMod != null && surfaceMod.RollingBallData.ShouldBounce);
        }


        internal override bool CanBeInterruptedBy(MotorFunction requestingMotorFunction, MotorFunctionState requestingState)
        {
            // A dive entering its dive state may always interrupt a rolling-ball state; any other
            // request falls back to the base rules.
            if (requestingMotorFunction.ID == _character.DiveMotorFunction.ID && requestingState.ID == diveStateDiveID)
            {
                return true;
            }

            return base.CanBeInterruptedBy(requestingMotorFunction, requestingState);
        }
    }
}
