using UnityEngine;

namespace Albenia.Framework.ExtensionMethods
{
    public static class Vector3Extensions
    {
        private const float ParallelTolerance = 1e-4f;

        /// <summary>
        /// True when the two directions lie on one line, pointing the same way or opposite ways.
        /// </summary>
        public static bool Parallel(this Vector3 a, Vector3 b)
        {
            return Vector3.Cross(a.normalized, b.normalized).sqrMagnitude < ParallelTolerance;
        }

        /// <summary>
        /// Component-wise Mathf.Approximately.
        /// </summary>
        public static bool Approximately(this Vector3 a, Vector3 b)
        {
            return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
        }

        /// <summary>
        /// The unit vector along v, handing back v's length as well.
        /// </summary>
        public static Vector3 normalized(this Vector3 v, out float magnitude)
        {
            magnitude = v.magnitude;
            return magnitude > Vector3.kEpsilon ? v / magnitude : Vector3.zero;
        }
    }
}
