using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FG.Common
{
    public static class DictionaryUtils
    {
        public static TValue GetRandomValue<TKey, TValue>(this IDictionary<TKey, TValue> dict)
        {
            // A null or empty dictionary gives default rather than throwing.
            var count = dict?.Values.Count ?? 0;

            if (count == 0)
            {
                return default;
            }

            // Unity's integer Range excludes the maximum, so for 3 values the index is 0, 1 or 2.
            int index = Random.Range(0, count);
            return dict.Values.ElementAt(index);
        }

        /// <summary>
        /// Adds the key-value pair of another dictionary into the current one.
        /// </summary>
        /// <param name="dict">Current dictionary.</param>
        /// <param name="dictToAppend">Dictionary with key-value pairs to add.</param>
        public static void Append<TKey, TValue>(
            this IDictionary<TKey, TValue> dict, IDictionary<TKey, TValue> dictToAppend)
        {
            foreach (KeyValuePair<TKey, TValue> pair in dictToAppend)
            {
                // Add throws on a key that already exists, leaving earlier pairs already copied.
                dict.Add(pair.Key, pair.Value);
            }
        }
    }
}
