/*
 * Static helpers that build OK-type ModalMessageData with Default priority and send it to
 * PopupManager for common messages. UIHelper adds shortcuts that combine PopupManager and
 * UIManager state. The three message helpers ignore the bool Show returns, so callers cannot tell
 * whether the popup appeared.
 */
using Events;
using FG.Common.CMS;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using System;

namespace BrisaRa.UI
{
	public class PopupUtils
	{
		#region Public Functions

		public static void ShowMatchmakingInactiveMessage(MatchmakingSchedule schedule, DateTime currentServerTime, Action<bool> callback = null)
		{
			string message = "matchmaking_schedule_not_set_message";
			string[] messageParams = null;

			// Without a next range the "not set" text is shown with no parameters; with one, the
			// inactive text gets the range's formatted times.
			MatchmakingScheduleRange range = schedule.TryGetNextRange(currentServerTime);
			if (range != null)
			{
				message = "matchmaking_schedule_inactive_message";
				messageParams = range.GetFormattedTimes();
			}

			Singleton<PopupManager>.Instance.Show(PopupInteractionType.Info, new ModalMessageData
			{
				Title = "matchmaking_schedule_inactive_title",
				Message = message,
				MessageParams = messageParams,
				ModalType = UIModalMessage.ModalType.MT_OK,
				OnCloseButtonPressed = callback,
				Priority = PopupMessagePriority.Default
			});
		}

		public static void ShowDisconnectedFromLastMatchMessage(string message, Action<bool> callback = null)
		{
			// Uses the Error interaction type, so PopupManager also sends the popup for error
			// tracking.
			Singleton<PopupManager>.Instance.Show(PopupInteractionType.Error, new ModalMessageData
			{
				Title = "disconnected",
				Message = message,
				ModalType = UIModalMessage.ModalType.MT_OK,
				OnCloseButtonPressed = callback,
				Priority = PopupMessagePriority.Default
			});
		}

        /// <summary>
        /// Title and message pass through as given; PopupManager rejects the call if either is
        /// empty, since AllowBlankMessage stays false.
        /// </summary>
        public static void ShowErrorPopup(string title, string message, string[] messageParams = null, Action<bool> callback = null)
        {
			Singleton<PopupManager>.Instance.Show(PopupInteractionType.Error, new ModalMessageData
			{
				Title = title,
				Message = message,
				MessageParams = messageParams,
				ModalType = UIModalMessage.ModalType.MT_OK,
				OnCloseButtonPressed = callback,
				Priority = PopupMessagePriority.Default
			});
		}

		#endregion
	}

	public static class UIHelper
	{
		public static void RemoveAllScreensAndCleanup()
		{
            // Destroying through PopupManager first clears its active popup, its priority record
            // and the cursor flag.
            Singleton<PopupManager>.Instance.DestroyActivePopup();

			Singleton<Core.UIManager>.Instance.RemoveAllScreens();
		}

		public static bool HasAnyActivePopups()
		{
			// Modal messages go on the ModalMessage stack, so the Popup stack check covers a
			// separate stack.
			return Singleton<PopupManager>.Instance.HasActivePopup || !Singleton<Core.UIManager>.Instance.IsStackEmpty(ScreenStackType.Popup); 
		}
	}
}
