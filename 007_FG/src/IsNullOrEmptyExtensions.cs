using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Null-safe emptiness checks for strings and collections, usable as extension calls on a
/// reference that may be null.
/// </summary>
public static class IsNullOrEmptyExtensions
{
    public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

    public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

    public static bool IsNullOrEmpty<T>(this ICollection<T> collection) => collection == null || collection.Count == 0;

    public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable) => enumerable == null || !enumerable.Any();
}
