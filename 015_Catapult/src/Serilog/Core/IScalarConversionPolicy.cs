using Serilog.Events;

namespace Serilog.Core
{
    /// <summary>
    /// Determines how .NET objects are converted into scalar property values.
    /// </summary>
    public interface IScalarConversionPolicy
    {
        /// <summary>
        /// Attempt to convert the provided value into a scalar log property value.
        /// </summary>
        /// <param name="value">The scalar value to convert.</param>
        /// <param name="propertyValueFactory"></param>
        /// <param name="result">Set to the <see cref="LogEventPropertyValue"/> representing the value, if it can be represented in such a form.</param>
        /// <returns>True if the value can be represented as a scalar value, otherwise false.</returns>
        bool TryConvertToScalar(object value, ILogEventPropertyValueFactory propertyValueFactory, out ScalarValue result);
    }
}
