/*
 * Runs a character's rolling-ball movement mode: it decides when the mode may start, owns five
 * states (inactive, move, in-air, bounce, being-carried), and keeps a running max speed that it
 * writes into the movement function's speed overrides for the move state. Activation stamps the
 * time, subscribes to force, collision and data-change events, and seeds the max speed;
 * deactivation unsubscribes and either decays or clears the overrides. While enabled, each local
 * fixed update checks the momentum threshold, refreshes the speed boost, then recomputes the max
 * speed, which rises at once but falls at a capped rate. Collisions, bounces and external forces
 * can raise the cap, never above the character's gravity velocity limit. Incoming network
 * snapshots confirm activation on the server side, or roll it back when no confirmation arrives in
 * time. A looping audio event is created, tuned by speed, surface and air state, and keyed off
 * through this class.
 */
using FG.Common.LODs;
using FG.Common.Character.MotorSystem;
using static System.Convert;
using FMOD.Studio;
using FMODUnity;
using MIVAREX.Utility;
using UnityEngine;
using System;

namespace FG.Common.Character
{
    public class MotorFunctionRollingBall : MotorFunction
    {
        /// <summary>
        /// State IDs are computed once per type so state checks compare integers against
        /// CurrentState().ID or CurrentID.
        /// </summary>
        private static readonly int rollingBallMoveStateID = MotorFunctionState.GetID<MotorFunctionRollingBallStateMove>();
        private static readonly int rollingBallInAirStateID = MotorFunctionState.GetID<MotorFunctionRollingBallStateInAir>();
        private static readonly int rollingBallBeingCarriedStateID = MotorFunctionState.GetID<MotorFunctionRollingBallStateBeingCarried>();

        /// <summary>
        /// Seconds of simulation time after activation before an inactive server state is treated
        /// as a failed activation.
        /// </summary>
        private const float MaxRollingBallActivationServerTime = 2.0f;
        /// <summary>
        /// Velocity must exceed the current max speed by more than this before it replaces the
        /// desired max speed; with MaxSpeed 10, only speeds above 22.5 do.
        /// </summary>
        private const float MinSpeedDeltaToIncreaseMaxSpeed = 12.5f;
        /// <summary>
        /// Window, in seconds, that HasRecentlyBounced measures from RollLastBounceTime.
        /// </summary>
        private const float RollingBallRecentBounceBuffer = 1.0f;
        /// <summary>
        /// Seconds after the last jump timestamp during which the jump max speed still applies.
        /// </summary>
        private const float RollingBallJumpMaxSpeedTimeBuffer = 0.25f;
        /// <summary>
        /// Squared horizontal relative speed a collision needs before its vertical part is blended
        /// into the preserved momentum; the unsquared value is about 0.39.
        /// </summary>
        private const float RollingBallPreserveMomentumMinXZSqr = 0.15f;
        /// <summary>
        /// Characters whose LOD compares greater than Medium skip audio parameter updates.
        /// </summary>
        private const LodLevel MinRemoteLODToPlayAudio = LodLevel.Medium;

        /// <summary>
        /// Handed to the base class through OriginalStates; OnPostInit looks the instances up again
        /// with GetState.
        /// </summary>
        private readonly MotorFunctionState[] _originalStates = new MotorFunctionState[]
        {
            new MotorFunctionRollingBallStateInactive(),
            new MotorFunctionRollingBallStateMove(),
            new MotorFunctionRollingBallStateInAir(),
            new MotorFunctionRollingBallStateBounce(),
            new MotorFunctionRollingBallStateBeingCarried()
        };

        /// <summary>
        /// Overwritten through the out parameter on every enabled fixed update and read as a
        /// multiplier in GetDesiredMaxSpeed.
        /// </summary>
        private SpeedBoostInstance _moveSpeedBoost = new SpeedBoostInstance();

        protected override MotorFunctionState[] OriginalStates => _originalStates;

