/*
 * Combines three voice chat permission sources: a CMS player setting, an EOS result cached from a
 * broadcast callback, and a platform handler object. Debug events can override all of them.
 * HasPermission checks them in a fixed order and can show a popup explaining which permission is
 * missing. The asynchronous path runs in sequence: CheckVoiceChatPermissionsAsync broadcasts the
 * EOS request, and its callback stores the answer and starts the platform check. That check shows
 * a spinner, and when it completes the spinner is hidden, IsLoadingPermissions is cleared and
 * OnLoadedPermissions fires. Regaining application focus repeats the platform check, so
 * SetPlatformPermissionHandler has to be called before any check runs.
 */
using UnityEngine;
using Events;
using System;
using UniRx;
using MIVAREX.Utility;
using FG.Common.CMS;
using BrisaRa.UI.Core;

namespace BrisaRa.UI
{
    /// <summary>
    /// Class used to check if the user has the necessary EOS and platform permissions for voice chat
    /// </summary>
    public static class VoiceChatPermissionsHandler
    {
        /// <summary>
        /// All three properties share one override flag, so when any debug event enables it, every
        /// source reads its debug value.
        /// </summary>
        public static bool HasPlatformPermission 
        { 
            get 
            {
                if (_isDebugUserHasPermissionOverride)
                {
                    return _debugUserHasPlatformPermission;
                }
                // Reads false when no platform handler has been set.
                return _platformPermissionHandler != null && _platformPermissionHandler.HasPermission;
            } 
        }
        public static bool HasEOSPermission 
        { 
            get
            {
                if(_isDebugUserHasPermissionOverride)
                {
                    return _debugUserHasEOSPermission;
                }

                // Holds the last EOS callback result and stays false until the first callback
                // arrives.
                return _hasEOSPermission;
            }
        }
        public static bool HasCMSPermission 
        {
            get
            {
                if(_isDebugUserHasPermissionOverride)
                {
                    return _debugUserHasCMSPermission;
                }
                return PlayerTargetSettings.VoiceChatEnabled;
            }
        }

        /// <summary>
        /// True while loading permissions, loading is determined by if EOS permissions loaded and if platform permission loads
        /// </summary>
        public static bool IsLoadingPermissions { get; private set; } = false;

        /// <summary>
        /// A single delegate field, so assigning it replaces any earlier listener; += adds to it
        /// instead.
        /// </summary>
        public static Action OnLoadedPermissions = null;

        private static IVoiceChatPlatformPermission _platformPermissionHandler;
        private static bool _hasEOSPermission = false;
        
        /// <summary>
        /// Example: a platform debug event with IsOverride true also makes HasEOSPermission and
        /// HasCMSPermission return their debug values, which start as true.
        /// </summary>
        private static bool _isDebugUserHasPermissionOverride = false;
        private static bool _debugUserHasEOSPermission = true;
        private static bool _debugUserHasPlatformPermission = true;
        private static bool _debugUserHasCMSPermission = true;
        private static bool _debugCabinModeActivated = false;

        private static bool _alreadyRegisteredEvents = false;

        /// <summary>
        /// Kept so that HideSpinner can close the same spinner that ShowSpinner opened.
        /// </summary>
        private static LoadingSpinnerScreenViewModel _loadingSpinner;

        public static void RegisterEvents()
        {
            if(_alreadyRegisteredEvents)
            {
                return;
            }

            Broadcaster.Instance.Register<SROptions.ToggleVoiceEOSPermissionsEvent>(ToggleEOSPermissionsRequired);
            Broadcaster.Instance.Register<SROptions.ToggleVoicePlatformPermissionsEvent>(TogglePlatformPermissionsRequired);
            Broadcaster.Instance.Register<SROptions.ToggleVoiceCMSPermissionsEvent>(ToggleCMSPermissionsRequired);

            _alreadyRegisteredEvents = true;

            // Fires on every focus change, but OnApplicationFocusChanged reacts only to gaining
            // focus.
            UniRx.MainThreadDispatcher.OnApplicationFocusAsObservable().Subscribe(OnApplicationFocusChanged);
        }

        public static void DeregisterEvents()
        {
            Broadcaster.Instance.Deregister<SROptions.ToggleVoiceEOSPermissionsEvent>(ToggleEOSPermissionsRequired);
            Broadcaster.Instance.Deregister<SROptions.ToggleVoicePlatformPermissionsEvent>(TogglePlatformPermissionsRequired);
            Broadcaster.Instance.Deregister<SROptions.ToggleVoiceCMSPermissionsEvent>(ToggleCMSPermissionsRequired);
        }

        private static void ToggleEOSPermissionsRequired(SROptions.ToggleVoiceEOSPermissionsEvent evt)
        {
            _isDebugUserHasPermissionOverride = evt.IsOverride;
            _debugUserHasEOSPermission = evt.HasPermission;
        }
        private static void TogglePlatformPermissionsRequired(SROptions.ToggleVoicePlatformPermissionsEvent evt)
        {
            _isDebugUserHasPermissionOverride = evt.IsOverride;
            _debugUserHasPlatformPermission = evt.HasPermission;
        }

