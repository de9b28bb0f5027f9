using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Character;
using LiveOps.Challenges;
using Rennelor.Strings;
using UnityEngine;

namespace Levels.Progression
{
    /// <summary>
    /// Trigger volume that teleports players and NPCs back to their last saved checkpoint. It also
    /// stores per-player progress by net ID.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class CheckpointManager : FGBehaviour
    {
        [SerializeField]
        protected CheckpointZone[] _checkpointZones = null;

        [SerializeField]
        protected Collider _collisionVolume;

        [SerializeField]
        protected bool _linearProgression = false;

        [SerializeField]
        protected bool _logVerbose = false;

        /// <summary>
        /// Values are CheckpointZone.UniqueId. A player with no entry respawns at
        /// _checkpointZones[0].
        /// </summary>
        protected Dictionary<MIVAREXNetID, uint> _netIDToCheckpointMap = new Dictionary<MIVAREXNetID, uint>(60);

        public Dictionary<MIVAREXNetID, uint> NetIDToCheckpointMap => _netIDToCheckpointMap;

        public CheckpointZone[] CheckpointZones
        {
            set => _checkpointZones = value;
        }
        
        public bool LinearProgression
        {
            set => _linearProgression = value;
        }

        private void Start()
        {
            if (_collisionVolume == null)
            {
                Debug.LogError("CheckpointManager (" + this.name + ") had no associated collision volume - disabling GameObject", (UnityEngine.Object)this);
                this.CachedGameObject.SetActive(false);
            }
            else if (!_collisionVolume.isTrigger)
            {
                Debug.LogError("CheckpointManager (" + this.name + ") collision volume is not marked as a trigger - disabling GameObject", (UnityEngine.Object)this);
                this.CachedGameObject.SetActive(false);
            }

            // This check runs separately from the volume checks, so any one failure deactivates
            // the object.
            if (_checkpointZones == null)
            {
                Debug.LogError("CheckpointManager (" + this.name + ") had no associated teleport target - disabling GameObject.", (UnityEngine.Object)this);
                this.CachedGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Called when a checkpoint is reached. 
        /// Can be extended to do more validation / trigger VFX.
        /// </summary>
        /// <param name="cpz">Checkpoint zone</param>
        /// <param name="mpgno">NetObject that triggered the checkpoint</param>
        /// <returns>True if a new checkpoint is reached & progress is saved</returns>
        public virtual bool OnCheckpointReached(CheckpointZone cpz, MIVAREXNetObject mpgno)
        {
            if (_logVerbose)
            {
                Debug.Log(MTString.Format("[CheckpointManager] Checkpoint {0} reached by {1}", cpz.CachedGameObject.name, mpgno.name));
            }
            
            bool newCheckpointReached = HandleCheckpointReached(cpz, mpgno);

            if (newCheckpointReached)
            {
                // Saved only after HandleCheckpointReached accepts the zone, so overrides can veto
                // it.
                _netIDToCheckpointMap[mpgno.NetID] = cpz.UniqueId;
                TriggerVFX(cpz, mpgno);
            }
            
            return newCheckpointReached;
        }

        /// <summary>
        /// Resets player to the beginning. Checkpoint progress manager can do anything inside here that it needs before the player respawns at the start.
        /// </summary>
        /// <param name="mpgni">The MIVAREXNetID associated with the player</param>
        /// <param name="clearMapping">bool determining if we clear the mapping of this player to their checkpoint</param>
        /// <returns>True if checkpoint retrieved for reset. Can be overriden if additional validation required to confirm we do want to reset / clear progress</returns>
        public bool OnResetPlayer(MIVAREXNetID mpgni, bool clearMapping = false)
        {
            // Players with no saved checkpoint are left as they are and false is returned.
            if (_netIDToCheckpointMap.TryGetValue(mpgni, out _))
            {
                if (clearMapping)
                {
                    _netIDToCheckpointMap.Remove(mpgni);
                    return true;
                }
                
                // Setting player's checkpoint to start checkpoint in the case that they hit reset halfway through the obstacle
                if (!_checkpointZones.IsNullOrEmpty() && _checkpointZones[0] != null)
                {
                    // The entry is kept but moved to the first zone, so later progress checks
                    // treat the player as having reached the start.
                    _netIDToCheckpointMap[mpgni] = _checkpointZones[0].UniqueId;
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Overspill to NetID reset. Useful if MIVAREXNetObject is sent as a parameter rather than the NetID.
        /// <seealso cref="OnResetPlayer(MIVAREXNetID, bool)"/> 
        /// </summary>
        /// <param name="mpgno"></param>
        /// <param name="clearMapping"></param>
        /// <returns></returns>
        public bool OnResetPlayer(MIVAREXNetObject mpgno, bool clearMapping = false)
        {
            return OnResetPlayer(mpgno.NetID, clearMapping);
        }
        
        /// <summary>
        /// This function can be overriden to do additional checks on whether checkpoint is valid to save
        /// </summary>
        /// <param name="mpgno"></param>
        /// <returns></returns>
        protected virtual bool HandleCheckpointReached(CheckpointZone cpz, MIVAREXNetObject mpgno)
        {
            uint currentPlayerCheckpoint = 0;
            bool found = _netIDToCheckpointMap.TryGetValue(mpgno.NetID, out currentPlayerCheckpoint);
            
            // If the current checkpoint or the next checkpoint are the one already reached then ignore the trigger
            if (found)
            {
                if (currentPlayerCheckpoint == cpz.UniqueId)
                {
                    return false;
                }
                
                // if it's linear progression, we only need to check whether the player's checkpoint is the same as the checkpoint you are triggering, or if the checkpoint you are trigger is earlier
                if (_linearProgression)
                {
                    // Walks from the last zone back. If the saved checkpoint is met before the
                    // touched zone, the touched zone is earlier or the same and is refused.
                    // Reaching the touched zone first means it is further along.
                    for (int i = _checkpointZones.Length-1; i >= 0; i--)
                    {
                        if (_checkpointZones[i] == null)
                        {
                            continue;
                        }

                        uint currentCheckPoint = _checkpointZones[i].UniqueId;
                        if (currentPlayerCheckpoint == currentCheckPoint)
                        {
                            return false;
                        }
                        
                        if (cpz.UniqueId == currentCheckPoint)
                        {
                            break;
                        }
                    }
                }
            }

            return true;
        }

        private void TriggerVFX(CheckpointZone cpz, MIVAREXNetObject mpgno)
        {
            if (GameState.HasGameClient && cpz.ShowVisualsWhenReached)
            {
                if (mpgno.FGCharacterController != null)
                {
                    mpgno.FGCharacterController.CharacterEventSystem
                        .RaiseEvent<VfxCheckpointEvent>(FGEventFactory.GetVfxCheckpointEvent());
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!GameState.IsGameServer)
            {
                // Clients only notify the locally controlled character. The teleport itself
                // happens on the server.
                if (GameState.IsPlayerCollider(other, out FallGuysCharacterController fgcc))
                {
                    if (fgcc.IsControlledLocally)
                    {
                        fgcc.OnNetColliderTriggered();
                    }
                }
            }

            ConsiderTeleporting(other.gameObject);
        }

        private void OnCollisionEnter(Collision other)
        {
            ConsiderTeleporting(other.gameObject);
        }

        public void ConsiderTeleporting(GameObject other)
        {
            if (!GameState.IsGameServer)
            {
                return;
            }
            
            MIVAREXNetObject mpgno = other.GetComponent<MIVAREXNetObject>();
            // TeleportFrame stops a second teleport in the same frame when trigger and collision
            // events both fire.
            if (mpgno == null || mpgno.TeleportFrame == Time.frameCount || (mpgno.spawnObjectType() != EnumSpawnObjectType.Player && mpgno.spawnObjectType() != EnumSpawnObjectType.NPC))
            {
                return;
            }

            // Falls back to the first zone when no mapping exists or the saved ID no longer
            // matches any zone.
            CheckpointZone cpz = _checkpointZones[0];
            if (_netIDToCheckpointMap.TryGetValue(mpgno.NetID, out uint cpUniqueId))
            {
                foreach (CheckpointZone currentcpz in _checkpointZones)
                {
                    if (currentcpz != null && currentcpz.UniqueId == cpUniqueId)
                    {
                        cpz = currentcpz;
                        break;
                    }
                }
            }

            cpz.GetNextSpawnPositionAndRotation(out Vector3 position, out Quaternion rotation);

            if (_logVerbose)
            {
                Debug.Log(MTString.Format("[CheckpointManager] teleporting player {0} to {1}", other.name, position));
            }

            mpgno.TeleportFrame = Time.frameCount;

            // Assumes any Player or NPC object also has a FallGuysCharacterController.
            FallGuysCharacterController fgcc = other.GetComponent<FallGuysCharacterController>();
            // Snaps the spawn onto ground below the zone spawn point. If nothing is hit, the raw
            // spawn position is used.
            if (Physics.Raycast(position + fgcc.Data.TeleportRaycastOffset, Vector3.down, out RaycastHit hit, Mathf.Infinity, fgcc.Data.groundCheckLayers.layerMask, QueryTriggerInteraction.Ignore))
            {
                position = hit.point + fgcc.Data.TeleportPositionOffset;
            }

            GameStateServerActioner.TeleportNetObject(mpgno, position, rotation, SpawnReason.Respawn);
        }
        
        public void SetCollisionVolumeYPosition(float y)
        {
            // Places the volume so its top edge sits at y. For example, a height of 4 with y = 10
            // puts its centre at 8.
            _collisionVolume.transform.position = new Vector3(transform.position.x,
                y - _collisionVolume.bounds.size.y * 0.5f, transform.position.z);
        }

        public void EnableCollisionVolume(bool enabled)
        {
            _collisionVolume.enabled = enabled;
        }

        private void OnValidate()
        {
            if (_collisionVolume == null)
            {
                Debug.LogError("CheckpointManager (" + this.name + ") had no associated collision volume.", (UnityEngine.Object)this);
            }
            else if (!_collisionVolume.isTrigger)
            {
                Debug.LogError("CheckpointManager (" + this.name + ") collision volume is not marked as a trigger.", (UnityEngine.Object)this);
            }

            if (_checkpointZones == null)
            {
                Debug.LogError("CheckpointManager (" + this.name + ") had no associated teleport target.", (UnityEngine.Object)this);
            }
        }
        
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(this.CachedTransform.position, 1f);
            Color col = new Color(0.5f, 0.1f, 0.1f);
            GizmosUtils.DrawText(GUI.skin, "Teleport Volume", this.CachedTransform.position, col, 12, 20);
        }

        private void OnDrawGizmosSelected()
        {
        }
    }
}
