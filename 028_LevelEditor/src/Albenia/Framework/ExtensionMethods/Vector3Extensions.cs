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
        /// True when the two directions lie on one line and point opposite ways.
        /// </summary>
        public static bool Opposite(this Vector3 a, Vector3 b)
        {
            return Parallel(a, b) && Vector3.Dot(a, b) < 0f;
        }

        /// <summary>
        /// The vector with every component made positive.
        /// </summary>
        public static Vector3 Abs(this Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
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
