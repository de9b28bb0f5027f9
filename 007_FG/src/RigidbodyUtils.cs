/*
 * Velocity helpers that replace one component of a Rigidbody's velocity while keeping the rest,
 * and a check for whether a body may take generic pushes.
 */
using Cinemachine.Utility;
using UnityEngine;
using FG.Common.CMS;

public static class RigidbodyUtils
{
    /// <summary>
    /// Drops the velocity part along projectedVelocity's direction, then adds projectedVelocity:
    /// velocity (3,2,0) with (0,5,0) becomes (3,5,0).
    /// </summary>
    public static void SetProjectedVelocity(this Rigidbody rb, Vector3 projectedVelocity)
    {
        Vector3 velocity = rb.velocity.ProjectOntoPlane(projectedVelocity.normalized);
        velocity += projectedVelocity;

        rb.velocity = velocity;
    }

    public static void SetProjectedVelocity(this Rigidbody rb, Vector3 normalizedProjectedVelocity, float projectedVelocityMagnitude)
    {
        Vector3 velocity = rb.velocity.ProjectOntoPlane(normalizedProjectedVelocity);
        velocity += normalizedProjectedVelocity * projectedVelocityMagnitude;

        rb.velocity = velocity;
    }

    // Avoids applying force to something explicitly not allowed to
    public static bool CanReceiveGenericExternalForce(this Rigidbody rb)
    {
        return !rb.isKinematic && (rb.gameObject.layer == (int)GamelayerType.Effects || rb.gameObject.layer == (int)GamelayerType.Character);
    }
}
