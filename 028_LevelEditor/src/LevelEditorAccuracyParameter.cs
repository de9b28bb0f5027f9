/*
 * Exposes an accuracy choice on a placeable level-editor object as a wrapping list of named
 * settings, and forwards the chosen setting's AccuracyVal to every IParameterAccuracyResponder
 * beneath it. Responders are collected once in Awake, so OnValueChanged reaches only those present
 * at that point.
 */
using System;
using UnityEngine;




[DisallowMultipleComponent]
public class LevelEditorAccuracyParameter :
    LevelEditorStringStructParameter<LevelEditorAccuracyParameter.AccuracySetting>
{
    [Serializable]
    public struct AccuracySetting : IParameterStringStruct
    {
        public string EditorName;
        public float AccuracyVal;

        public string LocalisedEditorName => LevelEditorStringIDUtils.GetAccuracyType(EditorName);
        
        public string GetEditorName()
        {
            return LocalisedEditorName;
        }
    }

    IParameterAccuracyResponder[] _responders;

    void Awake()
    {
        // Passing true includes inactive children, so responders on disabled parts still receive
        // accuracy changes.
        _responders = this.GetComponentsInChildren<IParameterAccuracyResponder>(true);
    }

    protected override void OnValueChanged(LevelEditorAccuracyParameter.AccuracySetting setting)
    {
        foreach (var responder in _responders)
        {
            responder.SetAccuracy(setting.AccuracyVal);
        }
    }

    protected override LevelEditorGenericParameter<int> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorAccuracyParameter>();
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(
        LevelEditorPlaceableObject obj)
    {
        ParameterSelected selected = null;
        // Preview callbacks are attached to the menu entry only when previewing is enabled;
        // otherwise null is passed.
        if (_shouldPreview)
        {
            selected = PreviewParameters;
        }
        
        return ParameterUtils.CreateSingleStringEntryArray(_editorNameID, CurrentVal, GetEditorNames(), ParameterWrapMode.Wrap, index =>
        {
            SetValue(index);
        }, selected);
    }
}
