/*
 * Write-only Json.NET converter that emits a Vector3 as an object with x, y and z properties;
 * CanRead is false, so Json.NET does not call ReadJson when deserializing.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace FG.Common.Serialization
{
    public class Vector3JSONConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == kType;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var objectValue = (Vector3)value;
            writer.WriteStartObject();

            writer.WritePropertyName("x");
            // Going through the serializer lets its settings and converters handle each float
            // component.
            serializer.Serialize(writer, objectValue.x);

            writer.WritePropertyName("y");
            serializer.Serialize(writer, objectValue.y);

            writer.WritePropertyName("z");
            serializer.Serialize(writer, objectValue.z);

            writer.WriteEndObject();
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Reached only if called directly, since CanRead is false.
            throw new NotSupportedException("Reading a Vector3 is not supported.");
        }

        private static readonly Type kType = typeof(Vector3);
    }
}
