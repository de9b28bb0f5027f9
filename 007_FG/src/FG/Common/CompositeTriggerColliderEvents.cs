/*
 * Treats every trigger collider under this object as one volume. It subscribes to each child
 * trigger's ColliderEvents and counts, per outside collider, how many child triggers that collider
 * overlaps. The enter event fires only on the first overlap and the exit event only when the last
 * overlap ends. Trigger colliders are disabled in Awake, and a coroutine re-enables every collider
 * in _colliders once GameState.IsGamePlaying is true, so no enters or exits are counted before
 * play.
 */
using FG.Common.Utils;
using Rennelor.Tools.Utils;
using SRF;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
    public class CompositeTriggerColliderEvents : FGBehaviour
    {
        public delegate void OnCompositeTriggerEnterDelegate(Collider collider);
        public event OnCompositeTriggerEnterDelegate OnCompositeTriggerEnterEvent;

        public delegate void OnCompositeTriggerExitDelegate(Collider collider);
        public event OnCompositeTriggerExitDelegate OnCompositeTriggerExitEvent;

        /// <summary>
        /// Holds each distinct ColliderEvents that was subscribed to, so OnDestroy can unsubscribe
        /// exactly those.
        /// </summary>
        private HashSet<ColliderEvents> _colliderEventsSet;
        /// <summary>
        /// Maps an outside collider to the number of child triggers it currently overlaps; the
        /// entry is removed when that count reaches zero.
        /// </summary>
        private Dictionary<Collider, int> _colliderTriggerCountDict;
        private Collider[] _colliders;

        private void Awake()
        {
            Collider[] childColliders = GetComponentsInChildren<Collider>();

            _colliders = childColliders;
            _colliderEventsSet = new HashSet<ColliderEvents>();

            for (int i = 0; i < childColliders.Length; i++)
            {
                Collider collider = childColliders[i];
                if (!collider.isTrigger)
                {
                    continue;
                }

                ColliderEvents colliderEvents = collider.gameObject.GetComponentOrAdd<ColliderEvents>();
                // Add returns false for a ColliderEvents already seen, for example two trigger
                // colliders on one GameObject; this stops the handlers being attached twice, which
                // would count each callback twice.
                if (_colliderEventsSet.Add(colliderEvents))
                {
                    colliderEvents.OnTriggerEnterAction += OnCompositeTriggerEnter;
                    colliderEvents.OnTriggerExitAction += OnCompositeTriggerExit;
                }

                // Disabled here so no trigger callbacks arrive until the game is playing.
                collider.enabled = false;
            }

            _colliderTriggerCountDict = new Dictionary<Collider, int>();

            StartCoroutine(WaitForGameIsPlaying());
        }

        IEnumerator WaitForGameIsPlaying()
        {
            yield return CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);

            // OnDestroy sets _colliders to null, so this guards against the array having been
            // cleared while waiting.
            if (_colliders != null)
            {
                foreach (Collider col in _colliders)
                {
                    col.enabled = true;
                }
            }
        }

        void OnDestroy()
        {
            foreach (ColliderEvents colliderEvents in _colliderEventsSet)
            {
                colliderEvents.OnTriggerEnterAction -= OnCompositeTriggerEnter;
                colliderEvents.OnTriggerExitAction -= OnCompositeTriggerExit;
            }

            _colliders = null;
        }

        private void OnCompositeTriggerEnter(Collider other)
        {
            // Example: a collider enters child A, giving count 1, and the enter event fires; it
            // then enters child B, giving count 2, and no event fires.
            if (!_colliderTriggerCountDict.TryGetValue(other, out int count))
            {
                _colliderTriggerCountDict.Add(other, 1);
                OnCompositeTriggerEnterEvent?.Invoke(other);
            }
            else
            {
                _colliderTriggerCountDict[other] = ++count;
            }
        }

        /// <summary>
        /// Continuing the example: leaving B drops the count to 1; leaving A drops it to 0, fires
        /// the exit event and removes the entry. An exit from a collider with no entry is ignored.
        /// </summary>
        private void OnCompositeTriggerExit(Collider other)
        {
            if (_colliderTriggerCountDict.TryGetValue(other, out int count))
            {
                count--;
                if (count == 0)
                {
                    OnCompositeTriggerExitEvent?.Invoke(other);

                    _colliderTriggerCountDict.Remove(other);
                }
                else
                {
                    _colliderTriggerCountDict[other] = count;
                }
            }
        }
    }
}
