using System;

namespace BrisaRa.UI
{
	/// <summary>
	/// Error popups of the player-made level flows (download, load, report); each type names the
	/// localisation ids of its title and message.
	/// </summary>
	public static class FragglePopupUtil
	{
		public enum PopupType
		{
			FailedToDownloadLevel,
			FailedToLoadLevel,
			FailedToReport,
			ContentDoesNotExist
		}

		public static void ShowPopup(PopupType popupType, Action<bool> callback = null)
		{
			// A failed report has its own text; every other type means the level content could not
			// be had.
			if (popupType == PopupType.FailedToReport)
			{
				PopupUtils.ShowErrorPopup("report_failed_header", "report_failed_body", null, callback);
			}
			else
			{
				PopupUtils.ShowErrorPopup("content_download_error_title", "content_download_error_message", null, callback);
			}
		}
	}
}
