/*
 * Stack-style helpers that treat the end of a List as its top.
 */
using System.Collections.Generic;

public static class ListTExtensions
{
    /// <summary>
    /// On an empty list, index -1 makes RemoveAt throw ArgumentOutOfRangeException.
    /// </summary>
    public static void PopBack<T>(this List<T> list)
    {
        list.RemoveAt(list.Count - 1);
    }

    /// <summary>
    /// Zero or a negative count is a no-op. A count larger than the list makes the start index
    /// negative, so RemoveRange throws.
    /// </summary>
    public static void PopBack<T>(this List<T> list, int num)
    {
        if (num <= 0)
        {
            return;
        }

        list.RemoveRange(list.Count - num, num);
    }

    /// <summary>
    /// Reads the last item before removing it, so the removed value can be returned.
    /// </summary>
    public static T PopBackAndReturn<T>(this List<T> list)
    {
        var back = list[list.Count - 1];

        PopBack(list);

        return back;
    }

    public static T Back<T>(this List<T> list)
    {
        return list[list.Count - 1];
    }
}
