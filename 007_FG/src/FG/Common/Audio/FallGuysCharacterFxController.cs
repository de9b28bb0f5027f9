/*
 * Drives one fall guy's footstep, surface and impact audio, and its footstep, continuous-surface
 * and speed-boost visual effects. OnManagedUpdate works only at high LOD. It reads the animator's
 * footstep curve to fire footstep sounds and effects, keeps a single pooled continuous particle
 * effect matched to the character controller's current surface modifier, and steps a small state
 * machine that switches speed-boost effects for the local player. Volume triggers feed an ordered
 * buffer; while a volume modifier is set, effects sit on the volume's upper face and its audio
 * material replaces the surface material. Collisions reported through HandleObjectCollisionAudio
 * are split into character, dynamic-object and static-surface impacts, each gated by per-material
 * cooldowns and by strength or angle thresholds.
 */
using System;
using System.Collections.Generic;
using FG.Common.Character;
using FG.Common.FSM;
using FG.Common.LODs;
using static FG.Common.ParticleSystemPool;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using AudioMaterialType = AudioConsts.AudioMaterialType;

namespace FG.Common.Audio
{
    public sealed class FallGuysCharacterFxController : FGBehaviour,  IAudioMaterialImpactResponse
    {
        /// <summary>
        /// A velocity magnitude at or above this picks the run footstep event instead of walk.
        /// </summary>
        private const float _PlayerVelocityRunningThreshold = 5f;
        /// <summary>
        /// The folded angle (0 to 90 degrees) between horizontal velocity and the contact normal
        /// must be below this for a static-surface contact to make any sound.
        /// </summary>
        private const float _PlayerAngleHitStaticSurfaceThreshold = 60f;
        /// <summary>
        /// Minimum impact strength for hitting another character, and below it for dynamic objects
        /// whose ObjectAudio does not override the threshold.
        /// </summary>
        private const float _PlayerImpactStrengthFallGuyThreshold = 13f;
        private const float _PlayerImpactStrengthDynamicObjectThreshold = 20f;
        /// <summary>
        /// Animator float hashed once; each change of its sign marks a footstep.
        /// </summary>
        private static readonly int _footstepsParam = (int) new HashedAnimatorString("Footsteps");

        [SerializeField] [Header("References")]
        private FallGuyVFXController _vfxController;

        [SerializeField] private FallGuysCharacterController _characterController;
        [SerializeField] private Animator _animator;
        /// <summary>
        /// Volumes currently overlapped, in entry order and without duplicates; index 0 is treated
        /// as the main one for surface height and for restoring state after an exit.
        /// </summary>
        private readonly List<COMMON_VolumeSurfaceModifier> _currentVolumeModifierBuffer = new();

        /// <summary>
        /// Transform of the volume whose modifier is current; its up vector orients volume effects,
        /// and it is null when no volume remains.
        /// </summary>
        private Transform _currentVolumeTransform;
        /// <summary>
        /// True only while speed-boost VFX has been activated for the local player, so
        /// ResetSpeedBoost deactivates at most once.
        /// </summary>
        private bool _speedBoostFXActive = false;
        /// <summary>
        /// Remaining boost time seen on the previous frame, compared against the new value to
        /// detect an extended boost.
        /// </summary>
        private float _speedBoostPrevDuration = 0;

        /// <summary>
        /// Created in Start and stepped only from the high-LOD path of OnManagedUpdate.
        /// </summary>
        private FSM.StateMachine<SpeedBoostBaseState> _speedBoostFsm;
        public float AudioVisibilityModifier { get; set; } = 1.0f;
        public AudioMaterialType LastHitSurface { get; set; } = AudioMaterialType.None;

        public VolumeModifier CurrentVolumeModifier { get; private set; }

        public FallGuyVFXController VFXController => _vfxController;

        public AudioMaterialType CurrentVolumeAudioMaterialType { get; private set; }
        private AudioMaterialType _currentSurfaceAudioMaterialType;

