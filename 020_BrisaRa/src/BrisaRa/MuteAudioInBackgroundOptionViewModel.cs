/*
 * Drives the on/off row for muting audio when the application loses focus. Each toggle is written
 * into the player profile and applied at once. OnEnable loads the stored flag and snapshots it as
 * the baseline used by HasOptionsChanged and TrackingOldValue. The UI reads
 * MuteAudioOnFocusLostStr, which maps the flag to the On or Off localisation key.
 */
namespace BrisaRa
{
    public class MuteAudioInBackgroundOptionViewModel : AudioOptionViewModel
    {
        private bool _muteAudioOnFocusLost = true;
        private bool MuteAudioOnFocusLost
        {
            get => _muteAudioOnFocusLost;
            set
            {
                _muteAudioOnFocusLost = value;
                // The string setter only raises the change notification; its getter re-derives the
                // key from the field set above.
                MuteAudioOnFocusLostStr = value ? OnLocalisationKey : OffLocalisationKey;
            }
        }

        public string MuteAudioOnFocusLostStr
        {
            get => _muteAudioOnFocusLost ? OnLocalisationKey : OffLocalisationKey;
            set => RaisePropertyChanged(nameof(MuteAudioOnFocusLostStr), value, false);
        }

        private bool _currentMuteAudioOnFocusLost = true;

        public override string TrackingID => "Mute audio on focus lost";
        public override string TrackingOldValue => _currentMuteAudioOnFocusLost.ToString();
        public override string TrackingNewValue => MuteAudioOnFocusLost.ToString();

        private void OnEnable()
        {
            SetMuteAudioOnFocusLost(_playerProfile.AudioSettings.MuteAudioOnFocusLost);
            _currentMuteAudioOnFocusLost = MuteAudioOnFocusLost;
        }

        private void SetMuteAudioOnFocusLost(bool value)
        {
            MuteAudioOnFocusLost = value;
            _playerProfile.AudioSettings.MuteAudioOnFocusLost = value;
            _playerProfile.AudioSettings.ApplySettings();
        }

        public void ToggleMuteAudioOnFocusLost()
        {
            // Two toggles return to the baseline, so HasOptionsChanged reports false again.
            SetMuteAudioOnFocusLost(! MuteAudioOnFocusLost);
        }

        public override void ResetToDefaults()
        {
            SetMuteAudioOnFocusLost(true);
        }

        public override bool HasOptionsChanged()
        {
            return _currentMuteAudioOnFocusLost != MuteAudioOnFocusLost;
        }
    }
}
