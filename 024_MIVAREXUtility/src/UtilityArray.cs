using System.Collections.Generic;

namespace MIVAREX.Utility
{
    /// <summary>
    /// Array helpers.
    /// </summary>
    public static class UtilityArray
    {
        /// <summary>
        /// Same length and equal elements in the same order; two nulls are equal, a null and an
        /// array are not.
        /// </summary>
        public static bool Equal<T>(T[] a, T[] b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null || a.Length != b.Length)
                return false;
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a.Length; i++)
            {
                if (!comparer.Equals(a[i], b[i]))
                    return false;
            }
            return true;
        }
    }
}
