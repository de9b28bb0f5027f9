using Serilog.Events;

namespace Serilog.Core
{
    /// <summary>
    /// Parses message templates.
    /// </summary>
    interface IMessageTemplateParser
    {
        /// <summary>
        /// Parse the specified message template.
        /// </summary>
        /// <param name="messageTemplate">A message template.</param>
        /// <returns>The <see cref="MessageTemplate"/> instance representing the parsed message.</returns>
        MessageTemplate Parse(string messageTemplate);
    }
}
