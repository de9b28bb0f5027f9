namespace FG.Common
{
    /// <summary>
    /// Whether this run is driven by an automated test; automated runs skip logging that only
    /// matters to players.
    /// </summary>
    public static class AutomatedTestUtils
    {
        public static bool IsAutomatedTest { get; set; }
        public static bool IsAutomatedPerformanceTest { get; set; }
    }
}
