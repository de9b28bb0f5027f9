using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace MIVAREX.Utility
{
    /// <summary>
    /// List helpers: random picks and shuffles on the engine's random stream, sorted insertion and
    /// element-wise comparison.
    /// </summary>
    public static class UtilityList
    {
        /// <summary>
        /// A random element of the whole list.
        /// </summary>
        public static T Choice<T>(this IList<T> list) => Choice(list, list.Count - 1);

        /// <summary>
        /// A random element from index 0 up to and including lastIndex.
        /// </summary>
        public static T Choice<T>(this IList<T> list, int lastIndex) => list[Random.Range(0, lastIndex + 1)];

        public static void Shuffle<T>(this IList<T> list) => PartialShuffle(list, 0, list.Count);

        /// <summary>
        /// Shuffles the elements from start up to but not including end; the rest stay in place.
        /// </summary>
        public static void PartialShuffle<T>(IList<T> list, int start, int end)
        {
            for (int i = end - 1; i > start; i--)
            {
                int j = Random.Range(start, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        /// <summary>
        /// Adds the item at the end and moves it back past every larger element, so a list kept
        /// sorted stays sorted; items arriving in order cost no swaps. Equal items keep arrival order.
        /// </summary>
        public static void AddSorted<T>(List<T> list, T item) where T : IComparable<T>
        {
            list.Add(item);
            for (int i = list.Count - 1; i > 0 && list[i - 1].CompareTo(list[i]) > 0; i--)
            {
                (list[i - 1], list[i]) = (list[i], list[i - 1]);
            }
        }

        /// <summary>
        /// Same length and equal elements in the same order; two nulls are equal, one null is not.
        /// </summary>
        public static bool SequenceEqual<T>(IList<T> a, IList<T> b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null || a.Count != b.Count) return false;
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a.Count; i++)
            {
                if (!comparer.Equals(a[i], b[i])) return false;
            }
            return true;
        }
    }
}
