using Epic.OnlineServices;
using Events;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Shows one toast notification at a time for a set time. Showing and hiding are broadcast,
    /// and the end of the display time is broadcast so the next queued toast can follow. While a
    /// friend's toast is up, the player can send that friend a party invite.
    /// </summary>
    public class ToastNotificationHandler : MonoBehaviour
    {
        [SerializeField]
        private float _displayTimeSeconds = 5f;

        private float _timeRemaining;
        private ProductUserId _productUserId;
        private bool _isDebugNotification;

        public bool DisplayingNotification { get; private set; }

        public string DisplayName { get; private set; }

        private void OnEnable()
        {
            Broadcaster.Instance.Register<SROptions.ForceShowToastNotification>(OnForceShowToastNotification);
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Deregister<SROptions.ForceShowToastNotification>(OnForceShowToastNotification);
        }

        /// <summary>
        /// A debug notification shows like any other but cannot send an invite.
        /// </summary>
        public void ShowNotification(string displayName, ProductUserId productUserId, bool isDebugNotification)
        {
            DisplayName = displayName;
            _productUserId = productUserId;
            _isDebugNotification = isDebugNotification;
            _timeRemaining = _displayTimeSeconds;

            if (!DisplayingNotification)
            {
                DisplayingNotification = true;
                Broadcaster.Instance.Broadcast(new OnToastNotificationDisplay { IsShowing = true });
            }
        }

        /// <summary>
        /// Invites the friend the current toast is about (bound to the toast's invite button).
        /// </summary>
        public void SendInvite()
        {
            if (!DisplayingNotification || _isDebugNotification || _productUserId == null)
            {
                return;
            }

            Broadcaster.Instance.Broadcast(new OnToastInviteEvent { ProductUserID = _productUserId });
            Hide();
        }

        private void Update()
        {
            if (!DisplayingNotification)
            {
                return;
            }

            _timeRemaining -= Time.unscaledDeltaTime;
            if (_timeRemaining <= 0f)
            {
                Hide();
                Broadcaster.Instance.Broadcast(new OnToastNotificationTimeout());
            }
        }

        private void Hide()
        {
            DisplayingNotification = false;
            Broadcaster.Instance.Broadcast(new OnToastNotificationDisplay { IsShowing = false });
        }

        private void OnForceShowToastNotification(SROptions.ForceShowToastNotification evt)
        {
            ShowNotification("Debug Toast", null, true);
        }
    }
}
