using UnityEngine;

namespace Albenia.Framework.ExtensionMethods
{
    public static class RemapExtensions
    {
        /// <summary>
        /// Maps value from the range [fromMin, fromMax] onto [toMin, toMax] (unclamped), e.g. 0 in
        /// [-1, 1] onto [0, 10] gives 5.
        /// </summary>
        public static float Remap(this float value, float fromMin, float fromMax, float toMin, float toMax)
        {
            return toMin + (value - fromMin) / (fromMax - fromMin) * (toMax - toMin);
        }

        /// <summary>
        /// Remap with each range given as (min, max).
        /// </summary>
        public static float Remap(this float value, Vector2 from, Vector2 to)
        {
            return Remap(value, from.x, from.y, to.x, to.y);
        }
    }
}
