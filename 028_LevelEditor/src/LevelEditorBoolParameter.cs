/*
 * Base for bool-valued parameters that store their value in the schema's keyed parameters under
 * `_jsonName` and show a single wrapping toggle whose changes go to `SetValue`.
 */
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;

public abstract class LevelEditorBoolParameter : LevelEditorGenericParameter<bool>
{
    
    protected override bool GetValueFromNode(UGCObjectDataSchema schema)
    {
        // A missing or null entry reads as false through `GetValueOrDefault`.
        return schema.GetParameterByKey<bool?>(_jsonName).GetValueOrDefault();
    }

    protected override void WriteValueToNode(UGCObjectDataSchema schema)
    {
        schema.SetParameterByKey(_jsonName, CurrentVal);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries
        (LevelEditorPlaceableObject obj)
    {
        
        return ParameterUtils.CreateSingleBoolEntryArray(_editorNameID, CurrentVal, ParameterWrapMode.Wrap,
           SetValue, null);
    }
}
