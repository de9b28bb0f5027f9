/*
 * Supplies the base Serilog configuration that CatapultLogging starts from: a thread id enricher
 * and a Unity console sink with its own line format.
 */
using System.Globalization;
using Catapult.Logging.Enrichers;
using Serilog;
using Serilog.Events;
using Serilog.Formatting.Display;
using Serilog.Sinks.Unity;

namespace Catapult.Logging
{
    public static class Log
    {
        public static LoggerConfiguration BuildDefaultConfig(LogEventLevel fileLoggingLevel = LogEventLevel.Verbose,
            LogEventLevel unityLoggingLevel = LogEventLevel.Warning)
        {
            // MinimumLevel is set to fileLoggingLevel and applies to every sink. The Unity sink
            // therefore only sees events at or above both fileLoggingLevel and unityLoggingLevel.
            var config = new LoggerConfiguration()
                .MinimumLevel.Is(fileLoggingLevel)
                .Enrich.With(
                    // adds a thread id to all logs
                    new ThreadIdEnricher())
                .WriteTo.Sink(
                    new UnityDebugLogSink(new MessageTemplateTextFormatter("#{source}# {Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level}] ({ThreadId}) {Message}{NewLine}{Exception}", CultureInfo.InvariantCulture)),
                    unityLoggingLevel);

            return config;
        }
    }
}
