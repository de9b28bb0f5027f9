/*
 * Extension and static helpers for enums. They step forward or back through an enum's declared
 * values with wrap-around, list its values and names, and parse strings into enum values, logging
 * an error on failure.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

using MIVAREX.Utility;

public static class EnumHelpers
{
	public static T NextEnum<T>(this T src) where T : Enum
	{
		T[] values = (T[])Enum.GetValues(src.GetType());
		// IndexOf takes the first match, so with aliased values the step starts from the first
		// alias. With values A, B, C, stepping from C gives index 3, and 3 % 3 wraps back to A.
		int j = Array.IndexOf<T>(values, src) + 1;
		return values[j % values.Length];
	}
	public static T PrevEnum<T>(this T src) where T : Enum
	{
		T[] values = (T[])Enum.GetValues(src.GetType());
		int j = Array.IndexOf<T>(values, src) - 1;
		// From the first value j is -1, which wraps to the last value.
		return j < 0 ? values[values.Length - 1] : values[j];
	}

	public static T[] GetValues<T>() where T : Enum
	{
		return (T[])Enum.GetValues(typeof(T));
	}

	public static string[] GetStringsAndIndexOfValue<T>(T inValue, out int index) where T : Enum
	{
		var enumValues = (T[])Enum.GetValues(typeof(T));

		var strings = new string[enumValues.Length];

		// Stays 0 when inValue matches no declared value, so callers get the first entry.
		index = 0;
		for (int i = 0; i < enumValues.Length; i++)
		{
			strings[i] = enumValues[i].ToString();
			if (EqualityComparer<T>.Default.Equals(inValue, enumValues[i])) index = i;
		}

		return strings;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool TryGetEnumFromString<T>(string value, out T enumValue) where T : struct
	{
		return Enum.TryParse(value, out enumValue);
	}

	public static T GetEnumFromString<T>(string value) where T : struct
	{
		if (Enum.TryParse(value, out T enumValue))
		{
			return enumValue;
		}
		else
		{
			GDbg.DebugLogError($"'{value}' is not a valid {typeof(T)} value.");
			// default(T) is the zero value, which need not be a declared member.
			return default;
		}
	}

	public static bool TryConvertStringToEnum<T>(string stringValue, out T result, T defaultValue = default(T), bool ignoreCase = true) where T : struct
	{
		result = defaultValue;
		Type enumType = typeof(T);
		// Rejects any string that is not an exact declared name or value and logs it. On every
		// false return, result keeps defaultValue.
		if (!Enum.IsDefined(enumType, stringValue))
		{
			GDbg.DebugLogError("[EnumHelpers].TryConvertStringToEnum - Fail to parse enum of type " + enumType.Name + " for value '" + stringValue + "'");
			return false;
		}
		if (Enum.TryParse(stringValue, ignoreCase, out T parsedResult))
		{
			result = parsedResult;
			return true;
		}
		return false;
	}


}
