/*
 * Stores a forward or reversed flag for a placeable, pushes it together with IsInitialDirection to
 * every active IParameterBiDirectionResponder below it, saves it in the UGC schema and shows it as
 * a two-option wrapping menu. Every path that changes the direction goes through SetDirection.
 */
using UnityEngine;
using MIVAREX.Utility;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using Albenia.Framework;


[DisallowMultipleComponent]
public class LevelEditorBiDirectionParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
    const string DIR_PARAM_NAME = "BiDirectionParam";

    public bool Reversed = false;
    public bool IsInitialDirection = true;
    
    private string GetEditorNameID => "wle_param_28";

    void Start()
    {
        // if InLevelEditor then set starting direction from the given reversed value
        if(Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            // Outside the level editor, the serialized Reversed value is not pushed to responders
            // here.
            SetDirection(Reversed);
        }
    }
    
    public void SetDirection(bool reversed)
    {
        // The flag is stored before responders are notified, so Write and the menu see the new
        // value.
        Reversed = reversed;

        var comps = GetComponentsInChildren<IParameterBiDirectionResponder>();
        for (int i = 0; i < comps.Length; ++i)
        {
            comps[i].SetBiDirection(reversed, IsInitialDirection);
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        // A schema without a direction keeps the current value.
        if (!schema.BiDirection.HasValue)
            return;

        SetDirection(schema.BiDirection.Value);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.BiDirection = this.Reversed;
    }

    public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        var otherParameter = originalObject.GetComponent<LevelEditorBiDirectionParameter>();
        if (Helpers.IsNull(otherParameter))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorBiDirectionParameter");
            // Only a null reference stops the copy; otherwise it proceeds after the error is
            // logged.
            if (ReferenceEquals(otherParameter, null))
                return;
        }

        SetDirection(otherParameter.Reversed);
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        CopyFromComponent(originalObject);
    }

    public string[] GetDirectionLabels()
    {
        // Index 0 is forward and index 1 is reversed, matching the setting computed in
        // CreateParameterEntries.
        string[] labels = new string[]{ "wle_param_35", "wle_param_36" };

        return labels;
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(
        LevelEditorPlaceableObject obj)
    {
        int setting = (Reversed) ? 1 : 0;
        // Preview parameters are always supplied here, with no check of _shouldPreview.
        return ParameterUtils.CreateSingleStringEntryArray(GetEditorNameID, setting, GetDirectionLabels(),
            ParameterWrapMode.Wrap, UpdateDirection,
            new ParameterSelected(PreviewParameters));
    }

    public void UpdateDirection(int index)
    {
        // Any non-zero index means reversed, so only index 0 restores the forward direction.
        SetDirection(index != 0);
    }
}
