using System.Collections.Generic;

namespace FG.Common
{
    /// <summary>
    /// An entry that can be drawn at random in proportion to its Weight.
    /// </summary>
    public interface IWeightedEntry
    {
        float Weight { get; }
    }

    public static class WeightedRandomChoiceExtensions
    {
        /// <summary>
        /// Weighted pick using a draw from the engine's random generator.
        /// </summary>
        public static T WeightedRandomChoice<T>(this IList<T> entries) where T : IWeightedEntry
        {
            return entries.WeightedRandomChoice(UnityEngine.Random.value);
        }

        /// <summary>
        /// Weighted pick for a draw in [0, 1]: weights 1 and 3 with a draw of 0.5 give running
        /// totals 1 and 4 against 0.5 * 4 = 2, so the second entry. Null or empty lists give
        /// default; a list whose weights are all zero gives its last entry.
        /// </summary>
        public static T WeightedRandomChoice<T>(this IList<T> entries, float random01) where T : IWeightedEntry
        {
            if (entries == null || entries.Count == 0)
            {
                return default;
            }
            return entries[PickIndex(entries.Count, i => entries[i].Weight, random01)];
        }

        /// <summary>
        /// Weighted pick among the first <paramref name="count"/> entries, entry i drawn in
        /// proportion to weights[i].
        /// </summary>
        public static T WeightedRandomChoice<T>(this IList<T> entries, IList<float> weights, int count)
        {
            return count > 0 ? entries[PickIndex(count, i => weights[i], UnityEngine.Random.value)] : default;
        }

        /// <summary>
        /// Index of the first of <paramref name="count"/> weights whose running total passes the
        /// draw's share of the whole; the last index when none does.
        /// </summary>
        private static int PickIndex(int count, System.Func<int, float> weightAt, float random01)
        {
            float total = 0f;
            for (int i = 0; i < count; ++i)
            {
                total += weightAt(i);
            }
            float target = random01 * total;
            float running = 0f;
            for (int i = 0; i < count; ++i)
            {
                running += weightAt(i);
                if (target < running)
                {
                    return i;
                }
            }
            return count - 1;
        }
    }
}
