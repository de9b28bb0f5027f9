/*
 * Drives the surround mode settings row, which keeps its choice locally and writes it to the
 * player profile only when Save is called. The stored profile value serves as the baseline:
 * HasOptionsChanged and TrackingOldValue read it directly, so they compare against the saved mode
 * until Save overwrites it. OnEnable hides the row outside the main menu and reloads the stored
 * mode, discarding any unsaved choice.
 */
using MIVAREX.Utility;

namespace BrisaRa
{
    public class AudioSurroundModeOptionViewModel : AudioOptionViewModel
    {
        private AudioSettings.AudioSurroundModes _audioSurroundMode = AudioSettings.AudioSurroundModes.Stereo;

        private AudioSettings.AudioSurroundModes AudioSurroundMode
        {
            get => _audioSurroundMode;
            set
            {
                _audioSurroundMode = value;
                // Assigning AudioSurroundModeStr only raises the change notification; its getter
                // recomputes the key from the field set just above.
                AudioSurroundModeStr = GetAudioSurroundModeLocalisedValueKey(value);
            }
        }

        public string AudioSurroundModeStr
        {
            get => GetAudioSurroundModeLocalisedValueKey(_audioSurroundMode);
            set => RaisePropertyChanged(nameof(AudioSurroundModeStr), value, false);
        }

        private const string AudioSurroundModeValueMonoLocalisationKey = "audio_settings_value_audiosurround_mono";
        private const string AudioSurroundModeValueStereoLocalisationKey = "audio_settings_value_audiosurround_stereo";
        private const string AudioSurroundModeValue5_1LocalisationKey = "audio_settings_value_audiosurround_5_1";
        private const string AudioSurroundModeValue7_1LocalisationKey = "audio_settings_value_audiosurround_7_1";

        private string GetAudioSurroundModeLocalisedValueKey(AudioSettings.AudioSurroundModes value)
        {
            switch (value)
            {
                case AudioSettings.AudioSurroundModes.Mono:
                    return AudioSurroundModeValueMonoLocalisationKey;
                case AudioSettings.AudioSurroundModes.Stereo:
                    return AudioSurroundModeValueStereoLocalisationKey;
                case AudioSettings.AudioSurroundModes._5_1:
                    return AudioSurroundModeValue5_1LocalisationKey;
                case AudioSettings.AudioSurroundModes._7_1:
                    return AudioSurroundModeValue7_1LocalisationKey;
            }

            // Enum values outside the four cases map to an empty key.
            return "";
        }

        public override string TrackingID => "Audio surround mode";
        public override string TrackingOldValue => _playerProfile.AudioSettings.AudioSurroundMode.ToString();
        public override string TrackingNewValue => AudioSurroundMode.ToString();

        private void OnEnable()
        {
            if (!Singleton<GlobalGameStateClient>.Instance.IsInMainMenu)
            {
                // Deactivating does not return, so the stored mode is still loaded below.
                gameObject.SetActive(false);
            }

            SetAudioSurroundMode(_playerProfile.AudioSettings.AudioSurroundMode);
        }

        private void SetAudioSurroundMode(AudioSettings.AudioSurroundModes value)
        {
            // Only local state changes here; nothing reaches the profile or ApplySettings until
            // Save.
            AudioSurroundMode = value;
        }

        public void ChangeAudioSurroundMode(bool right)
        {
            if (right)
            {
                // Steps are bounded without wraparound: right stops at integer 3 and left stops at
                // 1. The value at integer 0 can therefore come only from the profile. For example,
                // from 1 a left press does nothing.
                if ((int) AudioSurroundMode < 3)
                {
                    SetAudioSurroundMode((AudioSettings.AudioSurroundModes) ((int) AudioSurroundMode + 1));
                }
            }
            else
            {
                if ((int) AudioSurroundMode > 1)
                {
                    SetAudioSurroundMode((AudioSettings.AudioSurroundModes) ((int) AudioSurroundMode - 1));
                }
            }
        }

        public override void ResetToDefaults()
        {
            SetAudioSurroundMode(AudioSettings.AudioSurroundModes.Stereo);
        }

        public override void Save()
        {
            // Writes the choice into the profile without calling ApplySettings here.
            _playerProfile.AudioSettings.AudioSurroundMode = AudioSurroundMode;
        }

        public override bool HasOptionsChanged()
        {
            return AudioSurroundMode != _playerProfile.AudioSettings.AudioSurroundMode;
        }
    }
}
