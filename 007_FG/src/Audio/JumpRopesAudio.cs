/*
 * Plays a one-shot audio event each time a rope moves downward through a fixed height set just
 * below a pivot, checking every rope on every frame. Start sizes a per-rope array of last Y
 * positions from whatever rope list exists at that moment, so ropes must be assigned, serialized
 * or through SetData, before Start runs. Update compares each rope's previous and current Y,
 * filters a crossing through ShouldPlayAudio, then creates, parameterises, starts and releases an
 * FMOD event at the rope's position.
 */
using FG.Common;
using UnityEngine;
using FMOD.Studio;

namespace Audio
{
    // This is the Audio class for Jump Ropes level element. This element was implemented with Proc Gen in mind
    // so all our data is obtained through this script
    public class JumpRopesAudio : FGBehaviour
    {
        [SerializeField]
        [AudioEvent]
        private string _audioEventToPlay = null;
        [SerializeField]
        private Transform _pivot = null;
        [SerializeField]
        private float _pivotOffsetY = -0.5f;
        [SerializeField]
        private float _maxDistanceToListenerToPlaySound = 60;
        [MIVAREX.Utility.ReadOnly]
        [SerializeField]
        private Transform[] _ropes = null;
        private float[] _ropesLastPosY = null;
        private float _desiredHeight = 0;
        private COMMON_Rotator _rotator = null;
        private float _maxDistanceToListenerToPlaySoundSqr = 0;
        
        // Constants
        private const float MinRotationSpeed = 90f;
        private const float MaxRotationSpeed = 200f;

        private void Start()
        {
            _ropesLastPosY = new float[_ropes.Length];
            // The crossing height is computed once, e.g. pivot at y 3 with offset -0.5 gives 2.5;
            // later pivot movement does not move it.
            _desiredHeight = _pivot.position.y + _pivotOffsetY;
            _rotator = _pivot.GetComponent<COMMON_Rotator>();
            // Squared once so ShouldPlayAudio can compare squared distances without a square root,
            // e.g. 60 becomes 3600.
            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        /// <summary>
        /// Only replaces the array reference; the last-position array keeps the length taken in
        /// Start.
        /// </summary>
        public void SetData(Transform[] ropes)
        {
            _ropes = ropes;
        }

        private void Update()
        {
            if (string.IsNullOrEmpty(_audioEventToPlay) ||
                _pivot == null ||
                _ropes == null ||
                _ropes.Length == 0)
            {
                return;
            }

            for (int i = 0; i < _ropes.Length; i++)
            {
                if (_ropes[i] == null)
                {
                    continue;
                }
                
                // We want to see if we just crossed the execution line
                if (_ropesLastPosY[i] >= _desiredHeight &&
                    _ropes[i].position.y < _desiredHeight)
                {
                    // A crossing needs last Y at or above the height and current Y below it, e.g.
                    // 2.6 then 2.4 against 2.5; upward motion never triggers, and the distance
                    // check runs only after a crossing.
                    var ropePosition = _ropes[i].position;
                    if (!ShouldPlayAudio(ropePosition))
                        continue;

                    EventInstance? eventInstance = AudioManager.CreateAudioEvent(_audioEventToPlay,
                        _ropes[i].position);
                    if (eventInstance != null)
                    {
                        if (_rotator != null)
                        {
                            // InverseLerp clamps to 0..1, so a rotation speed magnitude of 145
                            // gives (145 - 90) / 110 = 0.5, anything under 90 gives 0 and anything
                            // over 200 gives 1.
                            float normalizedParamValue = Mathf.InverseLerp(MinRotationSpeed, MaxRotationSpeed, _rotator.RotationSpeed.magnitude);
                            eventInstance.Value.setParameterByName(AudioManager.EventMasterData.JumpRopesSpeedParam, normalizedParamValue);
                        }
                        eventInstance.Value.start();
                        // Releasing right after start lets FMOD free the instance once playback
                        // ends, so no handle is kept.
                        eventInstance.Value.release();
                    }
                }

                // Stored for every non-null rope, including crossings filtered out above, so a
                // skipped crossing is not retried on the next frame.
                _ropesLastPosY[i] = _ropes[i].position.y;
            }
        }
        
        private bool ShouldPlayAudio(Vector3 ropePosition)
        {
            // Global music player, bail
            if (!AudioManager.CanLevelElementPlayAudio(true))
            {
                return false;
            }
            
            // If it's too far away from the player, also don't play sfx
            float sqrDistance = (MIVAREX.Utility.Singleton<AudioManager>.Instance.Listener.transform.position - ropePosition).sqrMagnitude;
            // Listener 50 units away gives 2500, which is within 3600, so the sound plays.
            return sqrDistance <= _maxDistanceToListenerToPlaySoundSqr;
        }
    }
}
