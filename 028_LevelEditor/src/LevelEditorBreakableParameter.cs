/*
 * Holds whether an object is breakable and passes the flag to each `IParameterBreakable` under it.
 * Unlike its base class, it saves the flag in the schema's dedicated `Breakable` field, and its
 * toggle calls `SetBreakableBool` without wrapping. `SetBreakableBool` stores `_breakable` and
 * looks up the responders again on each call. `OnValueChanged` instead uses the array cached in
 * `Awake` and does not touch `_breakable`.
 */
using FG.Common;
using UnityEngine;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorBreakableParameter : LevelEditorBoolParameter
{
    [SerializeField]
    private bool _breakable = true;
    private const string BREAKABLE_PARAM_NAME = "BreakableParam";

    public string EditorNameID { get => "wle_param_100"; }

    /// <summary>
    /// Cached in `Awake` and used only by `OnValueChanged`, which fills it itself if it is called
    /// before `Awake`.
    /// </summary>
    private IParameterBreakable[] _responders;

    
    private void Awake()
    {
        _responders = GetComponentsInChildren<IParameterBreakable>();
    }

 
    protected override void Start()
    {
        AssignLocalisationKeys();
        // Sends the serialized default to the children at startup so they match the saved flag
        // before any load happens.
        SetBreakableBool(_breakable);
    }

    protected override void OnValueChanged(bool val)
    {
        if (_responders == null)
        {
            _responders = GetComponentsInChildren<IParameterBreakable>();
        }

        foreach (IParameterBreakable responder in _responders)
        {
            responder.SetBreakable(val);
        }
    }

    protected override LevelEditorGenericParameter<bool> GetComponent(LevelEditorPlaceableObject placeable)
    {
       return placeable.GetComponent<LevelEditorBreakableParameter>();
    }
    public void SetBreakableBool( bool value )
    {
        _breakable = value;

        // Looked up again on every call, so children added after `Awake` are still reached.
        IParameterBreakable[] responders = GetComponentsInChildren<IParameterBreakable>();
        foreach (IParameterBreakable responder in responders)
        {
            responder.SetBreakable(value);
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        // When the schema has no `Breakable` value, the current flag and the children stay as they
        // are.
        if (!schema.Breakable.HasValue)
        {
            return;
        }

        SetBreakableBool(schema.Breakable.Value);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.Breakable = _breakable;
    }

    public override void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        var breakableParam = originalObject.GetComponent<LevelEditorBreakableParameter>();
        if (Helpers.IsNull(breakableParam))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorBreakableParameter");
        }
        SetBreakableBool(breakableParam._breakable);
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        CopyFromComponent(originalObject);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] bounceEntry = new LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[1];
        // `NoWrap` is used here, while the base class toggle uses `Wrap`.
        bounceEntry[0] = ParameterUtils.CreateBoolEntry
            (EditorNameID, _breakable, ParameterWrapMode.NoWrap, value => { SetBreakableBool(value); });
        return bounceEntry;
    }
}
