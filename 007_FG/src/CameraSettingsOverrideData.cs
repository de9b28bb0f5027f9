/*
 * Asset of optional camera overrides; each value appears in the inspector only while its Override
 * flag is ticked, through ShowIf.
 */
using Cinemachine;
using UnityEngine;

[CreateAssetMenu(fileName = "CameraSettingsOverrideSO", menuName = "Scriptable Objects/Camera/Camera Settings Override")]
public class CameraSettingsOverrideData : ScriptableObject
{
    public bool OverrideBindingMode;
    [ShowIf(nameof(OverrideBindingMode))] public CinemachineTransposer.BindingMode BindingMode;

    public bool OverrideCameraDistance;
    [ShowIf(nameof(OverrideCameraDistance))] public float CameraDistance;
}