        #region State References
        MotorFunctionRollingBallStateMove _moveState;
        MotorFunctionRollingBallStateInAir _inAirState;
        MotorFunctionRollingBallStateBounce _bounceState;
        MotorFunctionRollingBallStateBeingCarried _beingCarriedState;
        #endregion

        #region References
        private FallGuysCharacterController _character;
        private CharacterControllerData.RollingBallData _rollingBallData;
        private Rigidbody _characterRigidbody;
        #endregion

        #region Public OptionsProperties
        /// <summary>
        /// Enables/Disables the rolling ball mode and gives access to the rolling ball state stack
        /// </summary>
        public bool IsEnabled { get; private set; }
        /// <summary>
        /// Time of the rolling ball character last bounce
        /// </summary>
        public float RollLastBounceTime { get; private set; }
        /// <summary>
        /// Added momentum after a bounce has happened
        /// </summary>
        public float BouncePreservedMomentum { get; private set; }
        /// <summary>
        /// Returns true if we are in rolling ball mode and we are above/below (has trigger lower threshold when slowing-down) rolling ball momentum threshold
        /// i.e. we are rolling ball state and we are above the desired speed instead of the normal speed
        /// </summary>
        public bool HasReachedRollMomentumThreshold { get; private set; }
        /// <summary>
        /// current max speed in rolling ball
        /// </summary>
        public float MaxSpeed => _maxSpeed;
        /// <summary>
        /// current max speed ^ 2 in rolling ball
        /// </summary>
        public float MaxSpeedSqr => _maxSpeed * _maxSpeed;
        /// <summary>
        /// Returns true if in the Rolling Ball Carries state
        /// </summary>
        public bool IsBeingCarried => CurrentState().ID == rollingBallBeingCarriedStateID;
        
        #endregion

        #region Private OptionsFields

        /// <summary>
        /// Set by the first snapshot whose server state is not inactive; once true,
        /// ShouldApplyStateSnapshot ignores further snapshots.
        /// </summary>
        private bool _hasServerConfirmedRollingBallActivation;
        /// <summary>
        /// When true, reactivation waits until the character has both stood on something and
        /// collided after _deactivationTimestamp.
        /// </summary>
        private bool _hasEndedWhileDiving;
        /// <summary>
        /// True while HasReachedRollMomentumThreshold is held during the grace period that follows
        /// dropping below the threshold.
        /// </summary>
        private bool _isMomentumThresholdDecay;
        /// <summary>
        /// Taken from the real-time clock so it compares against StoodOnObjectRealTimestamp and
        /// LastCollisionTimestamp.
        /// </summary>
        private float _deactivationTimestamp;
        private float _rollingBallActivationTime;
        /// <summary>
        /// Time.time of the last SetMaxSpeed call; an override after the jump buffer end stops the
        /// buffer from applying.
        /// </summary>
        private float _lastMaxSpeedOverrideTime;
        #endregion

        #region Runtimes
        private float _maxSpeed;
        private float _sqrMomentumThreshold;
        private float _momentumThresholdDecayEndTime;
        /// <summary>
        /// A value of -1 or less means nothing is cached; it is reset whenever the jump buffer is
        /// not active.
        /// </summary>
        private float _cachedJumpMaxSpeed;
        
        private EventInstance _rollingBallMovingAudio;
        #endregion

