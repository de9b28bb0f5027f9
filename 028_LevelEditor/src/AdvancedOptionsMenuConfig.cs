/*
 * Settings for the level editor's advanced options menu. Object snapping and multi-select are
 * properties whose setters refresh the editor UI's advanced notifications. The other toggles are
 * plain fields with menu labels.
 */
using FG.Common;
using UnityEngine;

public class AdvancedOptionsMenuConfig
{
    public const bool DefaultObjectSnappingOn = true;

    [SerializeField]
    private bool _objectSnappingOn = DefaultObjectSnappingOn;
    public bool ObjectSnappingOn
    {
        get { return _objectSnappingOn; }
        set
        {
            // Every write triggers the refresh, even when the value is unchanged. It needs
            // LevelEditorManager.Instance and its UI to exist.
            _objectSnappingOn = value;
            LevelEditorManager.Instance.UI.UpdateAdvancedNotifications();
        }
    }

    [SerializeField]
    private bool _multiSelectOn = false;

    public bool MultiSelectOn
    {
        get { return _multiSelectOn; }
        set
        {
            _multiSelectOn = value;
            LevelEditorManager.Instance.UI.UpdateAdvancedNotifications();
        }
    }

    [MenuLabel("Centre Select")]
    public bool CentreSelectOn = true;

    [MenuLabel("Animate Undo/Redo")]
    public bool AnimateUndoRedo = true;

    [MenuLabel("Camera Acceleration")]
    public bool CameraAcceleration = true;

    [MenuLabel("Geometry Clipping")]
    public bool GeometryClipping = false;
}
