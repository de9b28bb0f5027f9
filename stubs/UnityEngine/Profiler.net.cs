// Stand-in for the engine's Profiler: the logging switches only hold their values.
namespace UnityEngine.Profiling
{
    public static partial class Profiler
    {
        public static bool enabled { get; set; }
        public static bool enableBinaryLog { get; set; }
        public static string logFile { get; set; } = string.Empty;
    }
}
