using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tween_Machine
{
    /// <summary>
    /// Solves uniform-acceleration motion from any three of the five values: distance, initial
    /// velocity, end velocity, acceleration and duration.
    /// </summary>
    public class SUVAT
    {
        private float[] _suvat;
        public float Distance { get => _suvat[0]; }
        public float InitialVelocity { get => _suvat[1]; }
        public float EndVelocity { get => _suvat[2]; }
        public float Acceleration { get => _suvat[3]; }
        public float Duration { get => _suvat[4]; }
        private const int NumValues = 5;

        /// <summary>
        /// The keys are bit sets with distance=16, initial velocity=8, end velocity=4,
        /// acceleration=2 and duration=1. For example, distance + initial + end velocity = 16+8+4 =
        /// 28.
        /// </summary>
        private static Dictionary<int, Func<float[], float[]>> _suvatInitialisersDict = new Dictionary<int, Func<float[], float[]>>()
        {
            { 28, SUV }, // Calculate the SUVAT values using Distance, Initial velocity and End velocity
            { 26, SUA }, // Calculate the SUVAT values using Distance, Initial velocity and Acceleration
            { 25, SUT }, // Calculate the SUVAT values using Distance, Initial velocity and Duration
            { 22, SVA }, // Calculate the SUVAT values using Distance, End velocity and Acceleration
            { 21, SVT }, // Calculate the SUVAT values using Distance, End velocity and Duration
            { 19, SAT }, // Calculate the SUVAT values using Distance, Acceleration and Duration
            { 14, UVA }, // Calculate the SUVAT values using Initial velocity, End Velocity and Acceleration
            { 13, UVT }, // Calculate the SUVAT values using Initial velocity, End Velocity and Duration
            { 11, UAT }, // Calculate the SUVAT values using Initial velocity, Acceleration and Duration
            { 7,  VAT }, // Calculate the SUVAT values using End velocity, Acceleration and Duration
        };


        /// <summary>
        /// Pass exactly three non-null values. With fewer, no key matches, an error is logged and
        /// _suvat stays null, so every property would throw.
        /// </summary>
        public SUVAT(float? distance = null, float? initialVel = null, float? endVel = null, float? acceleration = null, float? duration = null)
        {
            int suvatFlags = 0;
            int providedValuesCount = 0;
            float[] suvat = new float[NumValues];

            float?[] suvatProvidedValues = { distance, initialVel, endVel, acceleration, duration };


            for (int i = 0; i < NumValues; i++)
            {
                suvat[i] = suvatProvidedValues[i].GetValueOrDefault();

                if (suvatProvidedValues[i] != null)
                {
                    if (++providedValuesCount > 3)
                    {
                        Debug.LogWarning("Too many inputs provided for SUVAT constructor. Only the first three non-null values will be used.");
                        break;
                    }
                    // Value i sets bit 16>>i, so earlier parameters take the higher bits.
                    suvatFlags |= 16 >> i;
                }
            }


            if (_suvatInitialisersDict.TryGetValue(suvatFlags, out Func<float[], float[]> suvatInitialiserFunc))
            {
                _suvat = suvatInitialiserFunc.Invoke(suvat);
            }

            else
            {
                Debug.LogError("Couldn't find corresponding SUVAT initialisation method in dictionary.");
            }
        }


        #region Initialisation Methods
        /// <summary>
        /// Example: s=10, u=0, v=10 gives a=(100-0)/20=5 and t=2*10/(10+0)=2.
        /// </summary>
        private static float[] SUV(float[] suvat)
        {
            float distance = suvat[0], initialVelocity = suvat[1], endVelocity = suvat[2];

            suvat[3] = GetAFromSUV(distance, initialVelocity, endVelocity);
            suvat[4] = GetTFromSUV(distance, initialVelocity, endVelocity);
            return suvat;
        }

        private static float[] SUA(float[] suvat)
        {
            float distance = suvat[0], initialVelocity = suvat[1], acceleration = suvat[3];

            suvat[2] = GetVFromSUA(distance, initialVelocity, acceleration);
            float endVelocity = suvat[2];
            suvat[4] = GetTFromSUV(distance, initialVelocity, endVelocity);
            return suvat;
        }

        private static float[] SUT(float[] suvat)
        {
            float distance = suvat[0], initialVelocity = suvat[1], duration = suvat[4];

            suvat[2] = GetVFromSUT(distance, initialVelocity, duration);
            float endVelocity = suvat[2];
            suvat[3] = GetAFromSUV(distance, initialVelocity, endVelocity);
            return suvat;
        }

        private static float[] SVA(float[] suvat)
        {
            float distance = suvat[0], endVelocity = suvat[2], acceleration = suvat[3];

            suvat[1] = GetUFromSVA(distance, endVelocity, acceleration);
            float initialVelocity = suvat[1];
            suvat[4] = GetTFromSUV(distance, initialVelocity, endVelocity);
            return suvat;

        }

        private static float[] SVT(float[] suvat)
        {
            float distance = suvat[0], endVelocity = suvat[2], duration = suvat[4];

            suvat[1] = GetUFromSVT(distance, endVelocity, duration);
            float initialVelocity = suvat[1];
            suvat[3] = GetAFromSUV(distance, initialVelocity, endVelocity);
            return suvat;

        }

        private static float[] SAT(float[] suvat)
        {
            float distance = suvat[0], acceleration = suvat[3], duration = suvat[4];

            suvat[1] = GetUFromSAT(distance, acceleration, duration);
            float initialVelocity = suvat[1];
            suvat[2] = initialVelocity + acceleration * duration;
            return suvat;
        }

        private static float[] UVA(float[] suvat)
        {
            float initialVelocity = suvat[1], endVelocity = suvat[2], acceleration = suvat[3];

            suvat[4] = GetTFromUVA(initialVelocity, endVelocity, acceleration);
            float duration = suvat[4];
            suvat[0] = GetSFromUAT(initialVelocity, acceleration, duration);
            return suvat;
        }

        private static float[] UVT(float[] suvat)
        {
            float initialVelocity = suvat[1], endVelocity = suvat[2], duration = suvat[4];

            suvat[0] = GetSFromUVT(initialVelocity, endVelocity, duration);
            float distance = suvat[0];
            suvat[3] = GetAFromSUV(distance, initialVelocity, endVelocity);
            return suvat;
        }

        private static float[] UAT(float[] suvat)
        {
            float initialVelocity = suvat[1], acceleration = suvat[3], duration = suvat[4];

            suvat[0] = GetSFromUAT(initialVelocity, acceleration, duration);
            suvat[2] = initialVelocity + acceleration * duration;
            return suvat;
        }

        private static float[] VAT(float[] suvat)
        {
            float endVelocity = suvat[2], acceleration = suvat[3], duration = suvat[4];

            suvat[1] = GetUFromVAT(endVelocity, acceleration, duration);
            float initialVelocity = suvat[1];
            suvat[0] = GetSFromUAT(initialVelocity, acceleration, duration);
            return suvat;
        }
        #endregion

        #region Derivation Methods
        // Get distance using initial velocity, duration and acceleration
        private static float GetSFromUAT(float u, float a, float t)
        {
            return u * t + 0.5f * a * t * t;
        }

        // Get distance using initial velocity, end velocity and duration
        private static float GetSFromUVT(float u, float v, float t)
        {
            return 0.5f * t * (v + u);
        }
        // Get initial velocity using distance, end velocity and acceleration
        private static float GetUFromSVA(float s, float v, float a)
        {
            // This returns NaN when v*v < 2as, and it always gives the non-negative root.
            return Mathf.Sqrt(v * v - 2 * a * s);
        }
        // Get initial velocity using distance, end velocity and duration
        private static float GetUFromSVT(float s, float v, float t)
        {
            Debug.Assert(t != 0f, "Cannot calculate initial velocity if duration equals zero.");
            return 2f * s / t - v;
        }

        // Get initial velocity using distance, acceleration and duration
        private static float GetUFromSAT(float s, float a, float t)
        {
            // Divides by t, so t must not be 0.
            return (s - 0.5f * a * t * t) / t;
        }

        // Get initial velocity using velocity, acceleration and duration
        private static float GetUFromVAT(float v, float a, float t)
        {
            return v - a * t;
        }

        // Get end velocity using distance, initial velocity and acceleration
        private static float GetVFromSUA(float s, float u, float a)
        {
            // This returns NaN when u*u + 2as < 0, and it always gives the non-negative root.
            return Mathf.Sqrt(u * u + 2 * a * s);
        }

        // Get end velocity using distance, initial velocity and duration
        private static float GetVFromSUT(float s, float u, float t)
        {
            Debug.Assert(t != 0f, "Cannot calculate initial velocity if duration equals zero.");
            return 2f * s / t - u;
        }

        // Get acceleration using distance, initial velocity and end velocity
        private static float GetAFromSUV(float s, float u, float v)
        {
            // Equal velocities mean no acceleration. Returning early avoids dividing by a zero
            // distance.
            if (u == v) return 0f;

            Debug.Assert(s != 0f, "Cannot calculate non-zero acceleration when distance equals zero.");
            return (v * v - u * u) / (2f * s);
        }

        // Get duration using distance, initial velocity and end velocity
        private static float GetTFromSUV(float s, float u, float v)
        {
            Debug.Assert(v != -1f * u, "Cannot initialise parabolic SUVAT values. The acceleration is such that the journey never concludes.");
            // Example: s=10, u=2, v=8 gives t=20/10=2.
            return (2f * s / (v + u));
        }

        // Get duration using initial velocity, end velocity and acceleration
        private static float GetTFromUVA(float u, float v, float a)
        {
            Debug.Assert(a != 0f, "Cannot calculate duration using initial velocity, end velocity and acceleration when acceleration equals zero.");
            return (v - u) / a;
        }
        #endregion
    }
}
