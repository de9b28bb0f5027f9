/*
 * Transform helpers that place an object under a new parent, convert rotations between local and
 * world space using the transform's world rotation, and overwrite selected components of world or
 * local position. Optional flags and nullable arguments choose which space is written, or which
 * components change.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void Reparent(this Transform transform, Transform newParent, Vector3 newPosition, Quaternion newRotation, bool isPositionLocal = false, bool isRotationLocal = false)
    {
        // A null parent leaves the current parent as it is rather than detaching; a new parent
        // also resets local scale to one.
        if (newParent != null)
        {
            transform.SetParent(newParent);
            transform.localScale = Vector3.one;
        }

        if (isPositionLocal)
        {
            transform.localPosition = newPosition;
        }
        else
        {
            transform.position = newPosition;
        }

        if (isRotationLocal)
        {
            transform.localRotation = newRotation;
        }
        else
        {
            transform.rotation = newRotation;
        }
    }

    public static Quaternion TransformRotation(this Transform transform, Quaternion rotation)
    {
        // Turns a rotation relative to this transform into a world rotation; MoveToLocalRotation
        // in RigidbodyExtensions relies on this.
        return transform.rotation * rotation;
    }
    
    public static Quaternion InverseTransformRotation(this Transform transform, Quaternion rotation)
    {
        // The reverse of TransformRotation: removes this transform's world rotation, giving a
        // rotation relative to it.
        return Quaternion.Inverse(transform.rotation) * rotation;
    }

    /// <summary>
    /// Null arguments keep the current component, so ModifyPosition(y: 0) moves the object onto y =
    /// 0 and leaves x and z unchanged.
    /// </summary>
    public static void ModifyPosition(this Transform transform, float? x = null, float? y = null,
        float? z = null) =>
        transform.position = transform.position.ReplaceComponents(x, y, z);

    public static void ModifyLocalPosition(this Transform transform, float? x = null, float? y = null,
        float? z = null) => transform.localPosition = transform.localPosition.ReplaceComponents(x, y, z);
}