        /// <summary>
        /// Caches states and character references; every other method relies on these being set
        /// first.
        /// </summary>
        protected override void OnPostInit()
        {
            // State changes of this function are flagged urgent for network snapshots.
            _stateChangeImportance = SnapshotChange.Urgent;
            
            _moveState = GetState<MotorFunctionRollingBallStateMove>();
            _inAirState = GetState<MotorFunctionRollingBallStateInAir>();
            _bounceState = GetState<MotorFunctionRollingBallStateBounce>();
            _beingCarriedState = GetState<MotorFunctionRollingBallStateBeingCarried>();
            
            _character = MotorAgent.Character;
            _rollingBallData = _character.Data.rollingBallData;
            _characterRigidbody = _character.RigidBody;
        }
        /// <summary>
        /// Sets all activation state before seeding the speed; the max speed starts at the larger
        /// of the configured max and the current speed, so entering at 20 with a configured 15
        /// keeps 20 instead of braking.
        /// </summary>
        public bool TryActivateRollingBall()
        {
            if (CanActivateRollingBall())
            {
                IsEnabled = true;
                _rollingBallActivationTime = MotorAgent.GameState.SimulationTime;
                _hasServerConfirmedRollingBallActivation = false;
                RegisterEvents();
                // Must run before the first fixed update, which compares velocity against
                // _sqrMomentumThreshold.
                UpdateData();
                _maxSpeed = Mathf.Max(MotorAgent.CharacterData.rollingBallData.RollingBallMaxSpeed, _characterRigidbody.velocity.magnitude);
                MotorFunctionMovement.OverrideSpeeds(_moveState, _maxSpeed);
                
                return true;
            }
            return false;
        }
        /// <summary>
        /// When the max speed is above the normal max and a decay time is set, the override drops
        /// to max(_maxSpeed times multiplier, normal max) and clears after the decay time; for
        /// example 20 with multiplier 0.5 and normal 9 leaves 10. Otherwise the overrides are
        /// cleared at once.
        /// </summary>
        public void DeactivateRollingBall()
        {
            IsEnabled = false;
            HasReachedRollMomentumThreshold = false;
            // Records whether the mode ended during a dive or a requested dive, which gates the
            // next activation.
            _hasEndedWhileDiving = _character.IsDiving || _character.DiveMotorTask.isRequested;
            _deactivationTimestamp = Time.realtimeSinceStartup;

            UnregisterEvents();
            
            // Momentum maintain/decay
            float momentumDecayTime = _rollingBallData.RollingBallMomentumDecayTime;
            if (_maxSpeed > _character.Data.normalMaxSpeed && momentumDecayTime > 0)
            {
                float momentumDecayMultiplier = _rollingBallData.RollingBallMomentumDecayMultiplier;
                float rollingBallMomentumDecayFinalMaxSpeed = Mathf.Max(_maxSpeed * momentumDecayMultiplier, _character.Data.normalMaxSpeed);
                MotorFunctionMovement.UpdateSpeedOverrides(_moveState, rollingBallMomentumDecayFinalMaxSpeed);
                MotorFunctionMovement.ClearSpeedOverridesAfterTime(_moveState, momentumDecayTime, true);
            }
            else
            {
                MotorFunctionMovement.ClearSpeedOverrides(_moveState);
            }
        }
        /// <summary>
        /// Requires the global carry setting, an active function, a state that allows carrying, and
        /// a carry object on the character.
        /// </summary>
        public bool CanBeCarried() => CMSGlobalSettings.EnableCharacterRollingBallCarry && IsActive && _beingCarriedState.CanBeCarried() && _character.RollingBallCarryObject != null;

        #region Events
        /// <summary>
        /// Paired with UnregisterEvents; UpdateData is also subscribed so threshold changes in
        /// character data take effect while enabled.
        /// </summary>
        private void RegisterEvents()
        {
            _character.OnExternalForceApplied += OnExternalForceApplied;
            _character.OnCollision += OnCollision;
            _character.Data.OnCharacterDataChanged += UpdateData;
        }
        private void UnregisterEvents()
        {
            _character.OnExternalForceApplied -= OnExternalForceApplied;
            _character.OnCollision -= OnCollision;
            _character.Data.OnCharacterDataChanged -= UpdateData;
        }
        #endregion

        /// <summary>
        /// Combines the global setting, the state machine's permission to enter the move state, the
        /// dive penalty, and no mantling, carrying or stun.
        /// </summary>
        public bool CanActivateRollingBall()
        {
            FallGuysCharacterController character = MotorAgent.Character;
            return CMSGlobalSettings.EnableCharacterRollingBall && CanGoToState(rollingBallMoveStateID) && CanActivateRollingBallAfterDive() &&
                   !character.IsMantling && !character.IsCarrying && !character.IsStunned;
        }

