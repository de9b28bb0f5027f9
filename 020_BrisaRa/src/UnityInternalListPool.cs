using System.Collections.Generic;

/// <summary>
/// Reuses lists for short-lived lookups in layout passes: Get hands out an empty list, Release
/// clears it and keeps it for the next Get.
/// </summary>
public static class UnityInternalListPool<T>
{
    private static readonly Stack<List<T>> _pool = new Stack<List<T>>();

    public static List<T> Get()
    {
        return _pool.Count > 0 ? _pool.Pop() : new List<T>();
    }

    public static void Release(List<T> list)
    {
        list.Clear();
        _pool.Push(list);
    }
}
