/*
 * Lets the player cycle through the voice chat input devices reported by the voice party manager
 * and stores the chosen device id in the profile's audio settings. The list is fetched again in
 * OnEnable and whenever the manager signals a device change. The selected index is recovered by
 * matching the stored id and falls back to index 0. Left and right steps wrap around the list and
 * are ignored without voice permission. Each label update restarts a text tween tinted with the
 * row's current colour.
 */
using System.Collections.Generic;
using FG.Common;
using BrisaRa.Tweening;

namespace BrisaRa
{
    public class VoiceChatInputDeviceOptionViewModel : VoiceChatOptionViewModel
    {
        /// <summary>
        /// These are indices, not ids, so a reordered device list can read as a change.
        /// </summary>
        int _currentSelectedDevice = 0;
        
        const int kDefaultDevice = 0;
        
        /// <summary>
        /// Index into _devices; SetDevice stores it before checking the range.
        /// </summary>
        int _selectedDevice;
        IReadOnlyList<VoiceChatAudioDevice> _devices;

        [UnityEngine.SerializeField]
        ScrollTextTween _textTweenAnimation;

        public override string TrackingID => "Voice chat input device";
        public override string TrackingOldValue => _devices[_currentSelectedDevice].DeviceName;
        public override string TrackingNewValue => _devices[_selectedDevice].DeviceName;

        public string AudioDeviceStr
        {
            get
            {
                // Returns an empty string when there is no list or the index is past the end.
                if (_devices == null || _selectedDevice > (_devices.Count - 1))
                {
                    return "";
                }

                return _devices[_selectedDevice].DeviceName;
            }
            set
            {
                // Restarts the tween on each label change, using the row's current tint.
                if (_textTweenAnimation != null && _settingConfigurationViewModel != null)
                {
                    _textTweenAnimation.InitSequence(_settingConfigurationViewModel.CurrentTintedColor);
                }
                RaisePropertyChanged("AudioDeviceStr", value);
            }
        }

        protected override void Awake()
        {
            base.Awake();
			
            // Stays empty until OnEnable or the device-change callback fills it.
            _devices = new List<VoiceChatAudioDevice>();
			
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                // Subscribed here and removed in OnDestroy, so the list also refreshes while the
                // row is inactive.
                PartyStateManager.Instance.VoicePartyManager.OnAudioDevicesChangesCallback += UpdateAudioInputDevices;
            }
        }

        protected override void OnDestroy()
        {
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                PartyStateManager.Instance.VoicePartyManager.OnAudioDevicesChangesCallback -= UpdateAudioInputDevices;
            }
            base.OnDestroy();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            UpdateAudioInputDevices();

            _currentSelectedDevice = _selectedDevice;
        }

        int ResolveCurrentDevice()
        {
            // Matches on device id, not name; with a null list or no match it returns index 0,
            // even when the list is empty.
            for (int i = 0; _devices != null && i < _devices.Count; ++i)
            {
                VoiceChatAudioDevice device = _devices[i];

                if (device.DeviceId == _playerProfile.AudioSettings.VoiceChatInputDevice)
                {
                    return i;
                }
            }
			
            return kDefaultDevice;
        }
        
        void UpdateAudioInputDevices()
        {
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                _devices = PartyStateManager.Instance.VoicePartyManager.EnumerateInputDevices();
            }
            else
            {
                _devices = null;
            }

            _selectedDevice = ResolveCurrentDevice();
            
            // With an empty or missing list, no label notification is raised.
            if (_devices != null && _selectedDevice >= 0 && _selectedDevice < _devices.Count)
            {
                VoiceChatAudioDevice device = _devices[_selectedDevice];
                AudioDeviceStr = device.DeviceName;
            }
        }

        void SetDevice(int deviceId)
        {
            // An out-of-range index is still stored, but nothing is written to the settings.
            _selectedDevice = deviceId;
            if (_devices == null || _selectedDevice < 0 || _selectedDevice >= _devices.Count)
            {
                return;
            }
            
            string deviceStr = null;
            
            // If the entry is null, deviceStr stays null and the manager is updated with null.
            VoiceChatAudioDevice device = _devices?[deviceId];
            if (device != null)
            {
                _playerProfile.AudioSettings.VoiceChatInputDevice = device.DeviceId;
                _playerProfile.AudioSettings.ApplySettings();
                deviceStr = device.DeviceId;
                AudioDeviceStr = device.DeviceName;
            }
            
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                PartyStateManager.Instance.VoicePartyManager.UpdateInputDevice(deviceStr);
            }
        }
        
        public void ChangeAudioDevice(bool right)
        {
            if (!_enabled)
            {
                return;
            }

            if (right)
            {
                // With three devices, going right from 2 gives 0 and going left from 0 gives 2;
                // with an empty list, right gives 0 and left gives -1, and SetDevice stores that
                // index without writing anything.
                bool canGoRight = (_selectedDevice < _devices.Count - 1 && _devices.Count > 0);
                SetDevice(canGoRight ? _selectedDevice + 1 : 0);
            }
            else
            {
                bool canGoLeft = (_selectedDevice > 0 && _devices.Count > 0);
                SetDevice(canGoLeft ? _selectedDevice - 1 : _devices.Count - 1);
            }
        }

        public override void ResetToDefaults()
        {
            // Reset picks whichever device is listed first, not a fixed device id.
            SetDevice(kDefaultDevice);
        }
        
        public override bool HasOptionsChanged()
        {
            return _currentSelectedDevice != _selectedDevice;
        }
    }
}
