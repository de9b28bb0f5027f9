/*
 * A whole-second respawn delay parameter that clamps its value into [_minTime, _maxTime] and sends
 * it to every IParameterRespawnDelay among the object's children. Start, Read, copies and the menu
 * all go through SetRespawnDelay, so the stored value matches what the responders receive.
 */
using UnityEngine;
using MIVAREX.Utility;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorRespawnDelayParameter : LevelEditorPlaceableParameterHandler
{	
    private const string RESPAWN_DELAY_PARAM_NAME = "RespawnDelayParam";

    [SerializeField] private int _respawnDelay = 5;

    [SerializeField] private int _maxTime = 10;
    [SerializeField] private int _minTime = 1;
    [SerializeField] private int _timeIncrement = 1;

    /// <summary>
    /// Cached in Awake but not read elsewhere here; SetRespawnDelay looks the responders up again
    /// on each call.
    /// </summary>
    private IParameterRespawnDelay[] _responders = null;

    //Base Information
	public string EditorNameID => "wle_param_102";


    void Awake()
    {
        _responders = GetComponentsInChildren<IParameterRespawnDelay>();
    }

    private void Start()
    {
        SetRespawnDelay(_respawnDelay);
    }

    public void SetRespawnDelay(int seconds)
    {
        // With the default bounds of 1 to 10, 15 becomes 10 and 0 becomes 1; the clamped value is
        // what Write saves.
        _respawnDelay = Mathf.Clamp(seconds, _minTime, _maxTime);

        IParameterRespawnDelay[] responders = GetComponentsInChildren<IParameterRespawnDelay>();
        foreach (IParameterRespawnDelay responder in responders)
        {
            responder.SetRespawnDelay(_respawnDelay);
        }
    }

    // Load parameter values from UGC
    public override void Read(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        if (!schema.RespawnDelay.HasValue)
            return;
        
        _respawnDelay = schema.RespawnDelay.Value;

        // The raw saved value is clamped here before it reaches the responders.
        SetRespawnDelay(_respawnDelay);
    }

    // Set parameter values from UGC
    public override void Write(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        schema.RespawnDelay = _respawnDelay;
    }

    // Copy parameter values when rotating, cloning etc.
    public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        // Set Respawn Delay pod type
        var originalRespawnDelayParam = originalObject.GetComponent<LevelEditorRespawnDelayParameter>();

        // A missing component is logged and the current delay is kept.
        if (originalRespawnDelayParam.IsNull())
            GDbg.DebugLogError("Failed to copy LevelEditorPowerParameter");
        else
            SetRespawnDelay(originalRespawnDelayParam._respawnDelay);
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        // Copy parameters of the first instance
        CopyFromComponent(originalObject);
    }

    // Generate parameter menu entries
    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        var respawnDelayVarientsInfo = new LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[1];
        // An integer entry that steps by _timeIncrement between the bounds and wraps past them;
        // each change goes back through SetRespawnDelay.
        respawnDelayVarientsInfo[0] = ParameterUtils.CreateIntEntry(
            EditorNameID,
            _respawnDelay,
            _minTime,
            _maxTime,
            _timeIncrement,
            ParameterWrapMode.Wrap,
            value => SetRespawnDelay(value),
            stringFormat: "{0}");

        return respawnDelayVarientsInfo;
    }
}