        /// <summary>
        /// The volume's material wins whenever it is not None: a volume of None over a surface of X
        /// reads X. The setter only stores the surface value, so a value assigned inside a volume
        /// shows only after the volume type returns to None.
        /// </summary>
        public AudioMaterialType CurrentSurfaceAudioMaterialType
        {
            get
            {
                return CurrentVolumeAudioMaterialType != AudioMaterialType.None ? CurrentVolumeAudioMaterialType : _currentSurfaceAudioMaterialType;
            }
            set
            {
                _currentSurfaceAudioMaterialType = value;
            }
        }

        private float _previousFootstepValue = 0.0f;
        private float _currentFootstepValue = 0.0f;
        /// <summary>
        /// Last ground raycast hit from UpdateLastHit; its point and normal place effects whenever
        /// no volume modifier is set.
        /// </summary>
        RaycastHit _hit;

        public float LastMaterialHitTimestamp { get; set; }
        /// <summary>
        /// Starting at float.MinValue lets the first still-standing volume check pass whatever the
        /// delay is.
        /// </summary>
        private float _volumeVFXLastPlayedTime = float.MinValue;

        private void Start( ) { SetupSpeedBoostFsm(); }

        /// <summary>
        /// Passes true so the speed-boost effect is removed instantly rather than faded.
        /// </summary>
        private void OnDestroy( ) { ResetSpeedBoost(true); }

        /// <summary>
        /// Below LodLevel.High nothing runs, so footsteps, continuous effects and speed-boost state
        /// pause for lower-detail characters.
        /// </summary>
        public void OnManagedUpdate(float deltaTime, LodLevel cachedLod)
        {
            if (cachedLod == LodLevel.High)
            {
                HandleFootstepFX();
                HandleContinuousFX();

                UpdateSpeedBoost();
            }
        }

        public void UpdateLastHit(RaycastHit hit) { _hit = hit; }

        /// <summary>
        /// Keeps at most one continuous effect for the current surface modifier; nothing happens
        /// while that surface is null or unchanged.
        /// </summary>
        private void HandleContinuousFX()
        {
            SurfaceModifier newContinuousSurface = _characterController
               .CurrentSurfaceModifier;
            if (newContinuousSurface == null || newContinuousSurface == _cachedSurfaceDefinition)
            {
                return;
            }

            // On a surface change the old pooled effect goes back to the pool and the cache is
            // cleared before any new effect is chosen.
            if (_particleHandle != null && _cachedSurfaceDefinition != newContinuousSurface)
            {
                _particleHandle.Return();
                _particleHandle = null;
                _cachedSurfaceDefinition = null;
            }

            // Surfaces without pool data, or with PlayContinuousVFX off, end up with no effect;
            // since the cache is now cleared, they are checked again every frame.
            if (newContinuousSurface.ContinuousVFXPoolData == null)
            {
                return;
            }

            if (!newContinuousSurface.PlayContinuousVFX)
            {
                return;
            }

            // Inside a volume the effect sits on the volume's upper face and faces its up vector;
            // otherwise it uses the last ground hit.
            if (CurrentVolumeModifier != null)
            {
                _particleHandle = _vfxController.TriggerContinuousVFX(CalculateCurrentVolumeSurfacePosition(), _currentVolumeTransform.up,
                    _characterController.transform, _characterController.CurrentSurfaceModifier);
            }
            else
            {
                _particleHandle = _vfxController.TriggerContinuousVFX(_hit.point, _hit.normal, _characterController.transform,
                    _characterController.CurrentSurfaceModifier);
            }

            if (_particleHandle == null)
            {
                return;
            }

            // The surface is cached only after a handle was returned, so a failed trigger is
            // retried on the next frame.
            _cachedSurfaceDefinition = newContinuousSurface;
        }

        /// <summary>
        /// Pooled effect for _cachedSurfaceDefinition; both are set and cleared together.
        /// </summary>
        private ParticleHandle _particleHandle = null;
        private SurfaceModifier _cachedSurfaceDefinition = null;

