using Serilog.Events;

namespace Serilog.Core
{
    /// <summary>
    /// Enriches log events.
    /// </summary>
    public interface ILogEventEnricher
    {
        /// <summary>
        /// Enrich the log event.
        /// </summary>
        /// <param name="logEvent">The log event to enrich.</param>
        /// <param name="propertyFactory">Factory for creating new properties to add to the event.</param>
        void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory);
    }
}