        public void ResetRollingBallDivePenalty()
        {
            _hasEndedWhileDiving = false;
        }

        /// <summary>
        /// With no dive penalty this is true; with one, both the stood-on and collision timestamps
        /// must come after the deactivation time.
        /// </summary>
        private bool CanActivateRollingBallAfterDive()
        {
            return !_hasEndedWhileDiving || (_hasEndedWhileDiving && 
                                             _character.StoodOnObjectRealTimestamp > _deactivationTimestamp &&
                                             _character.LastCollisionTimestamp > _deactivationTimestamp);
        }

        /// <summary>
        /// The absolute difference means a bounce time ahead of the simulation time also counts as
        /// recent.
        /// </summary>
        public bool HasRecentlyBounced()
        {
            return Mathf.Abs(MotorAgent.GameState.SimulationTime - RollLastBounceTime) < RollingBallRecentBounceBuffer;
        }
        
        #region Data
        /// <summary>
        /// Squared once so per-tick checks compare against sqrMagnitude without a square root.
        /// </summary>
        private void UpdateData()
        {
            float momentumThreshold = _rollingBallData.RollingBallMomentumThreshold;
            _sqrMomentumThreshold = momentumThreshold * momentumThreshold;
        }
        #endregion

        #region State Management
        /// <summary>
        /// The threshold flag and speed boost are refreshed before UpdateMaxSpeed because
        /// GetDesiredMaxSpeed reads both; the base update runs afterwards.
        /// </summary>
        public override void OnManagedFixedUpdateState_Local()
        {
            if (IsEnabled)
            {
                CheckMomentumThreshold();
                UpdateSpeedBoost();
                UpdateMaxSpeed();
            }
            base.OnManagedFixedUpdateState_Local();
        }

        private void UpdateSpeedBoost()
        {
            MotorAgent.SpeedBoostManager.GetCurrentActiveSpeedBoost(MotorAgent.GameState.SimulationTime, out _moveSpeedBoost);
        }
        #endregion

        #region Event Callbacks
        /// <summary>
        /// Only raises the cap; slower forces leave it unchanged.
        /// </summary>
        private void OnExternalForceApplied(Vector3 newVelocity)
        {
            if (newVelocity.sqrMagnitude > MaxSpeedSqr)
            {
                SetMaxSpeed(newVelocity.magnitude);
            }
        }

        /// <summary>
        /// Raises the cap from the collision's relative velocity, or failing that from the body's
        /// own velocity, then records preserved momentum if airborne.
        /// </summary>
        private void OnCollision(Collision collision)
        {
            if (collision.relativeVelocity.sqrMagnitude > MaxSpeedSqr)
            {
                SetMaxSpeed(collision.relativeVelocity.magnitude);
            }
            else if (_characterRigidbody.velocity.sqrMagnitude > MaxSpeedSqr)
            {
                SetMaxSpeed(_characterRigidbody.velocity.magnitude);
            }
            
            // We want to preserve some momentum after a bounce while in the in the air state
            if (CurrentState().ID == rollingBallInAirStateID)
            {
                Vector3 collisionRelativeVelocity = collision.relativeVelocity;
                Vector3 collisionXZVelocity = collisionRelativeVelocity;
                collisionXZVelocity.y = 0f;
                // Below the horizontal minimum the vertical part stays zero; above it, e.g.
                // relative velocity (3, -8, 4) with blend 0.5 gives (3, -4, 4) and momentum about
                // 6.4.
                if (collisionXZVelocity.sqrMagnitude > RollingBallPreserveMomentumMinXZSqr)
                {
                    collisionXZVelocity.y = collisionRelativeVelocity.y * _rollingBallData.RollingBallPreserveMomentumBlend;
                }
                BouncePreservedMomentum = collisionXZVelocity.magnitude;
            }
        }

