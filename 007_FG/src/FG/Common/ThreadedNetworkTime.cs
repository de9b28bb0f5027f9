namespace FG.Common
{
    using System.Diagnostics;
    using UnityEngine;

    /// <summary>
    /// Expose a tracker of estimated time, that can be used across threads.
    /// Uses milliseconds for the watch reporter to reflect a Time.realtimeSinceStartup equivalent.
    /// </summary>
    public class ThreadedNetworkTime
    {
        private const float MilliSecondstoSeconds = 0.001f;

        /// <summary>
        /// Static state is shared by every caller. Until Init runs, the start offset is 0 and the
        /// stopwatch is stopped, so RealTimeSinceStartup stays at 0.
        /// </summary>
        private static float _initialRealtimeSinceStartup;

        /// <summary>
        /// Allow retrieval of the current level time estimate - isn't frame-updated at a regular rate like Timestamp,
        /// so it won't match snapshot timings and is useful for non-frame related gameplay triggers/timers
        /// </summary>
        public static float RealTimeSinceStartup => _initialRealtimeSinceStartup
                                                    + _serialisationWatch.ElapsedMilliseconds * MilliSecondstoSeconds;

        public static void Init()
        {
            // This reads Unity's time, so Init must run on the main thread. Afterwards the
            // property only reads the stopwatch, which is what lets other threads use it.
            _initialRealtimeSinceStartup = Time.realtimeSinceStartup;
            _serialisationWatch.Restart();
        }

        public static void Shutdown()
        {
            // Stopping freezes RealTimeSinceStartup at its last value until Init runs again and
            // restarts the stopwatch.
            _serialisationWatch.Stop();
        }

        // Watch used to determine realtime, use millisecond for the watch as its in-line with RealTimeSinceStartup
        private static Stopwatch _serialisationWatch = new Stopwatch();
    }
}
