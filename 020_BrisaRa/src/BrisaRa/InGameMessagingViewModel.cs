/*
 * Sends each local overlay message event to one of three message panels, chosen by the event's
 * format. Popups keep the event's title colour, info messages use the panel's default colour, and
 * alerts also drop the body. The handler stays registered only while the component is enabled.
 */
using Events;
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa
{
    public class InGameMessagingViewModel : ViewModel
    {
        [SerializeField] private InGameMessageViewModel _popupMessage = null;
        [SerializeField] private InGameMessageViewModel _infoMessage = null;
        [SerializeField] private InGameMessageViewModel _alertMessage = null;

        private void OnEnable()
        {
            Broadcaster.Instance.Register<ShowLocalUIOverlayMessageEvent>(HandleShowLocalUIOverlayMessage);
        }

        private void HandleShowLocalUIOverlayMessage(ShowLocalUIOverlayMessageEvent evt)
        {
            // A format without a case here is ignored and shows nothing.
            switch (evt.Format)
            {
                case UIOverlayMessageFormat.Popup:
                    _popupMessage.ShowMessage(evt.Title, evt.TitleFillColour, evt.Body, evt.DisplayDuration, evt.ShouldLocalise);
                    break;
                case UIOverlayMessageFormat.Info:
                    _infoMessage.ShowMessage(evt.Title, null, evt.Body, evt.DisplayDuration, evt.ShouldLocalise);
                    break;
                case UIOverlayMessageFormat.Alert:
                    _alertMessage.ShowMessage(evt.Title, null, string.Empty, evt.DisplayDuration, evt.ShouldLocalise);
                    break;
            }
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Deregister<ShowLocalUIOverlayMessageEvent>(HandleShowLocalUIOverlayMessage);
        }
    }
}
