/*
 * Shows and edits the stereo audio pan in the profile's audio settings. The slider, the stored
 * setting and AudioPan all use the 0 to 1 range, rounded to one decimal. Each slider change is
 * written to the profile and applied at once. The label picks a left, center or right localised
 * format by threshold, and OnEnable takes a snapshot of the loaded value so HasOptionsChanged can
 * compare.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace BrisaRa
{
    public class PanOptionViewModel : AudioOptionViewModel
    {
        /// <summary>
        /// The bands are half-open: from 0 up to 0.4 is left, from 0.4 up to 0.7 is center, and
        /// everything else is right.
        /// </summary>
        const float kLeftThreshold = 0f;
        const float kCenterThreshold = 0.4f;
        const float kRightThreshold = 0.7f;
        
        const string kLocalisedLeftKey = "audio_settings_value_pan_left";
        const string kLocalisedCenterKey = "audio_settings_value_pan_center";
        const string kLocalisedRightKey = "audio_settings_value_pan_right";
        
        float _audioPan = 0.5f;
        float _currentAudioPan = 0.5f;
        
        [SerializeField]
        Slider _sliderPan = null;

        [SerializeField]
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        LocalisedStrings _localisedStrings = null;

        public float AudioPan
        {
            get { return _audioPan; }
            set
            {
                if (value != _audioPan)
                {
                    _audioPan = value;
                    // AudioPanStr is derived from the pan, so it is notified together with
                    // AudioPan.
                    RaisePropertyChanged("AudioPan");
                    RaisePropertyChanged("AudioPanStr");
                }
            }
        }
        
        public string AudioPanStr
        {
            get
            {
                // Maps 0..1 onto -1..1 for the format argument; for example, 0.3 gives -0.4 under
                // the left key, 0.5 gives 0 under center, and 0.7 gives 0.4 under right.
                float convertedForm = Mathf.Lerp(-1f, 1f ,_audioPan);

                if (_audioPan >= kLeftThreshold && _audioPan < kCenterThreshold) // Left
                {
                    return string.Format(_localisedStrings.GetString(kLocalisedLeftKey), convertedForm);
                }
                else if (_audioPan >= kCenterThreshold && _audioPan < kRightThreshold) // Center
                {
                    return string.Format(_localisedStrings.GetString(kLocalisedCenterKey), convertedForm);
                }

                // Also reached for any value below 0, because the left band starts at 0.
                return string.Format(_localisedStrings.GetString(kLocalisedRightKey), convertedForm); // Right
            }
        }
        
        public override string TrackingID => "Audio pan";
        public override string TrackingOldValue => _currentAudioPan.ToString();
        public override string TrackingNewValue => AudioPan.ToString();

        private void OnEnable()
        {
            AudioPan = (float)Math.Round(_playerProfile.AudioSettings.AudioPan, 1);
            _sliderPan.value = AudioPan;
            _currentAudioPan = AudioPan;
        }

        public void OnChangePan(float value)
        {
            AudioPan = (float)Math.Round(value, 1);
            _playerProfile.AudioSettings.AudioPan = AudioPan;
            _playerProfile.AudioSettings.ApplySettings();
        }

        public void AddPan(float amount)
        {
            // Rounds to tenths before clamping to 0..1, so stepping keeps the slider on tenths.
            float newValue = (float)Math.Round(_sliderPan.value + amount, 1);
            _sliderPan.value = Mathf.Clamp(newValue, 0, 1);
        }

        public override void ResetToDefaults()
        {
            _sliderPan.value = 0.5f;
        }
        
        public override bool HasOptionsChanged()
        {
            // Both values are rounded to tenths, so a difference of one tenth clears the 0.01
            // check.
            return Math.Abs(_currentAudioPan - AudioPan) >= 0.01f;
        }
    }
}
