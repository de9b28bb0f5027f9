/*
 * Teleport function for offline play. It swaps in offline versions of both states, takes the
 * networked function's ID so it stands in for it, ignores state snapshots, and offers a direct
 * reposition that bypasses the state machine.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class OfflineMotorFunctionTeleport : MotorFunctionTeleport
    {
        public OfflineMotorFunctionTeleport()
        {
            _originalStates = new MotorFunctionState[]
            {
                new OfflineMotorFunctionTeleportStateInactive(),
                new OfflineMotorFunctionTeleportStateActive()
            };
        }

        protected override void OnPostInit()
        {
            base.OnPostInit();
            // Set after base post-init so this function carries the same ID as
            // MotorFunctionTeleport.
            ID = GetID<MotorFunctionTeleport>();
        }

        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            //Not used offline
            return false;
        }

        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
            //Not used offline
        }

        public void RepositionImmediately(Vector3 pos, Quaternion rot)
        {
            // Index 1 is the active state in the array built in the constructor; the null check
            // skips the call if that slot holds anything else.
            var state = _originalStates[1] as OfflineMotorFunctionTeleportStateActive;
            if (state != null)
            {
                state.RepositionImmediately(pos, rot);
            }
        }
    }
}
