/*
 * Process-wide registry that lets the GUI read from and command all analytics monitors together.
 * Monitors add themselves when constructed, and nothing here removes them. Each static method fans
 * its call out to every registered monitor in registration order.
 */
using System.Collections.Generic;
using Catapult.Services.Gateway.Protocol.Client;

namespace Catapult.Analytics.Monitoring
{
    public static class AnalyticsMonitorTracker
    {
        /// <summary>
        /// Public mutable field that the GUI enumerates directly on each pass.
        /// </summary>
        public static List<IAnalyticsMonitor> Monitors = new List<IAnalyticsMonitor>();

        public static void RegisterMonitor(IAnalyticsMonitor monitor)
        {
            Monitors.Add(monitor);
        }

        public static void PauseMonitors()
        {
            foreach (var monitor in Monitors)
            {
                monitor.Pause();
            }
        }

        public static void UnpauseMonitors()
        {
            foreach (var monitor in Monitors)
            {
                monitor.Unpause();
            }
        }

        public static void ClearBatchedEvents()
        {
            foreach (var monitor in Monitors)
            {
                monitor.ClearBatchedEvents();
            }
        }

        public static void ClearTrackedEvents()
        {
            foreach (var monitor in Monitors)
            {
                monitor.ClearTrackedEvents();
            }
        }
    }
}
