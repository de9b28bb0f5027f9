/*
 * Serilog enricher that tags each log event with the managed id of the calling thread, padded to
 * four digits, so 7 becomes "0007"; an existing ThreadId property is left as it is.
 */
using Serilog.Core;
using Serilog.Events;

namespace Catapult.Logging.Enrichers
{
    public class ThreadIdEnricher : ILogEventEnricher
    {
        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            var threadIndex = System.Threading.Thread.CurrentThread.ManagedThreadId;
            LogEventProperty property = propertyFactory.CreateProperty("ThreadId", threadIndex.ToString("D4"), false);
            logEvent.AddPropertyIfAbsent(property);
        }
    }
}
