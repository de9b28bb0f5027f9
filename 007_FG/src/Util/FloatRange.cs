using System;
using UnityEngine;

namespace Util
{
    /// <summary>
    /// An inclusive range of floats, set in the inspector.
    /// </summary>
    [Serializable]
    public struct FloatRange
    {
        public float Min;
        public float Max;

        public FloatRange(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public float RandomValueInRange => UnityEngine.Random.Range(Min, Max);
    }

    /// <summary>
    /// A per-axis range of vectors.
    /// </summary>
    [Serializable]
    public struct Vector3Range
    {
        public Vector3 Min;
        public Vector3 Max;

        public Vector3 RandomValueInRange => new Vector3(
            UnityEngine.Random.Range(Min.x, Max.x),
            UnityEngine.Random.Range(Min.y, Max.y),
            UnityEngine.Random.Range(Min.z, Max.z));
    }
}
