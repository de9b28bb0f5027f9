using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Class to toggle activation state of a forceField, triggered by a transmitter
/// </summary>
public class ForceFieldActiveStateEventResponders : AbstractLevelEditorEventResponder
{
    /// <summary>
    /// Seconds taken to extend or retract when an event fires.
    /// </summary>
    [SerializeField]
    private float _extendDuration = 0.15f;

    private COMMON_Forcefield _forcefield;
    private COMMON_Sequence _sequence;

    private void Awake()
    {
        var buttonParent = transform.parent;
        if (buttonParent != null)
        {
            _forcefield = buttonParent.GetComponentInChildren<COMMON_Forcefield>();
            GDbg.assert(_forcefield != null, "[ForceFieldActiveStateEventResponders] : _forcefield is null.");
            _sequence = buttonParent.GetComponentInChildren<COMMON_Sequence>();
            GDbg.assert(_sequence != null, "[ForceFieldActiveStateEventResponders] : _sequence is null.");
        }
    }

    /// <summary>
    /// When you first connect to a transmitter, we disable the sequence component so the timer doesn't clash with
    /// the retract/extend actions from the transmitter.
    /// </summary>
    protected override void OnFirstTransmitterConnected()
    {
        // Done only on the first link; further links leave the sequence disabled because the
        // counter is already above one.
        _sequence.enabled = false;
    }

    /// <summary>
    /// When have no transmitters connected, we can enable the sequence component again.
    /// </summary>
    protected override void OnAllTransmittersDisconnected()
    {
        _sequence.enabled = true;
    }

    public override void OnFireEvent(NetworkReader reader, float fixedSimulationTime)
    {
        InvertForceFieldState();
    }

    public override void WriteEventData(NetworkWriter writer)
    {
        //Not sent any additional data with event
    }

    void InvertForceFieldState()
    {
        // An event that arrives mid-transition is judged by IsActivated at that moment, so the
        // result depends on when that flag changes.
        if (_forcefield.IsActivated)
        {
            _forcefield.RetractOverDuration(_extendDuration);
        }
        else
        {
            _forcefield.ExtendOverDuration(_extendDuration);
        }
    }
}
