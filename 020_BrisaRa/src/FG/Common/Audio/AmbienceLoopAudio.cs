/*
 * Starts one FMOD event when the component starts and stops it when the component is destroyed.
 * The event is placed on the audio manager's listener transform when _playOnListener is set and a
 * listener exists; otherwise it is placed on this object's transform. An empty event name skips
 * both the start and the stop.
 */
using FMOD.Studio;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Audio
{
    /// <summary>
    /// Plays a specific level ambient trigger loop when the level object is created.
    /// </summary>
    public class AmbienceLoopAudio : MonoBehaviour
    {
        /// <summary>
        /// Stays default when CreateAudioEvent returns no value, and OnDestroy still passes it to
        /// StopAudioEvent.
        /// </summary>
        private EventInstance _audioEvt = default;

        [SerializeField, AudioEvent]
        private string _audioToPlay = null;

        [SerializeField]
        private bool _playOnListener = false;

        void Start()
        {
            if (!string.IsNullOrEmpty(_audioToPlay))
            {
                EventInstance? audioEvt;
                // Asking for listener placement when no listener exists falls back to this
                // object's transform.
                if (_playOnListener && MIVAREX.Utility.Singleton<AudioManager>.Instance.Listener != null)
                {
                    audioEvt = AudioManager.CreateAudioEvent(_audioToPlay, MIVAREX.Utility.Singleton<AudioManager>.Instance.Listener.transform);
                }
                else
                {
                    audioEvt = AudioManager.CreateAudioEvent(_audioToPlay, transform);
                }

                if (audioEvt.HasValue)
                {
                    _audioEvt = audioEvt.Value;
                    _audioEvt.start();
                }
            }
        }

        void OnDestroy()
        {
            if (!string.IsNullOrEmpty(_audioToPlay))
            {
                AudioManager.StopAudioEvent(ref _audioEvt);
            }
        }
    }
}
