/*
 * Shows one toast at a time for friends who come online and queues the rest. A status-change event
 * either shows a toast at once, when the handler is idle and nothing is waiting, or appends the
 * friend to the queue without duplicates. Each toast timeout then shows the next queued friend.
 * Friends who go offline or stop being friends are dropped from the queue.
 */
using System.Collections.Generic;
using Events;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;
/// <summary>
/// Handles the notification queue for Friends Coming Online & Notifications
/// </summary>
public class EOSOnlineToastQueue : MonoBehaviour
{
	[SerializeField]
	BrisaRa.ToastNotificationHandler _notificationHandler = null;
	
	private List<EOSFriendPresence> _toastFriendsQueue = null;

	void Start()
	{
		_toastFriendsQueue = new List<EOSFriendPresence>();
		Broadcaster.Instance.Register<OnEOSFriendStatusChanged>(OnFriendStatusChanged);

		Broadcaster.Instance.Register<OnToastNotificationTimeout>(OnToastNotificationTimeout);
	}

	private void OnDestroy()
	{
		Broadcaster.Instance.Deregister<OnEOSFriendStatusChanged>(OnFriendStatusChanged);
		Broadcaster.Instance.Deregister<OnToastNotificationTimeout>(OnToastNotificationTimeout);
	}

	// Toasts on toggling friendActivityNotification as it could be on but not online so need to wait for friendStatusChanged event
	// Toasts on friendStatusChanged
	private void OnFriendStatusChanged(OnEOSFriendStatusChanged evt)
	{
		if (!Singleton<GlobalGameStateClient>.Instance.PlayerProfile.GraphicsSettings.OnlineNotificationEnabled)
			return;
		
		var friend = evt.EOSFriend;
		if (friend != null && friend.IsOnline && friend.IsFriend && !friend.DisplayName.IsNullOrWhiteSpace())
		{
			// Direct display happens only when nothing is showing and the queue is empty, so
			// friends already waiting keep their order.
			if (_notificationHandler.DisplayingNotification == false && _toastFriendsQueue.Count <= 0)
			{
				DisplayFriendOnToastNotification(friend);
				return;
			}

			if (_toastFriendsQueue.Contains(friend) == false) 
				_toastFriendsQueue.Add(friend);
		}
		else
		{
			// Also reached with a null friend; removing an entry that is not queued does nothing.
			_toastFriendsQueue.Remove(friend);
		}
	}

	private void OnToastNotificationTimeout(OnToastNotificationTimeout evt)
	{
		// While notifications are disabled, timeouts leave the queue untouched instead of draining
		// it.
		if (!Singleton<GlobalGameStateClient>.Instance.PlayerProfile.GraphicsSettings.OnlineNotificationEnabled)
			return;
		if (_toastFriendsQueue.Count <= 0)
			return;

		var friend = _toastFriendsQueue[0];
		_toastFriendsQueue.RemoveAt(0);
		DisplayFriendOnToastNotification(friend);
	}

	private void DisplayFriendOnToastNotification(EOSFriendPresence friend)
	{
		_notificationHandler.ShowNotification(friend.DisplayName, friend.ProductUserID.Value, false);
	}
}
