/*
 * Tracks how far a team's physics object has travelled from its start point toward a qualification
 * zone and reports when it arrives. A tracker calls SetData once to fix the start and target
 * points and register a callback, then polls GetProgressPercentage. A trigger volume calls
 * QualificationAreaReached, which forwards the object to that callback.
 */
using UnityEngine;

namespace Levels.Progression
{
    [RequireComponent(typeof(Rigidbody))]
    public class COMMON_TeamQualificationObject : MonoBehaviour
    {
        private Vector3 _initialPosition;
        private Vector3 _targetPositon;
        private Vector3 _totalDistanceVector;
        private Collider _qualfificationZoneCollider;

        private Rigidbody _rigidbody;

        /// <summary>
        /// Used by the score tracker as the team whose score this object's progress sets.
        /// </summary>
        public int TeamId = 0;

        public System.Action<COMMON_TeamQualificationObject> OnObjectReachedQualificationZone;

        private void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Needs Awake to have run first, since it reads the cached Rigidbody. The start is
        /// wherever the body is at call time, and the target is the point on the zone collider
        /// closest to that start.
        /// </summary>
        public void SetData(Collider collider, bool ignoreX, bool ignoreY, bool ignoreZ, System.Action<COMMON_TeamQualificationObject> onObjectReachedQualificationZone)
        {
            _initialPosition = _rigidbody.position;
            _qualfificationZoneCollider = collider;
            _targetPositon = _qualfificationZoneCollider.ClosestPoint(_initialPosition);

            // An ignored axis keeps the start coordinate, so movement along it adds no progress:
            // with ignoreY, start y 2 and closest point y 5, the target y stays 2.
            _targetPositon = new Vector3(
                ignoreX ? _initialPosition.x : _targetPositon.x,
                ignoreY ? _initialPosition.y : _targetPositon.y,
                ignoreZ ? _initialPosition.z : _targetPositon.z
            );

            _totalDistanceVector = _targetPositon - _initialPosition;

            OnObjectReachedQualificationZone = onObjectReachedQualificationZone;
        }

        public float GetProgressPercentage()
        {
            // Displacement from the start, which is projected onto the start-to-target vector.
            Vector3 currentLocation = _rigidbody.position - _initialPosition;

            // Prevent this value from ever exceeding 1 (e.g. due to oscillation from physics immitations)
            return Mathf.Clamp(currentLocation.GetProjectedProportion(_totalDistanceVector), 0f, 1f);
        }

        public void QualificationAreaReached(Collider collider)
        {
            // Fires only if SetData has registered a callback; otherwise nothing happens.
            MIVAREX.Utility.GDbg.assert(collider == _qualfificationZoneCollider, "Area marked as reached with unexpected trigger.");

            OnObjectReachedQualificationZone?.Invoke(this);
        }
    }
}
