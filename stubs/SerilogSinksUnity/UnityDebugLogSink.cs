// Stand-in for the Serilog sink to the engine's console: formats each event and hands it to Debug.Log by level.
using System.IO;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

namespace Serilog.Sinks.Unity
{
    public sealed class UnityDebugLogSink : ILogEventSink
    {
        private readonly ITextFormatter _formatter;

        public UnityDebugLogSink(ITextFormatter formatter)
        {
            _formatter = formatter;
        }

        public void Emit(LogEvent logEvent)
        {
            using var writer = new StringWriter();
            _formatter.Format(logEvent, writer);
            var text = writer.ToString().TrimEnd();
            if (logEvent.Level >= LogEventLevel.Error) UnityEngine.Debug.LogError(text);
            else if (logEvent.Level == LogEventLevel.Warning) UnityEngine.Debug.LogWarning(text);
            else UnityEngine.Debug.Log(text);
        }
    }
}
