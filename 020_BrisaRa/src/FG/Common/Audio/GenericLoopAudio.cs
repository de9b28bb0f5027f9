/*
 * Keeps a looping FMOD event playing only while the level allows audio and the listener is within
 * range of a chosen transform. Update evaluates that condition each frame and compares it with
 * _lastFulfilledCondition. It calls StartEvent when the condition turns true and stops the event
 * when it turns false. StartEvent attaches the event to _transformOverride and applies the
 * optional parameter before starting it. ResetComponent, used by OnDisable and SetParameterValue,
 * stops the event and clears the flag, so the next Update that passes validation starts it again.
 */
using FMOD.Studio;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Audio
{
    /// <summary>
    /// Plays a sound in a loop
    /// </summary>
    public class GenericLoopAudio : FGBehaviour
    {
        [SerializeField, AudioEvent]
        private string _audioToPlay = null;

        [SerializeField]
        private Transform _transformOverride = null;

        [SerializeField, AudioParam]
        private string _optionalAudioParamName = null;
        [SerializeField]
        private float _optionalAudioParamValue = 0f;

        [SerializeField]
        private float _maxDistanceToListenerToPlaySound = 60f;

        /// <summary>
        /// Passed to CanLevelElementPlayAudio to allow playback in the creative build mode.
        /// </summary>
        [SerializeField]
        private bool _allowAudioInCreativeBuildMode = false;

        private bool _lastFulfilledCondition = false;
        private float _maxDistanceToListenerToPlaySoundSqr = 0f;
        private EventInstance _audioEvt = default;

        private void Start()
        {
            // Defaults the target to this object's transform. Update and StartEvent read
            // _transformOverride, so this must run before them.
            if (_transformOverride == null) { _transformOverride = CachedTransform; }
            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        private void OnDisable()
        {
            ResetComponent();
        }

        private void ResetComponent()
        {
            if (AudioManager.HasInstance)
            {
                AudioManager.StopAudioEvent(ref _audioEvt);
            }
            _lastFulfilledCondition = false;
        }

        private void Update()
        {
            // distance to listener
            bool validationCondition = AudioManager.CanLevelElementPlayAudio(_allowAudioInCreativeBuildMode);
            if (validationCondition)
            {
                // Range is measured from the override transform, not from this object, so a
                // separate emitter position moves the activation zone too.
                float sqrDistanceToListener = (AudioManager.Instance.Listener.transform.position - _transformOverride.position).sqrMagnitude;
                validationCondition &= sqrDistanceToListener <= _maxDistanceToListenerToPlaySoundSqr;
            }

            // play or stop the sound
            if (validationCondition && !_lastFulfilledCondition)
            {
                StartEvent();
            }
            else if (_lastFulfilledCondition && !validationCondition)
            {
                AudioManager.StopAudioEvent(ref _audioEvt);
            }
            _lastFulfilledCondition = validationCondition;
        }

        private void StartEvent()
        {
            if (!string.IsNullOrEmpty(_audioToPlay))
            {
                // Passes the target's Rigidbody when it has one, so the event can follow that
                // body.
                EventInstance? audioEvt = AudioManager.CreateAudioEventAttached(_audioToPlay, _transformOverride, _transformOverride.GetComponent<Rigidbody>());
                if (audioEvt != null)
                {
                    // The audio event could occasionally be null
                    _audioEvt = (EventInstance)audioEvt;

                    // Add optional initial audio parameter if provided
                    if (!string.IsNullOrEmpty(_optionalAudioParamName))
                    {
                        // The result of setting the parameter is discarded; a name that does not
                        // match still lets the event start.
                        _ = _audioEvt.setParameterByName(_optionalAudioParamName, _optionalAudioParamValue);
                    }

                    _audioEvt.start();
                }
            }
        }

        /// <summary>
        /// The new value reaches the event only through a restart. ResetComponent stops the event
        /// and clears the flag, and the next valid Update calls StartEvent, which applies the
        /// stored value before starting.
        /// </summary>
        public void SetParameterValue(float value)
        {
            ResetComponent();
            _optionalAudioParamValue = value;
        }
    }
}
