using Serilog.Events;

namespace Serilog.Core
{
    /// <summary>
    /// Controls the conversion of .NET objects to log event property values.
    /// </summary>
    public interface IDestructuringPolicy
    {
        /// <summary>
        /// Attempt to convert a .NET value into a structured representation.
        /// </summary>
        /// <param name="value">The value to represent as a structured property value.</param>
        /// <param name="propertyValueFactory">Factory for creating <see cref="LogEventPropertyValue"/> instances.</param>
        /// <param name="result">The converted representation.</param>
        /// <returns>
        /// True if the value was converted; otherwise; false.
        /// </returns>
        bool TryDestructure(object value, ILogEventPropertyValueFactory propertyValueFactory, out LogEventPropertyValue result);
    }
}
