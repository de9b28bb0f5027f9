/*
 * Lets transmitters toggle a fan found among the siblings under this object's parent. While at
 * least one transmitter is connected, the inherited connection counter marks the fan as
 * transmitter-controlled, and each fired event flips its running state.
 */
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Controller to toggle fan powered state.
/// </summary>
public class FanActiveStateEventResponders : AbstractLevelEditorEventResponder
{
    private LevelEditorCOMMON_Fan _fan;

    private void Awake()
    {
        var buttonParent = transform.parent;
        if (buttonParent != null)
        {
            _fan = buttonParent.GetComponentInChildren<LevelEditorCOMMON_Fan>();
            GDbg.assert(_fan != null, "[FanActiveStateEventResponders] : _fan is null.");
        }
    }

    protected override void OnFirstTransmitterConnected()
    {
        _fan.StateControlledByTransmitter = true;
    }

    protected override void OnAllTransmittersDisconnected()
    {
        _fan.StateControlledByTransmitter = false;
    }

    public override void OnFireEvent(NetworkReader reader, float fixedSimulationTime)
    {
        InvertFanState();
    }

    public override void WriteEventData(NetworkWriter writer)
    {
        //Not sent any additional data with event
    }

    private void InvertFanState()
    {
        // Toggles from the current activation, so two fires in a row return the fan to its
        // starting state.
        _fan.SetFanAnimating(!_fan.IsActivated);
    }
}
