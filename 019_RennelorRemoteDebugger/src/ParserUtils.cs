/*
 * Maps property types to the small set of value kinds the debugger supports and parses incoming
 * text into a boxed value of that kind. GetPropertyValueType classifies a property once when
 * commands are built; TryParseValue later converts a string using the stored kind.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Rennelor.RemoteDebugger
{
    public static class ParserUtils
    {
        /// <summary>
        /// Lookup is by exact type, so long, decimal, char, enums and nullable types such as int?
        /// are absent and end up Undefined.
        /// </summary>
        static readonly Dictionary<Type, PropertyValueType> ValueTypes = new Dictionary<Type, PropertyValueType>
        {
            { typeof(int), PropertyValueType.Int },
            { typeof(short), PropertyValueType.Int },
            { typeof(byte), PropertyValueType.Int },
            { typeof(sbyte), PropertyValueType.Int },
            { typeof(uint), PropertyValueType.Int },
            { typeof(ushort), PropertyValueType.Int },
            { typeof(float), PropertyValueType.Float },
            { typeof(double), PropertyValueType.Float },
            { typeof(string), PropertyValueType.String },
            { typeof(bool), PropertyValueType.Bool }
        };

        public static PropertyValueType GetPropertyValueType(PropertyInfo propertyInfo)
        {
            PropertyValueType propertyValueType;
            if (ValueTypes.TryGetValue(propertyInfo.PropertyType, out propertyValueType))
                return propertyValueType;
            return PropertyValueType.Undefined;
        }

        /// <summary>
        /// Returns false with null for Undefined or text that fails to parse.
        /// </summary>
        public static bool TryParseValue(string value, PropertyValueType valueType, out object parsedValue)
        {
            switch (valueType)
            {
            // All Int kinds parse through int.TryParse, so accepted values are limited to int's
            // range and are boxed as int whatever the property type.
            case PropertyValueType.Int:
                int intValue;
                if (int.TryParse(value, out intValue))
                {
                    parsedValue = intValue;
                    return true;
                }
                break;
            case PropertyValueType.Float:
                float floatValue;
                // Produces a float even when the property is a double, and uses the current
                // culture's number format.
                if (float.TryParse(value, out floatValue))
                {
                    parsedValue = floatValue;
                    return true;
                }
                break;
            case PropertyValueType.Bool:
                bool boolValue;
                // Accepts only "true" or "false", ignoring case and surrounding white space; "1"
                // or "yes" fail.
                if (bool.TryParse(value, out boolValue))
                {
                    parsedValue = boolValue;
                    return true;
                }
                break;
            // Strings pass through unchanged, including null or empty.
            case PropertyValueType.String:
                parsedValue = value;
                return true;
            }

            parsedValue = null;
            return false;
        }
    }
}
