/*
 * Serilog destructuring policy that renders any value of type T, subclasses included, as a single
 * scalar string made by the given serializer. Any other value returns false with a null result, so
 * Serilog moves on to other policies or to its default handling.
 */
using Catapult.Logging.Serialization;
using Serilog.Core;
using Serilog.Events;

namespace Catapult.Logging.Policies
{
    public class SerializeToJsonDestructuringPolicy<T> : IDestructuringPolicy
        where T : class
    {
        private IJsonSerializer _serializer;

        public SerializeToJsonDestructuringPolicy(IJsonSerializer serializer)
        {
            _serializer = serializer;
        }

        public bool TryDestructure(object value, ILogEventPropertyValueFactory propertyValueFactory,
            out LogEventPropertyValue result)
        {
            var typedValue = value as T;
            if (typedValue != null)
            {
                var formattedMessage = _serializer.SerializeObject(typedValue);
                result = new ScalarValue(formattedMessage);
                return true;
            }

            result = null;
            return false;
        }
    }
}
