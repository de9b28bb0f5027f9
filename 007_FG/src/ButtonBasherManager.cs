/*
 * Networked level manager that tracks which ScoredButton is the current target. NetSerialise sends
 * the last target index, and NetDeserialise applies it through SetTarget, which tags the chosen
 * button with this manager's InstanceId.
 */
using System;
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;
using FallGuys.Player.Protocol;
using UnityEngine.Serialization;
using Events;

public class ButtonBasherManager : GameSystemVsMode, INetworkedSerialisableComponent, INetworkedSerialisable
{
    [SerializeField]
    private ScoredButton[] _scoreableButtons;
    public ScoredButton[] ScoreableButtons => _scoreableButtons;

    [ReadOnly]
    [SerializeField]
    private int _lastButtonTarget = -1;
    public int LastButtonTarget => _lastButtonTarget;

    public NASType ComponentType
    {
        get { return NASType.LevelManager; }
    }

    public void NetSerialise(NetworkWriter writer)
    {
        writer.Write(_lastButtonTarget);

        GDbg.DebugLog($"[{nameof(ButtonBasherManager)}] [{nameof(InstanceId)}:{InstanceId}] Serializing Initial Button Index: {_lastButtonTarget}");
    }

    public void NetDeserialise(NetworkReader reader)
    {
        int targetIndex = reader.ReadInt32();
        // -1, the initial value, means no target was set yet, so nothing is applied.
        if (targetIndex >= 0)
        {
            SetTarget(targetIndex);
        }

        GDbg.DebugLog($"[{nameof(ButtonBasherManager)}] [{nameof(InstanceId)}:{InstanceId}] Deserializing Initial Button Index: {targetIndex}");
    }

    /// <summary>
    /// index must be a valid position in _scoreableButtons; only the chosen button is touched.
    /// </summary>
    public void SetTarget(int index)
    {
        _scoreableButtons[index].SetAsActiveTarget(InstanceId);
        _lastButtonTarget = index;
    }
}
