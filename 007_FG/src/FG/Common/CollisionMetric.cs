/*
 * Announces itself through the broadcaster when it wakes and withdraws when destroyed, exposing a
 * collision type string and a list of colliders to whatever listens for the register and
 * unregister events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
    public class CollisionMetric : MonoBehaviour
    {
        [SerializeField, Tooltip("Make sure this matches one of the known collision types or this will not work")]
        private string _collisionType = string.Empty;
        [Tooltip("Add all of the colliders we want to register against")]
        [SerializeField] private List<Collider> _colliders = new List<Collider>();

        /// <summary>
        /// Read by event listeners through the instance carried in the register event.
        /// </summary>
        public string CollisionType => _collisionType;
        public List<Collider> Colliders => _colliders;

        void Awake()
        {
            Events.Broadcaster.Instance.Broadcast(new CollisionMetricRegister{CollisionMetric = this});
        }

        void OnDestroy()
        {
            Events.Broadcaster.Instance.Broadcast(new CollisionMetricUnregister{CollisionMetric = this});
        }
    }
}
