/*
 * Drives the effects volume row. The Slider works in 0 to 1, and OnChangeSFXVolume writes that
 * value straight into the profile and applies it. SFXVolume keeps a rounded 0 to 100 percentage
 * for display and change tracking. AddSFXVolume and ResetToDefaults only move the slider and do
 * not touch the profile themselves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class EffectsVolumeOptionViewModel : AudioOptionViewModel
    {
        [SerializeField]
        private Slider _sliderSFX;

        private float _sfxVolume = 100f;
        public float SFXVolume
        {
            get => _sfxVolume;
            set
            {
                if (value != _sfxVolume)
                {
                    _sfxVolume = value;
                    RaisePropertyChanged(nameof(SFXVolume));
                }
            }
        }

        private float _currentSFXVolume = 100f;

        public override string TrackingID => "SFX volume";
        public override string TrackingOldValue => _currentSFXVolume.ToString();
        public override string TrackingNewValue => SFXVolume.ToString();

        private void OnEnable()
        {
            // A stored value of 0.734 becomes 73, and that rounded percentage is snapshotted below
            // as the baseline.
            SFXVolume = Mathf.Round(_playerProfile.AudioSettings.SFXVolume * 100f);
            _sliderSFX.value = _playerProfile.AudioSettings.SFXVolume;
            _currentSFXVolume = SFXVolume;
        }

        public void OnChangeSFXVolume(float value)
        {
            SFXVolume = Mathf.Round(value * 100f);
            _playerProfile.AudioSettings.SFXVolume = value;
            _playerProfile.AudioSettings.ApplySettings();
        }

        public void AddSFXVolume(float amount)
        {
            _sliderSFX.value = Mathf.Clamp(_sliderSFX.value + amount, 0f, 1f);
        }

        public override void ResetToDefaults()
        {
            _sliderSFX.value = 1f;
        }

        public override bool HasOptionsChanged()
        {
            // Both values are whole percentages, so any different value meets the threshold. For
            // example, a baseline of 73 and a current value of 72 differ by 1.
            return Math.Abs(_currentSFXVolume - SFXVolume) >= 1f;
        }
    }
}
