/*
 * On Awake, registers the rigidbody with PhysicsManager under the chosen flags, falling back to
 * this object's own Rigidbody. On destroy it unregisters the body if the manager still exists.
 */
using FG.Common;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RigidbodyPhysicsSettings : FGBehaviour
{
    [SerializeField] private Rigidbody _rigidbody;
    [SerializeField] private RigidbodyPhysicsFlags _settings;
    
    private void Awake()
    {
        if (_rigidbody == null)
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        PhysicsManager.Instance.RegisterRigidbodyFlags(_rigidbody, _settings);
    }

    private void OnDestroy()
    {
        if (PhysicsManager.Instance != null)
        {
            PhysicsManager.Instance.UnregisterRigidbodyFlags(_rigidbody);
        }
    }

    /// <summary>
    /// These are bit flags, so several can be combined; for example, 1 | 4 marks a body as affected
    /// by both fans and bouncers.
    /// </summary>
    [System.Flags]
    public enum RigidbodyPhysicsFlags
    {
        FanEffected = 1 << 0,
        CollisionDetectionModeOnTrigger = 1 << 1,
        BouncerEffected = 1 << 2,
        CarryPuncherIgnore = 1 << 3,
    }
}
