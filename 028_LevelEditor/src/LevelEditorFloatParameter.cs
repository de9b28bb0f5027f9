/*
 * Base for float parameters: the value is saved and loaded under _jsonName in the schema, and its
 * menu entry is a wrapping float picker bounded by the serialized min, max and step, displayed
 * through the two format strings and applied with SetValue.
 */
using FG.Common.LevelEditor.Serialization;
using UnityEngine;

public abstract class LevelEditorFloatParameter : LevelEditorGenericParameter<float>
{
    [SerializeField]
    private string _numberFormat = "G";
    [SerializeField]
    private string _stringFormat = "{0}s";
    [SerializeField]
    private float _minVal;
    [SerializeField]
    private float _maxVal;
    [SerializeField]
    private float _step;

    protected override float GetValueFromNode(UGCObjectDataSchema schema)
    {
        // A key that reads as null gives 0.
        return schema.GetParameterByKey<float?>(_jsonName) ?? 0;
    }

    protected override void WriteValueToNode(UGCObjectDataSchema schema)
    {
        schema.SetParameterByKey(_jsonName, CurrentVal);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        return ParameterUtils.CreateSingleFloatEntryArray(_editorNameID, CurrentVal, _minVal, _maxVal,
            _step, ParameterWrapMode.Wrap, this.SetValue, _stringFormat, _numberFormat);
    }
}