        private void HandleFootstepFX()
        {
            bool validHit = false;
            // Shifting the previous value first lets the crossing test below compare two
            // consecutive animator samples.
            _previousFootstepValue = _currentFootstepValue;
            _currentFootstepValue = _animator.GetFloat(_footstepsParam);

            //negative means invalidity, positive means validity
            //-1 means initialised state 
            if ( _currentFootstepValue >= 0 && _previousFootstepValue < 0 ||
                _currentFootstepValue <= 0 && _previousFootstepValue > 0)
            {
                // A footstep is a sign crossing: -0.3 then 0.2 passes the first test, 0.5 then
                // -0.1 the second, while 0 then 0 or 0.4 then 0.6 pass neither, so each crossing
                // fires once.
                validHit = true;
                PlayFootstepSound();
            }

            if (CurrentVolumeModifier != null)
            {
                // Because of short-circuiting, CheckForAutoVolumeVFX is not evaluated, and its
                // timer not reset, on frames that already have a real footstep.
                if (validHit || CheckForAutoVolumeVFX())
                {
                    _vfxController.TriggerFootstepVFX(CalculateCurrentVolumeSurfacePosition(), _currentVolumeTransform.up,
                        _characterController.CurrentSurfaceModifier);
                }
            }
            else
            {
                // Outside volumes, effects appear only on real footsteps.
                if (validHit)
                {
                    _vfxController.TriggerFootstepVFX(_hit.point, _hit.normal, _characterController.CurrentSurfaceModifier);
                }
            }
        }

        /// <summary>
        /// Entering a volume already in the buffer does nothing. Otherwise the volume is added and
        /// its collider material chooses the modifier. If no modifier maps to that material,
        /// CurrentVolumeModifier becomes null while the volume stays buffered and the transform and
        /// audio type keep their earlier values.
        /// </summary>
        public void HandleEnterVolumeModifier(COMMON_VolumeSurfaceModifier volume, Collider other)
        {
            if (_currentVolumeModifierBuffer.Contains(volume))
            {
                return;
            }

            _currentVolumeModifierBuffer.Add(volume);
            CurrentVolumeModifier = Singleton<PhysicsManager>.Instance.GetVolumeModifier(other.sharedMaterial);

            if (CurrentVolumeModifier == null)
            {
                return;
            }

            _currentVolumeTransform = volume.transform;
            var newVolumeObject = volume.gameObject;

            newVolumeObject.TryGetComponent(out ObjectAudio objectAudio);

            // Volumes without ObjectAudio report None, which lets the surface material show
            // through CurrentSurfaceAudioMaterialType.
            CurrentVolumeAudioMaterialType = objectAudio != null ? objectAudio.AudioMaterialType : AudioMaterialType.None;

            // Raises an impact VFX event on the volume's upper face, using the magnitude of
            // vertical velocity as impact strength together with a zero vector.
            _characterController.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxImpactEvent(
                newVolumeObject,
                Math.Abs(_characterController.RigidBody.velocity.y),
                Vector3.zero,
                _currentVolumeTransform.up,
                CalculateCurrentVolumeSurfacePosition(),
                other,
                VfxImpactEvent.ImpactType.Normal,
                CurrentVolumeModifier));
        }

        /// <summary>
        ///   Calculate visual FX position if we're going to be using volume y in case we hit the side of one
        ///   This is because the visual FX is spawned using a raycast from the fall guy to the ground,
        ///   so if an object happens to be floating 100 km above the ground, don't want spawn visual FX underneath that floating object
        /// </summary>
        private Vector3 CalculateCurrentVolumeSurfacePosition()
        {
            // The reference point is one unit along the character's up from its position, and it
            // is returned unchanged when no volume is buffered.
            var volumeReferencePoint = CachedTransform.position + CachedTransform.up;

            //Assume the first current volume modifier is the main one (no proper way to know for now)
            var latestVolumeModifier =
                _currentVolumeModifierBuffer.Count > 0 ? _currentVolumeModifierBuffer[0] : null;
            if (latestVolumeModifier == null)
            {
                return volumeReferencePoint;
            }

            // Converts into the current volume's local space, replaces local y with LocalUpperY of
            // buffer entry 0, then converts back: local (2, -3, 1) with LocalUpperY 0.5 becomes
            // (2, 0.5, 1), following the character sideways but resting on the top face.
            volumeReferencePoint = _currentVolumeTransform.InverseTransformPoint(volumeReferencePoint);

            volumeReferencePoint.y = latestVolumeModifier.LocalUpperY;
            volumeReferencePoint = _currentVolumeTransform.TransformPoint(volumeReferencePoint);

            return volumeReferencePoint;
        }

