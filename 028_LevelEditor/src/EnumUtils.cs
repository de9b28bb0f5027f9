/*
 * Parses a string into the enum type T, logging an error and returning false when the string is
 * not a defined member name of T.
 */
using System;
using System.Reflection;
using MIVAREX.Utility;

public static class EnumUtils
{
	public static bool TryConvertStringToEnum<T>(string stringValue, out T result, T defaultValue = default, bool ignoreCase = true) where T : struct
	{
		// Result is set before any check, so every false return leaves it at defaultValue.
		result = defaultValue;
		Type enumType = typeof(T);

		if (!Enum.IsDefined(enumType, stringValue))
		{
			GDbg.DebugLogError("[EnumUtils].TryConvertStringToEnum - Fail to parse enum of type " + enumType.Name + " for value '" + stringValue + "'");
			return false;
		}

        if(Enum.TryParse(stringValue, ignoreCase, out T enumResult)) { 
            result = enumResult;
            return true;
        }

        return false;
	}
}
