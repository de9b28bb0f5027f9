/*
 * Plays a looping mechanical FMOD sound on each configured rigidbody and drives a global parameter
 * from the progress of a moving platform found among this object's children. Start is a coroutine
 * that waits until FMOD sample data has finished loading and gameplay has begun, then creates and
 * starts one attached event per rigidbody; only after that is the platform looked up, so Update
 * does nothing until Start completes. Each frame the platform's displacement becomes a progress
 * value, and the events are keyed off when that value first reaches 1. The events are stopped on
 * disable and on every frame after the game has ended.
 */
using System.Collections;
using UnityEngine;
using Levels.Obstacles;

namespace FG.Common.Audio
{
    public class HexSnakeAudio : FGBehaviour
    {
        [SerializeField, global::AudioEventAttribute]
        string _mechaAudioToPlay            = null;
        [SerializeField, global::AudioParamAttribute]
        string _audioParam                  = null;
        [SerializeField]
        Rigidbody[] _rbsWithAudio           = null;
        /// <summary>
        /// One slot per entry of _rbsWithAudio, at the same index; a slot keeps its default value
        /// when creating the event returned null.
        /// </summary>
        FMOD.Studio.EventInstance[] _mechaAudioEvents = null;
        COMMON_MovingPlatform _movingPlatform = null;
        float _lastParamValue               = 0;

        IEnumerator Start()
        {
            while(FMODUnity.RuntimeManager.AnySampleDataLoading() || GameState.IsGamePlaying == false)
            {
                yield return null;
            }

            if(string.IsNullOrEmpty(_mechaAudioToPlay) == false && _rbsWithAudio != null)
            {
                _mechaAudioEvents = new FMOD.Studio.EventInstance[_rbsWithAudio.Length];
                for(int i = 0; i < _rbsWithAudio.Length; i++)
                {
                    FMOD.Studio.EventInstance? mechaMakeEvtInstance = AudioManager.CreateAudioEventAttached(_mechaAudioToPlay, _rbsWithAudio[i].transform, _rbsWithAudio[i]);
                    if(mechaMakeEvtInstance != null)
                    {
                        _mechaAudioEvents[i] = mechaMakeEvtInstance.Value;
                        _mechaAudioEvents[i].start();
                    }
                }

                if(string.IsNullOrEmpty(_audioParam) == false)
                {
                    // Resets the global parameter to zero before any platform progress has been
                    // reported.
                    AudioManager.SetGlobalParam(_audioParam, 0);
                }
            }

            _movingPlatform = transform.GetComponentInChildren<COMMON_MovingPlatform>();
        }

        void OnDisable()
        {
            StopAudio();
        }

        void StopAudio()
        {
            if(AudioManager.HasInstance && _mechaAudioEvents != null)
            {
                for(int i = 0; i < _mechaAudioEvents.Length; i++)
                {
                    AudioManager.StopAudioEvent(ref _mechaAudioEvents[i], true);
                }
            }
        }

        void Update()
        {
            // Runs on every frame after the game ends, so StopAudio is called repeatedly rather
            // than once.
            if(GameState.IsGameEnded)
            {
                StopAudio();
                return;
            }

            if(_movingPlatform == null)
            {
                return;
            }

            Vector3 endDeltaPos = _movingPlatform.DeltaPositionFromStartToEnd;
            Vector3 deltaPos = _movingPlatform.DeltaPositionFromStartPosition;

            // Measures the platform's current displacement against its full start-to-end
            // displacement; the key-off check below treats a value of 1 or more as the end of
            // travel.
            float paramValue = MathUtils.InverseLerp(Vector3.zero, endDeltaPos, deltaPos);

            AudioManager.SetGlobalParam(_audioParam, paramValue);

            // Comparing with the previous frame's value keys off only on the frame the value
            // crosses 1, not on every frame the platform stays at the end; dropping below 1 again
            // re-arms it.
            if(_mechaAudioEvents != null && _lastParamValue < 1 && paramValue >= 1)
            {
                for(int i = 0; i < _mechaAudioEvents.Length; i++)
                {
                    AudioManager.KeyOffAudioEvent(ref _mechaAudioEvents[i]);
                }
            }

            _lastParamValue = paramValue;           
        }
    }
}
