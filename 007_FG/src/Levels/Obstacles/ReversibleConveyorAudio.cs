/*
 * Drives a belt's audio from two calls: SetSpeed starts an attached loop on first use and then
 * updates its speed parameter, and ChangedDirection fires a one-shot at the belt's position. The
 * loop instance is kept between calls and stopped in OnDisable, which also clears the flag so the
 * next SetSpeed creates a new loop.
 */
using FG.Common;
using FMOD.Studio;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Obstacles
{
    /// <summary>
    /// The reversible belt's sound: a loop attached to the belt whose speed parameter follows the
    /// belt's speed (0 stopped, 1 full), and a one-shot each time the belt changes direction.
    /// </summary>
    public class ReversibleConveyorAudio : FGBehaviour
    {
        [SerializeField, AudioEvent]
        private string _loopEvent = null;

        [SerializeField, AudioParam]
        private string _speedParamName = null;

        [SerializeField, AudioEvent]
        private string _directionChangedEvent = null;

        private EventInstance _loopEvt = default;
        private bool _isLooping = false;

        public void SetSpeed(float normalisedSpeed)
        {
            if (!_isLooping)
            {
                // Returning here leaves _isLooping false, so a later SetSpeed tries again once the
                // event is named and audio is allowed.
                if (string.IsNullOrEmpty(_loopEvent) || !AudioManager.CanLevelElementPlayAudio())
                {
                    return;
                }

                EventInstance? evt = AudioManager.CreateAudioEventAttached(_loopEvent, CachedTransform, null);
                if (evt == null)
                {
                    return;
                }

                _loopEvt = (EventInstance)evt;
                _loopEvt.start();
                _isLooping = true;
            }

            if (!string.IsNullOrEmpty(_speedParamName))
            {
                // The setter's result is discarded, so a failed parameter update is not reported.
                _ = _loopEvt.setParameterByName(_speedParamName, normalisedSpeed);
            }
        }

        public void ChangedDirection()
        {
            if (!string.IsNullOrEmpty(_directionChangedEvent) && AudioManager.CanLevelElementPlayAudio())
            {
                AudioManager.PlayOneShot(_directionChangedEvent, CachedTransform.position);
            }
        }

        private void OnDisable()
        {
            if (_isLooping && AudioManager.HasInstance)
            {
                // The flag is cleared even when no AudioManager instance exists, and in that case
                // the instance is not stopped here.
                AudioManager.StopAudioEvent(ref _loopEvt);
            }
            _isLooping = false;
        }
    }
}
