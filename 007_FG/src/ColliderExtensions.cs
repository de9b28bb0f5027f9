/*
 * Finds points on a BoxCollider's local X and Y extent in world space, and turns a collider into a
 * trigger or disables it when it cannot be one.
 */
using UnityEngine;

public static class ColliderExtensions
{
    public static Vector3 CalculateWorldRightMostPoint(this BoxCollider boxCollider)
    {
        // Works along the collider's local X axis, not world X. For example, size.x 4 and center
        // (1,0,0) give local (3,0,0), which TransformPoint then maps using the transform's
        // position, rotation and scale.
        var halfSize = new Vector3(boxCollider.size.x, 0, 0) * 0.5f;
        var rightMostPoint = boxCollider.center + halfSize;

        return boxCollider.transform.TransformPoint(rightMostPoint);
    }

    public static Vector3 CalculateWorldLeftMostPoint(this BoxCollider boxCollider)
    {
        var halfSize = new Vector3(-boxCollider.size.x, 0, 0) * 0.5f;
        var leftMostPoint = boxCollider.center + halfSize;

        return boxCollider.transform.TransformPoint(leftMostPoint);
    }

    public static Vector3 CalculateWorldBottomMostPoint(this BoxCollider boxCollider)
    {
        var halfSize = new Vector3(0, -boxCollider.size.y, 0) * 0.5f;
        var bottomMostPoint = boxCollider.center + halfSize;

        return boxCollider.transform.TransformPoint(bottomMostPoint);
    }

    /// <summary>
    /// Declared without "this", so it must be called as a static method rather than as an
    /// extension.
    /// </summary>
    public static void ForceColliderToTriggerOrDisable(Collider collider, string errorLabel = null)
    {
        var meshCollider = collider as MeshCollider;
        
        // The "as" cast yields null for any non-mesh collider, so those, and convex MeshColliders,
        // take the trigger branch.
        if (meshCollider != null && !meshCollider.convex)
        {
            if (!string.IsNullOrWhiteSpace(errorLabel))
            {
                // Wraps a non-blank label as a prefix, e.g. "Fan" becomes "[Fan] ". A null or
                // blank label is left as is and interpolates as empty.
                errorLabel = $"[{errorLabel}] ";
            }
                
            Debug.LogError($"{errorLabel}The MeshCollider attached to {collider.name} is not convex, and thus, cannot be set as trigger. It will be disabled", collider);

            collider.enabled = false;
        }
        else
        {
            collider.isTrigger = true;
        }
    }
}
