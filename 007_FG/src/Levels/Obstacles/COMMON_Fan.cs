/*
 * Extends a directional force with fan behaviour: scaled wind visuals, a rotation animation
 * toggled with the force, an optional server-side break of mutual grabs, and looping sounds. Each
 * frame, Update checks whether audio may play, meaning audio is allowed, the fan is active and the
 * listener is within range of _transformOverride. It starts or stops the wind and mill events only
 * when that result changes. A separate inside-wind sound is toggled by whether any pushed
 * character is the local player. The _lastFulfilled flags hold the previous results, so events are
 * created once per transition.
 */
using FMOD.Studio;
using FMODUnity;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Obstacles
{
    using Common;

    public class COMMON_Fan : COMMON_DirectionalForce
    {
        [AudioEvent]
        [SerializeField]
        private string _windAudioToPlay = null;

        [AudioEvent]
        [SerializeField]
        private string _insideWindAudioToPlay = null;

        [AudioEvent]
        [SerializeField]
        private string _millAudioToPlay = null;

        /// <summary>
        /// Supplies the position for distance checks and the object that sounds attach to; Start
        /// falls back to this object's transform when it is unset.
        /// </summary>
        [SerializeField]
        private Transform _transformOverride = null;

        [SerializeField]
        private float _maxDistanceToListenerToPlaySound = 60f;
        [SerializeField]
        private bool _forceBreakPlayerMuturalGrab = false;

        [SerializeField]
        private VfxWindScaleDynamic _fanVfx;
        [Header("Vfx")]
        [SerializeField]
        private bool _useCapsuleColliderToCalculateWindWidth = false;
        [SerializeField]
        private float _windWidthMultiplier = 0.25f;
        [SerializeField]
        private Animations.AnimRotateObject _rotateAnim;

        private EventInstance _windAudioEvt;
        private EventInstance _insideWindAudioEvt;
        private EventInstance _millAudioEvt;

        private bool _lastFulfilledConditionWind = false;
        private bool _lastFulfilledConditionInsideWind = false;
        
        private float _maxDistanceToListenerToPlaySoundSqr = 0f;

        private void Start()
        {
            if (_transformOverride == null)
            {
                _transformOverride = CachedTransform;
            }

            // Squared once so Update compares against sqrMagnitude; 60 becomes 3600.
            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        private void OnDisable()
        {
            // Stopping is skipped when no AudioManager instance exists.
            if (Singleton<AudioManager>.HasInstance) 
            {
                AudioManager.StopAudioEvent(ref _windAudioEvt);
                AudioManager.StopAudioEvent(ref _insideWindAudioEvt); 
                AudioManager.StopAudioEvent(ref _millAudioEvt);
            }
            // Clearing the flags makes the first Update after re-enabling see a transition and
            // start the sounds again.
            _lastFulfilledConditionWind = false;
            _lastFulfilledConditionInsideWind = false;
        }

        protected override void Init()
        {
            base.Init();
            // The visual length comes from the base class's collider distance and the width from
            // GetVfxWidth.
            _fanVfx.SetScale(_colliderDistance, GetVfxWidth());            
        }

        private float GetVfxWidth()
        {
            // Falls back to the transform's x scale when the capsule option is off or no collider
            // is set; otherwise a radius of 4 with multiplier 0.25 gives width 1.
            if (!_useCapsuleColliderToCalculateWindWidth || _collider == null)
            {
                return transform.localScale.x;
            }
            return _collider.radius * _windWidthMultiplier;
        }

        protected sealed override void ApplyCharacterForce(FallGuysCharacterController fcc, float forceScaleFactor = 1f)
        {
            // Grab breaking happens only on the game server and before the push, while the base
            // push runs in every case.
            if (_forceBreakPlayerMuturalGrab && GameState.IsGameServer)
            {
                fcc.PlayerGrabMotorFunction.AttemptBreakMutualGrab();
            }
            
            base.ApplyCharacterForce(fcc, forceScaleFactor);
        }

        public override void SetForceActive(bool enabled)
        {
            base.SetForceActive(enabled);
            // Visuals and rotation follow the force here, and audio follows it through _isActive
            // in Update.
            _fanVfx.SetVfxActive(enabled);
            _rotateAnim.enabled = enabled;
        }

        private void Update()
        {
            bool fulfilledMinimumConditionForPlayingAudio = AudioManager.CanLevelElementPlayAudio(false) && _isActive;

            if (fulfilledMinimumConditionForPlayingAudio)
            {
                // Check audio distance;_transformOverride may or may not be the ICC doing the wind; either way, it seems to be a reasonable stand-in for CachedTransform
                float squaredDistance = (AudioManager.Instance.Listener.transform.position - _transformOverride.position).sqrMagnitude;

                fulfilledMinimumConditionForPlayingAudio = squaredDistance <= _maxDistanceToListenerToPlaySoundSqr;
            }

            // Starts only on a false-to-true change and stops only on a true-to-false change, so
            // events are not recreated every frame.
            if (fulfilledMinimumConditionForPlayingAudio && !_lastFulfilledConditionWind)
            {
                StartWindEvent();
                StartMillEvent();
            }
            else if (_lastFulfilledConditionWind && !fulfilledMinimumConditionForPlayingAudio)
            {
                StopWindEvent();
                StopMillEvent();
            }
            _lastFulfilledConditionWind = fulfilledMinimumConditionForPlayingAudio;

            // Inside-wind needs the main audio condition as well, so losing it also stops the
            // inside-wind sound through the branch below.
            bool isWindInsideBy = false;
            if (fulfilledMinimumConditionForPlayingAudio)
            {
                foreach(var fcc in _charactersToPush)
                {
                    // Only the local player counts, so other characters in the wind never trigger
                    // the inside sound on this machine.
                    if (fcc.IsLocalPlayer)
                    {
                        isWindInsideBy = true;
                        break;
                    }
                }
            }

            if (isWindInsideBy && !_lastFulfilledConditionInsideWind)
            {
                StartInsideWindEvent();
            }
            else if (_lastFulfilledConditionInsideWind && !isWindInsideBy)
            {
                StopInsideWindEvent();
            }
            _lastFulfilledConditionInsideWind = isWindInsideBy;
        }

        private void StartWindEvent()
        {
            if (!string.IsNullOrEmpty(_windAudioToPlay))
            {
                // The sound is attached to _transformOverride and its Rigidbody, if it has one, so
                // it follows the fan. A null result leaves the previous handle untouched and
                // starts nothing.
                EventInstance? eventInstance = AudioManager.CreateAudioEventAttached(_windAudioToPlay, _transformOverride, _transformOverride.GetComponent<Rigidbody>());

                if (eventInstance != null)
                {
                    _windAudioEvt = eventInstance.Value;
                    _windAudioEvt.start();
                }
            }
        }

        private void StopWindEvent()
        {
            // isValid skips stopping a handle that was never created or has already been released.
            if (_windAudioEvt.isValid())
            {
                AudioManager.StopAudioEvent(ref _windAudioEvt);
            }
        }

        private void StartInsideWindEvent()
        {
            if (!string.IsNullOrEmpty(_insideWindAudioToPlay))
            {
                EventInstance? eventInstance = AudioManager.CreateAudioEventAttached(_insideWindAudioToPlay, _transformOverride, _transformOverride.GetComponent<Rigidbody>());

                if (eventInstance != null)
                {
                    _insideWindAudioEvt = eventInstance.Value;
                    _insideWindAudioEvt.start();
                }
            }
        }

        private void StopInsideWindEvent()
        {
            if (_insideWindAudioEvt.isValid())
            {
                AudioManager.StopAudioEvent(ref _insideWindAudioEvt, false);
            }
        }

        private void StartMillEvent()
        {
            if (!string.IsNullOrEmpty(_millAudioToPlay))
            {
                EventInstance? eventInstance = AudioManager.CreateAudioEventAttached(_millAudioToPlay, _transformOverride, _transformOverride.GetComponent<Rigidbody>());

                if (eventInstance != null)
                {
                    _millAudioEvt = eventInstance.Value;
                    _millAudioEvt.start();
                }
            }
        }

        private void StopMillEvent()
        {
            if (_millAudioEvt.isValid())
            {
                AudioManager.StopAudioEvent(ref _millAudioEvt, false);
            }
        }
    }
}
