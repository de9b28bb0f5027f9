/*
 * Stores which colour swatch an object uses, as an index, and sends it to each
 * `IParameterColourSwapResponder` under it. Loading, copying and the menu all go through
 * `SetColourSwapIndex`, which looks up the responders on every call. The menu's colour list comes
 * from swatch info that `LevelEditorParametersManager` supplies for the object. When there are no
 * materials, no menu entries are produced.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using LevelEditor.Runtime.ScriptableObjects.ColourSwitcher;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorColourSwapParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
    public const string ColourSwapParamName = "ColourSwapIndex";

    /// <summary>
    /// Starts at -1 and is saved as is by `Write` if nothing ever sets it.
    /// </summary>
    [SerializeField, HideInInspector]
    private int _colourSwapIndex = -1;

    private LevelEditorColourSwitcherSwatchInfo _swatchInfo;

    public string ColourSwapEditorNameID { get => "wle_param_29"; }

    /// <summary>
    /// Has only a setter; the menu callback uses it to route choices into `SetColourSwapIndex`.
    /// </summary>
    public int ColourSwapIndex
    {
        set
        {
            SetColourSwapIndex(value);
        }
    }

    private void SetColourSwapIndex(int index)
    {
        _colourSwapIndex = index;

        // Looked up on each call, so every child responder present at that moment gets the index,
        // with no range check here.
        var responders = GetComponentsInChildren<IParameterColourSwapResponder>();
        for (int i = 0; i < responders.Length; i++)
        {
            responders[i].SetColourSwapIndex(_colourSwapIndex);
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        if (!schema.ColourSwapIndex.HasValue)
        {
            return;
        }

        SetColourSwapIndex(schema.ColourSwapIndex.Value);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.ColourSwapIndex = _colourSwapIndex;
    }

    public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        LevelEditorColourSwapParameter originalSwapParam = null;
        if (originalObject.ObjectGroupType ==
            LevelEditorPlaceableObject.GroupType.FloorGroup) //LEO may only have this param on its children
        {
            originalSwapParam = originalObject.GetComponentInChildren<LevelEditorColourSwapParameter>();
        }
        else
        {
            originalSwapParam = originalObject.GetComponent<LevelEditorColourSwapParameter>();
        }

        if (Helpers.IsNull(originalSwapParam))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorColourSwapParameter");
        }
        else
        {
            // Reads the source's private field directly, so the copy keeps whatever index the
            // source had, including -1.
            SetColourSwapIndex(originalSwapParam._colourSwapIndex);
        }
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        CopyFromComponent(originalObject);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[]
        CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        // Fetched again each time the menu is built and kept in `_swatchInfo`.
        _swatchInfo = LevelEditorParametersManager.Instance.GetColourSwatchInfo(obj);
        // Without swatch info or materials, this returns null instead of an entry array.
        if (Helpers.IsNotNull(_swatchInfo) && _swatchInfo.Materials.Count > 0)
        {
            List<Color> colours = new List<Color>(_swatchInfo.Materials.Count);
            foreach (var mat in _swatchInfo.Materials)
            {
                colours.Add(mat.color.gamma); //Being implicitly converted to srgb
            }

            return ParameterUtils.CreateSingleColourEntryArray(ColourSwapEditorNameID,
                _swatchInfo.Materials[_swatchInfo.SwatchIndex].color.gamma, //Being implicitly converted to srgb
                colours.ToArray(), ParameterWrapMode.Wrap, index => { ColourSwapIndex = index; });
        }

        return null;
    }
}
