/*
 * Plays one-shot FMOD events when a rigidbody changes travel direction or comes to rest. Each
 * frame the velocity is converted into this transform's local space and counts as forward when
 * within 20 degrees of the configured forward axis; any other direction counts as backwards. A
 * moving sound plays when that classification flips and the listener is within range, and a
 * stopped sound plays once when the velocity becomes exactly zero, picked by the last direction.
 * PlayAudioEvent either fires a plain attached one-shot or, when a parameter name is set, creates
 * an event carrying AudioParamValue, which other code can set.
 */
using UnityEngine;

namespace FG.Common.Audio
{
    public class MovingObjectAudio : MonoBehaviour
    {
        [SerializeField, AudioEventAttribute]
        string _audioEventWhenMovingForward;
        [SerializeField, AudioEventAttribute]
        string _audioEventWhenMovingBackwards;
        [SerializeField, AudioEventAttribute]
        string _audioEventWhenStoppedForward;
        [SerializeField, AudioEventAttribute]
        string _audioEventWhenStoppedBackwards;
        [SerializeField, AudioParam]
        string _audioParam;
        [SerializeField]
        Rigidbody _objectRB;
        [SerializeField]
        Transform _transformOverride = null;
        [SerializeField]
        float _maxDistanceToListenerToPlaySound = 60;
        [SerializeField]
        Vector3 _forwardDirection = Vector3.forward;
        /// <summary>
        /// Starts true, so motion that begins forward plays no moving sound; the first one comes
        /// from a backward start or a later flip.
        /// </summary>
        bool _lastDirectionForward = true;
        public float AudioParamValue { get; set; } = 0;
        /// <summary>
        /// Starts true so no stopped sound plays before the object has moved at least once.
        /// </summary>
        bool _wasStopped = true;

        FMODUnity.StudioListener _listener;
        /// <summary>
        /// Squared once in Start so Update can compare squared distances; the default 60 gives
        /// 3600.
        /// </summary>
        float _maxDistanceToListenerToPlaySoundSqr;

        void Start()
        {
            _listener = AudioManager.HasInstance ? AudioManager.Instance.Listener : null;
            _forwardDirection.Normalize();

            if(_transformOverride == null)
            {
                _transformOverride = transform;
            }

            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        void Update()
        {
            if(AudioManager.CanLevelElementPlayAudio(true) == false)
            {
                return;
            }

            Vector3 currentVelocity = transform.InverseTransformDirection(_objectRB.velocity);

            // Only an exactly zero velocity counts as stopped; any small drift keeps the object in
            // the moving branch.
            if(currentVelocity.magnitude > 0)
            {
                bool forwardDirection = Vector3.Angle(currentVelocity.normalized, _forwardDirection) < 20f;

                if(forwardDirection != _lastDirectionForward)
                {
                    float distToListenerSqr = (_listener.transform.position - _transformOverride.position).sqrMagnitude;

                    if(distToListenerSqr <= _maxDistanceToListenerToPlaySoundSqr)
                    {
                        string audioEvent = forwardDirection ? _audioEventWhenMovingForward : _audioEventWhenMovingBackwards;
                        PlayAudioEvent(audioEvent);
                    }

                    // Updated even when the listener is out of range, so a flip that went unheard
                    // is not replayed when the listener comes closer.
                    _lastDirectionForward = forwardDirection;
                }

                _wasStopped = false;
            }
            else
            {
                if(_wasStopped == false)
                {
                    string audioEvent = _lastDirectionForward ? _audioEventWhenStoppedForward : _audioEventWhenStoppedBackwards;
                    PlayAudioEvent(audioEvent);
                    _wasStopped = true;
                }
            }
        }

        void PlayAudioEvent(string audioEvent)
        {
            if(string.IsNullOrEmpty(audioEvent))
            {
                return;
            }

            if(string.IsNullOrEmpty(_audioParam))
            {
                AudioManager.PlayOneShotAttached(audioEvent, _transformOverride.gameObject);
            }
            else
            {
                FMOD.Studio.EventInstance? createdEvt = AudioManager.CreateAudioEventAttached(audioEvent, _transformOverride, _objectRB);
                if(createdEvt != null)
                {
                    createdEvt.Value.setParameterByName(_audioParam, AudioParamValue, ignoreseekspeed: false);
                    createdEvt.Value.start();
                    // No reference to the instance is kept, so it is released right after starting
                    // and FMOD frees it once playback ends.
                    createdEvt.Value.release();
                }
            }
        }
    }
}
