// Stand-in for MiniJSON's Json: objects become Dictionary<string, object>, arrays List<object>, integers long, other numbers double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>The value the JSON text holds, or null when the text is not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            // Text after the first value makes JsonDocument throw, so this returns null where
            // MiniJSON returns the first value and ignores the rest. A trailing comma in an object
            // or array is also refused here, though MiniJSON accepts it.
            try
            {
                using JsonDocument document = JsonDocument.Parse(json);
                return ToObject(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dict[property.Name] = ToObject(property.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out long l) ? l : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            var builder = new StringBuilder();
            Write(builder, obj);
            return builder.ToString();
        }

        private static void Write(StringBuilder builder, object value)
        {
            switch (value)
            {
                case null:
                    builder.Append("null");
                    break;
                case string s:
                    builder.Append(JsonSerializer.Serialize(s));
                    break;
                case char c:
                    builder.Append(JsonSerializer.Serialize(c.ToString()));
                    break;
                case bool b:
                    builder.Append(b ? "true" : "false");
                    break;
                case IDictionary dict:
                    builder.Append('{');
                    bool firstPair = true;
                    foreach (DictionaryEntry entry in dict)
                    {
                        if (!firstPair) builder.Append(',');
                        firstPair = false;
                        builder.Append(JsonSerializer.Serialize(entry.Key.ToString()));
                        builder.Append(':');
                        Write(builder, entry.Value);
                    }
                    builder.Append('}');
                    break;
                // Any enumerable becomes an array here. MiniJSON makes arrays only of IList and
                // writes other collections as the quoted text of their ToString.
                case IEnumerable list:
                    builder.Append('[');
                    bool firstItem = true;
                    foreach (object item in list)
                    {
                        if (!firstItem) builder.Append(',');
                        firstItem = false;
                        Write(builder, item);
                    }
                    builder.Append(']');
                    break;
                case float f:
                    builder.Append(f.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case double d:
                    builder.Append(d.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case decimal m:
                    builder.Append(m.ToString(CultureInfo.InvariantCulture));
                    break;
                // Enums are written as their number here, while MiniJSON writes an enum's name as
                // a quoted string.
                case Enum e:
                    builder.Append(Convert.ToInt64(e, CultureInfo.InvariantCulture));
                    break;
                case IConvertible number when IsInteger(number):
                    builder.Append(Convert.ToString(number, CultureInfo.InvariantCulture));
                    break;
                default:
                    builder.Append(JsonSerializer.Serialize(value.ToString()));
                    break;
            }
        }

        private static bool IsInteger(IConvertible value)
        {
            switch (value.GetTypeCode())
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return true;
                default:
                    return false;
            }
        }
    }
}
