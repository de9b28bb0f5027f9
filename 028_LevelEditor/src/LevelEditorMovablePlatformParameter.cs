/*
 * Editor parameter that picks a moving platform's path from a list of named settings, stored as an
 * int index; each chosen setting's Path is written to the LevelEditorCommonMovingPlatform found on
 * this object or its children in Awake.
 */
using System;
using Levels.Obstacles;
using UnityEngine;

public class LevelEditorMovablePlatformParameter : LevelEditorStringStructParameter<LevelEditorMovablePlatformParameter.MovablePlatformParamStruct>
{
    [Serializable]
    public struct MovablePlatformParamStruct : IParameterStringStruct
    {
        public LevelEditorCommonMovingPlatform.PlatformPath Path;
        public string EditorName;
        public string GetEditorName()
        {
            return EditorName;
        }
    }

    private int _defaultSetting = 0;

    private LevelEditorCommonMovingPlatform _platform;

    protected void Awake() 
    {
        _platform = GetComponentInChildren<LevelEditorCommonMovingPlatform>();
        _defaultSetting = _currentVal;
    } 

    protected override LevelEditorGenericParameter<int> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorMovablePlatformParameter>();
    }

    protected override void OnValueChanged(MovablePlatformParamStruct setting)
    {
        // Only MovementPath is set; the platform's other settings are left as they are.
        _platform.MovementPath = setting.Path;
    }
}
