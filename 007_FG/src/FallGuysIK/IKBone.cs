/*
 * One bone in an IK chain. In Awake its Length is set to the distance to its child plus an
 * extension, and its Axis to that direction in local space. Solvers read Length, Axis and
 * OutwardPos, the bone's tip in world space, and store intermediate poses in the public fields.
 */
using UnityEngine;

namespace FallGuysIK
{
public class IKBone : MonoBehaviour
{
    public Vector3 Axis { get; private set; }
    public float Length { get; private set; } = 0.0f;
    public Vector3 Direction { get => transform.TransformDirection(Axis); }
    [SerializeField] private Transform _child;
    public Transform Child { get => _child; }
    [SerializeField] private float _lengthExtension = 0;
    [HideInInspector] public Vector3 previousPos;
    [HideInInspector] public Quaternion calculatedRotation;
    [HideInInspector] public Vector3 calculatedPosition;

    private void Awake()
    {
        var distance = _child.position - transform.position;
        Length = distance.magnitude + _lengthExtension;
        // Axis is kept in local space so that Direction follows the bone's current rotation.
        Axis = (Quaternion.Inverse(transform.rotation) * distance).normalized;
    }

    public Vector3 OutwardPos { get => transform.position + Direction * Length; }
}
}
