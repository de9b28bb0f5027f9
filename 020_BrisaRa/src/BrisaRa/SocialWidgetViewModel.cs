/*
 * Opens the Twitter, Discord or website link for the pressed button by looking up its URL by id in
 * CMS data.
 */
using JetBrains.Annotations;
using Rennelor.Tools.MVVM;
using UnityEngine;
using FG.Common.CMS;

namespace BrisaRa
{
	[UsedImplicitly]
	public class SocialWidgetViewModel : ViewModel
	{
		public bool IsVisible { get; private set; } = false;

		public void OnTwitterButtonClicked()
		{
			OpenUrl("twitter");
		}

		public void OnDiscordButtonClicked()
		{
			OpenUrl("discord");
		}

		public void OnWebButtonClicked()
		{
			OpenUrl("website");
		}

		private void OpenUrl(string urlId)
		{
			UrlSchema urlSchema;
			// When the id is missing from CMS data, nothing opens and only an error is logged.
			if (CMSLoader.Instance.CMSData.Urls.TryGetValue(urlId, out urlSchema))
			{
				WebUtils.OpenURL(urlSchema.Url);
			}
			else
			{ 
				Debug.LogError("Failed to find URL with id '" + urlId + "'");
			}
		}
	}
}
