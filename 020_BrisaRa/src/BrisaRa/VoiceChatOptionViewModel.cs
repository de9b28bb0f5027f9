/*
 * Base class for voice chat option rows. In Start it hides the row unless the voice party manager
 * reports IsVoiceChatEnabledInCMS. On each enable it checks permissions, waiting for
 * VoiceChatPermissionsHandler if they are still loading. It then sets _enabled from the manager's
 * voice permission, with false when the manager is missing, and copies it into the row's
 * ElementEnabled.
 */
using BrisaRa.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public abstract class VoiceChatOptionViewModel : AudioOptionViewModel
    {
        protected bool _enabled = false;

        protected override void Awake()
        {
            base.Awake();
            // _enabled is still false here, so the row starts disabled until permissions are
            // known.
            _settingConfigurationViewModel.ElementEnabled = _enabled;
        }

        void Start()
        {
            bool enabled = false;
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                enabled = PartyStateManager.Instance.VoicePartyManager.IsVoiceChatEnabledInCMS();
            }
            // Start runs once per object, so a row hidden here stays hidden until something
            // activates it again.
            gameObject.SetActive(enabled);
        }
        
        protected virtual void OnEnable()
        {
            CheckVoiceChatPermissions();
        }

        void CheckVoiceChatPermissions()
        {
            if (VoiceChatPermissionsHandler.IsLoadingPermissions)
            {
                VoiceChatPermissionsHandler.OnLoadedPermissions += OnPermissionsLoaded;
            }
            else
            {
                OnPermissionsLoaded();
            }
        }

        protected virtual void OnPermissionsLoaded()
        {
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                _enabled = PartyStateManager.Instance.VoicePartyManager.CheckHasVoicePermission();
            }
            else
            {
                _enabled = false;
            }

            if (_settingConfigurationViewModel != null)
            {
                _settingConfigurationViewModel.ElementEnabled = _enabled;
            }
            
            // Unsubscribes after handling a load, so each wait handles a single load; this also
            // runs when it was never subscribed.
            VoiceChatPermissionsHandler.OnLoadedPermissions -= OnPermissionsLoaded;
        }

        protected override void OnDestroy()
        {
            // Also removed on destroy, in case the permission load never finished.
            VoiceChatPermissionsHandler.OnLoadedPermissions -= OnPermissionsLoaded;
            base.OnDestroy();
        }
    }
}
