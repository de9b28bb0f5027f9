/*
 * Registers this object's Rigidbody and collider-event component with the PhysicsManager singleton
 * on Awake, using the attached Rigidbody when none is assigned, and unregisters it on destroy.
 */
using MIVAREX.Utility;
using UnityEngine;


[RequireComponent(typeof(Rigidbody))]
public class BounceBoardEntityColliderEvents : ColliderEvents
{
    [SerializeField] Rigidbody _rigidbody;

    void Awake()
    {
        if (_rigidbody == null)
        {
            _rigidbody = GetComponent<Rigidbody>();
        }
        PhysicsManager.Instance.RegisterBounceBoardEntityColliderEvents(_rigidbody, this);
    }

    void OnDestroy()
    {
        // Skips unregistering when no PhysicsManager instance exists at destroy time.
        if (PhysicsManager.Instance != null)
        {
            PhysicsManager.Instance.UnregisterBounceBoardEntityColliderEvents(_rigidbody);
        }
    }
}
