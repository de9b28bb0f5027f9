/*
 * Drives the master volume row. The Slider works in 0 to 1, and its value goes straight into the
 * profile and is applied. MasterVolume keeps a rounded 0 to 100 percentage for display and for
 * comparing against the baseline snapshotted in OnEnable. AddMasterVolume and ResetToDefaults only
 * move the slider.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class MasterVolumeOptionViewModel : AudioOptionViewModel
    {
        [SerializeField]
        private Slider _sliderMaster;

        private float _masterVolume = 100f;
        public float MasterVolume
        {
            get => _masterVolume;
            set
            {
                if (value != _masterVolume)
                {
                    _masterVolume = value;
                    RaisePropertyChanged(nameof(MasterVolume));
                }
            }
        }

        private float _currentMasterVolume = 100f;

        public override string TrackingID => "Master volume";
        public override string TrackingOldValue => _currentMasterVolume.ToString();
        public override string TrackingNewValue => MasterVolume.ToString();

        private void OnEnable()
        {
            // A stored value of 0.5 gives 50, and that rounded value is kept below as the
            // baseline.
            MasterVolume = Mathf.Round(_playerProfile.AudioSettings.MasterVolume * 100f);
            _sliderMaster.value = _playerProfile.AudioSettings.MasterVolume;
            _currentMasterVolume = MasterVolume;
        }

        public void OnChangeMasterVolume(float value)
        {
            MasterVolume = Mathf.Round(value * 100f);
            _playerProfile.AudioSettings.MasterVolume = value;
            _playerProfile.AudioSettings.ApplySettings();
        }

        public void AddMasterVolume(float amount)
        {
            // Clamped to the slider's 0 to 1 range, so 0.95 plus 0.1 gives 1.
            _sliderMaster.value = Mathf.Clamp(_sliderMaster.value + amount, 0f, 1f);
        }

        public override void ResetToDefaults()
        {
            _sliderMaster.value = 1f;
        }

        public override bool HasOptionsChanged()
        {
            return Math.Abs(_currentMasterVolume - MasterVolume) >= 1f;
        }
    }
}
