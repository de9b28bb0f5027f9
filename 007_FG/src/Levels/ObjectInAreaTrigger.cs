/*
 * Fires inspector events with the GameObject when a collider with the configured tag enters or
 * leaves this trigger, and warns in the editor when no tag is set.
 */
using UnityEngine;
using UnityEngine.Events;
using MIVAREX.Utility; 
using FG.Common; 

namespace Levels
{
    public class ObjectInAreaTrigger : FGBehaviour
    {
        [System.Serializable] public class UnityEventGameObject : UnityEvent<GameObject> { }
        
        [SerializeField] private Collider _trigger; 
        
        // One-To-One Gameplay Configuration
        [SerializeField] private string _tag;

        // Events (Optional)
        [SerializeField] private UnityEventGameObject _onEnterZone;
        [SerializeField] private UnityEventGameObject _onExitZone;

        protected virtual void Start()
        {
            // Falls back to a collider on the same GameObject when none is assigned.
            if (_trigger == null)
            {
                _trigger = GetComponent<Collider>(); 
            }
        }

        protected virtual void OnTriggerEnter(Collider other)
        {
            // CompareTag needs an exact tag name and does not allocate the tag string.
            if (other.CompareTag(_tag))
            {
                // OnEnterZone
                _onEnterZone?.Invoke(other.gameObject); 
            }
        }

        protected virtual void OnTriggerExit(Collider other)
        {
            if (other.CompareTag(_tag))
            {
                // OnExitZone
                _onExitZone?.Invoke(other.gameObject); 
            }
        }

        /// <summary>
        /// Runs in the editor on inspector changes, reporting a missing tag early.
        /// </summary>
        protected virtual void OnValidate()
        {
            if (string.IsNullOrEmpty(_tag))
                Debug.LogError($"[ObjectInAreaTrigger] {name} does not have a valid \"tag\" name."); 
        }

        /// <summary>
        /// Wire shape uses the transform position and the collider's local size or radius, without
        /// its center offset or the transform's scale.
        /// </summary>
        protected virtual void OnDrawGizmos()
        {
            Gizmos.color = Color.green; 
            
            Collider c = GetComponent<Collider>();
            if(c is BoxCollider)
            {
                // Handle Cubes 
                BoxCollider cube = c as BoxCollider;  
                Gizmos.DrawWireCube(CachedTransform.position, cube.size); 
            }
            else
            if(c is SphereCollider)
            {
                // Handle Sphere 
                var sphere = c as SphereCollider;  
                Gizmos.DrawWireSphere(CachedTransform.position, sphere.radius); 
            }
        }
    }
}
