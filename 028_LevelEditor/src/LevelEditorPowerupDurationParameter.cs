/*
 * A string-struct parameter whose settings each carry a powerup duration. When the value changes,
 * the chosen duration goes to each IParameterPowerupDurationResponder found among the children in
 * Awake.
 */
using FG.Common;
using static ScriptableObjects.PlaceableObjectData;
using UnityEngine;

public class LevelEditorPowerupDurationParameter : LevelEditorStringStructParameter<LevelEditorPowerupDurationParameter.PowerupDurationStruct>, ILevelEditorOnlyComponent
{
    private IParameterPowerupDurationResponder[]   _responders;

    /// <summary>
    /// Responders are gathered only once, here, so children added later are not notified.
    /// </summary>
    void Awake()
    {
        _responders = GetComponentsInChildren<IParameterPowerupDurationResponder>();
        // String ID of the menu label for this parameter.
        _editorNameID = "wle_param_140";
    }

    protected override LevelEditorGenericParameter<int> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorPowerupDurationParameter>();
    }

    protected override void OnValueChanged(PowerupDurationStruct setting)
    {
        foreach(var responder in _responders)
        {
            responder.SetPowerupDuration(setting.Duration);
        }
    }

    /// <summary>
    /// Each serialized setting pairs a duration with the string ID shown for it in the menu.
    /// </summary>
    [System.Serializable]
    public struct PowerupDurationStruct : IParameterStringStruct
    {
        public float Duration;
        public string EditorNameID;

        public string GetEditorName()
        {
            return EditorNameID;
        }
    }
}
