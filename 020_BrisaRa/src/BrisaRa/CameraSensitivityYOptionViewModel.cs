/*
 * Shows and edits the vertical camera sensitivity and mirrors the horizontal option step for step.
 * The keyboard-mode flag chooses whether the mouse or the joystick Y setting in the profile is
 * read and written. The slider holds the normalized 0 to 1 value, and SensitivityY shows it as a
 * rounded 0 to 100 figure. The figure captured in OnEnable is the baseline that HasOptionsChanged
 * uses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

namespace BrisaRa
{
    public class CameraSensitivityYOptionViewModel : ControlsOptionViewModel
    {
        [SerializeField]
        private Slider _sliderSensitivityY = null;

        float _sensitivityY = 100f;
        float _currentSensitivityY = 100f;
        
        public float SensitivityY
        {
            get { return _sensitivityY; }
            set
            {
                if (value != _sensitivityY)
                {
                    _sensitivityY = value;
                    RaisePropertyChanged("SensitivityY", value);
                }
            }
        }
        
        public override string TrackingID => "Camera sensitivity y";
        public override string TrackingOldValue => _currentSensitivityY.ToString();
        public override string TrackingNewValue => SensitivityY.ToString();

        private void OnEnable()
        {
            float value = _keyboardMode ?  _playerProfile.ExtraControlsSettings.GetNormalizedSensitivityMouseY() :  _playerProfile.ExtraControlsSettings.GetNormalizedSensitivityJoystickY();
            // For example, a stored 0.5 shows as 50 while the slider is set to 0.5 itself.
            SensitivityY = Mathf.Round(value * 100f);
            _sliderSensitivityY.value = value;
            _currentSensitivityY = SensitivityY;
        }
        
        public void OnChangeSensitivityY(float value)
        {
            // The normalized value goes to the profile unrounded, so only the label is snapped to
            // whole steps.
            SensitivityY = Mathf.Round(value * 100f);
            
            if (_keyboardMode)
            {
                _playerProfile.ExtraControlsSettings.SetNormalizedSensitivityMouseY(value);
            }
            else
            {
                _playerProfile.ExtraControlsSettings.SetNormalizedSensitivityJoystickY(value);
            }
        }
        
        public void AddSensitivityY(float amount)
        {
            // Steps the slider and clamps it to 0..1; for example, 0.05 minus 0.1 gives 0.
            _sliderSensitivityY.value = Mathf.Clamp(_sliderSensitivityY.value + amount, 0, 1f);
        }
        
        public override void ResetToDefaults()
        {
            _sliderSensitivityY.value = 0.5f;
        }
        
        public override bool HasOptionsChanged()
        {
            // Both figures are rounded whole numbers, so a change of one displayed step is enough
            // to report a change.
            return Math.Abs(_currentSensitivityY - SensitivityY) >= 1f;
        }
    }
}
