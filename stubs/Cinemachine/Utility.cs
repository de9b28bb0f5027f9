// Stand-in for Cinemachine's maths helpers (Cinemachine.Utility).
using UnityEngine;

namespace Cinemachine.Utility
{
    public static class UnityVectorExtensions
    {
        /// <summary>The vector less its part along the plane's normal.</summary>
        public static Vector3 ProjectOntoPlane(this Vector3 vector, Vector3 planeNormal)
        {
            return vector - Vector3.Dot(vector, planeNormal) * planeNormal;
        }
    }

    public static class Damper
    {
        private const float Epsilon = 0.0001f;
        private const float LogNegligibleResidual = -4.6051702f; // ln(0.01)

        /// <summary>
        /// The part of <paramref name="initial"/> to apply this frame so that 99% of it is applied
        /// after <paramref name="dampTime"/> seconds (exponential decay).
        /// </summary>
        public static float Damp(float initial, float dampTime, float deltaTime)
        {
            if (dampTime < Epsilon || Mathf.Abs(initial) < Epsilon)
            {
                return initial;
            }
            if (deltaTime < Epsilon)
            {
                return 0f;
            }
            float k = -LogNegligibleResidual / dampTime;
            return initial * (1f - Mathf.Exp(-k * deltaTime));
        }
    }
}
