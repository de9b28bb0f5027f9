/*
 * Switches voice chat between open mic and push to talk, keeping TalkMode, the profile's audio
 * settings and the voice party manager in step. Every set, including the load in OnEnable and
 * reset, writes and applies the settings. It shows the controller prompt only for push to talk and
 * passes the mode to the manager when one exists. The label text is a localisation key derived
 * from the mode, and toggling is ignored without voice permission.
 */
using UnityEngine;

namespace BrisaRa
{
    public class VoiceChatTalkModeOptionViewModel : VoiceChatOptionViewModel
    {
        const string TalkModeValuePushToTalkLocalisationKey = "settings_talk_mode_ptt";
        const string TalkModeValueOpenMicLocalisationKey = "settings_talk_mode_om";

        [SerializeField]
        GameObject _controllerPrompt = null;

        FG.Common.VoiceChatTalkMode _talkMode = FG.Common.VoiceChatTalkMode.OpenMic;
        FG.Common.VoiceChatTalkMode _currentTalkMode = FG.Common.VoiceChatTalkMode.OpenMic;
        
        public override string TrackingID => "Talk mode";
        public override string TrackingOldValue => _currentTalkMode.ToString();
        public override string TrackingNewValue => TalkMode.ToString();

        /// <summary>
        /// Setting this raises a notification for TalkModeStr; the key passed along only travels
        /// with the notification, because the getter recomputes it.
        /// </summary>
        FG.Common.VoiceChatTalkMode TalkMode
        {
            set
            {
                _talkMode = value;
                TalkModeStr = GetTalkModeLocalisedValueKey(value);
            }
            get { return _talkMode; }
        }
        
        public string TalkModeStr
        {
            set { RaisePropertyChanged("TalkModeStr", value); }
            get { return GetTalkModeLocalisedValueKey(_talkMode); }
        }

        string GetTalkModeLocalisedValueKey(FG.Common.VoiceChatTalkMode value)
        {
            if (value == FG.Common.VoiceChatTalkMode.PushToTalk)
            {
                return TalkModeValuePushToTalkLocalisationKey;
            }
            else if (value == FG.Common.VoiceChatTalkMode.OpenMic)
            {
                return TalkModeValueOpenMicLocalisationKey;
            }

            // Any other mode gives an empty key.
            return "";
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Loading goes through SetTalkMode, so enabling the row also reapplies the stored mode
            // and passes it to the manager.
            SetTalkMode(_playerProfile.AudioSettings.VoiceChatTalkMode);
            _currentTalkMode = TalkMode;
        }
        
        void SetTalkMode(FG.Common.VoiceChatTalkMode value)
        {
            TalkMode = value;

            if (_controllerPrompt)
            {
                _controllerPrompt.SetActive(value == FG.Common.VoiceChatTalkMode.PushToTalk);
            }
            
            _playerProfile.AudioSettings.VoiceChatTalkMode = TalkMode;
            _playerProfile.AudioSettings.ApplySettings();
            
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                // Sends the value read back from the settings after ApplySettings.
                PartyStateManager.Instance.VoicePartyManager.SetTalkMode(_playerProfile.AudioSettings.VoiceChatTalkMode);
            }
        }
        
        public void ToggleTalkMode()
        {
            if (_enabled)
            {
                // Flips between the two modes; any other value moves to push to talk.
                SetTalkMode(TalkMode == FG.Common.VoiceChatTalkMode.PushToTalk ? FG.Common.VoiceChatTalkMode.OpenMic : FG.Common.VoiceChatTalkMode.PushToTalk);
            }
        }

        public override void ResetToDefaults()
        {
            // Unlike toggling, reset is not gated by _enabled.
            SetTalkMode(FG.Common.VoiceChatTalkMode.OpenMic);
        }
        
        public override bool HasOptionsChanged()
        {
            return _currentTalkMode != TalkMode;
        }
    }
}
