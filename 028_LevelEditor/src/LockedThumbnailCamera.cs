/*
 * Whenever an inspector value changes, disables child Cinemachine brains, orbits this object
 * around the origin by heading and elevation, and sets every child camera's projection.
 */
using Cinemachine;
using UnityEngine;

[ExecuteInEditMode]
public class LockedThumbnailCamera : MonoBehaviour
{
    public float HeadingAngle = 45;
    public float ElevationAngle = 45;
    /// <summary>
    /// Negative so Vector3.forward * -75 starts the orbit at (0,0,-75), behind the origin.
    /// </summary>
    public float Distance = -75;
    public float HeightAdjust = 0;
    public float OrthoSize = 25;

    public float FOV = 90;
    public bool Persepctive = false;
    public bool UseEditorCameraPosition = false;

    public bool CaptureShadow = false;
    public Color CameraBackgroundColour = Color.red;

    void OnValidate()
    {
        // Disabled so the brains don't override the transform placed below.
        var cineBrains = GetComponentsInChildren<CinemachineBrain>();
        foreach (var c in cineBrains)
            c.enabled = false;

        var start = Vector3.forward * Distance;
        start = Vector3ExtensionClass.RotatePointAroundPivot(start, Vector3.zero,
            Quaternion.Euler(ElevationAngle, HeadingAngle, 0));
        // Raising both the position and the look target by HeightAdjust keeps the view angle.
        start.y += HeightAdjust;
        transform.position = start;
        transform.LookAt(Vector3.up*HeightAdjust);

        var cameras = GetComponentsInChildren<Camera>();
        foreach (var c in cameras)
        {
            c.orthographic = !Persepctive;
            if (Persepctive)
                c.fieldOfView = FOV;
            else
                c.orthographicSize = OrthoSize;
        }
    }
}
