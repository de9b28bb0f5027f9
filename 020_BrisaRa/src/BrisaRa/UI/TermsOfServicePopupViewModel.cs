/*
 * Runs the terms-of-service popup. Gaining focus marks it visible, loads the current schema,
 * records the time and sets navigation prompts; losing focus clears both the prompts and the
 * visible flag. AcceptTOS stores acceptance with the schema's version and hides the screen. It
 * does so only after the minimum delay since focus has passed, and only if the terms are not
 * already accepted.
 */
using System.Collections.Generic;
using FG.Common.CMS;
using FG.Common.Definition;
using BrisaRa.UI.Core;
using UnityEngine;

namespace BrisaRa.UI
{
    public class TermsOfServicePopupViewModel : ScreenViewModel
    {
        /// <summary>
        /// All the TOS items to display
        /// </summary>
        public List<TOSItem> Items { get; private set; } = new List<TOSItem>();

        /// <summary>
        /// We'll need to save this off so we can tell when the user has accepted the TOS
        /// </summary>
        public int ToSVersion;
        
        [SerializeField]
        private float _acceptTOSMinDelay;

        [Header("References")]
        [SerializeField]
        [DefaultToFirstInstance]
        private TermsOfServiceSO _termsOfService;

        /// <summary>
        /// Time of the last focus gain, in seconds of real time.
        /// </summary>
        private float _enableTime;

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            TermsOfService.PopupIsVisible = true;

            SetTOSData(TermsOfService.TermsOfServiceSchema);
            // Real time is used so the accept delay keeps counting even when the game's time scale
            // is changed.
            _enableTime = Time.realtimeSinceStartup;

            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, System.Action>()
            {
                {NavPrompt.Select, null},
                {NavPrompt.Confirm, null},
            }));
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();

            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
            
            TermsOfService.PopupIsVisible = false;
        }

        private void OnPlayerPrefsRefreshed()
        {
            if (TermsOfService.Accepted && TermsOfService.PopupIsVisible)
            {
                //The popup is visible but we're getting notified that it has been accepted.
                //In this case, we should just hide the TOS popup.
                HideScreen();
            }
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is TermsOfServiceSchema tosData)
            {
                SetTOSData(tosData);
            }
        }
        
        /// <summary>
        /// Items is cleared and refilled in place, so it stays the same list instance. tosData must
        /// not be null.
        /// </summary>
        public void SetTOSData(TermsOfServiceSchema tosData)
        {
            Items.Clear();

            foreach (var item in tosData.Items)
            {
                Items.Add(item);
            }

            ToSVersion = tosData.ToS_Version;
            RaisePropertyChanged(nameof(Items));
        }

        public void AcceptTOS()
        {
            // The accept sound plays even when the press is then ignored.
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);

            // Example: with a 2 second delay and focus gained at 10.0, a press at 11.5 is ignored
            // and a press at 12.0 is accepted.
            if (Time.realtimeSinceStartup < _enableTime + _acceptTOSMinDelay)
                return;

            if (TermsOfService.Accepted)
                return;

            TermsOfService.SetAccepted(true, ToSVersion);
            
            Debug.Log("TOS Accepted");
            HideScreen();
        }
    }
}
