/*
 * A boolean parameter that switches respawning on or off for every IParameterRespawn among the
 * object's children. SetRespawnBool stores _respawn and notifies the responders, and _respawn is
 * what Write saves and the menu shows. Start, Read, copies and the menu all set the value through
 * SetRespawnBool.
 */
using UnityEngine;
using MIVAREX.Utility;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorRespawnParameter : LevelEditorBoolParameter
{
	private const string RESPAWN_PARAM_NAME = "RespawnParam";
    [SerializeField] private bool _respawn = false;
    
    /// <summary>
    /// Cached in Awake and used by OnValueChanged, which fills it if it is still null;
    /// SetRespawnBool instead looks the responders up on each call.
    /// </summary>
    private IParameterRespawn[] _responders = null;

    //Base Information
	public string EditorNameID => "wle_param_101";


    private void Awake()
    {
        _responders = GetComponentsInChildren<IParameterRespawn>();
    }

    protected override void Start()
    {
        AssignLocalisationKeys();
        // Applies the serialized default so the responders agree with it before any edit.
        SetRespawnBool(_respawn);
    }

    protected override void OnValueChanged(bool val)
    {
        if (_responders == null)
        {
            _responders = GetComponentsInChildren<IParameterRespawn>();
        }

        foreach (IParameterRespawn responder in _responders)
        {
            responder.SetRespawn(val);
        }
    }

    protected override LevelEditorGenericParameter<bool> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorRespawnParameter>();
    }

    public void SetRespawnBool(bool value)
    {
        _respawn = value;

        IParameterRespawn[] responders = GetComponentsInChildren<IParameterRespawn>();
        foreach (IParameterRespawn responder in responders)
        {
            responder.SetRespawn(value);
        }
    }

    // Load parameter values from UGC
    public override void Read(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        // Without a saved value, the value applied in Start is kept.
        if (!schema.Respawn.HasValue)
            return;

        SetRespawnBool(schema.Respawn.Value);
    }

    // Set parameter values from UGC
    public override void Write(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        schema.Respawn = _respawn;
    }

    // Copy parameter values when rotating, cloning etc.
    public override void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        // Set respawn pod type
        var originalRespawnParam = originalObject.GetComponent<LevelEditorRespawnParameter>();

        // The failure is logged and nothing is copied when the original has no respawn parameter.
        if (originalRespawnParam.IsNull())
        {
            GDbg.DebugLogError("Failed to copy LevelEditorBreakableParameter");
            return;
        }

        SetRespawnBool(originalRespawnParam._respawn);
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        // Copy the parameters of the first instance
        CopyFromComponent(originalObject);
    }

    // Generate parameter menu entries
    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        var respawnVarientsInfo = new LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[1];
        // Unlike the other bool parameters in these files, this entry does not wrap and has no
        // preview callback.
        respawnVarientsInfo[0] = ParameterUtils.CreateBoolEntry(
             EditorNameID,
            _respawn,
            ParameterWrapMode.NoWrap,
            value => SetRespawnBool(value));

        return respawnVarientsInfo;
    }
}
