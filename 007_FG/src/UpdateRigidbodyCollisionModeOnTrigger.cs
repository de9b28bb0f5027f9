/*
 * Switches the collision detection mode of rigidbodies that enter this trigger and restores it
 * when they leave. On entry, each body's original mode is stored in a dictionary; on exit that
 * value is written back and the entry removed, so a body is changed only once while it is inside.
 * Optionally the component's own rigidbody is switched too, and it gets its Awake-time mode back
 * when the last tracked body leaves.
 */
using System.Collections.Generic;
using FG.Common;
using UnityEngine;
using UnityEngine.Serialization;

public class UpdateRigidbodyCollisionModeOnTrigger : MonoBehaviour
{
    [SerializeField] private CollisionDetectionMode _collisionDetectionModeOnTrigger;
    [SerializeField] private bool _updateOthers = true;
    [SerializeField] private bool _updateSelf = false;
    [SerializeField] private Rigidbody _rigidbody;
    
    /// <summary>
    /// A key being present marks a body as inside. A second collider of the same body entering is
    /// ignored, and the first exit of any of its colliders restores the body.
    /// </summary>
    private readonly Dictionary<Rigidbody, CollisionDetectionMode> _collisionDetectionDict = new Dictionary<Rigidbody, CollisionDetectionMode>();
    private CollisionDetectionMode _initialSelfCollisionDetectionMode;

    private void Awake()
    {
        if (_rigidbody == null)
        {
            // Falls back to a rigidbody on this object or a parent; if none is found, the self
            // updates are skipped.
            _rigidbody = GetComponentInParent<Rigidbody>();
        }

        if (_rigidbody != null)
        {
            _initialSelfCollisionDetectionMode = _rigidbody.collisionDetectionMode;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.attachedRigidbody == null)
            return;

        var attachedRigidbody = other.attachedRigidbody;
        // Bodies that PhysicsManager rejects are left unchanged and are not tracked.
        if (!PhysicsManager.Instance.ShouldChangeCollisionModeOnTrigger(other.attachedRigidbody))
            return;

        if (_collisionDetectionDict.ContainsKey(attachedRigidbody))
            return;
        
        if (_updateOthers)
        {
            // Store original state
            _collisionDetectionDict.Add(attachedRigidbody, attachedRigidbody.collisionDetectionMode);
            // Update the state
            attachedRigidbody.collisionDetectionMode = _collisionDetectionModeOnTrigger;
        }

        // This runs on each newly entering body that was not already tracked, whether or not
        // _updateOthers is set.
        if (_updateSelf && _rigidbody)
        {
            _rigidbody.collisionDetectionMode = _collisionDetectionModeOnTrigger;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.attachedRigidbody == null)
            return;
        
        var attachedRigidbody = other.attachedRigidbody;

        if (!_collisionDetectionDict.TryGetValue(other.attachedRigidbody, out var collisionDetectionMode))
            return;
        
        // Restore original state
        attachedRigidbody.collisionDetectionMode = collisionDetectionMode;
        _collisionDetectionDict.Remove(attachedRigidbody);

        // Restores the own rigidbody only when this exit leaves the dictionary empty.
        if (_updateSelf && _rigidbody != null && _collisionDetectionDict.Count == 0)
        {
            _rigidbody.collisionDetectionMode = _initialSelfCollisionDetectionMode;
        }
    }
}