        /// <summary>
        /// Raises the cap if the bounce velocity exceeds it and always stamps the bounce time used
        /// by HasRecentlyBounced.
        /// </summary>
        public void OnBounce(float simulationTime, Vector3 newVelocity)
        {
            if (newVelocity.sqrMagnitude > MaxSpeedSqr)
            {
                SetMaxSpeed(newVelocity.magnitude);
            }
            
            RollLastBounceTime = simulationTime;
        }

        /// <summary>
        /// Forwards the data to the bounce state, which holds it for its own use.
        /// </summary>
        public void SendCollisionAndDataToBounceState(CollisionBounceData collisionData, CharacterControllerData.RollingBallData.RollingBallBounceData bounceData)
        {
            _bounceState.SetCollisionAndData(collisionData, bounceData);
        }
        #endregion

        /// <summary>
        /// Returns 0 when disabled or in states other than move and in-air; the jump buffer takes
        /// priority over the state-based value.
        /// </summary>
        private float GetMaxBaseSpeed()
        {
            if (!IsEnabled)
            {
                return 0;
            }
            
            if (IsWithinJumpBuffer())
            {
                return GetJumpMaxSpeed();
            }
            // Leaving the jump buffer clears the cache so the next jump recomputes it from the
            // velocity at that time.
            _cachedJumpMaxSpeed = -1;
            
            if (CurrentID == rollingBallMoveStateID)
            {
                return _moveState.MaxBaseSpeed;
            }
            
            if (CurrentID == rollingBallInAirStateID)
            {
                return _inAirState.MaxBaseSpeed;
            }
            
            return 0;
        }

        /// <summary>
        /// Clamped to the gravity velocity limit; the timestamp feeds IsWithinJumpBuffer.
        /// </summary>
        private void SetMaxSpeed(float newMaxSpeed)
        {
            _maxSpeed = Mathf.Min(newMaxSpeed, _character.Data.maxGravityVelocity);
            _lastMaxSpeedOverrideTime = Time.time;
        }
        
        /// <summary>
        /// Rises are applied immediately, drops are limited by the deceleration rate; prev 20,
        /// desired 12, rate 10 and step 0.02 give 19.8. The result is pushed to the move state's
        /// overrides every tick.
        /// </summary>
        private void UpdateMaxSpeed()
        {
            float newMaxSpeed = GetDesiredMaxSpeed();
            float prevMaxSpeed = _maxSpeed;
            if (newMaxSpeed >= prevMaxSpeed)
            {
                _maxSpeed = newMaxSpeed;
            }
            else
            {
                _maxSpeed = Mathf.MoveTowards(prevMaxSpeed, newMaxSpeed, _rollingBallData.RollingBallMaxSpeedDecelerationRate * Time.fixedDeltaTime);
            }
            
            MotorFunctionMovement.UpdateSpeedOverrides(_moveState, _maxSpeed);
        }

        /// <summary>
        /// Always true mid-jump; afterwards true while both the last stood-on time and the last
        /// max-speed override come before the jump time plus 0.25.
        /// </summary>
        private bool IsWithinJumpBuffer()
        {
            if (_character.IsJumping)
            {
                return true;
            }
            
            float jumpBufferEndTime = _character.JumpMotorFunction.LastJumpTimestamp + RollingBallJumpMaxSpeedTimeBuffer;
            return _character.StoodOnObjectTimestamp < jumpBufferEndTime && _lastMaxSpeedOverrideTime < jumpBufferEndTime;
        }

        /// <summary>
        /// Computed once per buffer from the current speed through the curve, and written straight
        /// into _maxSpeed; configured max 15 with curve value 0.8 gives 12.
        /// </summary>
        private float GetJumpMaxSpeed()
        {
            if (_cachedJumpMaxSpeed > 0f)
            {
                return _cachedJumpMaxSpeed;
            }
            
            float velocityMagnitude = _characterRigidbody.velocity.magnitude;
            float maxJumpSpeedFromCurve = _rollingBallData.RollingBallJumpMaxSpeedBySpeedCurve.Evaluate(velocityMagnitude);
            _cachedJumpMaxSpeed = _rollingBallData.RollingBallMaxJumpXZVelocity * maxJumpSpeedFromCurve;
            _maxSpeed = _cachedJumpMaxSpeed;
            return _cachedJumpMaxSpeed;
        }