        /// <summary>
        /// Leaving a volume that is not buffered does nothing. After removal, state is rebuilt from
        /// buffer entry 0; if that material maps to no modifier, CurrentVolumeModifier becomes null
        /// and the transform and audio type keep their previous values. An empty buffer clears all
        /// three.
        /// </summary>
        public void HandleExitVolumeModifier(COMMON_VolumeSurfaceModifier volume, Collider other)
        {
            if (!_currentVolumeModifierBuffer.Contains(volume))
            {
                return;
            }

            _currentVolumeModifierBuffer.Remove(volume);
            if (_currentVolumeModifierBuffer.Count > 0)
            {
                var lastVolume = _currentVolumeModifierBuffer[0];
                // The modifier, transform and audio type all come from the first volume still in
                // the buffer.
                CurrentVolumeModifier = Singleton<PhysicsManager>.Instance.GetVolumeModifier(lastVolume.Collider.sharedMaterial);
                if (CurrentVolumeModifier != null)
                {
                    _currentVolumeTransform = lastVolume.transform;
                    lastVolume.gameObject.TryGetComponent(out ObjectAudio objectAudio);
                    CurrentVolumeAudioMaterialType = objectAudio != null ? objectAudio.AudioMaterialType : AudioMaterialType.None;
                }
            }
            else
            {
                CurrentVolumeModifier = null;
                _currentVolumeTransform = null;
                CurrentVolumeAudioMaterialType = AudioMaterialType.None;
            }
        }
        /// <summary>
        ///   Initializes volumes to none, regardless of if we might be spawning inside a collider
        /// </summary>
        public void SetInitialSurfaceModifier()
        {
            // Clears the current values but leaves the overlapped-volume buffer as it is.
            CurrentSurfaceAudioMaterialType = AudioMaterialType.None;
            CurrentVolumeModifier = null;
            CurrentVolumeAudioMaterialType = AudioMaterialType.None;
        }

        /// <summary>
        ///   Sound that plays when fallguys play footsteps, for running and walking
        ///   The footstep sound is adjusted to surface type (as stored in this.CurrentSurfaceAudioMaterialType)
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        private void PlayFootstepSound()
        {
            // Magnitude 6 picks Run and 4.9 picks Walk; either event takes the current surface
            // material.
            PlaySurfaceSound(
                _characterController.AnimatedPlayerVelocity.magnitude >= _PlayerVelocityRunningThreshold
                    ? AudioManager.EventMasterData.Run
                    : AudioManager.EventMasterData.Walk);
        }

