/*
 * Server-only sensor volume that filters colliding objects by layer mask, optional tag and a
 * MIVAREXNetObject found on the object or one of its parents. Trigger and collision entries both
 * go through ConsiderEnterSense, which fires preOnEnter, then the subclass hook OnEnterSensor,
 * then onEnter, in that order. Trigger exits go through the same validation before OnExitSensor
 * and onExit. There is no collision-exit handler, so exits are only sensed through trigger
 * colliders. On non-server instances Start removes the component, and each physics callback also
 * checks for the server.
 */
using FG.Common;
using FG.Common.Network;
using UnityEngine;
using UnityEngine.Events;
using static IsNullOrEmptyExtensions; 

namespace Levels
{
    public abstract class COMMON_NetworkTriggerVolume : RMIBehaviour
    {
        /// <summary>
        /// Wraps the networked object handed to the subclass hooks, so new fields can be added
        /// without changing the hook signatures.
        /// </summary>
        [System.Serializable]
        public struct SensorData
        {
            public FG.Common.MIVAREXNetObject netObject;
        }
        
        /// <summary>
        /// When null or empty, any tag passes; otherwise CompareTo must return zero against the
        /// other object's tag.
        /// </summary>
        public string tagFilter;
        [Header("Trigger Configuration")]
        public LayerMask detectedLayerMask = ~0;
        [SerializeField]
        protected Collider _collisionVolume = default; 
        public Collider CollisionVolume => _collisionVolume; 

        [Header("Events")]
        public UnityGameObjectEvent preOnEnter;
        public UnityEvent onEnter;
        public UnityEvent onExit;

        /// <summary>
        /// Runs once before the first frame; destroying the component here stops its physics
        /// callbacks on clients.
        /// </summary>
        protected virtual void Start()
        {
            // Only enable this on the networking autority. The server acts as that atuhority, and will apply any results from the triggers to the networked objects.
            if (!GameState.IsGameServer)
            {
                Destroy(this);
                return;
            }
        }

        protected virtual void OnTriggerEnter(Collider other)
        {
            if (!GameState.IsGameServer) // It should if the above destroy this, but check anyway.
                return;
            ConsiderEnterSense(other.gameObject);
        }
        
        void OnCollisionEnter(Collision other)
        {
            if (!GameState.IsGameServer) // It should if the above destroy this, but check anyway.
                return;
            ConsiderEnterSense(other.gameObject);
        }

        /// <summary>
        /// Silently drops objects that fail validation, so none of the three notifications fire for
        /// them.
        /// </summary>
        protected void ConsiderEnterSense(GameObject other)
        {
            if (!CheckIsValid(other, out FG.Common.MIVAREXNetObject obj))
                return; 
            
            preOnEnter.Invoke(other);
            OnEnterSensor(new SensorData{netObject =  obj});
            onEnter.Invoke();
        }
        
        /// <summary>
        /// Checks run from cheapest to most expensive: layer bit, tag string, then a component
        /// search up the hierarchy.
        /// </summary>
        protected virtual bool CheckIsValid(GameObject other, out FG.Common.MIVAREXNetObject otherNetObject)
        {
            otherNetObject = null;
            if (!IsInDetectedLayerMask(other))
                return false;

            if (!tagFilter.IsNullOrEmpty() && 0 != tagFilter.CompareTo((other.tag)))
                return false;

            // Searches this GameObject and its ancestors, so a child collider of a networked
            // object still resolves to that object.
            otherNetObject = other.GetComponentInParent<FG.Common.MIVAREXNetObject>();
            if (otherNetObject == null)
                return false;

            return true;
        }

        protected abstract void OnEnterSensor(SensorData sensorData);

        protected virtual void OnTriggerExit(Collider other)
        {
            if (!GameState.IsGameServer) // It should if the above destroy this, but check anyway.
                return;
            ConsiderExitSense(other.gameObject);
        }


        protected void ConsiderExitSense(GameObject other)
        {
            if (!CheckIsValid(other, out FG.Common.MIVAREXNetObject obj))
                return; 
            OnExitSensor(new SensorData{netObject =  obj});
            onExit.Invoke(); 
        }

        /// <summary>
        /// A layer is accepted when OR-ing its bit leaves the mask unchanged; with mask 0b0101,
        /// layer 2 gives bit 0b0100 and passes, while layer 1 gives 0b0010, the OR becomes 0b0111
        /// and it fails.
        /// </summary>
        bool IsInDetectedLayerMask(GameObject other)
        {
            return (detectedLayerMask == (detectedLayerMask | (1 << other.layer)));
        }

        /// <summary>
        /// Empty by default; subclasses that only care about entries need not override it.
        /// </summary>
        protected virtual void OnExitSensor(SensorData sensorData)
        {
            
        }

        /// <summary>
        /// Editor marker: a unit wire sphere at the object's origin, labelled with the concrete
        /// subclass name.
        /// </summary>
        protected virtual void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, 1f);
            Color color = new Color(0.5f, 0.1f, 0.1f);
            GizmosUtils.DrawText(GUI.skin, GetType().Name ?? "", transform.position, color, 12, 20f); 
        }

        /// <summary>
        /// Keeps an already assigned collider and otherwise looks one up on the same GameObject
        /// whenever inspector values change.
        /// </summary>
        private void OnValidate()
        {
            _collisionVolume = _collisionVolume ?? GetComponent<Collider>();
        }

        /// <summary>
        /// Called when the component is added or reset in the editor, and always replaces the
        /// reference with this GameObject's collider.
        /// </summary>
        protected virtual void Reset()
        {
            _collisionVolume = GetComponent<Collider>();
        }
    }
}
