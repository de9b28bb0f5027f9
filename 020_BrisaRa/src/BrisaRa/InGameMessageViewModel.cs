using System.Collections;
using JetBrains.Annotations;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// One on-screen message slot; a new message replaces the current one and restarts its hide
    /// timer.
    /// </summary>
    public class InGameMessageViewModel : ViewModel
    {
        public bool ShouldShowMessage
        {
            set => RaisePropertyChanged(nameof(ShouldShowMessage), value);
        }

        public Color MessageTitleFillColour
        {
            set => RaisePropertyChanged(nameof(MessageTitleFillColour), value);
        }

        public string MessageTitle
        {
            set => RaisePropertyChanged(nameof(MessageTitle), value);
        }

        public string MessageBody
        {
            set => RaisePropertyChanged(nameof(MessageBody), value);
        }

        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField] private LocalisedStrings _localisedStrings;

        [SerializeField] private Color _defaultTitleFillColour = Color.white;

        private Coroutine _disableMessageRoutine;

        /// <param name="title">The text to be displayed as the title.</param>
        /// <param name="titleColour">Null if the default text fill colour for titles should be used.</param>
        /// <param name="body">The text to be displayed as the body text.</param>
        /// <param name="displayDuration">The amount of seconds the message should be displayed for.</param>
        /// <param name="shouldLocalise">Whether the given title/body texts should be passed through the strings localiser before being shown.</param>
        public void ShowMessage(string title, Color? titleColour, string body, float displayDuration, bool shouldLocalise)
        {
            ShouldShowMessage = true;
            // With shouldLocalise set, title and body are treated as localisation keys, not
            // display text.
            MessageTitle = shouldLocalise ? _localisedStrings.GetString(title) : title;

            if (titleColour.HasValue)
            {
                MessageTitleFillColour = titleColour.Value;
            }
            else
            {
                MessageTitleFillColour = _defaultTitleFillColour;
            }

            // A null or empty body is shown as an empty string and is never looked up for
            // localisation.
            if (!string.IsNullOrEmpty(body))
            {
                MessageBody = shouldLocalise ? _localisedStrings.GetString(body) : body;
            }
            else
            {
                MessageBody = string.Empty;
            }

            // The old timer is stopped so an earlier message's countdown can't hide the new
            // message early.
            if (_disableMessageRoutine != null)
            {
                StopCoroutine(_disableMessageRoutine);
            }

            _disableMessageRoutine = StartCoroutine(DisableMessageAfterDuration(displayDuration));
        }

        private IEnumerator DisableMessageAfterDuration(float duration)
        {
            // Waits are taken from a shared cache keyed by duration, so repeated durations don't
            // allocate a new wait each time.
            yield return CoroutineUtils.WaitForSeconds.Get(duration);

            ShouldShowMessage = false;
            _disableMessageRoutine = null;
        }
    }
}
