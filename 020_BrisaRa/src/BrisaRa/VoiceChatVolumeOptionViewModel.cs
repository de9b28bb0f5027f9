/*
 * Shows and edits the voice chat output volume, held on a 0 to 100 slider and stored in the
 * profile's audio settings. Volume keeps the rounded value and pushes it to the voice party
 * manager whenever it changes beyond float tolerance. The slider is interactable only when the
 * voice permission is granted, and slider changes and steps are ignored without it. OnEnable takes
 * a snapshot of the loaded volume for HasOptionsChanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class VoiceChatVolumeOptionViewModel : VoiceChatOptionViewModel
    {
        float _volume = 100f;
        float _currentVolume = 100f;

        [SerializeField]
        Slider _sliderVolume = null;

        public override string TrackingID => "Voice chat volume";
        public override string TrackingOldValue => _currentVolume.ToString();
        public override string TrackingNewValue => Volume.ToString();

        public float Volume
        {
            get { return _volume; }
            set
            {
                // Mathf.Approximately stops tiny float differences from resending the volume.
                if (!Mathf.Approximately(value, _volume))
                {
                    _volume = value;
                    RaisePropertyChanged("Volume");
                    if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
                    {
                        PartyStateManager.Instance.VoicePartyManager.SetOutputVolume(_volume);
                    }
                }
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
            Volume = Mathf.Round(_playerProfile.AudioSettings.VoiceChatVolume);
            // Sets the slider without raising its change event, so loading does not rewrite the
            // settings.
            _sliderVolume.SetValueWithoutNotify(Volume);
            _currentVolume = Volume;
        }

        protected override void OnPermissionsLoaded()
        {
            base.OnPermissionsLoaded();
            _sliderVolume.interactable = _enabled;
        }

        public void OnChangeVolume()
        {
            if (!_enabled)
            {
                return;
            }
            Volume = Mathf.Round(_sliderVolume.value);
            // The unrounded slider value is stored; Volume is then read back from the settings
            // after ApplySettings, so any change made there shows up.
            _playerProfile.AudioSettings.VoiceChatVolume = _sliderVolume.value;
            _playerProfile.AudioSettings.ApplySettings();
            Volume = Mathf.Round(_playerProfile.AudioSettings.VoiceChatVolume);
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                // Sends the output volume again, alongside the SetOutputVolume call the Volume
                // setter makes when the value changed.
                PartyStateManager.Instance.VoicePartyManager.UpdateOutputDevice(null, _volume);
            }
        }

        public void AddVolume(float amount)
        {
            if (!_enabled)
            {
                return;
            }
            // The slider itself uses 0 to 100; for example, 95 plus 10 clamps to 100.
            _sliderVolume.value = Mathf.Clamp(_sliderVolume.value + amount, 0, 100f);
        }

        public override void ResetToDefaults()
        {
            // Not gated by _enabled; it sets the slider value directly.
            _sliderVolume.value = 50f;
        }
        
        public override bool HasOptionsChanged()
        {
            // Both values are rounded, so any whole-step difference counts as a change.
            return Math.Abs(_currentVolume - Volume) >= 1f;
        }
    }
}