        /// <summary>
        /// Builds the target by multiplying base speed by surface, slope, threshold and boost
        /// factors; inside the jump buffer only the surface factor applies.
        /// </summary>
        private float GetDesiredMaxSpeed()
        {
            SurfaceModifier surfaceModifier = _character.CurrentSurfaceModifier;
            float maxBaseSpeed = GetMaxBaseSpeed();
            if (surfaceModifier != null)
            {
                maxBaseSpeed *= surfaceModifier.RollingBallData.RollingBallSpeedModifier;
            }
            
            if (IsWithinJumpBuffer())
            {
                return maxBaseSpeed;
            }

            if (CurrentState().ID == rollingBallMoveStateID && _moveState.IsDownhill)
            {
                maxBaseSpeed *= _moveState.SlopeMaxSpeedFactor;
            }
            if (HasReachedRollMomentumThreshold)
            {
                maxBaseSpeed *= _rollingBallData.RollingBallMomentumThresholdMultiplier;
            }

            maxBaseSpeed *= _moveSpeedBoost.GetMoveSpeedMultiplier(MotorAgent.GameState.SimulationTime);
            
            // If the body already moves well beyond the current cap, its speed becomes the target
            // so the cap does not drag it down.
            float maxSpeedIncreaseBuffer = MaxSpeed + MinSpeedDeltaToIncreaseMaxSpeed;
            if (_characterRigidbody.velocity.sqrMagnitude > maxSpeedIncreaseBuffer * maxSpeedIncreaseBuffer)
            {
                maxBaseSpeed = _characterRigidbody.velocity.magnitude;
            }

            return Mathf.Min(maxBaseSpeed, _character.Data.maxGravityVelocity);
        }
        
        /// <summary>
        /// Entering is immediate once speed exceeds the threshold; leaving starts a grace period,
        /// and speeding back up during it cancels the exit. A speed exactly equal to the threshold
        /// neither enters nor starts the exit.
        /// </summary>
        private void CheckMomentumThreshold()
        {
            // Enter threshold
            if (!HasReachedRollMomentumThreshold && _characterRigidbody.velocity.sqrMagnitude > _sqrMomentumThreshold)
            {
                OnMomentumThresholdStateChange(true);
            }
            else if (HasReachedRollMomentumThreshold)
            {
                // Exit threshold: already in the threshold decay time grace period
                if (_isMomentumThresholdDecay)
                {
                    // Back in the threshold, stop the decay
                    if (_characterRigidbody.velocity.sqrMagnitude > _sqrMomentumThreshold)
                    {
                        _isMomentumThresholdDecay = false;
                        return;
                    }
                    
                    // Grace period ended, set state to false
                    if (MotorAgent.GameState.SimulationTime > _momentumThresholdDecayEndTime)
                    {
                        OnMomentumThresholdStateChange(false);
                    }
                }
                
                // Exit threshold: start the decay by setting the grace period end time
                if (!_isMomentumThresholdDecay && _characterRigidbody.velocity.sqrMagnitude < _sqrMomentumThreshold)
                {
                    float decayTime = _rollingBallData.RollingBallMomentumThresholdDecayTime;
                    // A decay time of zero or less drops the flag on the same tick.
                    if (decayTime > 0)
                    {
                        _momentumThresholdDecayEndTime = MotorAgent.GameState.SimulationTime + decayTime;
                        _isMomentumThresholdDecay = true;
                    }
                    else
                    {
                        OnMomentumThresholdStateChange(false);
                    }
                }
            }
        }
        
        /// <summary>
        /// Each change raises a VFX event carrying the new state.
        /// </summary>
        private void OnMomentumThresholdStateChange(bool state)
        {
            HasReachedRollMomentumThreshold = state;
            MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxRollingBallMomentumEvent(state));
        }
        
