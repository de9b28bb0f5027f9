/*
 * Controls switching voice chat on or off, with an optional confirmation popup whose "don't show
 * again" choices are stored in player prefs. SetEnabled drops a request while a popup is open or
 * when it would not change the state after a toggle has already happened this session. It then
 * routes enabling through cabin mode and permission checks, and disabling straight to
 * UpdateVoiceChatState. UpdateVoiceChatState either shows the popup, which applies the change on
 * accept, or applies the change at once. All state is static, including the busy flag, the pending
 * callback and the session-toggled flag. RegisterEvents subscribes the preference reset only once.
 */
using System;
using Events;
using MIVAREX.Utility;

using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// Class used to handle the logic of if the user should be able to enable the voice or not
    /// If so the user will be prompted to give permissions and show popups asking for the user to enable or disable voice
    /// </summary>
    public static class VoiceChatEnableHandler
    {
        /// <summary>
        /// Each key holds 1 when the user ticked "don't show again" for that direction, and 0 or
        /// nothing when the popup should appear.
        /// </summary>
        private static string _voiceChatOptOutDontShowAgainKey = "VoiceChat_OptOut_DontShowAgain";
        private static string _voiceChatOptInDontShowAgainKey = "VoiceChat_OptIn_DontShowAgain";
        /// <summary>
        /// Until the first change this session, a request that matches the current state is still
        /// processed, so it can still show its popup.
        /// </summary>
        private static bool _voiceToggledThisSession = false;
        private static bool _isShowingPopup = false;


        /// <summary>
        /// Holds only the most recent request's callback, and each processed request overwrites it.
        /// </summary>
        private static System.Action _onUpdatedVoiceChatState;
        private static bool _alreadyRegisteredEvents = false;

        public static void RegisterEvents()
        {
            if(_alreadyRegisteredEvents)
            {
                return;
            }

            Broadcaster.Instance.Register<SROptions.ResetVoiceChatDontShowAgainEvent>(ResetDontShowAgain);

            _alreadyRegisteredEvents = true;
        }

        public static void DeregisterEvents()
        {
            Broadcaster.Instance.Deregister<SROptions.ResetVoiceChatDontShowAgainEvent>(ResetDontShowAgain);
        }

        private static void ResetDontShowAgain(SROptions.ResetVoiceChatDontShowAgainEvent evt)
        {
            // Once the keys are deleted, GetInt returns its default of 0, so both popups appear
            // again.
            PlayerPrefsWrapper.DeleteKey(_voiceChatOptOutDontShowAgainKey);
            PlayerPrefsWrapper.DeleteKey(_voiceChatOptInDontShowAgainKey);
        }

        /// <summary>
        /// Function used to update the voice chat state, or queue up the function when permissions are needed
        /// </summary>
        public static void SetEnabled(bool enableVoiceChat, Action onStateChangedCallback = null, bool showConfirmationPopup = true)
        {
            /* Ignore incoming requests if we're already showing the confirmation popup.
             * This has been added to prevent multiple popups from being shown,
             * especially in scenarios when the user and/or the game is trying to
             * toggle the voice state. */
            if (_isShowingPopup)
            {
                return;
            }

            // Stays false when the party or voice manager is missing, so an enable request is then
            // treated as a change.
            bool voiceChatEnabled = false;
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                voiceChatEnabled = PartyStateManager.Instance.VoicePartyManager.IsVoiceChatEnabled();
            }

            // Example: voice is on, it has been toggled before, and enable is requested, so the
            // call returns here with no popup and no callback.
            if(voiceChatEnabled == enableVoiceChat && _voiceToggledThisSession)
            {
                return;
            }

            // Stored before the branch, so in the cabin-mode path the callback is kept but not
            // called.
            _onUpdatedVoiceChatState = onStateChangedCallback;

            if (enableVoiceChat)
            {
                if (CabinModeStatusHelper.IsUserInCabinMode())
                {
                    CabinModeStatusHelper.ShowDisabledVoiceChatMessage();
                }
                else
                {
                    // Passing showConfirmationPopup lets the permission check show its own
                    // explanation popup when a permission is missing.
                    TryUpdateVoiceChatState(VoiceChatPermissionsHandler.HasPermission(showConfirmationPopup), showConfirmationPopup);
                }
            }
            else
            {
                UpdateVoiceChatState(false, showConfirmationPopup);
            }
        }

        private static void TryUpdateVoiceChatState(bool canEnable, bool showConfirmationPopup)
        {
            if (canEnable == false)
            {
                return;
            }

            UpdateVoiceChatState(true, showConfirmationPopup);
        }

        private static void UpdateVoiceChatState(bool enableVoiceChat, bool showConfirmationPopup = false)
        {
            // The popup appears only when the preference for this direction allows it and the
            // caller asked for confirmation; otherwise the change is applied at once.
            if ((enableVoiceChat ? ShouldDisplayOptIn() : ShouldDisplayOptOut()) && showConfirmationPopup)
            {
                ModalMessageOptInData optInData = new ModalMessageOptInData
                {
                    Title = enableVoiceChat ? "popup_enable_voice_chat_header" : "popup_disable_voice_chat_header",
                    Message = enableVoiceChat ? "popup_enable_voice_chat_1" : "popup_disable_voice_chat_1",
                    HintTextId = enableVoiceChat ? "popup_enable_voice_chat_2" : "popup_disable_voice_chat_2",
                    OkTextOverrideId = enableVoiceChat ? "vc_btn_enable_voice_chat" : "vc_btn_disable_voice_chat",
                    ToggleTextId = "popup_dont_show_again",
                    CancelTextOverrideId = "close",
                    OnCloseButtonPressed = (bool actionAccepted, bool tickedDontShowAgain) =>
                    {
                        // The callback is read from the static field when the popup closes, not
                        // when it was built.
                        OnClosedPopup(_onUpdatedVoiceChatState, actionAccepted, tickedDontShowAgain, enableVoiceChat);
                    },
                };

                // Set before Show so that SetEnabled calls made while the popup is up are ignored.
                _isShowingPopup = true;
                Singleton<PopupManager>.Instance.Show<ModalMessageOptInPopupViewModel>(PopupInteractionType.Query, optInData, (PopupMessage OnPopupFailed) => 
                {
                    // Cleared if the popup fails to show, so later requests are not blocked for
                    // good.
                    _isShowingPopup = false;
                });

            } else
            {
                SetVoiceEnabled(enableVoiceChat);
                // On the direct path the callback runs right after the change is applied.
                _onUpdatedVoiceChatState?.Invoke();
            }
        }

        private static void OnClosedPopup(System.Action onSuccessCallback, bool actionAccepted, bool tickedDontShowAgain, bool enableVoiceChat)
        {
            _isShowingPopup = false;
            // Writes 1 or 0 on every close, so unticking the box later brings the popup back for
            // that direction.
            PlayerPrefsWrapper.SetInt(enableVoiceChat ? _voiceChatOptInDontShowAgainKey : _voiceChatOptOutDontShowAgainKey, tickedDontShowAgain ? 1 : 0);
            PlayerPrefsWrapper.Save();
            // If the user declined, voice chat is unchanged and the callback is not invoked.
            if (actionAccepted)
            {
                SetVoiceEnabled(enableVoiceChat);

                onSuccessCallback?.Invoke();
            }
        }

        private static void SetVoiceEnabled(bool enable)
        {
            // Marked before the manager check, so a later request matching the current state is
            // ignored even if no manager existed to apply this one.
            _voiceToggledThisSession = true;

            if (PartyStateManager.Instance == null || PartyStateManager.Instance.VoicePartyManager == null)
            {
                return;
            }

            if (enable)
            {
                PartyStateManager.Instance.VoicePartyManager.EnableVoiceChat();
            }
            else
            {
                PartyStateManager.Instance.VoicePartyManager.DisableVoiceChat();
            }
        }

        public static bool ShouldDisplayOptIn()
        {
            // A missing key reads as the default 0, which means the popup is shown.
            int valueInPlayerPrefs = PlayerPrefsWrapper.GetInt(_voiceChatOptInDontShowAgainKey, 0);
            return (valueInPlayerPrefs == 0);
        }

        public static bool ShouldDisplayOptOut()
        {
            int valueInPlayerPrefs = PlayerPrefsWrapper.GetInt(_voiceChatOptOutDontShowAgainKey, 0);
            return (valueInPlayerPrefs == 0);
        }
    }
}
