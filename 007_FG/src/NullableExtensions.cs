/*
 * Formats a nullable struct through its own ToString, or as "(null)" when it has no value.
 */
using System.Diagnostics.CodeAnalysis;

public static class NullableExtensions
{
    public static string NullableToString<T>(this T? nullable) where T : struct
    {
        return nullable.HasValue ? nullable.Value.ToString() : "(null)";
    }
}
