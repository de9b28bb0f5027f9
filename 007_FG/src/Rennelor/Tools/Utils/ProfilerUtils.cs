using UnityEngine;
using UnityEngine.Profiling;

namespace Rennelor.Tools.Utils
{
    /// <summary>
    /// Switches the engine profiler on and off for a recording run.
    /// </summary>
    public static class ProfilerUtils
    {
        /// <summary>
        /// An empty file name records without writing a binary log.
        /// </summary>
        public static void StartLoggingProfiler(string logFile, Object context)
        {
            Profiler.logFile = logFile;
            Profiler.enableBinaryLog = !string.IsNullOrEmpty(logFile);
            Profiler.enabled = true;
            Debug.Log($"[ProfilerUtils] Profiler logging started, log file: '{logFile}'", context);
        }

        public static void StopLoggingProfiler()
        {
            Profiler.enabled = false;
            Profiler.enableBinaryLog = false;
            Profiler.logFile = string.Empty;
            Debug.Log("[ProfilerUtils] Profiler logging stopped");
        }
    }
}