        /// <summary>
        ///   Object contact sounds
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        public void HandleObjectCollisionAudio(GameObject go, Vector3 contactNormal, float impactStrength, Vector3 contactPoint)
        {
            // Fix for potential null reference exception in FallGuysAudioController.HandleObjectCollisionAudio()
            // since the method call path originates from HandleCollisionWithStaticObject() method in FallGuysCharacterSurfacesController only
            // (when going with the intended events system, C# events are also not supported).
            // So need to ensure `_characterController.Data` is not going to be null.
            if (!AudioManager.CanCharacterPlayAudio(_characterController))
            {
                return;
            }

            // Only high-LOD characters that are not rolling make contact sounds.
            if (_characterController.Lod_ReadOnly != LodLevel.High)
            {
                return;
            }

            if (_characterController.IsRollingBall)
            {
                return;
            }

            const int _playerLayer = 9;
            const int _allFallguysLayer = 14;
            const int _playerLocalLayer = 11;

            if (go != null)
            {
                // Objects on any of these three layers are handled as character hits with the
                // FallGuy material and the fixed threshold.
                if (go.layer == _playerLayer || go.layer == _allFallguysLayer || go.layer == _playerLocalLayer)
                {
                    HandleDynamicObjectAudio(AudioMaterialType.FallGuy, impactStrength, _PlayerImpactStrengthFallGuyThreshold, contactPoint);
                    return;
                }

                // An ObjectAudio not marked as a surface makes the object dynamic, with its own
                // threshold when OverrideImpactForceThreshold is set.
                go.TryGetComponent(out ObjectAudio objAudio);

                //This prevents surfaces from also emitting an object impact
                if (objAudio != null && !objAudio.IsSurface)
                {
                    HandleDynamicObjectAudio(objAudio.AudioMaterialType,
                        impactStrength,
                        objAudio.OverrideImpactForceThreshold ? objAudio.ImpactForceThreshold : _PlayerImpactStrengthDynamicObjectThreshold,
                        contactPoint);

                    return;
                }

                // Everything else is treated as a static surface, using None when the object has
                // no ObjectAudio.
                HandleNonDynamicObjectAudio(objAudio != null ? objAudio.AudioMaterialType : AudioMaterialType.None, impactStrength, contactNormal, contactPoint);
            }
            else
            {
                // A contact without a GameObject is treated as a Soft static surface.
                HandleNonDynamicObjectAudio(AudioMaterialType.Soft, impactStrength, contactNormal, contactPoint);
            }
        }

        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        private void HandleDynamicObjectAudio(AudioMaterialType materialType, float impactStrength, float impactThreshold, Vector3 contactPoint)
        {
            // Cooldown is checked before strength and restarted only when a sound plays: with
            // threshold 13, a strength of 12 neither plays nor touches the cooldown.
            if (this.IsAudioMaterialInCooldown(materialType))
            {
                return;
            }

            if (impactStrength < impactThreshold)
            {
                return;
            }

            this.ResetAudioMaterialCooldown(materialType);
            PlayImpactAudio(contactPoint, materialType, impactStrength);
        }

        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        private void HandleNonDynamicObjectAudio(AudioMaterialType materialType, float impactStrength, Vector3 contactNormal, Vector3 contactPoint)
        {
            if (this.IsAudioMaterialInCooldown(materialType))
            {
                return;
            }

            // Only horizontal movement counts when judging how head-on the contact is.
            var directionOfForce = _characterController.AnimatedPlayerVelocity;
            directionOfForce.y = 0;

            var contactAngle = Vector3.Angle(directionOfForce, contactNormal);

            // Folding makes both faces of a surface alike: 180 degrees becomes 0 and passes, while
            // a floor normal against horizontal motion gives 90 and is rejected.
            if (contactAngle > 90)
            {
                contactAngle = 180 - contactAngle;
            }

            if (contactAngle >= _PlayerAngleHitStaticSurfaceThreshold)
            {
                return;
            }

            // The cooldown restarts once the angle test passes, before the slope choice, so both
            // branches use it up.
            this.ResetAudioMaterialCooldown(materialType);

            var slopeAngle = Vector3.Angle(contactNormal, Vector3.up);
            // Slopes steeper than maxSlopeIncline play an impact; gentler ones play a normal
            // footstep, which uses the current surface material rather than materialType.
            if (slopeAngle > _characterController.Data.maxSlopeIncline)
            {
                //"Ground climb fail - Clip" sound
                PlayImpactAudio(contactPoint, materialType, impactStrength);
            }
            else
            {
                PlayFootstepSound();
            }
        }

        /// <summary>
        ///   Sound that plays for normal (not soft surface) contact, such as bumping into obstacles which can play fallguy impact sounds too
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        public void PlayImpactAudio(Vector3 pos, AudioMaterialType surface, float strength)
        {
            // Capacity 4 with three entries; the same container goes to both events.
            var audioParams = new AudioParamContainer(4);

            audioParams.AddBool(_characterController.IsStunned);
            audioParams.AddFloat(AudioManager.EventMasterData.SurfaceParam, (int) surface);
            audioParams.AddFloat(AudioManager.EventMasterData.ImpactStrengthParam, strength);

            AudioManager.PlayCharacterAudio(AudioManager.EventMasterData.Impact,
                _characterController,
                pos,
                audioParams);

            // The voice hit plays at the character's position, while the impact plays at the
            // contact point.
            AudioManager.PlayCharacterAudio(AudioManager.EventMasterData.VO_Hit,
                _characterController,
                _characterController.CachedTransform.position,
                audioParams);
        }

        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        public void PlaySurfaceSound(AudioEvent2D3DPairSO pair) { PlaySurfaceSound(pair, CurrentSurfaceAudioMaterialType, AudioManager.EventMasterData.SurfaceParam); }

        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        public void PlaySurfaceSound(AudioEvent2D3DPairSO pair, AudioMaterialType surface, string paramName)
        {
            // The surface enum is passed as its integer value in a float parameter; without a
            // character controller the sound is placed at the origin.
            var audioParams = new AudioParamContainer(2);
            audioParams.AddFloat(paramName, (int) surface);
            var pos = _characterController != null ? _characterController.CachedTransform.position : Vector3.zero;
            AudioManager.PlayCharacterAudio(pair,
                _characterController,
                pos,
                audioParams);
        }

        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        public void PlaySoundOnCharacter(AudioEvent2D3DPairSO pair)
        {
            // Chooses the local or remote variant of the event pair by IsLocalPlayer and plays it
            // at this component's own position.
            if (!AudioManager.CanCharacterPlayAudio(_characterController))
            {
                return;
            }

            AudioManager.PlayOneShot(pair.GetAudioEvent(_characterController.IsLocalPlayer), CachedTransform.position);
        }

