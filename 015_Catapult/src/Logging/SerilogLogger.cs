/*
 * Adapts a Serilog logger to the project's ILogger interface. Each method checks IsEnabled for its
 * own level before calling Serilog, so a disabled level returns before the template and arguments
 * are handed over. The generic overloads map onto Serilog's typed overloads, so they build no
 * argument array. ForContext wraps a child logger that adds a "source" property to every event it
 * writes.
 */
using Serilog;
using Serilog.Events;

namespace Catapult.Logging
{
    public class SerilogLogger : ILogger
    {
        /// <summary>
        /// Wrapped logger, which does all level filtering, enrichment and output.
        /// </summary>
        private readonly Serilog.ILogger _internalLogger;

        public SerilogLogger(Serilog.ILogger internalLogger)
        {
            _internalLogger = internalLogger;
        }

        /// <summary>
        /// Returns a new wrapper and leaves this one unchanged; for example, ForContext("Net") tags
        /// each event written through the result with source = Net.
        /// </summary>
        public ILogger ForContext(string name)
        {
            return new SerilogLogger(_internalLogger.ForContext("source", name));
        }

        /// <summary>
        /// Serilog also filters by level, but checking here first skips the call completely when
        /// Debug is below the configured minimum.
        /// </summary>
        public void Debug(string messageTemplate)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Debug)) _internalLogger.Debug(messageTemplate);
        }

        public void Debug<T1>(string messageTemplate, T1 param1)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Debug)) _internalLogger.Debug(messageTemplate, param1);
        }

        public void Debug<T1, T2>(string messageTemplate, T1 param1, T2 param2)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Debug)) _internalLogger.Debug(messageTemplate, param1, param2);
        }

        /// <summary>
        /// Three typed arguments is the most any generic overload here takes; more arguments need
        /// the params overload below.
        /// </summary>
        public void Debug<T1, T2, T3>(string messageTemplate, T1 param1, T2 param2, T3 param3)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Debug))
                _internalLogger.Debug(messageTemplate, param1, param2, param3);
        }

        /// <summary>
        /// The params array is built by the caller before the level check runs, so this overload
        /// allocates even when Debug is off.
        /// </summary>
        public void Debug(string messageTemplate, params object[] propertyValues)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Debug))
                _internalLogger.Debug(messageTemplate, propertyValues);
        }

        /// <summary>
        /// Information has no params overload here, so a call with more than three arguments does
        /// not compile against this class.
        /// </summary>
        public void Information(string messageTemplate)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Information))
                _internalLogger.Information(messageTemplate);
        }

        public void Information<T1>(string messageTemplate, T1 param1)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Information))
                _internalLogger.Information(messageTemplate, param1);
        }

        public void Information<T1, T2>(string messageTemplate, T1 param1, T2 param2)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Information))
                _internalLogger.Information(messageTemplate, param1, param2);
        }

        public void Information<T1, T2, T3>(string messageTemplate, T1 param1, T2 param2, T3 param3)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Information))
                _internalLogger.Information(messageTemplate, param1, param2, param3);
        }

        /// <summary>
        /// Warning follows the same pattern as Debug, including a params overload.
        /// </summary>
        public void Warning(string messageTemplate)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Warning)) _internalLogger.Warning(messageTemplate);
        }

        public void Warning<T1>(string messageTemplate, T1 param1)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Warning)) _internalLogger.Warning(messageTemplate, param1);
        }

        public void Warning<T1, T2>(string messageTemplate, T1 param1, T2 param2)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Warning)) _internalLogger.Warning(messageTemplate, param1, param2);
        }

        public void Warning<T1, T2, T3>(string messageTemplate, T1 param1, T2 param2, T3 param3)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Warning))
                _internalLogger.Warning(messageTemplate, param1, param2, param3);
        }

        public void Warning(string messageTemplate, params object[] propertyValues)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Warning))
                _internalLogger.Warning(messageTemplate, propertyValues);
        }

        /// <summary>
        /// Error offers only zero, one and two typed arguments, with no three-argument or params
        /// overload.
        /// </summary>
        public void Error(string messageTemplate)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Error)) _internalLogger.Error(messageTemplate);
        }

        public void Error<T1>(string messageTemplate, T1 param1)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Error)) _internalLogger.Error(messageTemplate, param1);
        }

        public void Error<T1, T2>(string messageTemplate, T1 param1, T2 param2)
        {
            if (_internalLogger.IsEnabled(LogEventLevel.Error)) _internalLogger.Error(messageTemplate, param1, param2);
        }
    }
}
