/*
 * Toggles whether spectator music plays and keeps SpectatorMusic and the profile's audio settings
 * in step. The settings are applied on every change, including the first load in OnEnable.
 * SpectatorMusicStr gives the on or off localisation key for the label and is notified again each
 * time the flag is set. Reset turns the music on.
 */
namespace BrisaRa
{
    public class SpectatorMusicOptionViewModel : AudioOptionViewModel
    {
        bool _spectatorMusic = true;
        bool _currentSpectatorMusic = true;

        public string SpectatorMusicStr
        {
            set { RaisePropertyChanged("SpectatorMusicStr", value); }
            get { return _spectatorMusic ? OnLocalisationKey : OffLocalisationKey; }
        }

        public bool SpectatorMusic
        {
            get { return _spectatorMusic; }
            // Raises notifications even when the value has not changed.
            set
            {
                _spectatorMusic = value;
                RaisePropertyChanged("SpectatorMusic", value);
                RaisePropertyChanged("SpectatorMusicStr");
            }
        }
        
        public override string TrackingID => "Spectator music";
        public override string TrackingOldValue => _currentSpectatorMusic.ToString();
        public override string TrackingNewValue => SpectatorMusic.ToString();

        private void OnEnable()
        {
            // Loading goes through SetSpectatorMusic, so enabling the row also writes back and
            // reapplies the stored value.
            SetSpectatorMusic(_playerProfile.AudioSettings.SpectatorMusic);
            _currentSpectatorMusic = SpectatorMusic;
        }

        void SetSpectatorMusic(bool value)
        {
            SpectatorMusic = value;
            _playerProfile.AudioSettings.SpectatorMusic = value;
            _playerProfile.AudioSettings.ApplySettings();
        }
        
        public void ToggleSpectatorMusic()
        {
            SetSpectatorMusic(!SpectatorMusic);
        }

        public override void ResetToDefaults()
        {
            SetSpectatorMusic(true);
        }

        public override bool HasOptionsChanged()
        {
            return _currentSpectatorMusic != SpectatorMusic;
        }
    }
}
