/*
 * One-shot component that, on Awake, optionally resets its Rigidbody's inertia tensor rotation to
 * identity and its center of mass to the local origin, then removes itself.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RigidbodyFixer : MonoBehaviour
{
    [SerializeField] private bool _resetInertiaTensorRotation = true;
    [SerializeField] private bool _resetCenterOfMass;

    private void Awake()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            FixRigidbody(rb);
        }
        // Destroys only this component, not the GameObject, so the reset runs once.
        Destroy(this);
    }

    private void FixRigidbody(Rigidbody rb)
    {
        if (_resetInertiaTensorRotation)
        {
            rb.inertiaTensorRotation = Quaternion.identity;
        }
        
        if (_resetCenterOfMass)
        {
            rb.centerOfMass = Vector3.zero;
        }
    }
}