        /// <summary>
        /// Checks whether the current volume should play its VFX while the character stands still.
        /// Only plays for characters that aren't remote on a client, or that are at high LOD,
        /// and no more often than the volume's configured delay allows
        /// </summary>
        private bool CheckForAutoVolumeVFX()
        {
            // Gives true at most once per PlayVFXWhenStillDelay: with a delay of 0.5 and a last
            // play at 10.0, Time.time 10.4 gives false and 10.51 gives true and records 10.51.
            if (CurrentVolumeModifier == null || !CurrentVolumeModifier.PlayVFXWhenStill)
            {
                return false;
            }

            if ((!_characterController.IsRemoteCharacterOnClient || _characterController.Lod_ReadOnly == LodLevel.High)
                && Time.time > _volumeVFXLastPlayedTime + CurrentVolumeModifier.PlayVFXWhenStillDelay)
            {
                _volumeVFXLastPlayedTime = Time.time;
                return true;
            }

            return false;
        }

        #region SPEED_BOOST

        /// <summary>
        /// Reached only from the high-LOD path, so boost effects are not updated at lower LOD.
        /// </summary>
        private void UpdateSpeedBoost( ) { _speedBoostFsm.UpdateState(); }

        /// <summary>
        /// Acts only for the local player with an active effect, and clears the flag so repeated
        /// calls do nothing; _speedBoostPrevDuration is left alone.
        /// </summary>
        public void ResetSpeedBoost(bool instantlyWithReset)
        {
            if (_characterController.IsLocalPlayer)
            {
                if (_speedBoostFXActive)
                {
                    _vfxController.DeactivateSpeedBoostVFX(instantlyWithReset);
                    _speedBoostFXActive = false;
                }
            }
        }

        private void SetupSpeedBoostFsm()
        {
            // Both states share the same machine, controllers and this component; the waiting
            // state is added before the active one, then Init and Begin start the machine.
            _speedBoostFsm = new FSM.StateMachine<SpeedBoostBaseState>();
            var active = new SpeedBoostActiveState();
            active.Initialise(_speedBoostFsm, _characterController, _vfxController, this);

            var waiting = new SpeedBoostWaitingState();
            waiting.Initialise(_speedBoostFsm, _characterController, _vfxController, this);
            _speedBoostFsm.AddState(waiting);

            _speedBoostFsm.AddState(active);

            _speedBoostFsm.Init();
            _speedBoostFsm.Begin();
        }

        /// <summary>
        /// States reach the owning component's private fields through fxController, and Initialise
        /// must run before the state is added to a machine.
        /// </summary>
        public abstract class SpeedBoostBaseState : State
        {
            private FallGuysCharacterController characterController;
            protected FSM.StateMachine<SpeedBoostBaseState> stateMachine;
            protected FallGuysCharacterFxController fxController;
            protected FallGuyVFXController VFXController;


            public void Initialise(FSM.StateMachine<SpeedBoostBaseState> fsm, FallGuysCharacterController fgcc,
                FallGuyVFXController vfxController, FallGuysCharacterFxController characterFxController)
            {
                stateMachine = fsm;
                characterController = fgcc;
                fxController = characterFxController;
                VFXController = vfxController;
            }

