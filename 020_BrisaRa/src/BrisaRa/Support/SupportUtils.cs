/*
 * Opens CMS-configured support and account-deletion pages and records a navigation event for each
 * request. Each method opens its URL only when the loader, URL table, keyed entry and URL text all
 * exist, and it tracks the event even when nothing opened.
 */
using static CatapultAnalytics;
using static FG.Common.CatapultAnalyticsService;
using FG.Common.CMS;
using JetBrains.Annotations;
using Rennelor;
using UnityEngine;

namespace BrisaRa.Support
{
    public static class SupportUtils
    {
        public static void OpenSupportReturn(string callLocation)
        {
            if (CMSLoader.Instance != null && CMSLoader.Instance.CMSData?.Urls != null && CMSLoader.Instance.CMSData.Urls.TryGetValue("support_return", out UrlSchema urlInfo) && !string.IsNullOrEmpty(urlInfo.Url))
            {
                WebUtils.OpenURL(urlInfo.Url);
            }
            // The event path is the caller's location plus the key, so "settings" yields
            // "settings/support_return".
            NavigationEvent.TrackEvent($"{callLocation}/support_return");
        }

        public static void OpenDeleteAccount(string callLocation)
        {
            if (CMSLoader.Instance != null && CMSLoader.Instance.CMSData?.Urls != null && CMSLoader.Instance.CMSData.Urls.TryGetValue("epic_account_delete", out UrlSchema urlInfo) && !string.IsNullOrEmpty(urlInfo.Url))
            {
                WebUtils.OpenURL(urlInfo.Url);
            }
            NavigationEvent.TrackEvent($"{callLocation}/epic_account_delete");
        }
    }
}
