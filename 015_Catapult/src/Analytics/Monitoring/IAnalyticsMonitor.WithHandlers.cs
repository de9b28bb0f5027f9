using System.Collections.Generic;
using Catapult.Services.Gateway.Protocol.Client;

namespace Catapult.Analytics.Monitoring
{
    /// <summary>
    /// An analytics monitor that can be used to test and asert on analytic events.
    /// </summary>
    public interface IAnalyticsMonitor
    {
        /// <summary>
        /// Events received through HandleAnalyticsEventsTracked, kept so tests can assert on them.
        /// </summary>
        List<LogAnalyticsEventCommand> TrackedEvents { get; }
        /// <summary>
        /// Events received one at a time through HandleAnalyticEventBatched.
        /// </summary>
        List<LogAnalyticsEventCommand> BatchedEvents { get; }

        /// <summary>
        /// Pause and Unpause bracket a span in which the monitor is not meant to record events.
        /// </summary>
        void Pause(                         );
        void Unpause(                       );
        void ClearBatchedEvents(            );
        void ClearTrackedEvents(            );

        void HandleAnalyticEventBatched(    LogAnalyticsEventCommand eventCommand   );
        void HandleAnalyticsEventsTracked(  LogAnalyticsEventsCommand eventCommands );
    }
}
