/*
 * What the tracker and GUI need from a monitor: the two event lists, pause control and clearing of
 * each list.
 */
using System.Collections.Generic;
using Catapult.Services.Gateway.Protocol.Client;

namespace Catapult.Analytics.Monitoring
{
    public interface IAnalyticsMonitor
    {
        List<LogAnalyticsEventCommand> BatchedEvents { get; }
        List<LogAnalyticsEventCommand> TrackedEvents { get; }

        void Pause();
        void Unpause();

        void ClearBatchedEvents();
        void ClearTrackedEvents();
    }
}
