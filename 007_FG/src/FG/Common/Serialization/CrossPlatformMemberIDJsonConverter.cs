/*
 * Json.NET converter that writes a CrossPlatformMemberID as a JSON number when IsNumber is set and
 * as a string otherwise, and reads it back from a string, an integer or null. Integers arrive
 * either as BigInteger (values beyond long range) or as long, and both are converted to ulong
 * before the explicit conversion to the member id; null maps to CrossPlatformMemberID.Unknown.
 */
using System;
using System.Numerics;
using Newtonsoft.Json;

namespace FG.Common.Serialization
{
	public class CrossPlatformMemberIDJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			// Matches this exact type only, not derived or wrapping types.
			return objectType == Type;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var memberID = (CrossPlatformMemberID) value;
			if (memberID.IsNumber)
				writer.WriteValue((ulong) memberID);
			else
				writer.WriteValue((string) memberID);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			object value = reader.Value;

			switch (reader.TokenType)
			{
				case JsonToken.String:
				{
					var stringValue = (string) value;
					var stringCrossPlatformMemberID = (CrossPlatformMemberID) stringValue;
					return stringCrossPlatformMemberID;
				}
				case JsonToken.Integer:
				{
					if (reader.ValueType == typeof(BigInteger))
					{
						var bigInteger = (BigInteger) value;
						// Values above ulong.MaxValue or below zero throw OverflowException here.
						var bigIntegerValue = (ulong) bigInteger;
						var bigIntegerCrossPlatformMemberID = (CrossPlatformMemberID) bigIntegerValue;
						return bigIntegerCrossPlatformMemberID;
					}
					else
					{
						// For some reason, e.g. example values in a schema this isn't a big number in which case we can just read it as a long
						var integerValue = (long) value;
						// In an unchecked context a negative long wraps, e.g. -1 becomes
						// 18446744073709551615.
						var integerCrossPlatformMemberID = (CrossPlatformMemberID) (ulong) integerValue;
						return integerCrossPlatformMemberID;
					}						
				}
				case JsonToken.Null:
				{
					var unknownValue = CrossPlatformMemberID.Unknown;
					return unknownValue;
				}
				default:
					// Other tokens, such as floats or objects, are rejected.
					throw new NotSupportedException(string.Format("Unexpected type '{0}' received from JsonReader", reader.TokenType));
			}
		}

		private static readonly Type Type = typeof(CrossPlatformMemberID);

		public override bool CanRead => true;
	}
}
