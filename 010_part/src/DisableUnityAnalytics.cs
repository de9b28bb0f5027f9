/*
 * Turns off Unity analytics, device stats and performance reporting before the first scene loads,
 * then logs that it did so; DisableAnalyticsCompletely can also be called later.
 */
using MIVAREX.Utility;
using UnityEngine.Analytics;

public class DisableUnityAnalytics
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Init()
    {
        Analytics.initializeOnStartup = false;
        DisableAnalyticsCompletely();
        GDbg.DebugLog("[DisableUnityAnalytics] Disabled Unity analytics");
    }

    public static void DisableAnalyticsCompletely()
    {
        Analytics.enabled = false;
        Analytics.deviceStatsEnabled = false;
        UnityEngine.Analytics.PerformanceReporting.enabled = false;
    }
}
