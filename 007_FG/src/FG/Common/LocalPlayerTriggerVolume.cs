/*
 * Fires UnityEvents when the local player's character enters or leaves the trigger. Colliders are
 * filtered by layer mask and then by whether they belong to the local player. Occupants are kept
 * in a set, so a repeated enter or exit for the same controller is logged and ignored. A local
 * player who despawns while still inside is handled as an exit.
 */
using UnityEngine;

namespace FG.Common
{
    public class LocalPlayerTriggerVolume : FGBehaviour
    {
        [SerializeField]
        private LayerMask _layerMask = default;

        [SerializeField]
        private UnityEngine.Events.UnityEvent onEnter = null;
        [SerializeField]
        private UnityEngine.Events.UnityEvent onExit = null;

        // This can be many, if a collider has many child colliders, also each collider-child does trigger a separate event.
        private System.Collections.Generic.HashSet<FallGuysCharacterController> _occupants = new System.Collections.Generic.HashSet<FallGuysCharacterController>();

        private void Awake()
        {
            // Components on machines without a game client are destroyed, since only a local
            // player can trigger them.
            if (!GameState.HasGameClient)
                Destroy(this);

            // Subscribes to despawns so a player removed while inside still produces an exit;
            // OnDestroy removes the handler.
            GameState.GetNetObjectManager.OnUnspawnNetObject += OnPlayerDespawned;
        }

        private void OnDestroy()
        {
            GameState.GetNetObjectManager.OnUnspawnNetObject -= OnPlayerDespawned;
        }

        private bool ValidateTriggerEvent(Collider other, out FallGuysCharacterController fgcc)
        {
            fgcc = null;
            // The layer test runs first, so colliders on other layers never reach the player
            // lookup, and fgcc stays null.
            return _layerMask.MatchesLayer(other.gameObject.layer)
            && ColliderIsLocalPlayer(other, out fgcc);
        }

        private bool ColliderIsLocalPlayer(Collider col, out FallGuysCharacterController fgcc)
        {
            if (!GameState.IsPlayerCollider(col, out fgcc))
                return false;

            return fgcc.IsLocalPlayer;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (ValidateTriggerEvent(other, out var fgcc))
                OnEnter(fgcc);
        }

        private void OnTriggerExit(Collider other)
        {
            if (ValidateTriggerEvent(other, out var fgcc))
                OnExit(fgcc);
        }

        /// <summary>
        /// Virtual so subclasses can extend it; a second enter from the same controller is rejected
        /// before the event fires.
        /// </summary>
        protected virtual void OnEnter(FallGuysCharacterController fgcc)
        {
            if (_occupants.Contains(fgcc))
            {
                Debug.LogError(string.Format("FallGuysCharacterController with netID [{0}] is already a registered occupant.", fgcc.NetObject.NetID));
                return;
            }

            _occupants.Add(fgcc);
            onEnter?.Invoke();
        }

        protected virtual void OnExit(FallGuysCharacterController fgcc)
        {
            if (!_occupants.Contains(fgcc))
            {
                Debug.LogError(string.Format("FallGuysCharacterController with netID [{0}] is not a registered occupant.", fgcc.NetObject.NetID));
                return;
            }

            _occupants.Remove(fgcc);
            onExit?.Invoke();
        }

        /// <summary>
        /// Fires the exit path only for a local player who is still recorded as inside.
        /// </summary>
        private void OnPlayerDespawned(MIVAREXNetObject mivarexNetObject)
        {
            var fgcc = mivarexNetObject.FGCharacterController;
            if (fgcc != null && fgcc.IsLocalPlayer && _occupants.Contains(fgcc))
                OnExit(fgcc);
        }
    }
}
