/*
 * Remaps Unity's Perlin noise from about 0..1 to about -1..1.
 */
using UnityEngine;

public static class NoiseUtils
{
    public static float PerlinNoise1D(float t, float freq, float seed)
    {
        return 2f * Mathf.PerlinNoise(t * freq + seed, seed) - 1f;
    }
}
