/*
 * Shows short fall-feed notifications in a vertical list, with the newest on top and the count
 * capped by the data asset. Callers enqueue messages, and Update takes at most one per throttle
 * interval. Each message is turned into a notification view and may play a sound. Notification
 * views are reused through a stack pool: cleared views are deactivated and moved under a separate
 * parent, and creation pops from that pool before instantiating a new one. The font size is set
 * once through SetFallFeedFontSize and is applied to each notification as it is created.
 */
#region

using System.Collections.Generic;
using FG.Common;
using FG.Common.Definition;
using UnityEngine;

#endregion

namespace BrisaRa.FallFeed
{
    public class FallFeedContainer : MonoBehaviour
    {
        /// <summary>
        /// Minimum gap in seconds between two dequeued messages. A burst of enqueued messages is
        /// spread out at this rate instead of appearing all in one frame.
        /// </summary>
        private const float NotificationMinTime = .1f;

        [SerializeField] private FallFeedNotificationViewModel _notificationPrefab;
        [SerializeField] private Transform _notificationContainer;
        [SerializeField] private Transform _notificationPoolParent;
        [SerializeField, DefaultToFirstInstance] private FallFeedDataSO _fallFeedData;

        private readonly Stack<FallFeedNotificationViewModel> _notificationsPool = new();
        private readonly Queue<FallFeedManager.FallFeedMessageEvent> _fallfeedMessageQueue = new();
        /// <summary>
        /// Accumulates frame time since the last dequeue attempt. It is reset to zero, not reduced
        /// by the interval, so any surplus time is discarded.
        /// </summary>
        private float _timeSinceLastCheck;
        /// <summary>
        /// Starts at 30 until SetFallFeedFontSize picks a size from the data asset.
        /// </summary>
        private float _fontSize = 30f;

        public float NotificationDuration
        {
            get
            {
                return _fallFeedData.notificationDuration;
            }
        }

        private void OnDisable()
        {
            // Messages still pending when the component is disabled are dropped, so they do not
            // all appear once it is enabled again.
            _fallfeedMessageQueue.Clear();
        }

        private void Update()
        {
            _timeSinceLastCheck += Time.deltaTime;
            
            // At 60 fps each frame adds about 0.0167 s, so a dequeue happens roughly every sixth
            // or seventh frame.
            if (_timeSinceLastCheck < NotificationMinTime) return;
            _timeSinceLastCheck = 0f;
            
            // One message per check. Five queued messages therefore take about half a second to
            // appear.
            if (_fallfeedMessageQueue.Count > 0)
            {
                var fallFeedMessageEvent = _fallfeedMessageQueue.Dequeue();
                ShowNotification(fallFeedMessageEvent);
            }
        }

        private void ShowNotification(FallFeedManager.FallFeedMessageEvent fallFeedEvent)
        {
            CreateNotification(fallFeedEvent.MessageData, _fontSize);
            PlaySounds(fallFeedEvent.Audio);
        }
        
        /// <summary>
        /// When FMOD_ENABLED is not defined, calls to this method and the evaluation of their
        /// arguments are removed at compile time, so notifications still show without sound.
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        private void PlaySounds(FallFeedManager.FallFeedAudio audio)
        {
            switch (audio)
            {
                case FallFeedManager.FallFeedAudio.Qualification_1st:
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.FallFeedFirst);
                    break;
                case FallFeedManager.FallFeedAudio.Qualification_squad_member:
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.FallFeedFriendQualified);
                    break;
                case FallFeedManager.FallFeedAudio.Elimination_squad_member:
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.FallFeedFriendEliminated);
                    break;
                // None and any unlisted value play nothing.
                case FallFeedManager.FallFeedAudio.None:
                default:
                    break;
            }
        }

        public void EnqueueMessage(FallFeedManager.FallFeedMessageEvent fallFeedEvent)
        {
            _fallfeedMessageQueue.Enqueue(fallFeedEvent);
        }

        /// <summary>
        /// Only notifications created after this call use the new size, because the size is passed
        /// in at creation time. Unrecognised enum values fall back to medium.
        /// </summary>
        public void SetFallFeedFontSize(GraphicsSettings.FallFeedFontSize fontSize)
        {
            switch (fontSize)
            {
                case GraphicsSettings.FallFeedFontSize.Large:
                    _fontSize = _fallFeedData.largeFontSize;
                    break;
                case GraphicsSettings.FallFeedFontSize.Medium:
                    _fontSize = _fallFeedData.mediumFontSize;
                    break;
                case GraphicsSettings.FallFeedFontSize.Small:
                    _fontSize = _fallFeedData.smallFontSize;
                    break;
                default:
                    _fontSize = _fallFeedData.mediumFontSize;
                    break;
            }
        }

        private void CreateNotification(FallFeedManager.FallFeedMessageData message, float fontSize)
        {
            FallFeedNotificationViewModel fallFeedNotificationViewModel;
            if (_notificationsPool.Count > 0)
            {
                // A pooled view sits inactive under the pool parent, so it is moved back into the
                // visible container and reactivated before it is reused.
                fallFeedNotificationViewModel = _notificationsPool.Pop();
                fallFeedNotificationViewModel.transform.SetParent(_notificationContainer);
                fallFeedNotificationViewModel.gameObject.SetActive(true);
            }
            else 
            {
                fallFeedNotificationViewModel =
                    Instantiate(_notificationPrefab, _notificationContainer);
            }
            
            fallFeedNotificationViewModel.ShowMessage(this, message, fontSize);
            
            var fallFeedNotificationTransform = fallFeedNotificationViewModel.transform; 
            // Making the new view the first child puts it at the top, and the oldest one ends up
            // as the last child.
            fallFeedNotificationTransform.SetAsFirstSibling();
            
            int fallFeedNotificationCount = _notificationContainer.childCount;
            
            // Example with maxNotifications 5: the sixth view makes childCount 6, so the child at
            // index 5, the oldest, is returned to the pool. Only one view is removed per call.
            if (fallFeedNotificationCount > _fallFeedData.maxNotifications)
                ClearNotification(_notificationContainer.GetChild(fallFeedNotificationCount - 1).gameObject
                    .GetComponent<FallFeedNotificationViewModel>());
        }

        //just move the notification to the pool transform, its children will be repurposed when needed.
        public void ClearNotification(FallFeedNotificationViewModel notification)
        {
            // Moving the view out of the container also takes it out of the childCount that
            // CreateNotification checks against the maximum.
            notification.gameObject.SetActive(false);
            notification.transform.SetParent(_notificationPoolParent);
            _notificationsPool.Push(notification);
        }

        public void ClearAllNotifications()
        {
            // The components are collected into an array first, so moving each view to the pool
            // parent during the loop does not change what is iterated.
            var notifications = _notificationContainer.GetComponentsInChildren<FallFeedNotificationViewModel>();
        
            if(notifications is null || notifications.Length == 0)
                return;
        
            for (int i = 0; i < notifications.Length; ++i)
                ClearNotification(notifications[i]);
        }
    }
}
