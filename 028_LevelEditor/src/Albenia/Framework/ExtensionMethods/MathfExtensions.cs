using UnityEngine;

namespace Albenia.Framework.ExtensionMethods
{
    public static class MathfExtensions
    {
        /// <summary>
        /// True when a and b are no further apart than range (Mathf.Approximately's tolerance by default).
        /// </summary>
        public static bool Approximately(this float a, float b, float range = 1e-06f)
        {
            return Mathf.Abs(a - b) <= Mathf.Max(range, Mathf.Epsilon * 8f);
        }

        /// <summary>
        /// 0 when a and b are within epsilon of each other, otherwise -1 when a is the smaller and 1 when
        /// it is the larger.
        /// </summary>
        public static int CompareApproximately(float a, float b, float epsilon)
        {
            if (Approximately(a, b, epsilon))
            {
                return 0;
            }

            return a < b ? -1 : 1;
        }
    }
}
