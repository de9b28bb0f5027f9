/*
 * Bends a two-segment chain of three bones so that its end reaches a target point, with a pole
 * target choosing which side the middle joint bends toward. Awake measures both segment lengths
 * from the bones' starting world positions and keeps each bone's starting local pose. SetPosition
 * only stores the target, and LateUpdate solves toward it every frame. A target beyond the summed
 * lengths aims the chain straight at it and stretches it, while a closer target uses the law of
 * cosines for the first joint's angle. OnDisable puts the three bones back to their stored local
 * poses.
 */
using UnityEngine;

public class ArmIK : MonoBehaviour
{
    [SerializeField] private Transform _bone1Transform;
    [SerializeField] private Transform _bone2Transform;
    [SerializeField] private Transform _bone3Transform;
    
    [SerializeField] private Transform _poleTarget;
    [SerializeField] private Vector3 _boneAxisOffset;
    
    private Bone _bone1;
    private Bone _bone2;
    private Bone _bone3;

    private float _targetDistance;
    private float _boneLengths;
    private float _boneNormalizedRatio;
    private float _angle;
    private Vector3 _poleVector;
    private Vector3 _directionVector;
    
    private Vector3 _position;
    private bool _needsUpdate;

    private class Bone
    {
        /// <summary>
        /// Segment length from this bone to the next one, taken from world positions once in Awake;
        /// SquareLength is cached for the law-of-cosines step.
        /// </summary>
        public float Length;
        public float SquareLength;
        public Transform Transform;
        /// <summary>
        /// Captured in the constructor, so it holds the pose from Awake, and OnDisable restores it.
        /// </summary>
        public TransformData InitialLocalData;
        
        public Bone(Transform transform, float length)
        {
            Length = Mathf.Abs(length);
            SquareLength = Length * Length;
            Transform = transform;
            InitialLocalData = TransformData.FromLocal(transform);
        }
    }

    private struct TransformData
    {
        public Vector3 Posistion;
        public Quaternion Rotation;
        public Vector3 Scale;

        /// <summary>
        /// Keeping the Transform lets ApplyLocal write the saved values back without being handed a
        /// target.
        /// </summary>
        private Transform _transform;
        
        public static TransformData FromLocal(Transform transform)
        {
            return new TransformData
            {
                Posistion = transform.localPosition,
                Rotation = transform.localRotation,
                Scale = transform.localScale, 
                _transform = transform
            };
        }
        
        public void ApplyLocal()
        {
            _transform.localPosition = Posistion;
            _transform.localRotation = Rotation;
            _transform.localScale = Scale;
        }
    }

    private void Awake()
    {
        _bone1 = new Bone(_bone1Transform, (_bone2Transform.position - _bone1Transform.position).magnitude);
        _bone2 = new Bone(_bone2Transform, (_bone3Transform.position - _bone2Transform.position).magnitude);
        // The end bone has no segment after it, so its length is zero; only its starting pose is
        // used.
        _bone3 = new Bone(_bone3Transform, 0);

        _boneLengths = _bone1.Length + _bone2.Length;
        // Share of the reach taken by the first segment; for lengths 0.3 and 0.2 the sum is 0.5
        // and the ratio is 0.6.
        _boneNormalizedRatio = _bone1.Length / _boneLengths;
    }
    
    // Calling this in Update and inside LateUpdate in the player conditionally leads to jittering - be either always on Update or always on LateUpdate.
    public void SetPosition(Vector3 position) => _position = position;

    private void LateUpdate() => SolveIK(_position);

    private void SolveIK(Vector3 target)
    {
        _poleVector = _poleTarget.position - _bone1.Transform.position;
        _directionVector = target - _bone1.Transform.position;

        _targetDistance = _directionVector.magnitude;
       
        // The target is out of reach, so the chain points straight at it instead of bending.
        if (_targetDistance > _boneLengths)
        {
            _bone1.Transform.rotation = Quaternion.LookRotation(_directionVector, _poleVector) * Quaternion.Euler(_boneAxisOffset);
            _bone2.Transform.localRotation = Quaternion.identity;
            
            _bone3.Transform.position = target;
            // The middle joint sits at the same fraction of the stretched span as in the rest
            // pose, e.g. 60% of the way for a 0.6 ratio.
            _bone2.Transform.position = Vector3.Lerp(_bone1.Transform.position, _bone3.Transform.position, _boneNormalizedRatio);
        }
        else
        {
            // Law of cosines for the angle at the first joint: cos A = (d² + a² − b²) / (2·d·a);
            // with a = b = d = 1 this gives 0.5, so 60°, and at d = a + b it gives 1, so 0°.
            _angle = Mathf.Acos((_targetDistance * _targetDistance + _bone1.SquareLength - _bone2.SquareLength) / (2 * _targetDistance * _bone1.Length)) * Mathf.Rad2Deg;

            _bone1.Transform.rotation = Quaternion.LookRotation(_directionVector, _poleVector) * Quaternion.Euler(_boneAxisOffset);
            // Tilts the aimed first bone by that angle about its own forward axis, after the axis
            // offset has been applied.
            _bone1.Transform.rotation *= Quaternion.AngleAxis(_angle, Vector3.forward);
            
            // The middle bone has moved with the first one's new rotation, so its aim is taken
            // from its current position to the target.
            _bone2.Transform.rotation = Quaternion.LookRotation(target - _bone2.Transform.position, _poleVector) * Quaternion.Euler(_boneAxisOffset);
        }
    }
    
    /// <summary>
    /// Returning the bones to their starting local poses keeps the last solved pose from lingering
    /// while the solver is off.
    /// </summary>
    private void OnDisable()
    {
        _bone1.InitialLocalData.ApplyLocal();
        _bone2.InitialLocalData.ApplyLocal();
        _bone3.InitialLocalData.ApplyLocal();
    }
}
