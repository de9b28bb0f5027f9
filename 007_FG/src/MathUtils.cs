/*
 * Gathers stateless helpers for float tolerance tests, range checks, modulo and angle wrapping,
 * plane projection and random points in an ellipse. Each member works only on its arguments,
 * sharing nothing but the two tolerance constants.
 */
using System;
using UnityEngine;

public static class MathUtils
{
    private const float physicsFloatEpsilon = 1e-3f;

    public static bool PhysicsApproximately(float a, float b)
    {
        return Mathf.Abs(b - a) < physicsFloatEpsilon;
    }

    private static readonly float _absEpsilon = Mathf.Epsilon * 8f;

    public static bool Approximately(float a, float b)
    {
        float diff = b > a ? b - a : a - b;

        float absA = a < 0 ? -a : a;
        float absB = b < 0 ? -b : b;
        float largest = (absA > absB) ? absA : absB;

        // Tolerance grows with the larger magnitude, floored at 8 * Mathf.Epsilon near zero; e.g.
        // a = 1000, b = 1000.0005 gives margin 0.001 and diff 0.0005, so true.
        float margin = 1e-6f * largest;
        margin = margin > _absEpsilon ? margin : _absEpsilon;
        return diff < margin;
    }

    // e.g. temp = MathUtils.Max( 11, 19, 18 ); -> temp is 19
    public static T Max<T>(params T[] values) where T : IComparable<T>
    {
        // An empty array throws here; ties keep the earliest value.
        var result = values[0];
        for (var i = 1; i < values.Length; ++i)
        {
            if (values[i].CompareTo(result) > 0)
            {
                result = values[i];
            }
        }

        return result;
    }

    public static bool IsGreaterThan(this Vector3 vector, float magnitude)
    {
        // Comparing squares avoids a square root; a negative magnitude acts like its absolute
        // value.
        return vector.sqrMagnitude > (magnitude * magnitude);
    }

    public class Elipse
    {
        public float MajorAxis;
        public float MinorAxis;

        public Elipse(float major, float minor)
        {
            MajorAxis = major;
            MinorAxis = minor;
        }

        public Elipse(Vector2 majorMinor)
        {
            MajorAxis = majorMinor.x;
            MinorAxis = majorMinor.y;
        }

        /// <summary>
        /// Gets a random point within the bounds of the elipse
        /// </summary>
        public Vector2 GetRandomPointWithin()
        {
            float angle = UnityEngine.Random.Range(0, Mathf.PI * 2f);
            Vector2 xy = new Vector2(MajorAxis * Mathf.Cos(angle), MinorAxis * Mathf.Sin(angle));
            // Takes a boundary point at a random angle, then scales it toward the centre by a
            // random fraction.
            return xy * UnityEngine.Random.value;
        }

        /// <summary>
        /// Gets a random point within the bounds of the elipse. Point will be
        /// at least minRadius away from the center of the elipse.
        /// </summary>
        public Vector2 GetRandomPointWithin(float minRadius)
        {
            float angle = UnityEngine.Random.Range(0, Mathf.PI * 2f);
            Vector2 xy = new Vector2(MajorAxis * Mathf.Cos(angle), MinorAxis * Mathf.Sin(angle));

            float r = xy.magnitude;
            // Keeps the boundary direction but picks a distance between minRadius and the
            // boundary's distance at that angle.
            return xy.normalized * UnityEngine.Random.Range(minRadius, r);
        }
    }

    public static bool IsBetween(this int value, int lower, int upper, bool inclusive = true)
    {
        return inclusive ? (lower <= value && value <= upper) : (lower < value && value < upper);
    }

    public static bool IsBetween(this float value, float lower, float upper, bool inclusive = true)
    {
        return inclusive ? (lower <= value && value <= upper) : (lower < value && value < upper);
    }

    public static float LeastPositiveResidueMod(this float f, float mod)
    {
        // Adding mod to f % mod shifts negatives up before taking % again, e.g. f = -1,
        // mod = 360 gives (-1 + 360) % 360 = 359.
        return ((f % mod) + mod) % mod;
    }

    public static int LeastPositiveResidueMod(this int i, int mod)
    {
        // For positive mod, adding |i * mod| makes the sum non-negative before %, e.g. i = -1, mod
        // = 360 gives 359 % 360 = 359.
        return (Math.Abs(i * mod) + i) % mod;
    }

    public static Vector3 GetClosestPointOnPlane(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
    {
        // Signed distance along the normal; planeNormal must be unit length or the offset is
        // scaled.
        float sdist = Vector3.Dot(planeNormal, point - planePoint);
        Vector3 vec = planeNormal * sdist;
        return point - vec;
    }

    public static void NormaliseAngle180(this ref float angle)
    {
        // Shifts by one turn at most, so only inputs in (-540, 540] land in (-180, 180]; e.g. 270
        // becomes -90.
        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle <= -180f)
        {
            angle += 360f;
        }
    }

    public static float InverseLerp(Vector3 a, Vector3 b, Vector3 value)
    {
        Vector3 rhs = b - a;
        Vector3 lhs = value - a;
        // Unclamped fraction of the projection onto a-to-b; e.g. a = 0, b = (2,0,0), value =
        // (1,5,0) gives 0.5.
        return Vector3.Dot(lhs, rhs) / Vector3.Dot(rhs, rhs);
    }
}
