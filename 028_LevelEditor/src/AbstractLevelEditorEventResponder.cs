using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Serialization;

/// <summary>
/// Abstract base class for Handlers for Events triggered in the editor, such as when a user switches from to hold to not hold.
/// </summary>
public abstract class AbstractLevelEditorEventResponder : LevelEditorConnectionType
{
    [FormerlySerializedAs("validTransmitterTypes")]
    [SerializeField]
    [Tooltip("The Transmitter Types this event can Register to.")]
    private LevelEditorTransmitter.TransmitterType _validTransmitterTypes;

    [SerializeField]
    private string _eventResponderNameKey;

    public string EventResponderNameKey => _eventResponderNameKey;

    private int _connectionCounter = 0;

    public LevelEditorTransmitter.TransmitterType ValidTransmitterTypes => _validTransmitterTypes;

    /// <summary>
    /// Called when an Event this Responder is registered for is fired.
    /// </summary>
    public abstract void OnFireEvent(NetworkReader reader, float fixedSimulationTime);

    /// <summary>
    /// Authoritative side, before the event is triggered this method is called. Events that need extra data use this method to prepare such data.
    /// </summary>
    public abstract void WriteEventData(NetworkWriter writer);

    /// <summary>
    /// Register this responder to a Transmitter.
    /// </summary>
    public void Connect(LevelEditorTransmitter.TransmitterType transmitterType)
    {
        // The counter tracks how many transmitters are linked; only the 0 to 1 step fires
        // OnFirstTransmitterConnected, so a second link leaves the hook alone.
        _connectionCounter++;

        if (_connectionCounter == 1)
        {
            OnFirstTransmitterConnected();
        }
        
        // Passing false blocks further links only for a Hold transmitter; SetConnection ignores
        // Simple.
        SetConnection(transmitterType, false);
    }

    /// <summary>
    /// Disconnect this responder to a Transmitter
    /// </summary>
    public void Disconnect(LevelEditorTransmitter.TransmitterType transmitterType)
    {
        // Only the 1 to 0 step fires OnAllTransmittersDisconnected; an unmatched Disconnect takes
        // the counter below zero and the hook then never fires again.
        _connectionCounter--;

        if (_connectionCounter == 0)
        {
            OnAllTransmittersDisconnected();
        }

        // Reopens the slot for a Hold transmitter once it disconnects.
        SetConnection(transmitterType, true);
    }

    public bool CanConnect(LevelEditorTransmitter.TransmitterType transmitterType)
    {
        switch (transmitterType)
        {
            // A Hold transmitter needs sole control, so it is refused while any transmitter, of
            // either type, is already linked.
            case LevelEditorTransmitter.TransmitterType.Hold: return _connectionCounter == 0;
            // Other types may join unless a Hold transmitter has claimed this responder.
            default: return AllowMoreConnections;
        }
    }

    /// <summary>
    /// Triggers when the first Transmitter is connected.
    /// </summary>
    protected virtual void OnFirstTransmitterConnected()
    {
    }

    /// <summary>
    /// Triggers when last transmitter is disconnected
    /// </summary>
    protected virtual void OnAllTransmittersDisconnected()
    {
    }
}
