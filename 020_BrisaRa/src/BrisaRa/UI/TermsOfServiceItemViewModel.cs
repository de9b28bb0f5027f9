/*
 * Exposes one terms-of-service entry to the view as a localised title and a link, and opens that
 * link with an accept sound when asked.
 */
using FG.Common.CMS;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa.UI
{
    public class TermsOfServiceItemViewModel : ViewModel
    {
        [SerializeField]
        [DefaultToFirstInstance]
        [Header("References")]
        private LocalisedStrings _localisedStrings;

        private TOSItem _tosData;

        /// <summary>
        /// Both properties return empty strings when no entry is set. SetData clears the entry for
        /// any data that is not a TOSItem.
        /// </summary>
        public string Title => _tosData != null ? _localisedStrings.GetString(_tosData.Title) : "";

        public string Url => _tosData?.Url ?? "";

        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is TOSItem tosData)
            {
                SetTOSData(tosData);
            }
            else
            {
                SetTOSData(null);
            }
        }

        public void SetTOSData(TOSItem tosData)
        {
            _tosData = tosData;
            // Raising every property lets bound views refresh Title and Url together.
            RaiseAllPropertiesChanged();
        }

        public void OpenUrl()
        {
            // When an AudioManager exists, the link opens from the sound's callback and reads Url
            // at that moment; otherwise it opens at once.
            if (Singleton<AudioManager>.HasInstance)
            {
                Singleton<AudioManager>.Instance.PlayOneShot(AudioManager.EventMasterData.GenericAccept,
                    () => WebUtils.OpenURL(Url));
            }
            else
            {
                WebUtils.OpenURL(Url);
            }
        }
    }
}
