/*
 * Teleport motor function with an inactive and an active state plus a pending request (flag,
 * position, rotation) that the states read. Callers fill the request with RequestTeleport. The
 * inactive state sees the flag and switches to the active state, which moves the character and
 * calls ClearRequest. Network snapshots can also force the active state and carry the target
 * transform with them.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character;
public class MotorFunctionTeleport : MotorFunction
{
    protected MotorFunctionState[] _originalStates =
{
            new MotorFunctionTeleportStateInactive(),
            new MotorFunctionTeleportStateActive()
        };

    protected override MotorFunctionState[] OriginalStates => _originalStates;

    public bool TeleportRequested { get; private set; }

    public Vector3 TeleportPosition { get; private set; }

    public Quaternion TeleportRotation { get; private set; }

    protected override void OnPostInit()
    {
        _stateChangeImportance = SnapshotChange.Urgent;
    }

    public void RequestTeleport(Vector3 pos, Quaternion rot)
    {
        TeleportRequested = true;
        TeleportPosition = pos;
        TeleportRotation = rot;
    }

    public void ClearRequest()
    {
        TeleportRequested = false;
    }

    public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
    {
        int newId = OrderedStates[stateIndex].ID;

        // A snapshot is accepted only to leave the inactive state, and only after more than 1
        // second spent inactive locally; e.g. a snapshot arriving 0.5 s after the last teleport
        // ended is ignored.
        if (_currentID == InactiveStateID && newId != InactiveStateID && CurrentState().TimeActiveLocal > 1.0f)
        {
            return true;
        }

        return false;
    }

    protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
    {
        if(newStateID != InactiveStateID)
        {
            // The snapshot's transform becomes the teleport target, so the active state's Begin
            // moves the character to the sent position rather than to an old local request.
            TeleportPosition = stateSnapshot.TransformData.position;
            TeleportRotation = stateSnapshot.TransformData.rotation;
        }
    }

    public override bool ApplyUrgentUnbufferedStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
    {
        ApplyStateSnapshot(stateSnapshot, stateIndex, true);
        return true;
    }
}
