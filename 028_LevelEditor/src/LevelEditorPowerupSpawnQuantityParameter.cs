/*
 * A string-struct parameter for a powerup spawn quantity. Each serialized setting pairs a quantity
 * with its label ID. When the value changes, the quantity is forwarded to the responders gathered
 * from the children in Awake.
 */
using FG.Common;
using static ScriptableObjects.PlaceableObjectData;
using UnityEngine;

/// <summary>
/// Only one per GameObject, so GetComponent on a placeable returns a single instance.
/// </summary>
[DisallowMultipleComponent]
public class LevelEditorPowerupSpawnQuantityParameter : LevelEditorStringStructParameter<LevelEditorPowerupSpawnQuantityParameter.PowerupSpawnQuantityStruct>, ILevelEditorOnlyComponent
{
    private IParameterPowerupSpawnQuantityResponder[]   _responders;
    private             int                             _defaultSetting = 0;

    /// <summary>
    /// Responders are gathered only once, here, so children added later are not notified.
    /// </summary>
    void Awake()
    {
        _responders = GetComponentsInChildren<IParameterPowerupSpawnQuantityResponder>();
        _editorNameID = "wle_param_136";
    }

    protected override LevelEditorGenericParameter<int> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorPowerupSpawnQuantityParameter>();
    }

    protected override void OnValueChanged(PowerupSpawnQuantityStruct setting)
    {
        foreach(var responder in _responders)
        {
            responder.SetPowerupSpawnQuantity(setting.SpawnQuantity);
        }
    }

    /// <summary>
    /// Each serialized setting pairs a spawn count with the string ID shown for it in the menu.
    /// </summary>
    [System.Serializable]
    public struct PowerupSpawnQuantityStruct : IParameterStringStruct
    {
        public int      SpawnQuantity;
        public string   EditorNameID;

        public string GetEditorName()
        {
            return EditorNameID;
        }
    }
}
