using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Class to flip the direction of a conveyor, triggered by a transmitter
/// </summary>
public class ConveyorToggleDirectionEventResponders : AbstractLevelEditorEventResponder
{
    private LevelEditorConveyorResponder _conveyorResponder;

    private void Awake()
    {
        var buttonParent = transform.parent;
        if (buttonParent != null)
        {
            // Only the first conveyor responder under the parent is used.
            _conveyorResponder = buttonParent.GetComponentInChildren<LevelEditorConveyorResponder>();
            MIVAREX.Utility.GDbg.assert(_conveyorResponder != null, "[ConveyorToggleDirectionEventResponders] : _conveyorResponder is null.");
        }
    }

    public override void OnFireEvent(NetworkReader reader, float fixedSimulationTime)
    {
        FlipConveyorDirection();
    }

    public override void WriteEventData(NetworkWriter writer)
    {
        //Not sent any additional data with event
    }

    private void FlipConveyorDirection()
    {
        // The direction is read and written back inverted, so two events in a row restore the
        // starting direction.
        _conveyorResponder.SetBiDirection(!_conveyorResponder.DirectionReversed, false);
    }
}
