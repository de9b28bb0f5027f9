// Stand-in for Serilog's internal PropertyValueConverter: turns .NET values into log event property values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Serilog.Core;
using Serilog.Events;

namespace Serilog.Parameters
{
    public sealed class PropertyValueConverter : ILogEventPropertyValueFactory
    {
        private readonly HashSet<Type> _scalarTypes;
        private readonly IDestructuringPolicy[] _policies;

        public PropertyValueConverter(IEnumerable<Type> additionalScalarTypes, IEnumerable<IDestructuringPolicy> destructuringPolicies)
        {
            _scalarTypes = new HashSet<Type>(additionalScalarTypes);
            _policies = destructuringPolicies.ToArray();
        }

        public LogEventPropertyValue CreatePropertyValue(object value, bool destructureObjects = false)
        {
            if (value == null) return new ScalarValue(null);
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is DateTime || value is DateTimeOffset
                || value is TimeSpan || value is Guid || value is Uri || _scalarTypes.Contains(type))
            {
                return new ScalarValue(value);
            }
            foreach (var policy in _policies)
            {
                if (policy.TryDestructure(value, this, out var result)) return result;
            }
            if (value is IEnumerable sequence)
            {
                return new SequenceValue(sequence.Cast<object>().Select(v => CreatePropertyValue(v, destructureObjects)));
            }
            // destructureObjects is ignored; Serilog would capture the object's properties as a
            // structure.
            return new ScalarValue(value.ToString());
        }
    }
}
