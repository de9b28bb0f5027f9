/*
 * Scales each thruster object on a hovering platform by how closely the platform's downward
 * direction, taken in the platform's local space, lines up with a direction fixed for that
 * thruster. Awake builds one Thruster per object with its direction. Each frame, Update computes
 * the local down vector once and lets every Thruster rescale itself from its original scale.
 */
using UnityEngine;

public class HoverPlatformVFX : MonoBehaviour
{
    [DefaultToFirstInstance]
    [SerializeField] private LodLevelObjectConfig _lodLevelObjectConfig = null;

    [SerializeField] private float _thrustConeAngle = 60.0f;
    [SerializeField] private float _thrustConePitch = -50.0f;
    [SerializeField, Min(0)] private float _dethrottleMultiplier = 1.5f;
    [SerializeField] private GameObject[] _thrusterObjects = null;
    [SerializeField] private Transform _platform = null;

    private class Thruster
    {
        private HoverPlatformVFX _vfxInstance;
        private Transform _transform;
        private Vector3 _maximaDirection;
        private Vector3 _originalScale;

        public Thruster(HoverPlatformVFX vfxInstance, Transform transform, Vector3 maximaDirection)
        {
            _vfxInstance = vfxInstance;
            _transform = transform;
            _originalScale = transform.localScale;
            _maximaDirection = maximaDirection.normalized;
        }

        public void Update()
        {
            // World rotation is reset every frame, so the thruster's orientation does not follow
            // the platform's tilt.
            _transform.rotation = Quaternion.identity;

            // Angles inside the cone give full scale; beyond it, the excess is multiplied and fed
            // to cosine. Example with the defaults: 80° minus 60° is 20°, times 1.5 is 30°, and
            // cos gives about 0.87 of the original scale. An excess of 60° or more gives 0.
            float angle = Vector3.Angle(_maximaDirection, _vfxInstance._thrustDirectionLocal);
            angle -= _vfxInstance._thrustConeAngle;
            angle = Mathf.Clamp(angle * _vfxInstance._dethrottleMultiplier, 0, 180);
            float normalizedThrust = Mathf.Clamp01(Mathf.Cos(angle * Mathf.Deg2Rad));

            _transform.localScale = _originalScale * normalizedThrust;
        }
    }

    private Thruster[] _thrusters;
    private Vector3 _thrustDirectionLocal;

    private void CacheThrusterInfo()
    {
        int arrayCount = _thrusterObjects.Length;
        _thrusters = new Thruster[arrayCount];

        for (int i = 0; i < arrayCount; i++)
        {
            // Flattening the thruster's local position onto the horizontal plane gives an outward
            // direction, which is then pitched by _thrustConePitch around the horizontal axis
            // perpendicular to it.
            Vector3 maxima = Vector3.ProjectOnPlane(_thrusterObjects[i].transform.localPosition, Vector3.up);
            Vector3 thrustAxis = Vector3.Cross(maxima, Vector3.up);
            maxima = Quaternion.AngleAxis(_thrustConePitch, thrustAxis) * maxima;

            _thrusters[i] = new Thruster(this, _thrusterObjects[i].transform, maxima);
        }
    }

    private void Awake()
    {
        CacheThrusterInfo();
    }

    private void Update()
    {
        // Down is converted into platform space each frame, so tilting the platform changes which
        // thrusters keep their size.
        _thrustDirectionLocal = _platform.InverseTransformDirection(Vector3.down).normalized;

        foreach (Thruster thruster in _thrusters)
        {
            thruster.Update();
        }
    }
}
