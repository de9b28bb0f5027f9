/*
 * Drives the music volume row. The Slider works in 0 to 1, and its value is written into the
 * profile and applied immediately. MusicVolume keeps a rounded 0 to 100 percentage for display,
 * compared against the baseline snapshotted in OnEnable. AddMusicVolume and ResetToDefaults only
 * move the slider.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class MusicVolumeOptionViewModel : AudioOptionViewModel
    {
        [SerializeField]
        private Slider _sliderMusic;

        private float _musicVolume = 100f;
        public float MusicVolume
        {
            get => _musicVolume;
            set
            {
                if (value != _musicVolume)
                {
                    _musicVolume = value;
                    RaisePropertyChanged(nameof(MusicVolume));
                }
            }
        }

        private float _currentMusicVolume = 100f;

        public override string TrackingID => "Music volume";
        public override string TrackingOldValue => _currentMusicVolume.ToString();
        public override string TrackingNewValue => MusicVolume.ToString();

        private void OnEnable()
        {
            MusicVolume = Mathf.Round(_playerProfile.AudioSettings.MusicVolume * 100f);
            _sliderMusic.value = _playerProfile.AudioSettings.MusicVolume;
            _currentMusicVolume = MusicVolume;
        }

        public void OnChangeMusicVolume(float value)
        {
            // The display value is rounded while the profile keeps the unrounded slider value. For
            // example, 0.456 shows 46 but stores 0.456.
            MusicVolume = Mathf.Round(value * 100f);
            _playerProfile.AudioSettings.MusicVolume = value;
            _playerProfile.AudioSettings.ApplySettings();
        }

        public void AddMusicVolume(float amount)
        {
            _sliderMusic.value = Mathf.Clamp(_sliderMusic.value + amount, 0f, 1f);
        }

        public override void ResetToDefaults()
        {
            _sliderMusic.value = 1f;
        }

        public override bool HasOptionsChanged()
        {
            // Baseline and current are both whole percentages, so any real difference reaches the
            // 1 threshold.
            return Math.Abs(_currentMusicVolume - MusicVolume) >= 1f;
        }
    }
}
