/*
 * Plays a fall sound on an object while its rigidbody moves downward fast enough and is within
 * range of the audio listener. While no event is held, nothing other than its own colliders may
 * lie below it within a set distance. Update recomputes this condition every frame and waits
 * _activationMinTimeFalling seconds before acting on a false-to-true change. It starts an attached
 * event on that change and stops it on a true-to-false change, with _lastFulfilledCondition
 * carrying the state between frames. Start must run before Update because it fills the collider
 * list and the squared range. OnDisable stops the event and clears the edge and timer state.
 */
using FMOD.Studio;
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common.Audio
{
    /// <summary>
    /// Script to play audio depending on the falling speed of an object
    /// </summary>
    public class FallingObjectAudio : FGBehaviour
    {
        [SerializeField]
        private Rigidbody _objectRB = null;

        [SerializeField]
        private float _lowSpeedThresholdFalling = 0.5f;

        [SerializeField, AudioEvent]
        private string _audioEventFall = null;

        [SerializeField]
        private float _activationMinTimeFalling = 0f;

        [SerializeField]
        private float _floorDistanceCheckDistance = 6f;

        [SerializeField]
        private float _maxDistanceToListenerToPlaySound = 60f;

        /// <summary>
        /// Counts up only while the condition has just turned true and is still waiting out the
        /// delay; any other frame resets it to zero.
        /// </summary>
        private float _activationTimeFallingElapsed = 0f;
        private Collider[] _ownColliders = null;
        /// <summary>
        /// Holds at most five hits, so when the ray meets more colliders only five of them are
        /// checked.
        /// </summary>
        private RaycastHit[] _reusableRaycastHits = new RaycastHit[5];
        private EventInstance _evtFalling;
        private bool _lastFulfilledCondition = false;
        private float _maxDistanceToListenerToPlaySoundSqr = 0f;


        void Start()
        {
            if (_objectRB == null) { _objectRB = GetComponentInChildren<Rigidbody>(); }
            _ownColliders = GetComponentsInChildren<Collider>();
            // The range is squared so Update can compare sqrMagnitude without a square root; for
            // example, 60 becomes 3600.
            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        void OnDisable()
        {
            if (AudioManager.HasInstance)
            {
                if (_evtFalling.isValid())
                {
                    AudioManager.StopAudioEvent(ref _evtFalling);
                }
            }
            // Clearing the flag and timer makes a re-enabled object treat its next fall as a fresh
            // start, with the full delay.
            _lastFulfilledCondition = false;
            _activationTimeFallingElapsed = 0f;
        }

        void Update()
        {
            // falling condition
            bool fallingConditionFulfilled = AudioManager.CanLevelElementPlayAudio() && -_objectRB.velocity.y >= _lowSpeedThresholdFalling;

            // distance to the listener in case far away
            if (fallingConditionFulfilled)
            {
                // Only checked once the speed test passes, which avoids the distance calculation
                // for objects that are not falling.
                bool isNearbyListener = (AudioManager.Instance.Listener.transform.position - transform.position).sqrMagnitude <= _maxDistanceToListenerToPlaySoundSqr;
                fallingConditionFulfilled &= isNearbyListener;
            }

            // distance to the floor
            if (fallingConditionFulfilled && _floorDistanceCheckDistance > 0f && !_evtFalling.isValid())
            {
                // Runs only while _evtFalling is not valid, so a hit blocks starting the sound but
                // never stops a valid event. Any hit that is not one of this object's own
                // colliders counts as floor.
                int colliderCount = Physics.RaycastNonAlloc(transform.position, -Vector3.up, _reusableRaycastHits, _floorDistanceCheckDistance);
                for (int iCol = 0; iCol < colliderCount; iCol++)
                {
                    if (!IsOwnCollider(_reusableRaycastHits[iCol].collider))
                    {
                        fallingConditionFulfilled = false;
                        break;
                    }
                }
            }

            // delay before playing
            bool delayConditionFulfilled = false;
            if (fallingConditionFulfilled && !_lastFulfilledCondition)
            {
                // With a delay of 0.1 s and frames of 0.033 s, the clamped timer reads 0.033,
                // 0.066 and 0.099, each below 0.1, so the start waits. On the fourth frame it
                // clamps to 0.1, the wait ends and the sound starts. A delay of 0 starts the sound
                // on the first frame.
                _activationTimeFallingElapsed = Mathf.Min(_activationTimeFallingElapsed + Time.deltaTime, _activationMinTimeFalling);
                if (_activationTimeFallingElapsed < _activationMinTimeFalling)
                {
                    delayConditionFulfilled = true;
                }
            }
            else
            {
                _activationTimeFallingElapsed = 0f;
            }

            // play or stop the sound
            if (!delayConditionFulfilled)
            {
                // _lastFulfilledCondition is updated only when not delaying, so a condition that
                // drops during the wait never starts or stops anything.
                if (fallingConditionFulfilled && !_lastFulfilledCondition)
                {
                    if (!string.IsNullOrEmpty(_audioEventFall))
                    {
                        EventInstance? eventInstance = AudioManager.CreateAudioEventAttached(_audioEventFall, transform, _objectRB);
                        if (eventInstance != null)
                        {
                            _evtFalling = (EventInstance)eventInstance;
                            _evtFalling.start();
                        }
                    }
                }
                else if (_lastFulfilledCondition && !fallingConditionFulfilled)
                {
                    AudioManager.StopAudioEvent(ref _evtFalling);
                }
                _lastFulfilledCondition = fallingConditionFulfilled;
            }
        }

        /// <summary>
        /// Compares against the colliders captured in Start, so colliders added to the object later
        /// count as floor.
        /// </summary>
        private bool IsOwnCollider(Collider collider)
        {
            for (int i = 0; i < _ownColliders.Length; i++)
            {
                if (_ownColliders[i] == collider)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
