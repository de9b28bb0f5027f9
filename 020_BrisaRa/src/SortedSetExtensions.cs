/*
 * Enumerator-based helpers that return the first, indexed or last element of a SortedSet. Each
 * returns default(T) for an empty set.
 */
using System.Collections.Generic;

public static class SortedSetExtensions
{
    public static T First<T>(this SortedSet<T> sortedSet)
    {
        var setEnumerator = sortedSet.GetEnumerator();
        if (setEnumerator.MoveNext())
        {
            return setEnumerator.Current;
        }

        return default;
    }

    public static T ElementAt<T>(this SortedSet<T> sortedSet, int index)
    {
        var result = default(T);

        var setEnumerator = sortedSet.GetEnumerator();

        int i = 0;
        // Walks up to index+1 elements: index 2 on {1,4,9,16} gives 9. A negative index gives
        // default, and an index past the end gives the last element.
        while (i <= index && setEnumerator.MoveNext())
        {
            result = setEnumerator.Current;
            i++;
        }

        return result;
    }

    public static T Last<T>(this SortedSet<T> sortedSet)
    {
        //Linear time complexity: result will be the last element in the set.
        var result = default(T);

        var setEnumerator = sortedSet.GetEnumerator();

        while (setEnumerator.MoveNext())
        {
            result = setEnumerator.Current;
        }

        return result;
    }
}
