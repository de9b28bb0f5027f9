/*
 * Places the end joint at a target and puts the middle joint on the straight line from the top
 * joint, at the fraction of the chain's length that the upper segment had at Awake. Bone lengths
 * are not kept and no rotations are set. The local transforms captured at Awake are restored when
 * the component is disabled.
 */
using UnityEngine;

namespace FG.Common
{
    public class TwoBoneIK : MonoBehaviour
    {
        [SerializeField]
        private Transform _topJoint;

        [SerializeField]
        private Transform _midJoint;

        [SerializeField]
        private Transform _bottomJoint;

        /// <summary>
        /// Upper segment length over total length at Awake; lengths of 0.3 and 0.2 give 0.6, and a
        /// total of zero gives NaN.
        /// </summary>
        private float _upperLengthProportion;

        private TransformData _initialTopJointLocalData;
        private TransformData _initialMidJointLocalData;
        private TransformData _initiaBottomJointLocalData;

        /// <summary>
        /// Snapshot of a transform's local position, rotation and scale, stored with that
        /// transform, so ApplyLocal can write the values back to it.
        /// </summary>
        private struct TransformData
        {
            public Vector3 Posistion;
            public Quaternion Rotation;
            public Vector3 Scale;

            private Transform _transform;

            public static TransformData FromLocal(Transform transform)
            {
                return new TransformData
                {
                    Posistion = transform.localPosition,
                    Rotation = transform.localRotation,
                    Scale = transform.localScale,

                    _transform = transform,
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
            var upperLength = (_midJoint.position - _topJoint.position).magnitude;
            var lowerLength = (_bottomJoint.position - _midJoint.position).magnitude;
            _upperLengthProportion = upperLength / (upperLength + lowerLength);

            _initialTopJointLocalData = TransformData.FromLocal(_topJoint);
            _initialMidJointLocalData = TransformData.FromLocal(_midJoint);
            _initiaBottomJointLocalData = TransformData.FromLocal(_bottomJoint);
        }

        public void SetPosition(Vector3 position)
        {
            var topToBottom = position - _topJoint.position;
            // With a proportion of 0.6 and a target 1 m from the top joint, the middle joint goes
            // 0.6 m along that line, leaving the chain straight.
            _midJoint.position = _topJoint.position + (_upperLengthProportion * topToBottom);
            _bottomJoint.position = position;

            // Note: Rotation cannot yet be controlled
        }

        /// <summary>
        /// Restores the Awake pose, undoing any changes made by SetPosition.
        /// </summary>
        private void OnDisable()
        {
            _initialTopJointLocalData.ApplyLocal();
            _initialMidJointLocalData.ApplyLocal();
            _initiaBottomJointLocalData.ApplyLocal();
        }
    }
}