            /// <summary>
            /// Requires a live controller that is both the local player and controlled locally;
            /// every state hook returns early otherwise.
            /// </summary>
            protected bool IsLocalPlayer( ) => characterController
                                            && characterController.IsLocalPlayer
                                            && characterController.IsControlledLocally;

            /// <summary>
            /// Reads simulation time from the motor agent's game state; the remaining duration is 0
            /// whenever no boost is active.
            /// </summary>
            protected void GetData(out float simTime, out float duration, out bool isCurrentlyActive,
                out SpeedBoostInstance speedBoost)
            {
                simTime = characterController.MotorAgent.GameState.SimulationTime;
                isCurrentlyActive = characterController.SpeedBoostManager.GetCurrentActiveSpeedBoost(simTime, out speedBoost);
                duration = isCurrentlyActive ? speedBoost.GetRemainingTime(simTime) : 0f;
            }
        }

        private class SpeedBoostWaitingState : SpeedBoostBaseState
        {
            protected override void OnUpdateState()
            {
                base.OnUpdateState();

                if (!IsLocalPlayer())
                {
                    return;
                }

                GetData(out float simTime, out float duration, out bool isCurrentlyActive, out SpeedBoostInstance speedBoost);

                // While waiting, the stored duration follows the current value, which is 0 when no
                // boost is active; a boost becoming active moves to the active state.
                fxController._speedBoostPrevDuration = duration;
                if (isCurrentlyActive)
                {
                    stateMachine.SetState(GetID<SpeedBoostActiveState>());
                }
            }
        }

        private class SpeedBoostActiveState : SpeedBoostBaseState
        {
            protected override void OnBegin()
            {
                base.OnBegin();

                if (!IsLocalPlayer())
                {
                    return;
                }

                GetData(out float simTime, out float duration, out bool isCurrentlyActive, out SpeedBoostInstance speedBoost);

                // Starts the effect with the remaining time, sets its threshold from the current
                // speed multiplier, and starts the first-boost audio.
                VFXController.ActivateSpeedBoostVFX(duration);
                VFXController.UpdateVFXSecondThreshold(speedBoost.GetMoveSpeedMultiplier(simTime));
                fxController._speedBoostFXActive = true;
                fxController._speedBoostPrevDuration = duration;
                AudioMixing.Instance.OnFirstSpeedBoost(speedBoost, simTime);
            }

            protected override void OnUpdateState()
            {
                base.OnUpdateState();

                if (!IsLocalPlayer())
                {
                    return;
                }

                GetData(out var simTime, out float duration, out var isCurrentlyActive, out var speedBoost);

                var speedMultiplier = speedBoost.GetMoveSpeedMultiplier(simTime);

                // A longer remaining time than last frame means the boost was extended: 2.0
                // followed by 4.5 refreshes when the threshold update returns false, while 2.0
                // followed by 1.98 does not.
                if (!VFXController.UpdateVFXSecondThreshold(speedMultiplier, duration) && duration > fxController._speedBoostPrevDuration)
                {
                    VFXController.SpeedBoostRefreshIfOnSameThreshold(duration);
                }

                fxController._speedBoostPrevDuration = duration;

                // Follow-up boost audio is sent only while the boost loop instance is valid.
                if (AudioMixing.Instance.IsSpeedBoostLoopInstanceValid())
                {
                    AudioMixing.Instance.OnSubsequentSpeedBoost(speedBoost, simTime);
                }

                // The switch back to waiting comes after this frame's effect and audio updates.
                if (!isCurrentlyActive)
                {
                    stateMachine.SetState(GetID<SpeedBoostWaitingState>());
                }
            }

            protected override void OnEnd()
            {
                base.OnEnd();

                if (!IsLocalPlayer())
                {
                    return;
                }

                GetData(out var simTime, out float duration, out var isCurrentlyActive, out var speedBoost);

                // Ending the state fades the effect instead of cutting it, then resets the boost
                // audio.
                fxController.ResetSpeedBoost(false);
                fxController._speedBoostPrevDuration = duration;

                AudioMixing.Instance.ResetSpeedBoost(false);
            }
        }

        #endregion
    }
}
