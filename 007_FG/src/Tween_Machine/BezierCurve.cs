/*
 * Evaluates a cubic Bezier in Bernstein form and measures its length once, in the constructor, as
 * a 32-chord polyline.
 */
using UnityEngine;

namespace Tween_Machine
{
    /// <summary>
    /// A cubic Bezier curve through its first and last control points; the length is measured
    /// along the curve.
    /// </summary>
    public class BezierCurve
    {
        private const int LengthSamples = 32;
        private readonly Vector3 _p0, _p1, _p2, _p3;

        public float Length { get; }

        public BezierCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // The fields must be set before the loop, because GetPointOnCurve reads them.
            _p0 = p0; _p1 = p1; _p2 = p2; _p3 = p3;

            float length = 0f;
            Vector3 previous = p0;
            // A chord is never longer than the arc it spans, so Length never exceeds the true
            // length and matches it only for a straight line.
            for (int i = 1; i <= LengthSamples; i++)
            {
                Vector3 point = GetPointOnCurve((float)i / LengthSamples);
                length += (point - previous).magnitude;
                previous = point;
            }
            Length = length;
        }

        public BezierCurve(Vector3[] points) : this(points[0], points[1], points[2], points[3])
        {
        }

        public Vector3 GetPointOnCurve(float t)
        {
            // t is not clamped: 0 gives p0, 1 gives p3, and values outside that range extrapolate.
            float u = 1f - t;
            return u * u * u * _p0 + 3f * u * u * t * _p1 + 3f * u * t * t * _p2 + t * t * t * _p3;
        }
    }
}
