// Stand-in for the engine's analytics switches: settings held; nothing is ever sent.
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static bool initializeOnStartup { get; set; } = true;
        public static bool enabled { get; set; } = true;
        public static bool deviceStatsEnabled { get; set; } = true;
    }

    public static class PerformanceReporting
    {
        public static bool enabled { get; set; } = true;
    }
}
