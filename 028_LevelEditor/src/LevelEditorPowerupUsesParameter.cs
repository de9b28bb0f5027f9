/*
 * A string-struct parameter for how many uses a powerup has. Each serialized setting pairs a use
 * count with its label ID. When the value changes, the count goes to every
 * IParameterPowerupUsesResponder gathered from the children in Awake.
 */
using FG.Common;
using static ScriptableObjects.PlaceableObjectData;
using UnityEngine;

/// <summary>
/// Only one per GameObject.
/// </summary>
[DisallowMultipleComponent]
public class LevelEditorPowerupUsesParameter : LevelEditorStringStructParameter<LevelEditorPowerupUsesParameter.PowerupUsesStruct>, ILevelEditorOnlyComponent
{
    private IParameterPowerupUsesResponder[]   _responders;
    private             int                             _defaultSetting = 0;

    /// <summary>
    /// Responders are gathered only once, here, so children added later are not notified.
    /// </summary>
    void Awake()
    {
        _responders = GetComponentsInChildren<IParameterPowerupUsesResponder>();
        _editorNameID = "wle_param_137";
    }

    protected override LevelEditorGenericParameter<int> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorPowerupSpawnQuantityParameter>();
    }

    protected override void OnValueChanged(PowerupUsesStruct setting)
    {
        foreach(var responder in _responders)
        {
            responder.SetPowerupUses(setting.Uses);
        }
    }

    /// <summary>
    /// Each serialized setting pairs a use count with the string ID shown for it in the menu.
    /// </summary>
    [System.Serializable]
    public struct PowerupUsesStruct : IParameterStringStruct
    {
        public int      Uses;
        public string   EditorNameID;

        public string GetEditorName()
        {
            return EditorNameID;
        }
    }
}
