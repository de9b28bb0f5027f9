/*
 * Server-side trigger that fires a level event once. On enable it destroys itself on non-servers.
 * Otherwise it resolves its definition's index from LevelEventManager and arms itself only after
 * one fixed update. On a matching trigger it runs the optional _onTrigger hook, sends the event
 * data through the handler at that index, and then despawns if configured to do so.
 */
using FG.Common.LevelEvents.Definitions;
using FG.Common.LevelEvents.Handlers;
using MIVAREX.Utility;
using System.Collections;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace FG.Common.LevelEvents
{
    public class OnTriggerLevelEventEmitter : FGBehaviour
    {
        [SerializeField] protected LevelEventDefinition _eventDefinition;
        [SerializeField] private bool _destroyOnTrigger = true;

        [SerializeField] private LayerMaskScriptableObject _layerMask;
        protected LevelEventManager _levelEventManager;

        protected int _definitionIndex = -1;

        private bool _initialised;
        private bool _destroying;

        protected System.Action<Collider> _onTrigger;

        private void OnEnable()
        {
            if (!GameState.IsGameServer)
            {
                // Only this component is removed, not the GameObject.
                Destroy(this);
            }
            else
            {
                _destroying = false;
                _initialised = false;
                StartCoroutine(Initialize());
            }
        }

        private IEnumerator Initialize()
        {
            _levelEventManager = LevelEventManager.Instance;

            if (_levelEventManager != null && _levelEventManager.ShouldEmitEvents())
            {
                // If no manager exists or events are not emitted, the index stays -1 and
                // SendLevelEvent does nothing.
                _definitionIndex = _levelEventManager.GetEventDefinitionIndex(_eventDefinition);
            }

            // wait for a fixed update to prevent collisions from being triggered before this object is initialized
            yield return CoroutineUtils.WaitForFixedUpdate;
            // Until this point IgnoreTrigger rejects every collider.
            _initialised = true;
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (IgnoreTrigger(collider))
                return;

            // The hook runs before the event is sent, so subclasses can set state that
            // SendLevelEvent reads.
            _onTrigger?.Invoke(collider);
            SendLevelEvent();
            HandleOnTriggerDestruction();
        }

        protected bool IgnoreTrigger(Collider collider)
        {
            // Also rejects colliders whose layer is outside _layerMask, when a mask is set.
            // Without a mask, every layer passes.
            return _destroying || !_initialised ||
                   _layerMask != null && !_layerMask.layerMask.MatchesLayer(collider.gameObject.layer);
        }

        protected virtual void SendLevelEvent()
        {
            if (_definitionIndex == -1)
                return;

            var data = new ExplosionEventHandlerData
            {
                Position = transform.position
            };

            _levelEventManager.GetHandlerAt(_definitionIndex)?.SendLevelEvent(data);
        }

        protected void HandleOnTriggerDestruction()
        {
            if (!_destroyOnTrigger)
                return;
            var netObject = GetComponent<MIVAREXNetObject>();
            // Networked objects are despawned through the server, and local-only ones are
            // destroyed directly.
            if (netObject.NetID.IsValid())
            {
                GameStateServerActioner.RequestDestroy(netObject);
            }
            else
            {
                Destroy(gameObject);
            }

            // Destruction is not immediate, so this flag stops further triggers in the meantime.
            _destroying = true;
        }

        private void OnDrawGizmos()
        {
            _eventDefinition.DrawGizmoPreview(transform);
        }
    }
}
