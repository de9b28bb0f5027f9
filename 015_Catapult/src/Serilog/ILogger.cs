using Serilog.Events;

namespace Serilog
{
    /// <summary>
    /// A Serilog logger.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Adds the enricher.
        /// </summary>
        /// <param name="propertyName">The name of the property to add or modify.</param>
        /// <param name="value">The value to assign to the property.</param>
        /// <param name="destructureObjects">Whether to destructure the value.</param>
        /// <returns>The logger with the provided configuration applied.</returns>
        ILogger ForContext(string propertyName, object value, bool destructureObjects = false);

        /// <summary>
        /// Determines if events at the specified level will be passed through to the log sinks.
        /// </summary>
        /// <param name="level">Level to check.</param>
        /// <returns>
        /// True if the level is enabled; otherwise, false.
        /// </returns>
        bool IsEnabled(LogEventLevel level);

        /// <summary>
        /// Writes a debug event to the log using the supplied message template and optional
        /// message properties.
        /// </summary>
        /// <param name="messageTemplate">Message template describing the event.</param>
        /// <param name="propertyValues">Objects positionally formatted into the message template.</param>
        void Debug(string messageTemplate, params object[] propertyValues);

        /// <summary>
        /// Writes an informational event to the log using the supplied message template and optional
        /// message properties.
        /// </summary>
        /// <param name="messageTemplate">Message template describing the event.</param>
        /// <param name="propertyValues">Objects positionally formatted into the message template.</param>
        void Information(string messageTemplate, params object[] propertyValues);

        /// <summary>
        /// Writes a warning event to the log using the supplied message template and optional
        /// message properties.
        /// </summary>
        /// <param name="messageTemplate">Message template describing the event.</param>
        /// <param name="propertyValues">Objects positionally formatted into the message template.</param>
        void Warning(string messageTemplate, params object[] propertyValues);

        /// <summary>
        /// Writes an error event to the log using the supplied message template and optional
        /// message properties.
        /// </summary>
        /// <param name="messageTemplate">Message template describing the event.</param>
        /// <param name="propertyValues">Objects positionally formatted into the message template.</param>
        void Error(string messageTemplate, params object[] propertyValues);
    }
}
