/*
 * Vector3 helpers for NaN checks, rotating about a pivot, velocity from spin, projection ratios,
 * component replacement, approximate equality, nearest point on a line and horizontal clamping.
 */
using UnityEngine;

public static class Vector3ExtensionClass
{
    public static bool IsNaN(this Vector3 v)
    {
        return float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z);
    }

    public static Vector3 RotatePointAroundPivot(this Vector3 point, Vector3 pivot, Quaternion rotation)
    {
        var dir = point - pivot; // get point direction relative to pivot
        dir = rotation * dir; // rotate it
        point = dir + pivot; // calculate rotated point
        return point; // return it
    }

    /// <summary>
    /// Velocity of a point spinning with angular velocity ω about an axis through pivot:
    /// velocityVector is the point's foot on that axis, and ω × (point − foot) gives the tangential
    /// velocity.
    /// </summary>
    public static Vector3 GetDerivedLinearVelocity(this Vector3 point, Vector3 pivot, Vector3 angularVelocity)
    {
        var distVector = point - pivot;
        var velocityVector = pivot + Vector3.Project(distVector, angularVelocity);
        return Vector3.Cross(angularVelocity, point - velocityVector);
    }

    /// <summary>
    /// Returns k where the projection equals k · onNormal, read from the first non-zero component
    /// of onNormal; (2,0,0) on (4,0,0) gives 0.5, and an all-zero normal returns 1.
    /// </summary>
    public static float GetProjectedProportion(this Vector3 vector, Vector3 onNormal)
    {
        var result = Vector3.Project(vector, onNormal);
        if (!onNormal.x.Equals(0)) return result.x / onNormal.x;
        if (!onNormal.y.Equals(0)) return result.y / onNormal.y;
        if (!onNormal.z.Equals(0)) return result.z / onNormal.z;
        
        // safety fallback     
        return 1;
    }

    public static Vector3 ReplaceComponents(this Vector3 orig, float? x = null, float? y = null, float? z = null)
    {
        if (x != null) {orig.x = x.Value;}
        if (y != null) {orig.y = y.Value;}
        if (z != null) {orig.z = z.Value;}
        return orig;
    }

    /// <summary>
    /// Compares squared distance with the precision, so the default .0001 accepts points up to 0.01
    /// apart.
    /// </summary>
    public static bool V3Equal(this Vector3 a, Vector3 b, float presicion = .0001f)
    {
        return Vector3.SqrMagnitude(a - b) < presicion;
    }

    public static Vector3 FindNearestPointOnLine(this Vector3 point, Vector3 direction, Vector3 origin)
    {
        // After normalizing, t is the signed distance along the line from origin to the closest
        // point.
        direction.Normalize();

        //Projection formula of q onto a line https://wikimedia.org/api/rest_v1/media/math/render/svg/2beb05ad2c5a92a53fe6dcc95ce77b224d4ba7b9
        Vector3 lineToFindPoint = point - origin;
        float t = Vector3.Dot(lineToFindPoint, direction);
        return origin + direction * t;
    }
    
    public static float SqrDistanceTo(this Vector3 vector, Vector3 point)
    {
        return Vector3.SqrMagnitude(vector - point);
    }
    
    /// <summary>
    /// Limits only the horizontal length and keeps y; (3, 10, 4) with max 2.5 has horizontal length
    /// 5 and becomes (1.5, 10, 2).
    /// </summary>
    public static Vector3 ClampXZMagnitude(this Vector3 vector, float max)
    {
        var modifiedVector = vector;
        modifiedVector.y = 0;
        modifiedVector = Vector3.ClampMagnitude(modifiedVector, max);
        modifiedVector.y = vector.y;
        
        return modifiedVector;
    }
}
