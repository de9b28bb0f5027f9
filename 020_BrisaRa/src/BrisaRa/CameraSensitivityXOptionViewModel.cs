/*
 * Shows and edits the horizontal camera sensitivity for the mouse or the joystick, picked by the
 * inherited keyboard-mode flag. The slider works in a normalized 0 to 1 range, while SensitivityX
 * holds that value scaled and rounded to a 0 to 100 figure for display. OnEnable loads the stored
 * value and takes a snapshot of it. The slider callback writes each change back to the profile,
 * and HasOptionsChanged compares the snapshot with the live figure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

namespace BrisaRa
{
    public class CameraSensitivityXOptionViewModel : ControlsOptionViewModel
    {
        [SerializeField]
        private Slider _sliderSensitivityX = null;

        float _sensitivityX = 100f;
        float _currentSensitivityX = 100f;

        public float SensitivityX
        {
            get { return _sensitivityX; }
            set
            {
                if (value != _sensitivityX)
                {
                    _sensitivityX = value;
                    RaisePropertyChanged("SensitivityX", value);
                }
            }
        }
        
        public override string TrackingID => "Camera sensitivity x";
        public override string TrackingOldValue => _currentSensitivityX.ToString();
        public override string TrackingNewValue => SensitivityX.ToString();

        private void OnEnable()
        {
            float value = _keyboardMode ?  _playerProfile.ExtraControlsSettings.GetNormalizedSensitivityMouseX() :  _playerProfile.ExtraControlsSettings.GetNormalizedSensitivityJoystickX();
            // The slider keeps the raw normalized value and only the display figure is rounded;
            // for example, a stored 0.456 shows as 46.
            SensitivityX = Mathf.Round(value * 100f);
            _sliderSensitivityX.value = value;
            _currentSensitivityX = SensitivityX;
       }
        
        public void OnChangeSensitivityX(float value)
        {
            SensitivityX = Mathf.Round(value * 100f);
            
            if (_keyboardMode)
            {
                _playerProfile.ExtraControlsSettings.SetNormalizedSensitivityMouseX(value);
            }
            else
            {
                _playerProfile.ExtraControlsSettings.SetNormalizedSensitivityJoystickX(value);
            }
        }
        
        public void AddSensitivityX(float amount)
        {
            // Moves the slider rather than the profile and keeps it inside 0..1, so 0.95 plus 0.1
            // gives 1.
            _sliderSensitivityX.value = Mathf.Clamp(_sliderSensitivityX.value + amount, 0, 1f);
        }

        public override void ResetToDefaults()
        {
            _sliderSensitivityX.value = 0.5f;
        }
        
        public override bool HasOptionsChanged()
        {
            // Both sides are whole numbers after rounding, so any difference in the displayed
            // figure counts as a change.
            return Math.Abs(_currentSensitivityX - SensitivityX) >= 1f;
        }
    }
}
