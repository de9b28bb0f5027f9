/*
 * Tests the direction of a collision from its averaged contact normals, and checks collider
 * rigidbodies against static flags, kinematic state, the "CarryObject" tag and the "Player" tag to
 * decide whether they take force or count as carried objects.
 */
using FG.Common.Utils;
using UnityEngine;

public static class CollisionExtensions
{
    public const float DefaultAngleDeviationAllowance = 10f;

    public static bool IsCollisionFromAbove(this Collision col, Transform relativeTransform, float angleDeviationAllowance = DefaultAngleDeviationAllowance)
    {
        // "From above" means the averaged normal points along the transform's down (-up) axis.
        return AreContactNormalsApproximatelyInDirection(col, -relativeTransform.up, angleDeviationAllowance);
    }

    public static bool IsCollisionFromDirection(this Collision col, Vector3 direction, float angleDeviationAllowance = DefaultAngleDeviationAllowance)
    {
        return AreContactNormalsApproximatelyInDirection(col, direction, angleDeviationAllowance);
    }

    /// <summary>
    /// Averages all contact normals and compares that average with the given direction. For
    /// example, normals (0,1,0) and (1,0,0) average to (0.5,0.5,0), which is 45 degrees from up,
    /// beyond the default 10, so the result is false.
    /// </summary>
    public static bool AreContactNormalsApproximatelyInDirection(this Collision col, Vector3 direction, float angleDeviationAllowance = DefaultAngleDeviationAllowance)
    {
        var normalSum = Vector3.zero;
        var collCount = col.contacts.Length;

        // An empty contact list logs a warning and counts as not in the direction.
        if (collCount == 0)
        {
            Debug.LogWarning($"[Collision Extension] Collision {col} has no contacts.");
            return false;
        }

        for (var i = 0; i < collCount; i++)
        {
            normalSum += col.contacts[i].normal;
        }

        normalSum /= collCount;
        
        return Vector3.Angle(normalSum, direction) < angleDeviationAllowance;
    }

    public static bool CanRigidbodyReceiveForce(this Collider other, out Rigidbody rb, out GameObject go)
    {
        rb = other.attachedRigidbody;
        go = other.gameObject;

        // Requires a rigidbody on a non-static object that is either non-kinematic or tagged
        // "CarryObject". Both out values are assigned even when this returns false.
        return rb != null && 
               !go.isStatic && 
               (!rb.isKinematic || go.CompareTag("CarryObject"));
    }

    public static bool CanRigidbodyExitForce(this Collider other, out Rigidbody rb, out GameObject go)
    {
        rb = other.attachedRigidbody;
        go = other.gameObject;

        // Same as receiving force, except a kinematic, untagged body still passes when
        // PhysicsManager reports it as fan-affected.
        return rb != null &&
            !go.isStatic &&
            (!(rb.isKinematic && !go.CompareTag("CarryObject")) || PhysicsManager.Instance.IsFanEffectedRigidbody(rb));
    }

    public static bool IsCarryObjectCollider(this Collider potentialCollider, out Rigidbody rb)
    {
        // Checks the tag first and the layer second; both paths fail when no rigidbody is
        // attached.
        if (potentialCollider.CompareTag("CarryObject"))
        {
            rb = potentialCollider.attachedRigidbody;
            return rb != null;
        }
        else if (GameObjectUtils.IsCarryObjectLayer(potentialCollider.gameObject))
        {
            rb = potentialCollider.attachedRigidbody;
            return rb != null;
        }
        rb = null;
        return false;
    }

    public static bool IsCarryPlayerGhostCollider(this Collision collision)
    {
        // True only when the hit collider is tagged "CarryObject" and the rigidbody it belongs to
        // is tagged "Player".
        return collision.collider.CompareTag("CarryObject") &&
            collision.rigidbody.CompareTag("Player");
    }
}
