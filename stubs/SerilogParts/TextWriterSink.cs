// Stand-in for Serilog's internal TextWriterSink: formats each event onto a text writer and flushes it.
using System.IO;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

namespace Serilog.Sinks.IOTextWriter
{
    public sealed class TextWriterSink : ILogEventSink
    {
        private readonly TextWriter _textWriter;
        private readonly ITextFormatter _textFormatter;
        private readonly object _syncRoot = new object();

        public TextWriterSink(TextWriter textWriter, ITextFormatter textFormatter)
        {
            _textWriter = textWriter;
            _textFormatter = textFormatter;
        }

        public void Emit(LogEvent logEvent)
        {
            lock (_syncRoot)
            {
                _textFormatter.Format(logEvent, _textWriter);
                _textWriter.Flush();
            }
        }
    }
}
