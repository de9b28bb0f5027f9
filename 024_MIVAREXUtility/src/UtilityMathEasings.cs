namespace MIVAREX.Utility
{
    /// <summary>
    /// Easing curves over a proportion from 0 to 1.
    /// </summary>
    public static class UtilityMathEasings
    {
        /// <summary>
        /// Cubic ease in for the first half and ease out for the second: 0 at 0, 0.5 at 0.5, 1 at 1.
        /// </summary>
        public static float CubicEaseInOut(float p)
        {
            if (p < 0.5f)
            {
                return 4f * p * p * p;
            }
            float f = 2f * p - 2f;
            return 0.5f * f * f * f + 1f;
        }
    }
}
