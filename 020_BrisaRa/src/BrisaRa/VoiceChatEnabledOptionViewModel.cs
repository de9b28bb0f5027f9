/*
 * Shows and toggles whether voice chat is on, keeping the flag in the inherited _enabled field
 * that the base class also sets from the voice permission. While the row is active, Enabled
 * follows the voice party manager's change event. Toggling and reset go through
 * VoiceChatEnableHandler instead of setting the flag directly. After permissions load, the flag is
 * narrowed so that voice chat must also be enabled.
 */
using BrisaRa.UI;

namespace BrisaRa
{
    public class VoiceChatEnabledOptionViewModel : VoiceChatOptionViewModel 
    {
        bool _currentEnabled = true;
        
        public override string TrackingID => "Voice chat enabled";
        public override string TrackingOldValue => _currentEnabled.ToString();
        public override string TrackingNewValue => Enabled.ToString();

        public string EnabledStr
        {
            set { RaisePropertyChanged("EnabledStr", value); }
            get { return Enabled ? OnLocalisationKey : OffLocalisationKey; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                RaisePropertyChanged("Enabled", value);
                RaisePropertyChanged("EnabledStr");
            }
        }
        
        protected override void OnEnable()
        {
            if (PartyStateManager.Instance != null)
            {
                PartyStateManager.Instance.VoicePartyManager.OnVoiceEnabledChanged += SetEnabled;
            }
            base.OnEnable();
            // Taken after base.OnEnable; if permissions were still loading, a later
            // OnPermissionsLoaded can change Enabled without moving this snapshot.
            _currentEnabled = Enabled;
        }
        
        void OnDisable()
        {
            if (PartyStateManager.Instance != null)
            {
                PartyStateManager.Instance.VoicePartyManager.OnVoiceEnabledChanged -= SetEnabled;
            }
        }

        void SetEnabled(bool value)
        {
            Enabled = value;
        }

        protected override void OnPermissionsLoaded()
        {
            base.OnPermissionsLoaded();
            // The base call has just set _enabled from the voice permission, so the result is true
            // only when permission is granted and voice chat is enabled.
            SetEnabled(_enabled && PartyStateManager.Instance.VoicePartyManager.IsVoiceChatEnabled());
        }
        
        public void ToggleEnabled()
        {
            // No completion callback is passed, so Enabled is not set here and waits for the
            // manager's OnVoiceEnabledChanged event.
            VoiceChatEnableHandler.SetEnabled(!Enabled, null, true);
        }

        public override void ResetToDefaults()
        {
            bool enabledByDefault = PartyStateManager.Instance.VoicePartyManager.IsVoiceChatEnabledByDefault();
            // The callback sets the local flag to the default, and the default is also passed as
            // the handler's third argument.
            VoiceChatEnableHandler.SetEnabled(enabledByDefault, () => { SetEnabled(enabledByDefault); }, enabledByDefault);
        }
        
        public override bool HasOptionsChanged()
        {
            return _currentEnabled != Enabled;
        }
    }
}
