/*
 * Editor parameter whose chosen setting, stored as an int index, carries a DistanceScale that is
 * forwarded to every IParameterDistanceResponder found under the object in Awake. When an object
 * is cloned, CopyFromComponent first resets the original to _cloneSetting and only then lets the
 * base copy read the original's value.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;

[DisallowMultipleComponent]
public class LevelEditorDistanceParameter : LevelEditorStringStructParameter<LevelEditorDistanceParameter.IDistanceParamStruct>
{
    [Serializable]
    public struct IDistanceParamStruct : IParameterStringStruct
    {
        public float DistanceScale;
        public string EditorName;
        public string GetEditorName()
        {
            return EditorName;
        }
    }

    private int _defaultSetting = 0;
    private int _cloneSetting = 0;
    
    private IParameterDistanceResponder[] _responders;

    protected void Awake() 
    {
        _responders = GetComponentsInChildren<IParameterDistanceResponder>();
        _defaultSetting = _currentVal;
    } 

    protected override LevelEditorGenericParameter<int> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorDistanceParameter>();
    }

    protected override void OnValueChanged(IDistanceParamStruct setting)
    {
        foreach(IParameterDistanceResponder responder in _responders)
        {
            responder.SetDistanceScale(setting.DistanceScale);
        }
    }

    private void OnOriginalCloned()
    {
        SetValue(_cloneSetting);
    }
    
    public override void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        LevelEditorDistanceParameter originalDistanceParameter = originalObject.GetComponent<LevelEditorDistanceParameter>();
        if(Albenia.Framework.Helpers.IsNotNull(originalDistanceParameter))
        {
            // The original is switched to _cloneSetting, which stays 0 in this class, before
            // base.CopyFromComponent reads its CurrentVal, so both objects end up on setting 0.
            originalDistanceParameter.OnOriginalCloned();
        }
        else
        {
            // A missing component returns here, skipping the base copy.
            GDbg.DebugLogError("Failed to copy " + originalObject.name);
            return;
        }

        base.CopyFromComponent(originalObject);
    }
}
