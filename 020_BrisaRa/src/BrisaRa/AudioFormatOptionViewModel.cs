/*
 * Drives a settings row that steps the audio format through integer positions 0 to 2. Each step is
 * written straight into the player profile's audio settings and applied at once. OnEnable loads
 * the stored format and snapshots it as the baseline, and HasOptionsChanged and the tracking
 * values compare the live format against that snapshot. The UI reads AudioFormatStr, a
 * localisation key derived from the format. The private AudioFormat setter triggers that key's
 * change notification.
 */
namespace BrisaRa
{
    public class AudioFormatOptionViewModel : AudioOptionViewModel
    {
        private AudioSettings.AudioFormats _audioFormat = AudioSettings.AudioFormats.Default;

        private AudioSettings.AudioFormats AudioFormat
        {
            get => _audioFormat;
            set
            {
                _audioFormat = value;
                // The AudioFormatStr setter stores nothing; assigning it only raises the change
                // notification. Its getter recomputes the key from _audioFormat, so the field must
                // be set first.
                AudioFormatStr = GetAudioFormatLocalisedValueKey(value);
            }
        }

        public string AudioFormatStr
        {
            get => GetAudioFormatLocalisedValueKey(_audioFormat);
            set => RaisePropertyChanged(nameof(AudioFormatStr), value, false);
        }

        private const string AudioFormatValueDefaultLocalisationKey = "audio_settings_value_audioformat_default";
        private const string AudioFormatValueTVLocalisationKey = "audio_settings_value_audioformat_tv";
        private const string AudioFormatValueHeadphonesLocalisationKey = "audio_settings_value_audioformat_headphones";

        private string GetAudioFormatLocalisedValueKey(AudioSettings.AudioFormats value)
        {
            switch (value)
            {
                case AudioSettings.AudioFormats.Default:
                    return AudioFormatValueDefaultLocalisationKey;
                case AudioSettings.AudioFormats.TV:
                    return AudioFormatValueTVLocalisationKey;
                case AudioSettings.AudioFormats.Headphones:
                    return AudioFormatValueHeadphonesLocalisationKey;
            }

            // Any enum value outside the three cases maps to an empty key.
            return "";
        }

        /// <summary>
        /// Baseline captured in OnEnable; stepping and ResetToDefaults leave it untouched so a
        /// change can be detected.
        /// </summary>
        private AudioSettings.AudioFormats _currentAudioFormat = AudioSettings.AudioFormats.Default;

        public override string TrackingID => "Audio format";
        public override string TrackingOldValue => _currentAudioFormat.ToString();
        public override string TrackingNewValue => AudioFormat.ToString();

        private void OnEnable()
        {
            SetAudioFormat(_playerProfile.AudioSettings.AudioFormat);
            _currentAudioFormat = AudioFormat;
        }

        private void SetAudioFormat(AudioSettings.AudioFormats value)
        {
            AudioFormat = value;
            _playerProfile.AudioSettings.AudioFormat = value;
            _playerProfile.AudioSettings.ApplySettings();
        }

        public void ChangeAudioFormat(bool right)
        {
            if (right)
            {
                // There is no wraparound: stepping right stops at integer 2 and left at 0. For
                // example, from 2 a right press does nothing.
                if ((int) AudioFormat < 2)
                {
                    SetAudioFormat((AudioSettings.AudioFormats) ((int) AudioFormat + 1));
                }
            }
            else
            {
                if ((int) AudioFormat > 0)
                {
                    SetAudioFormat((AudioSettings.AudioFormats) ((int) AudioFormat - 1));
                }
            }
        }

        public override void ResetToDefaults()
        {
            SetAudioFormat(AudioSettings.AudioFormats.Default);
        }

        public override bool HasOptionsChanged()
        {
            return _currentAudioFormat != AudioFormat;
        }
    }
}
