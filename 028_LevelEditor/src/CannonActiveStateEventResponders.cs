using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine.Networking;

/// <summary>
/// Class to toggle activation state of a cannon, triggered by a transmitter
/// </summary>
public class CannonActiveStateEventResponders : AbstractLevelEditorEventResponder
{
    private LevelEditorCommonPrefabSpawnerTimed[] _cannons;

    private void Awake()
    {
        var buttonParent = transform.parent;
        if (buttonParent != null)
        {
            // Every spawner under the parent is collected, so one event toggles all of them
            // together.
            _cannons = buttonParent.GetComponentsInChildren<LevelEditorCommonPrefabSpawnerTimed>();
            GDbg.assert(_cannons != null, "[CannonActiveStateEventResponders] : _cannon is null.");
        }
    }

    public override void OnFireEvent(NetworkReader reader, float fixedSimulationTime)
    {
        // No data is read, so the reader's position is left untouched for the responders after
        // this one.
        InvertCannonActiveState();
    }

    public override void WriteEventData(NetworkWriter writer)
    {
        //Not sent any additional data with event
    }

    private void InvertCannonActiveState()
    {
        foreach (var cannon in _cannons)
        {
            // Each cannon flips on its own, so cannons that start out of step stay out of step.
            cannon.IsAllowedToFire = !cannon.IsAllowedToFire;
        }
    }
}