        private static void ToggleCMSPermissionsRequired(SROptions.ToggleVoiceCMSPermissionsEvent evt)
        {
            _isDebugUserHasPermissionOverride = evt.IsOverride;
            _debugUserHasCMSPermission = evt.HasPermission;
        }

        private static void OnApplicationFocusChanged(bool focus)
        {
            if(focus)
            {
                CheckPlatformPermission();
            }
        }

        public static void SetPlatformPermissionHandler(IVoiceChatPlatformPermission _handler)
        {
            _platformPermissionHandler = _handler;
        }

        public static void CheckVoiceChatPermissionsAsync()
        {
            IsLoadingPermissions = true;

            // The platform check is chained inside the EOS callback, so IsLoadingPermissions stays
            // true across both steps.
            Broadcaster.Instance.Broadcast(new CheckEOSVoicePermissionsEvent((bool hasPermission) =>
            {
                _hasEOSPermission = hasPermission;
                CheckPlatformPermission();
            }));
        }

        public static void CheckPlatformPermission()
        {
            IsLoadingPermissions = true;

            // A new spinner replaces the stored reference, so only the latest one is hidden later.
            ShowSpinner();

            // The handler calls OnCheckPlatformPermissionCompleted, and the result is read later
            // through the handler's HasPermission property.
            _platformPermissionHandler.CheckPermission(OnCheckPlatformPermissionCompleted);
        }

        private static void OnCheckPlatformPermissionCompleted(bool hasPermission)
        {
            IsLoadingPermissions = false;

            HideSpinner();

            // Listeners run after loading ends, so a HasPermission call they make sees the updated
            // values.
            OnLoadedPermissions?.Invoke();
        }

        /// <summary>
        /// Checks CMS, then cabin mode, then EOS, then platform, and returns false at the first
        /// failure. Only the EOS and platform failures can show a popup, so with CMS allowed, no
        /// cabin mode and no EOS permission, only the EOS popup appears.
        /// </summary>
        public static bool HasPermission(bool displayPermissionsNeeded)
        {
            if(!HasCMSPermission)
            {
                return false;
            }
            else if (CabinModeStatusHelper.IsUserInCabinMode())
            {
                return false;
            }
            else if (!HasEOSPermission)
            {
                if (displayPermissionsNeeded)
                {
                    ShowEOSPermissionsNeeded();
                }

                return false;
            }
            else if (!HasPlatformPermission)
            {
                if (displayPermissionsNeeded)
                {
                    ShowPlatformPermissionNeeded();
                }

                return false;
            }

            return true;
        }

        private static void ShowEOSPermissionsNeeded()
        {
            var modalPermsionData = new ModalMessagePermissionNeededData
            {
                Title = "popup_voice_permissions_needed",
                Message = "popup_voice_chat_eos_permissions_1",
                AuxiliaryTextId = "popup_voice_chat_eos_permissions_2",
                OkTextOverrideId = "popup_voice_chat_eos_permissions_portal",
                CancelTextOverrideId = "voice_close",
                OnCloseButtonPressed = (bool ok) =>
                {
                    // Only the OK button leads anywhere; closing does nothing further.
                    if (ok)
                    {
                        // go to account permissions page
                        if (CMSLoader.Instance != null && CMSLoader.Instance.CMSData?.Urls != null && CMSLoader.Instance.CMSData.Urls.TryGetValue("epic_account_settings", out UrlSchema urlData))
                        {
                            if (!string.IsNullOrEmpty(urlData.Url))
                            {
                                WebUtils.OpenURL(urlData.Url);
                            }
                        }
                    }
                },
            };

            PopupManager.Instance.Show<PermissionNeededPopupViewModel>(PopupInteractionType.Warning, modalPermsionData);
        }

        private static void ShowPlatformPermissionNeeded()
        {
            // The platform name fills the message's parameter, and the popup offers only an OK
            // button.
            Singleton<PopupManager>.Instance.Show(PopupInteractionType.Warning, new ModalMessageData() {
                Title = "popup_voice_platform_permissions",
                Message = "popup_voice_chat_platform_permissions",
                MessageParams = new string[] { GetPlatformName() },
                ModalType = UIModalMessage.ModalType.MT_OK
            });
        }

        private static void ShowSpinner()
        {
            _loadingSpinner = UIManager.Instance.ShowScreen<LoadingSpinnerScreenViewModel>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup,
                UseScrim = false // dont block to avoid platform spinner conflicts
            });
        }

        private static void HideSpinner()
        {
            // The null check and reset mean a second call to hide does nothing.
            if(_loadingSpinner != null)
            {
                _loadingSpinner.HideScreen();
                _loadingSpinner = null;
            }
        }

        private static string GetPlatformName()
        {
            LocalisedStringData locStringData = CMSLoader.Instance.CMSData.LocalisedStrings;
            LocalisedString locString = null;
            // TryGetValue leaves locString null when the key is absent, which leads to the
            // empty-string result.
            locStringData.TryGetValue("platform_fallback", out locString);

            return (locString != null) ? locString.Text : ""; // If None of platform strings be defined, string is blank we don't want to show a nameless platform
        }
    }
}
