using Serilog.Events;

namespace Serilog.Core
{
    /// <summary>
    /// Supports creating event properties.
    /// </summary>
    public interface ILogEventPropertyFactory
    {
        /// <summary>
        /// Create a <see cref="LogEventProperty"/>.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="value">The value.</param>
        /// <param name="destructureObjects">If true, and the value is a non-primitive, non-array type, then the value will be converted using the
        /// depth and complexity constraints provided by the <see cref="Capturing.DestructuringOptions"/>. This isn't adequate for all cases – more complete
        /// policy-based destructuring will be added in the future.</param>
        /// <returns>
        /// A new property.
        /// </returns>
        LogEventProperty CreateProperty(string name, object value, bool destructureObjects = false);
    }
}
