/*
 * A boolean parameter that enables random direction on every IParameterRandomDirection among the
 * object's children. Every change goes through SetRandomDirectionBool, which stores
 * randomDirectionAllowed and forwards it via OnValueChanged. That field is what Write saves and
 * what the menu shows, and Start applies it only while the level editor is active.
 */
using UnityEngine;

using Rewired;
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using Albenia.Framework;

public class LevelEditorRandomDirectionParameter : LevelEditorBoolParameter, ILevelEditorOnlyComponent
{
	private const string DIR_PARAM_NAME = "RandomDirectionParam";
 
    //Our responders
    private IParameterRandomDirection[] responders = null;

    //Base Information
	public string EditorNameID => "wle_param_82";
    [SerializeField]
    public bool randomDirectionAllowed;

    void Awake()
    {
        responders = GetComponentsInChildren<IParameterRandomDirection>();
    }

    protected override void Start()
    {
        AssignLocalisationKeys();

        // Outside the level editor, Start leaves the responders with their own state.
        if (!Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
            return;

        SetRandomDirectionBool(randomDirectionAllowed);
    }

    protected override void OnValueChanged(bool val)
    {
        if (responders == null)
        {
            responders = GetComponentsInChildren<IParameterRandomDirection>();
        }

        for (int i = 0; i < responders.Length; ++i)
        {
            responders[i].SetRandomDirectionBool(val);
        }
    }

    protected override LevelEditorGenericParameter<bool> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorRandomDirectionParameter>();
    }

    public void SetRandomDirectionBool(bool value)
    {
        randomDirectionAllowed = value;
        // Storing the value before notifying keeps Write and the menu in step with what the
        // responders received.
        OnValueChanged(value);
    }

    // Load parameter values from UGC
    public override void Read(UGCObjectDataSchema schema)
    {
        if (!schema.RandomDirection.HasValue)
            return;        
        
        SetRandomDirectionBool(schema.RandomDirection.Value);
    }

    // Set parameter values from UGC
    public override void Write(UGCObjectDataSchema schema)
    {
        schema.RandomDirection = randomDirectionAllowed;
    }

    // Copy parameter values when rotating, cloning etc.
    public override void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        // Set random direction pod type
        var randomDirectionParam = originalObject.GetComponent<LevelEditorRandomDirectionParameter>();
        
        if (randomDirectionParam.IsNull())
            GDbg.DebugLogError("Failed to copy LevelEditorRandomDirectionParameter");
        
        // With no component on the original, the current value is reapplied, so the responders
        // still get a push.
        SetRandomDirectionBool(randomDirectionParam.IsNull() ? randomDirectionAllowed : randomDirectionParam.randomDirectionAllowed);
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        // Copy parameters of the first instance
        CopyFromComponent(originalObject);
    }

    // Generate parameter menu entries
    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        ParameterSelected onSelected = null;

        if (_shouldPreview)
        {
            // The preview callback is attached only when previews are enabled for this parameter.
            onSelected = PreviewParameters;
        }

        return ParameterUtils.CreateSingleBoolEntryArray(
            EditorNameID,
            randomDirectionAllowed,
            ParameterWrapMode.Wrap,
            value =>
            {
                // Assigned before the call; SetRandomDirectionBool stores it again and notifies
                // the responders.
                randomDirectionAllowed = value;
                SetRandomDirectionBool(value);
            },
            onSelected);
    }
}
