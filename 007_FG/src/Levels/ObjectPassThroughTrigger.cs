/*
 * Detects objects with a given tag passing fully through this trigger along one local axis. On
 * entry, each collider's signed coordinate on that axis, in this transform's local space, is
 * stored. A pass counts when the object is later on the opposite side of zero: checked on trigger
 * exit with no margin, or every physics step against _exitThreshold when continuous checking is
 * on. A successful pass fires _onExitZone and, on clients, a VFX and optional audio event, subject
 * to a per-collider cooldown measured in simulation time. Tracking entries are removed after each
 * pass or exit, so one entry yields at most one pass.
 */
using FG.Common;
using MIVAREX.Utility;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Levels
{
    public class ObjectPassThroughTrigger : FGBehaviour
    {
        [System.Serializable] public class UnityEventGameObject : UnityEvent<GameObject> { }
        
        [SerializeField] private string _tag;

        /// <summary>
        /// When set, the collider's bounds centre is measured instead of its transform origin,
        /// which differs when the collider is offset from its pivot.
        /// </summary>
        [SerializeField]
        private bool _useColliderCenter = false; 

        /// <summary>
        /// When set, passes are also detected in FixedUpdate while the object is still inside the
        /// volume.
        /// </summary>
        [SerializeField]
        private bool _useContinuousThresholdCheck = false;
        /// <summary>
        /// Margin beyond the midplane used only by the continuous check; with 0.5 an object
        /// entering at z = -1 must reach z &gt; 0.5.
        /// </summary>
        [SerializeField]
        private float _exitThreshold = 0; 

        private enum PassThroughAxisModes { X, Y, Z };
        [SerializeField] private PassThroughAxisModes _passThroughAxis = PassThroughAxisModes.Z;
        /// <summary>
        /// Seconds of simulation time before the same collider can trigger another pass; zero or
        /// less turns the cooldown off.
        /// </summary>
        [SerializeField] private float _perColliderExitCooldown = 0;

        // Events (Optional)
        [SerializeField] private UnityEventGameObject _onEnterZone;
        [SerializeField] private UnityEventGameObject _onExitZone;

        // PassThrough v2 data
        private Dictionary<Collider, float> _entryDirectionsByColliderDict = new Dictionary<Collider, float>();
        /// <summary>
        /// Time of the last accepted pass per collider, read by the cooldown check.
        /// </summary>
        private Dictionary<Collider, float> _exitTimesByCollider = new Dictionary<Collider, float>(); 

        [SerializeField, AudioEvent] private string _audioEvent;
        [SerializeField] private VFXPlayer _vfxPlayer; 
        private void Start()
        {
            // The effect player is only looked up where there is a client to show effects.
            if (GameState.HasGameClient && _vfxPlayer == null)
            {
                _vfxPlayer = GetComponent<VFXPlayer>();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // A collider already tracked keeps its original entry side.
            if (other.CompareTag(_tag) && !_entryDirectionsByColliderDict.ContainsKey(other))
            {
                var relativePassThroughSide = CalculateInverseAxisPosition(other); 
                _entryDirectionsByColliderDict.Add(other, relativePassThroughSide);

                // OnEnterZone
                _onEnterZone?.Invoke(other.gameObject); 
            }
        }

        /// <summary>
        /// Converts the position into this trigger's local space, so the plane at local zero on the
        /// chosen axis separates the two sides whatever the trigger's rotation and position.
        /// </summary>
        private float CalculateInverseAxisPosition(Collider other)
        {
            // Multi-Axis Passthrough Trigger: 
            // Position
            var thisTransformPosition       = _useColliderCenter ? other.bounds.center : other.transform.position;
            var thisTransformPositionOnAxis = transform.InverseTransformPoint(thisTransformPosition);
            switch (_passThroughAxis)
            {
                case PassThroughAxisModes.X: return thisTransformPositionOnAxis.x;
                case PassThroughAxisModes.Y: return thisTransformPositionOnAxis.y;
                case PassThroughAxisModes.Z: return thisTransformPositionOnAxis.z;
            }
            return thisTransformPositionOnAxis.z;
        }

        /// <summary>
        /// A pass needs the sign to flip: entry at -0.8 with threshold 0.2 passes once the
        /// coordinate exceeds 0.2; entry at exactly 0 never passes.
        /// </summary>
        bool CheckObjectPassedThrough(Collider other, float exitThreshold = 0)
        {
            if (other == null)
            {
                GDbg.DebugLogError($"[ObjectPassThroughTrigger] Tracked collider is null.");
                _entryDirectionsByColliderDict.Remove(other); // Clean up the bad entry. 
                return false;
            }

            // Callers only pass colliders already in the dictionary, so this lookup has an entry.
            var relativePassThroughSide = _entryDirectionsByColliderDict[other];

            // Position
            var thisTransformPositionOnAxis = CalculateInverseAxisPosition(other);
            return (relativePassThroughSide < 0 && thisTransformPositionOnAxis > exitThreshold || relativePassThroughSide > 0 && thisTransformPositionOnAxis < -exitThreshold); 
        }

        private void OnTriggerExit(Collider other)
        {
            if (!_entryDirectionsByColliderDict.ContainsKey(other))
            {
                return; // Don't update, and don't attempt the pass-through. 
            }

            // An untagged collider only reaches here if it was tracked; objects that back out
            // without crossing are simply forgotten below.
            if (other.CompareTag(_tag) && CheckObjectPassedThrough(other))
            {
                ObjectPassedThroughSuccess(other);
            }
            _entryDirectionsByColliderDict.Remove(other);
        }

        private void ObjectPassedThroughSuccess(Collider other)
        {
            // With a cooldown of 2 and a last pass at 10.0, a pass at 11.5 is suppressed and one
            // at 12.0 fires.
            if ((_perColliderExitCooldown <= 0 || !_exitTimesByCollider.TryGetValue(other, out float lastExitTime)) ||
                GameState.SimulationTime >= lastExitTime + _perColliderExitCooldown)
            {
                _onExitZone?.Invoke(other.gameObject);

                if (GameState.HasGameClient && _vfxPlayer != null)
                {
                    _vfxPlayer.PlayVFX();
                    if (!string.IsNullOrEmpty(_audioEvent))
                    {
                        AudioManager.PlayOneShot(_audioEvent, _vfxPlayer.transform.position);
                    }
                }
                
                // Recorded only when the pass fires, so suppressed passes do not extend the
                // cooldown.
                _exitTimesByCollider[other] = GameState.SimulationTime;
            }

            // Removed even when suppressed, so the object must leave and re-enter to be tested
            // again.
            _entryDirectionsByColliderDict.Remove(other);
        }
        
        private void CheckAllObjectsForPassThrough()
        {
            // Walks indices downward because ObjectPassedThroughSuccess removes entries while the
            // loop runs.
            for (int i = _entryDirectionsByColliderDict.Count - 1; !(i < 0); i--)
            {
                var       target = _entryDirectionsByColliderDict.ElementAt(i);
                Collider entry  = target.Key;
                if (entry != null)
                {
                    if (CheckObjectPassedThrough(entry, exitThreshold: _exitThreshold))
                    {
                        ObjectPassedThroughSuccess(entry);
                    }
                }
                else
                {
                    _entryDirectionsByColliderDict.Remove(entry);
                }
            }
        }

        /// <summary>
        /// Runs on the physics step to stay in step with trigger callbacks.
        /// </summary>
        void FixedUpdate()
        {
            if(_useContinuousThresholdCheck) CheckAllObjectsForPassThrough(); 
        }

        void OnValidate()
        {
            if (string.IsNullOrEmpty(_tag))
                Debug.LogError($"[ObjectInAreaTrigger] {name} does not have a valid \"tag\" name."); 
        }
        
        /// <summary>
        /// Includes the collider's center offset, unlike the wire shape drawn by
        /// ObjectInAreaTrigger.
        /// </summary>
        void OnDrawGizmos()
        {
            Gizmos.color = Color.green; 
            
            Collider c = GetComponent<Collider>();
            if(c is BoxCollider)
            {
                // Handle Cubes 
                BoxCollider cube = c as BoxCollider;  
                Gizmos.DrawWireCube(transform.position + cube.center, cube.size); 
            }
            else
            if(c is SphereCollider)
            {
                // Handle Sphere 
                var sphere = c as SphereCollider;  
                Gizmos.DrawWireSphere(transform.position + sphere.center, sphere.radius); 
            }
        }
    }
}
