/*
 * Base for checkpoint zones that report players and NPCs touching them to a CheckpointManager.
 * Trigger and solid collisions both go through one handler. That handler checks the spawn type and
 * passes the zone and net object to the manager, which decides whether the checkpoint counts.
 * Subclasses only choose where objects respawn, through the two abstract position methods.
 */
using UnityEngine;
using FG.Common;
using FG.Common.Character;

namespace Levels.Progression
{
    [RequireComponent(typeof(Collider))]
    public abstract class CheckpointZone : UniqueSceneIdFGBehaviour
    {
        /// <summary>
        /// The attribute defaults this reference to the first CheckpointManager instance; the
        /// setter below can replace it. While it is null, contacts are ignored.
        /// </summary>
        [DefaultToFirstInstance(typeof(CheckpointManager))]
        [SerializeField] private CheckpointManager _checkpointManager;
        [SerializeField]
        public bool ShowVisualsWhenReached = true;
        /// <summary>
        /// Applied only to solo players' lives on the first time they reach this zone, not to
        /// shared squad lives.
        /// </summary>
        [SerializeField]
        [Tooltip("Life modification to apply to player when reaching the checkpoint for the first time. Currently doesn't apply to shared squad lives")]
        LifeModification _solosLifeModificationWhenReached = new LifeModification { Type = LifeModificationType.ResetToMax };
        public LifeModification SolosLifeModificationWhenReached { get => _solosLifeModificationWhenReached; }
        public abstract Vector3 GetNextNonPlayerPosition();
        public abstract void GetNextSpawnPositionAndRotation(out Vector3 position, out Quaternion rotation);

        public CheckpointManager CheckpointManager { set => _checkpointManager = value; }

        private void OnTriggerEnter(Collider other)
        {
            CommonTriggerCollision(other);
        }
        private void OnCollisionEnter(Collision other)
        {
            CommonTriggerCollision(other.collider);
        }

        /// <summary>
        /// Only objects whose own GameObject has a MIVAREXNetObject count, and only if that object
        /// is a Player or NPC spawn. Props and untyped objects are dropped here.
        /// </summary>
        private void CommonTriggerCollision(Collider other)
        {
            if (_checkpointManager != null)
            {
                var netObject = other.gameObject.GetComponent<MIVAREXNetObject>();
                if(netObject != null && (netObject.spawnObjectType() == EnumSpawnObjectType.Player ||
                        netObject.spawnObjectType() == EnumSpawnObjectType.NPC))
                {
                    _checkpointManager.OnCheckpointReached(this, netObject);
                }
            }
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, 1f);
            //Debug text to see which zone corresponds to which trigger
            Color textColor = new Color(0.5f, 0.1f, 0.1f);
            GizmosUtils.DrawText(GUI.skin, "Teleport", transform.position, textColor);
        }
    }
}
