/*
 * A boolean parameter that turns premade walls on or off for every IParameterPremadeWallsResponder
 * among the object's children. The value is applied from Start, saved UGC data, a copied object
 * and the menu. SetWallsEnabled stores it and forwards it with a flag telling responders whether
 * the value came from loading.
 */
using UnityEngine;
using Newtonsoft.Json;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using Albenia.Framework;

public class LevelEditorPremadeWallsParameter : LevelEditorBoolParameter
{
    private const string WALLS_PARAM_NAME = "PremadeWallsParam";
    /// <summary>
    /// Filled in Awake and used only by OnValueChanged; SetWallsEnabled looks responders up again
    /// on each call, so it also reaches children added later.
    /// </summary>
    private IParameterPremadeWallsResponder[] _responders = null;

    private void Awake()
    {
        _responders = GetComponentsInChildren<IParameterPremadeWallsResponder>();
    }

    protected override void Start()
    {
        AssignLocalisationKeys();
        // Pushes the starting value so the responders match it before any edit.
        SetWallsEnabled(CurrentVal);
    }

    protected override void OnValueChanged(bool val)
    {
        if (_responders == null)
        {
            _responders = GetComponentsInChildren<IParameterPremadeWallsResponder>();
        }

        foreach (IParameterPremadeWallsResponder responder in _responders)
        {
            // This path always passes false for the loading flag.
            responder.SetWallsEnabled(val, false);
        }
    }

    protected override LevelEditorGenericParameter<bool> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorPremadeWallsParameter>();
    }

    public void SetWallsEnabled(bool value, bool fromRead = false)
    {
        _currentVal = value;

        IParameterPremadeWallsResponder[] responders = GetComponentsInChildren<IParameterPremadeWallsResponder>();
        foreach (IParameterPremadeWallsResponder responder in responders)
        {
            responder.SetWallsEnabled(value, fromRead);
        }
    }

    // Load parameter values from UGC
    public override void Read(UGCObjectDataSchema schema)
    {
        if (!schema.PremadeWalls.HasValue)
            return;

        // This is the only call here that sets the loading flag to true.
        SetWallsEnabled(schema.PremadeWalls.Value, true);
    }

    // Set parameter values from UGC
    public override void Write(UGCObjectDataSchema schema)
    {
        schema.PremadeWalls = CurrentVal;
    }

    // Copy parameter values when rotating, cloning etc.
    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        // Get the first instance of this component
        LevelEditorPremadeWallsParameter originalComponent = originalObject.GetComponent<LevelEditorPremadeWallsParameter>();
        
        // Only logs; the value is then read from originalComponent.
        if (originalComponent.IsNull())
            GDbg.DebugLogError("Failed to clone LevelEditorPremadeWallsParameter");

        SetWallsEnabled(originalComponent.CurrentVal);
    }

    // Generate parameter menu entries
    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        ParameterSelected onSelected = null;

        // The preview callback is attached only when previews are enabled for this parameter.
        if (_shouldPreview)
        {
            onSelected = PreviewParameters;
        }

        return ParameterUtils.CreateSingleBoolEntryArray(
            _editorNameID,   
            CurrentVal,      
            ParameterWrapMode.Wrap,
            value =>
            {
                // Set before SetWallsEnabled, which stores the same value again and notifies the
                // responders.
                _currentVal = value;
                SetWallsEnabled(value);
            },               
            onSelected);     
    }    
}
