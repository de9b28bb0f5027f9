/*
 * Emptiness checks for Queue<T>; IsNullOrEmpty tests null first, so it never reads Count on a null
 * queue.
 */
using System.Collections.Generic;

public static class QueueUtils
{
    public static bool IsEmpty<T>(this Queue<T> queue) => queue.Count <= 0;
    public static bool IsNullOrEmpty<T>(this Queue<T> queue) => queue == null || queue.IsEmpty();
}
