/*
 * Checkpoint manager for looped tracks, where finishing the last checkpoint completes a lap and
 * starts the next. Each reached checkpoint first passes the base manager's check. The lap is then
 * judged from the checkpoint stored for that net ID. On a lap the stored checkpoint is reset to 0,
 * the server awards one point, and a local client player broadcasts a lap event. Under linear
 * progression, only the next checkpoint in order is accepted, wrapping from the last back to the
 * first.
 */
using FG.Common;
using UnityEngine;
using FG.Common.CMS;
using Events;

namespace Levels.Progression
{
    /// <summary>
    /// Broadcast on a client when its own local player completes a lap.
    /// </summary>
    public struct LocalPlayerLapCompleteEvent: IEvent
    {
        public FallGuysCharacterController Fgcc;

        public LocalPlayerLapCompleteEvent(FallGuysCharacterController fgcc)
        {
            Fgcc = fgcc;
        }
    }

    [RequireComponent(typeof(UnityEngine.Collider))]
    public class CircuitManager : CheckpointManager
    {
        public override bool OnCheckpointReached(CheckpointZone cpz, MIVAREXNetObject mpgno)
        {
            if(!base.OnCheckpointReached(cpz, mpgno))
            {
                return false;
            }

            // NPCs have no character controller, so the controller is null for them and the
            // local-player steps are skipped.
            var fgcc = mpgno.FGCharacterController;
            
            var isLocalPlayerReachingCheckpoint = GameState.HasGameClient && fgcc != null && fgcc.IsLocalPlayer;
            if (isLocalPlayerReachingCheckpoint)
            {
                fgcc.OnNetColliderTriggered();
            }

            // Reads the checkpoint stored for this net ID after the base call; a lap ends when
            // that is the last zone in the array.
            bool lapIsCompleted = _netIDToCheckpointMap[mpgno.NetID] == _checkpointZones[_checkpointZones.Length - 1].UniqueId;
            if(lapIsCompleted)
            {
                // A stored 0 means no checkpoint yet. In linear mode the next lap must then start
                // from the first zone, unless some zone has 0 as its id.
                _netIDToCheckpointMap[mpgno.NetID] = 0;
                if (isLocalPlayerReachingCheckpoint)
                {
                    Broadcaster.Instance.Broadcast(new LocalPlayerLapCompleteEvent(fgcc));
                }

                if (GameState.IsGameServer)
                {
                    GameStateServerActioner.AwardPoints(mpgno, 1);
                }
            }

            return true;
        }
        /// <summary>
        /// Rejects touching the same checkpoint twice in a row. In linear mode it also rejects
        /// anything but the next one: with zones A, B, C and B stored, only C passes. An object
        /// with no entry reads as id 0.
        /// </summary>
        protected override bool HandleCheckpointReached(CheckpointZone cpz, MIVAREXNetObject mpgno)
        {
            uint id = 0;
            _netIDToCheckpointMap.TryGetValue(mpgno.NetID, out id);
            if (id == cpz.UniqueId)
            {
                return false;
            }
            else if (_linearProgression && !(cpz.UniqueId == GetNextCheckpointId(id)))
            {
                return false;
            }

            return true;
        }
        private uint GetNextCheckpointId(uint id)
        {
            for (int i = 0; i < _checkpointZones.Length; i++)
            {
                if (id == _checkpointZones[i].UniqueId)
                {
                    //Wrap around to ensure first checkpoint is within 1 lap as it's a circuit
                    int nextIndex = (i >= _checkpointZones.Length - 1) ? 0 : i + 1; //bounds check
                    return _checkpointZones[nextIndex].UniqueId;
                }
            }
            //Unknown last checkpoint reached, assuming 1st checkpoint coming up, should never hit here
            return _checkpointZones[0].UniqueId;
        }
    }
}
