using System;
using UnityEngine;

namespace MIVAREX.Utility
{
    /// <summary>
    /// Small numeric helpers: linear range mapping, byte quantisation, bit masks and rotation
    /// comparison.
    /// </summary>
    public static class Maths
    {
        /// <summary>
        /// Where value lies between min and max: 0 at min, 1 at max, not clamped.
        /// </summary>
        public static float ProportionOfRange(float value, float min, float max) => (value - min) / (max - min);

        /// <summary>
        /// Maps value linearly from [inMin, inMax] onto [outMin, outMax], not clamped.
        /// </summary>
        public static float Map(this float value, float inMin, float inMax, float outMin, float outMax) =>
            outMin + (outMax - outMin) * ProportionOfRange(value, inMin, inMax);

        /// <summary>
        /// Maps value linearly from [0, inMax] onto [outMin, outMax], not clamped.
        /// </summary>
        public static float Map(float value, float inMax, float outMin, float outMax) => Map(value, 0f, inMax, outMin, outMax);

        /// <summary>
        /// Quantises value in [min, max] to one of 256 steps; values outside are clamped.
        /// </summary>
        public static byte FloatToByte(this float value, float min, float max) =>
            (byte)Mathf.Round(Mathf.Clamp01(ProportionOfRange(value, min, max)) * byte.MaxValue);

        public static float ByteToFloat(this byte value, float min, float max) => Map(value, byte.MaxValue, min, max);

        /// <summary>
        /// A mask of bitCount set bits starting at bit startBit.
        /// </summary>
        public static ulong Create64BitMask(int startBit, int bitCount) =>
            (bitCount >= 64 ? ulong.MaxValue : (1UL << bitCount) - 1UL) << startBit;

        /// <summary>
        /// Fills the first <paramref name="count"/> weights as a falling series: the first is 1 and
        /// each next one is the one before times <paramref name="ratio"/>.
        /// </summary>
        public static void FillWeights(float[] weights, int count, float ratio)
        {
            float weight = 1f;
            for (int i = 0; i < count; i++)
            {
                weights[i] = weight;
                weight *= ratio;
            }
        }

        /// <summary>
        /// The standard logistic function 1 / (1 + e^-x): 0.5 at 0, tending to 0 and 1.
        /// </summary>
        public static float Logistic(float x) => 1f / (1f + (float)Math.Exp(-x));

        /// <summary>
        /// True when the two rotations are within toleranceDegrees of each other (q and -q are the
        /// same rotation).
        /// </summary>
        public static bool QuaternionsEquivalent(Quaternion a, Quaternion b, float toleranceDegrees) =>
            Quaternion.Angle(a, b) <= toleranceDegrees;

        /// <summary>
        /// Equal within the physics float epsilon (1e-3), as the game's MathUtils compares rigidbody values.
        /// </summary>
        public static bool PhysicsApproximately(float a, float b) => Math.Abs(b - a) < 1e-3f;

        /// <summary>
        /// Closest point of approach of two points moving at constant velocity: the distance
        /// between them at the time in [minTime, maxTime] where they are nearest, with where each
        /// is at that time.
        /// </summary>
        public static float CPADistance(Vector3 positionA, Vector3 velocityA, Vector3 positionB, Vector3 velocityB, float minTime, float maxTime, out Vector3 closestPointA, out Vector3 closestPointB)
        {
            Vector3 relativeVelocity = velocityA - velocityB;
            float speedSqr = relativeVelocity.sqrMagnitude;
            // Parallel paths keep their distance, so the start of the window is as near as any.
            float time = speedSqr > 0f ? -Vector3.Dot(positionA - positionB, relativeVelocity) / speedSqr : minTime;
            time = Mathf.Clamp(time, minTime, maxTime);
            closestPointA = positionA + velocityA * time;
            closestPointB = positionB + velocityB * time;
            return Vector3.Distance(closestPointA, closestPointB);
        }
    }
}
