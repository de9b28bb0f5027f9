/*
 * Plays two one-shot sounds from a rigidbody's speed: a mechanical sound when it moves off after
 * being below the low threshold, and a whoosh when its speed rises above the high threshold. Each
 * frame compares the current speed with each threshold and fires only on the frame that comparison
 * flips, keeping the previous results in two flags; the listener must also be within range.
 */
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common.Audio
{
    public class PendulumAudio : MonoBehaviour
    {
        [SerializeField]
        Rigidbody _pendulumRB;
        [SerializeField, AudioEventAttribute]
        string _mechaAudioEvent = null;
        [SerializeField, AudioEventAttribute]
        string _whooshAudioEvent = null;
        [SerializeField]
        float _lowSpeedThreshold = 0.5f;
        [SerializeField]
        float _highSpeedThreshold = 18;
        [SerializeField]
        float _maxDistanceToListenerToPlaySound = 60;
        /// <summary>
        /// Starts false, so an object already moving when play begins gets no mechanical sound
        /// until it has slowed below the low threshold once.
        /// </summary>
        bool _lastSpeedIsLowEnough = false;
        bool _lastSpeedIsHighEnough = false;
        float _maxDistanceToListenerToPlaySoundSqr;

        void Start()
        {
            if(_pendulumRB == null)
            {
                _pendulumRB = GetComponent<Rigidbody>();
            }

            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        void Update()
        {
            // While audio is blocked the flags keep their old values, so a transition spanning
            // that time can still fire on the first allowed frame.
            if(AudioManager.CanLevelElementPlayAudio(false) == false)
            {
                return;
            }

            bool isSpeedLowEnough = _pendulumRB.velocity.magnitude < _lowSpeedThreshold;

            // With the default threshold 0.5, speed going from 0.3 to 0.8 plays the sound once;
            // staying at 0.8 plays nothing further.
            if(isSpeedLowEnough == false && _lastSpeedIsLowEnough == true)
            {
                float distToListenerSqr = (AudioManager.Instance.Listener.transform.position - transform.position).sqrMagnitude;
                if(string.IsNullOrEmpty(_mechaAudioEvent) == false && distToListenerSqr <= _maxDistanceToListenerToPlaySoundSqr)
                {
                    AudioManager.PlayOneShotAttached(_mechaAudioEvent, gameObject);
                }
            }

            // Updated even when the event is empty or the listener is too far, so a missed
            // transition is never played late.
            _lastSpeedIsLowEnough = isSpeedLowEnough;
            bool isSpeedHighEnough = _pendulumRB.velocity.magnitude > _highSpeedThreshold;

            if(isSpeedHighEnough == true && _lastSpeedIsHighEnough == false)
            {
                float distToListenerSqr = (AudioManager.Instance.Listener.transform.position - transform.position).sqrMagnitude;
                if(string.IsNullOrEmpty(_whooshAudioEvent) == false && distToListenerSqr <= _maxDistanceToListenerToPlaySoundSqr)
                {
                    AudioManager.PlayOneShotAttached(_whooshAudioEvent, gameObject);
                }
            }

            _lastSpeedIsHighEnough = isSpeedHighEnough;
        }
    }
}
