using LevelEditor;
using ScriptableObjects;
using UnityEngine;

/// <summary>
/// The helper's rotation and direction gizmos, and its hand-over to the object's snappable parts.
/// </summary>
public partial class LevelEditorHelper
{
    [SerializeField]
    private LevelEditorRotationGizmo _rotationGizmo = null;
    [SerializeField]
    private GameObject _directionGizmo = null;

    /// <summary>
    /// Registers every snappable part under the object (active or not) with its placeable object.
    /// </summary>
    public void LocateSnappableComponents()
    {
        foreach (LevelEditorSnappableBase snappable in GetComponentsInChildren<LevelEditorSnappableBase>(true))
        {
            snappable.EnsureRegistered();
        }
    }

    /// <summary>
    /// The object's snappable parts changed, so the alignment links made from the old ones are dropped.
    /// </summary>
    public void InvalidateSnappables()
    {
        ClearHelpers();
    }

    public void ShowRotationGizmo(PlaceableObjectRotationHandler.RotationData rotationData)
    {
        if (_rotationGizmo != null)
        {
            _rotationGizmo.gameObject.SetActive(true);
            _rotationGizmo.AlignToObject(transform, rotationData);
        }
    }

    /// <summary>
    /// Re-aligns the rotation gizmo to the object and shows the arrows of the axes being turned
    /// (tilting up/down turns pitch, rotating left/right turns yaw, tilting left/right turns roll).
    /// </summary>
    public void RotateRotationGizmo(PlaceableObjectRotationHandler.RotationData rotationData, bool isRotating, params RotationDirection[] directions)
    {
        if (_rotationGizmo == null)
        {
            return;
        }

        bool pitch = false, yaw = false, roll = false;
        foreach (RotationDirection direction in directions)
        {
            pitch |= direction == RotationDirection.TiltUp || direction == RotationDirection.TiltDown;
            yaw |= direction == RotationDirection.RotateLeft || direction == RotationDirection.RotateRight;
            roll |= direction == RotationDirection.TiltLeft || direction == RotationDirection.TiltRight;
        }

        _rotationGizmo.AlignToObject(transform, rotationData);
        _rotationGizmo.UpdateRotationGizmoArrows(pitch, yaw, roll, isRotating);
    }

    public void HideRotationGizmo()
    {
        if (_rotationGizmo != null)
        {
            _rotationGizmo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Re-enables a shown direction gizmo so it redraws for the object's current direction.
    /// </summary>
    public void UpdateDirectionGizmo()
    {
        if (_directionGizmo != null && _directionGizmo.activeSelf)
        {
            _directionGizmo.SetActive(false);
            _directionGizmo.SetActive(true);
        }
    }
}
