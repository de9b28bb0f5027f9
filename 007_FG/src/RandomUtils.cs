/*
 * Random helpers. The GetRandomUniqueIntsInRange overloads walk min..max once and keep each value
 * with probability still needed over still left, so the result holds distinct values in ascending
 * order. Seeded overloads draw from an FGRandom built from the seed, the others from
 * UnityEngine.Random. GetRandomBool uses one shared System.Random, and GetRangeExcept picks from a
 * range while skipping one value.
 */
using System.Collections.Generic;
using FG.Common;
using UnityEngine;

public static class RandomUtils
{
    private static System.Random rand = new System.Random();

    public static bool GetRandomBool()
    {
        return rand.NextDouble() >= 0.5;
    }
    
    public static int[] GetRandomUniqueIntsInRange(int quantity, int min, int max)
    {
        return GetRandomUniqueIntsInRange(quantity, min, max, new UnseededRandom());
    }
    
    public static int[] GetRandomUniqueIntsInRange(int quantity, int min, int max, HashSet<int> exclusions)
    {
        return GetRandomUniqueIntsInRange(quantity, min, max, exclusions, new UnseededRandom());
    }
    
    public static int[] GetRandomUniqueIntsInRange(int quantity, int min, int max, uint seed)
    {
        return GetRandomUniqueIntsInRange(quantity, min, max, new SeededRandom(FGRandom.Create(seed)));
    }
    
    public static int[] GetRandomUniqueIntsInRange(int quantity, int min, int max, HashSet<int> exclusions, uint seed)
    {
        return GetRandomUniqueIntsInRange(quantity, min, max, exclusions, new SeededRandom(FGRandom.Create(seed)));
    }

    /// <summary>
    /// Example: quantity 2, min 1, max 4. Value 1 is kept if the draw is at most 2/4; if skipped, 2
    /// gets 2/3; if that is skipped too, 3 gets 2/2. Once the values left equal the values still
    /// needed, the threshold is 1, and any draw up to 1 passes.
    /// </summary>
    private static int[] GetRandomUniqueIntsInRange(int quantity, int min, int max, IRandomStrategy random)
    {
        var range = max - min + 1;
        Debug.Assert(range >= quantity, "Range is too small. Impossible to return requested quantity.");
        
        var ints = new int[quantity];
        var count = 0;

        for (var i = min; i <= max; i++)
        {
            var threshold = (float)(quantity - count) / range;
            if (random.Value <= threshold)
            {
                ints[count++] = i;
                if (count == quantity)
                {
                    return ints;
                }
            }
            // range counts the candidates not yet visited, so it must drop after each one.
            range--;
        }
        return ints;
    }
    
    private static int[] GetRandomUniqueIntsInRange(int quantity, int min, int max, HashSet<int> exclusions, IRandomStrategy random)
    {
        // A null or empty set falls back to the plain overload with a warning.
        if (exclusions == null || exclusions.Count == 0)
        {
            Debug.LogWarning("Disregarding empty or null exclusions HashSet.");
            return GetRandomUniqueIntsInRange(quantity, min, max, random);
        }
        
        var range = max - min + 1;
        Debug.Assert(range >= quantity, "Range is too small. Impossible to return requested quantity.");
        // Excluded values are skipped below without lowering range, because their count is taken
        // off here; this counts every excluded value as lying inside min..max.
        range -= exclusions.Count;
        Debug.Assert(range >= quantity, "Too many exclusions. Impossible to return requested quantity.");
        
        var ints = new int[quantity];
        var count = 0;

        for (var i = min; i <= max; i++)
        {
            if (exclusions.Contains(i))
            {
                continue;
            }
            var threshold = (float)(quantity - count) / range;
            if (random.Value <= threshold)
            {
                ints[count++] = i;
                if (count == quantity)
                {
                    return ints;
                }
            }
            range--;
        }
        return ints;
    }
    
    // selects a random number from min to max (exclusive) but doesn't select the 'exception' value
    // useful for calculating negative space areas for things like Item Spawns
    public static int GetRangeExcept(int min, int max, int exception)
    {
        // The int Random.Range excludes its upper bound, so value lies in min..max-2, and values
        // at or above exception move up one. Example: min 0, max 5, exception 2 draws 0..3 and
        // returns 0, 1, 3 or 4.
        var value = Random.Range(min, max - 1);
        if (value >= exception)
        {
            value = (value + 1) % max;
        }

        return value;
    }

    /// <summary>
    /// Draws from UnityEngine.Random, so results depend on its global state.
    /// </summary>
    private class UnseededRandom : IRandomStrategy
    {
        public float Value => Random.value;
    }

    /// <summary>
    /// Wraps the FGRandom that each seeded overload creates anew from its seed.
    /// </summary>
    private class SeededRandom : IRandomStrategy
    {
        private FGRandom _fgRandom;
        public float Value => _fgRandom.value;

        public SeededRandom(FGRandom fgRandom)
        {
            _fgRandom = fgRandom;
        }
    }

    private interface IRandomStrategy
    {
        float Value { get; }
    }
}