        #region Rolling Ball Audio
        /// <summary>
        /// Creates at most one loop; the local player gets a 2D event, others a 3D event attached
        /// to their transform and body.
        /// </summary>
        public void CreateRollingBallAudioEvent()
        {
            if (_rollingBallMovingAudio.isValid())
            {
                return;
            }
            var audioEvent = MotorAgent.IsLocalPlayer ? 
                AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.PowerupRollingBallLoop2D) : 
                AudioManager.CreateAudioEventAttached(AudioManager.EventMasterData.PowerupRollingBallLoop3D, MotorAgent.transform, MotorAgent.RigidBody);
            if (audioEvent.HasValue)
            {
                _rollingBallMovingAudio = audioEvent.Value;
                _rollingBallMovingAudio.start();
            }
        }
        public void StopRollingBallAudio()
        {
            // Passed by reference so the stored handle is updated by the key-off call.
            AudioManager.KeyOffAudioEvent(ref _rollingBallMovingAudio);
        }
        /// <summary>
        /// Speed is zeroed while carried; air state comes from ground contact for the local player
        /// and from the state ID for others, sent as 1 or 0.
        /// </summary>
        public void UpdateAudioParameters(float speed)
        {
            if (!_rollingBallMovingAudio.isValid() || _character.Lod_ReadOnly > MinRemoteLODToPlayAudio)
            {
                return;
            }
            float modulatedSpeed = IsBeingCarried ? 0 : _rollingBallData.RollingBallModulatedAudioSpeedCurve.Evaluate(speed);
            bool isInAir = MotorAgent.IsLocalPlayer ? !_character.IsTouchingGround : CurrentID == rollingBallInAirStateID;
            _rollingBallMovingAudio.setParameterByName(AudioManager.EventMasterData.RollingBallSpeedParam, modulatedSpeed);
            _rollingBallMovingAudio.setParameterByName(AudioManager.EventMasterData.SurfaceParam, (int)_character.FXController.CurrentSurfaceAudioMaterialType);
            _rollingBallMovingAudio.setParameterByName(AudioManager.EventMasterData.RollingBallIsInAirParam, ToSingle(isInAir));
        }
        #endregion
        
        /// <summary>
        /// Ignores snapshots unless the mode is enabled and not yet confirmed; a non-inactive
        /// server state confirms it. A detected failure deactivates locally, forces the inactive
        /// state and reports the snapshot as handled.
        /// </summary>
        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            if (!IsEnabled || _hasServerConfirmedRollingBallActivation)
            {
                return false;
            }

            int serverStateId = OrderedStates[stateIndex].ID;
            
            if (serverStateId != InactiveStateID && !_hasServerConfirmedRollingBallActivation)
            {
                _hasServerConfirmedRollingBallActivation = true;
            }
            
            if (HasServerFailedToActivateRollingBall(stateSnapshot, serverStateId))
            {
                GDbg.DebugLogWarning("[MotorFunctionRollingBall] Server has failed activating the Rolling Ball. Trying to cheat? Rollback player and deactivate Rolling Ball.");
                DeactivateRollingBall();
                ForceState(InactiveStateID);
                return true;
            }
            
            return base.ShouldApplyStateSnapshot(stateSnapshot, stateIndex);
        }

        /// <summary>
        /// Failure needs the server inactive, no confirmation, a snapshot newer than the current
        /// state's start frame, and more than two seconds since activation.
        /// </summary>
        private bool HasServerFailedToActivateRollingBall(NetMotorAgentStateSnapshot stateSnapshot, int serverStateId)
        {
            return IsEnabled && serverStateId == InactiveStateID && 
                   !_hasServerConfirmedRollingBallActivation && 
                   stateSnapshot.FrameNumber > CurrentState().StateBeginFrameNumber && 
                   MotorAgent.GameState.SimulationTime > _rollingBallActivationTime + MaxRollingBallActivationServerTime;
        }
    }
}
