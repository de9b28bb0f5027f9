using System.IO;
using Serilog.Events;

namespace Serilog.Formatting
{
    /// <summary>
    /// Abstracts formatting of <see cref="LogEvent"/>s.
    /// </summary>
    /// <seealso cref="Formatting.Display.MessageTemplateTextFormatter"/>
    /// <seealso cref="Formatting.Compact.CompactJsonFormatter"/>
    public interface ITextFormatter
    {
        /// <summary>
        /// Format the log event into the output.
        /// </summary>
        /// <param name="logEvent">The event to format.</param>
        /// <param name="output">The output.</param>
        void Format(LogEvent logEvent, TextWriter output);
    }
}
