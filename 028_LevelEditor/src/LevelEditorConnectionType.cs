using UnityEngine;

/// <summary>
/// Controls information related to how many Transmitters can connect to this component.
/// Should be deriving from by any component that needs to operate differently for a Simple or Hold type transmitter.
/// </summary>
public class LevelEditorConnectionType : MonoBehaviour
{
    /// <summary>
    /// Starts true; only a Hold connection changes it.
    /// </summary>
    public bool AllowMoreConnections { get; private set; } = true;

    public void SetConnection(LevelEditorTransmitter.TransmitterType transmitterType, bool allowMoreConnections)
    {
        switch(transmitterType)
        {
            // Simple connections never restrict further links, so any type other than Hold falls
            // through with no effect.
            case LevelEditorTransmitter.TransmitterType.Hold: AllowMoreConnections = allowMoreConnections; return;
        }

    }
}
