using Serilog.Events;

namespace Serilog.Core
{
    /// <summary>
    /// Tests log events to see whether they pass a filter.
    /// </summary>
    public interface ILogEventFilter
    {
        /// <summary>
        /// Determines whether an event passes the filtering test.
        /// </summary>
        /// <param name="logEvent">Event to test.</param>
        /// <returns>True if the event passes through the filter; otherwise, false.</returns>
        bool IsEnabled(LogEvent logEvent);
    }
}
