/*
 * Wraps a scene object for automation. Awake caches the first Rigidbody and Collider found on the
 * object or its children, then records two pose captures, InitialState and SnapshotState.
 * CurrentState hands back a capture that is refreshed on every read. ObjectState copies position,
 * rotation and forward direction from the transform, plus velocity when a Rigidbody exists, each
 * time UpdateValues runs. GetPointOnBoundingBox derives reference points from the collider's
 * world-space bounds.
 */
using UnityEngine;

namespace Rennelor.Automation.Utility
{
    public class AutomationObject : MonoBehaviour
    {
        public enum BoundingPoint
        {
            MidXNegYNegZ,
            MidXPosYMidZ
        }

        public string AutomationTag;

        private Rigidbody _rigidbody = null;
        private Collider _collider = null;
        public Collider Collider { get { return _collider; } }

        public void Awake()
        {
            _rigidbody = GetComponentInChildren<Rigidbody>();
            _collider = GetComponentInChildren<Collider>();

            // These are two separate captures of the same pose. Both keep their Awake values until
            // UpdateValues is called on them or the fields are replaced.
            InitialState = new ObjectState(this.transform, _rigidbody);
            SnapshotState = new ObjectState(this.transform, _rigidbody);
        }

        public ObjectState SnapshotState;
        public ObjectState InitialState;

        private ObjectState _currentState = null;
        /// <summary>
        /// Returns one shared instance that is refreshed in place on each get, so a reference kept
        /// from an earlier read changes when the property is read again.
        /// </summary>
        public ObjectState CurrentState
        {
            get
            {
                if (_currentState == null)
                {
                    _currentState = new ObjectState(this.transform, _rigidbody);
                }
                else
                {
                    _currentState.UpdateValues();
                }
                return _currentState;
            }
        }

        public Bounds GetBounds()
        {
            return Collider.bounds;
        }

        /// <summary>
        /// Starts at the bounds centre and moves along Y and Z by the extents. For example, centre
        /// (0,2,0) with extents (1,1,1) gives (0,1,-1) for MidXNegYNegZ and (0,3,0) for
        /// MidXPosYMidZ. With no collider the result stays Vector3.zero.
        /// </summary>
        public Vector3 GetPointOnBoundingBox(BoundingPoint boundingPoint)
        {
            Vector3 boundedPoint = Vector3.zero;
            if (Collider != null)
            {
                boundedPoint = Collider.bounds.center;
                switch (boundingPoint)
                {
                    case BoundingPoint.MidXNegYNegZ:
                        boundedPoint.y -= Collider.bounds.extents.y;
                        boundedPoint.z -= Collider.bounds.extents.z;
                        break;
                    case BoundingPoint.MidXPosYMidZ:
                        boundedPoint.y += Collider.bounds.extents.y;
                        break;
                    default:
                        Debug.Log("Unkown BoundingPoint specified: " + boundedPoint + " returning zero");
                        break;
                }
            }
            return boundedPoint;
        }
    }

    public class ObjectState
    {
        private Transform _objectTransform;
        private Rigidbody _objectRigidbody;

        public Vector3 Position;
        public Quaternion Rotation;
        public Vector3 Velocity;
        public Vector3 Direction;

        public ObjectState(Transform transform, Rigidbody rigidbody = null)
        {
            _objectTransform = transform;
            _objectRigidbody = rigidbody;
            UpdateValues();
        }

        public void UpdateValues()
        {
            Position = _objectTransform.position;
            Rotation = _objectTransform.rotation;
            Direction = _objectTransform.forward;
            // Without a Rigidbody, Velocity is not written and keeps its prior value, which is
            // zero for a new capture.
            if (_objectRigidbody != null)
            {
                Velocity = _objectRigidbody.velocity;
            }
        }
    }
}
