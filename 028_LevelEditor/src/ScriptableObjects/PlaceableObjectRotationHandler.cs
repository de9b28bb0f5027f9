/*
 * Holds per-object rotation limits for the editor and turns objects in fixed 11.25-degree steps.
 * Initialise creates a RotationData for each object, storing its current and original Euler
 * angles, a history of earlier rotations and an optional rotated event. Rotate changes one axis by
 * a step, snaps all three axes to the step grid and clamps locked axes to their range.
 * RotateObject then writes the angles to the transform and fires listeners. SetRotation and
 * RevertRotation set angles directly, and IsRotationWithinRestrictions tests a predicted rotation
 * against the locks.
 */
namespace ScriptableObjects
{
    using UnityEngine;

    using Albenia.Framework;

    public class PlaceableObjectRotationHandler : ScriptableObject
    {
        [SerializeField]
        private bool xAxisIsLocked = false;

        [SerializeField]
        private bool yAxisIsLocked = false; 

        [SerializeField]
        private bool zAxisIsLocked = false;

        /// <summary>
        /// This is the largest absolute angle allowed on a locked axis. Rotate clamps to it and
        /// then rounds to a step, so 30 becomes 30/11.25 = 2.67, rounded to 3, giving 33.75.
        /// </summary>
        [SerializeField, Tooltip("Odd values if not divisible by RotationSteps!")]
        private float xAxisLockAmount = 0f;

        [SerializeField, Tooltip("Odd values if not divisible by RotationSteps!")]
        private float yAxisLockAmount = 0f;

        [SerializeField, Tooltip("Odd values if not divisible by RotationSteps!")]
        private float zAxisLockAmount = 0f;

        public bool AnyAxisLocked => xAxisIsLocked || yAxisIsLocked || zAxisIsLocked;
        public bool AllAxesLocked => xAxisIsLocked && yAxisIsLocked && zAxisIsLocked;

        public static float RotationSteps => 11.25f;
        /// <summary>
        /// Locked means the axis is locked with an amount of 0, so it cannot turn at all. Limited
        /// means it is locked with a non-zero range.
        /// </summary>
        public bool XAxisLocked => xAxisIsLocked && xAxisLockAmount == 0f;
        public bool XAxisLimited => xAxisIsLocked && xAxisLockAmount != 0f;
        public bool YAxisLocked => yAxisIsLocked && yAxisLockAmount == 0f;
        public bool YAxisLimited => yAxisIsLocked && yAxisLockAmount != 0f;
        public bool ZAxisLocked => zAxisIsLocked && zAxisLockAmount == 0f;
        public bool ZAxisLimited => zAxisIsLocked && zAxisLockAmount != 0f;

        public bool BecameSkewed { get; set; }

        public class RotationData
        {
            public class ObjectRotatedEvent : UnityEngine.Events.UnityEvent<Transform>
            {
            }

            public Vector3 CurrentRotation;
            /// <summary>
            /// Captured once at construction; the Reset and MultiselectReset directions restore it.
            /// </summary>
            public readonly Vector3 OriginalRotation;
            private Transform _transform;
            public Transform ObjTransform => _transform;
            private LevelEditorObjectInteraction _objectInteraction;
            public ObjectRotatedEvent _onRotated;
            /// <summary>
            /// Used as a stack: AddRotationToPrevious pushes, GetPreviousRotationAndRemoveFromList
            /// pops the newest, and GetFirstRotationAndClearList takes the oldest and empties it.
            /// </summary>
            private System.Collections.Generic.List<Vector3> _previousRotations = new System.Collections.Generic.List<Vector3>();
            private PlaceableObjectRotationHandler _rotationHandler = null;

            public RotationData(Transform lepo)
            {
                _transform = lepo.transform;
                // placed objects will always be resting in an axial aligned state
                OriginalRotation = _transform.eulerAngles;
                CurrentRotation = _transform.eulerAngles;
            }

            /// <summary>
            /// An empty history yields Vector3.zero, which cannot be told apart from a stored zero
            /// rotation.
            /// </summary>
            public Vector3 GetPreviousRotationAndRemoveFromList()
            {
                Vector3 rotation = Vector3.zero;
                if (_previousRotations.Count > 0)
                {
                    rotation = _previousRotations[_previousRotations.Count - 1];
                    _previousRotations.RemoveAt(_previousRotations.Count - 1);
                }
                return rotation;
            }

            public Vector3 GetFirstRotationAndClearList()
            {
                Vector3 rotation = Vector3.zero;
                if (_previousRotations.Count > 0)
                {
                    rotation = _previousRotations[0];
                    _previousRotations.Clear();
                }
                return rotation;
            }

            /// <summary>
            /// Looks up the component once and caches it; with no transform it returns null and
            /// caches nothing.
            /// </summary>
            public LevelEditorObjectInteraction ObjectInteraction
            {
                get
                {
                    if (Helpers.IsNotNull(_objectInteraction))
                    {
                        return _objectInteraction;
                    }
                    else
                        if (Helpers.IsNotNull(_transform))
                    {
                        return _objectInteraction = _transform.GetComponent<LevelEditorObjectInteraction>();
                    }
                    else
                        return null;
                }
            }

            public PlaceableObjectRotationHandler RotationHandler
            {
                get
                {
                    if (_rotationHandler != null) return _rotationHandler;
                    if (_transform != null)
                    {
                        // The handler is cached after the first lookup, so later changes on the
                        // object are not seen.
                        return _rotationHandler = _transform.GetComponent<LevelEditorPlaceableObject>().RotationHandler;
                    }
                    return null;
                }
            }

            /// <summary>
            /// Only updates CurrentRotation; the transform keeps its angles until RotateObject next
            /// runs.
            /// </summary>
            public void SetInitialObjectRotations(Vector3 value)
            {
                CurrentRotation = value;
            }

            public Vector3 GetEulers()
            {
                return CurrentRotation;
            }

            /// <summary>
            /// With reset true, the history is cleared first, so the current rotation becomes its
            /// only entry.
            /// </summary>
            public void AddRotationToPrevious(bool reset)
            {
                if (reset)
                {
                    _previousRotations.Clear();
                }
                _previousRotations.Add(CurrentRotation);
            }
        }

        public RotationData Initialise(Transform lepo)
        {
            RotationData data = new RotationData(lepo);
            return data;
        }

        /// <summary>
        /// The event is created lazily on the first non-null listener; a null action is ignored.
        /// </summary>
        public static void AddObjectRotatedListener(RotationData data, UnityEngine.Events.UnityAction<Transform> action)
        {
            if (Helpers.IsNotNull(action))
            {
                if (Helpers.IsNull(data._onRotated))
                {
                    data._onRotated = new RotationData.ObjectRotatedEvent();
                }
                if (Helpers.IsNotNull(data._onRotated))
                {
                    data._onRotated.AddListener(action);
                }
            }
        }

        public static void RemoveObjectRotatedListener(RotationData data, UnityEngine.Events.UnityAction<Transform> action)
        {
            if (Helpers.IsNotNull(data._onRotated) && Helpers.IsNotNull(action))
            {
                data._onRotated.RemoveListener(action);
            }
        }

        //Rotate Object
        private static void RotateObject(RotationData data)
        {
            if (Helpers.IsNotNull(data.ObjTransform))
            {
                // Writes local angles; a null transform leaves the object untouched even though
                // CurrentRotation has already changed.
                data.ObjTransform.localEulerAngles = data.CurrentRotation;
                if (Helpers.IsNotNull(data._onRotated))
                {
                    data._onRotated.Invoke(data.ObjTransform);
                    // TiltObject runs here only once the rotated event exists, that is after
                    // AddObjectRotatedListener has added a listener.
                    if (Helpers.IsNotNull(data.ObjectInteraction)) data.ObjectInteraction.TiltObject(true);
                }
            }
        }

        //Put objects rotation back to normal - fix for double rotations not working when we do SetRotation()
        public static void RevertRotation(RotationData data, Vector3 angles)
        {
            // The reverted angles are pushed onto the history before being applied.
            data.CurrentRotation = angles;
            data.AddRotationToPrevious(false);
            RotateObject(data);
            if (Helpers.IsNotNull(data.ObjectInteraction))
            {
                data.ObjectInteraction.TiltObject(true);
            }
        }

        //Setting object rotation + return the rotation change
        public static Vector3 SetRotation(RotationData data, Vector3 eulerRotation, bool rotate = true)
        {
            // Returns the change in angles; for example, going from (0, 22.5, 0) to (0, 45, 0)
            // returns (0, 22.5, 0). With rotate false the transform is untouched, and no history
            // is recorded either way.
            Vector3 oldRotation = data.CurrentRotation;
            data.CurrentRotation = eulerRotation;
            if (rotate)
            {
                RotateObject(data);
            }
            Vector3 diff = data.CurrentRotation - oldRotation;
            return diff;
        }

        //Rotating object
        public Vector3 Rotate(RotationData data, LevelEditorHelper.RotationDirection direction, bool ignoreRestrictions = false)
        {
            // Kept so the caller gets the applied change, which may be smaller than one step after
            // clamping.
            var startingRotation = data.CurrentRotation;
            switch (direction)
            {
                // Tilt directions change x or z and rotate directions change y; RotateLeft
                // subtracts from y.
                case LevelEditorHelper.RotationDirection.TiltUp:
                    data.CurrentRotation.x += RotationSteps;
                    break;
                case LevelEditorHelper.RotationDirection.TiltDown:
                    data.CurrentRotation.x -= RotationSteps;
                    break;
                case LevelEditorHelper.RotationDirection.TiltLeft:
                    data.CurrentRotation.z += RotationSteps;
                    break;
                case LevelEditorHelper.RotationDirection.TiltRight:
                    data.CurrentRotation.z -= RotationSteps;
                    break;
                case LevelEditorHelper.RotationDirection.RotateLeft:
                    data.CurrentRotation.y -= RotationSteps;
                    break;
                case LevelEditorHelper.RotationDirection.RotateRight:
                    data.CurrentRotation.y += RotationSteps;
                    break;
                case LevelEditorHelper.RotationDirection.Reset:
                case LevelEditorHelper.RotationDirection.MultiselectReset:
                    RevertRotation(data, data.OriginalRotation);
                    // Reset returns early, so the original rotation skips snapping and locks.
                    return data.CurrentRotation - startingRotation;
            }
            //We make the angle easy for mod number calculation
            data.CurrentRotation /= RotationSteps;

            //These numbers are imprecise when products of RotationSteps so we must restore them
            data.CurrentRotation.x = Mathf.Round(data.CurrentRotation.x);
            data.CurrentRotation.y = Mathf.Round(data.CurrentRotation.y);
            data.CurrentRotation.z = Mathf.Round(data.CurrentRotation.z);

            // Example: an x of 10 after TiltUp is 21.25, and 21.25/11.25 = 1.89, which rounds to
            // 2, giving 22.5 back on the grid.
            data.CurrentRotation *= RotationSteps;

            // Snap rotations if any axis is locked as part of the restrictions
            // These numbers are imprecise when products of RotationSteps so we must restore them
            if (AnyAxisLocked && !ignoreRestrictions)
            {
                if (xAxisIsLocked)
                {
                    // The allowed range is symmetric, from minus to plus the lock amount.
                    // ignoreRestrictions skips this clamping but not the snapping above.
                    data.CurrentRotation.x = GetClampedEulerRotation(data.CurrentRotation.x, -xAxisLockAmount, xAxisLockAmount);
                }

                if (yAxisIsLocked)
                {
                    data.CurrentRotation.y = GetClampedEulerRotation(data.CurrentRotation.y, -yAxisLockAmount, yAxisLockAmount);
                }

                if (zAxisIsLocked)
                {
                    data.CurrentRotation.z = GetClampedEulerRotation(data.CurrentRotation.z, -zAxisLockAmount, zAxisLockAmount);
                }
            }

            // Every direction except the reset ones reaches here, so the transform is updated and
            // listeners fire.
            RotateObject(data);
            return data.CurrentRotation - startingRotation;
        }

        /// <summary>
        /// Only the two rotate directions turn about y; tilts and resets return false.
        /// </summary>
        public static bool IsYRotation(LevelEditorHelper.RotationDirection direction)
        {
            if (direction == LevelEditorHelper.RotationDirection.RotateLeft ||
                direction == LevelEditorHelper.RotationDirection.RotateRight)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps the value into roughly -180 to 180 with a single 360 shift, clamps it, then rounds
        /// to the nearest step. Example: with a lock of 22.5, a value of 315 becomes -45 and is
        /// clamped to -22.5, which already lies on the grid.
        /// </summary>
        private float GetClampedEulerRotation(float valToClamp, float min, float max)
        {

            // Check we're within +- 180 as we don't want to 
            // take the longest route.  
            if (valToClamp > 180f)
            {
                valToClamp -= 360f;
            }
            else if (valToClamp < -180f)
            {
                valToClamp += 360f;
            }

            var result = Mathf.Clamp(valToClamp, min, max);

            // Round to the nearest outward increment;
            return Mathf.Round(result / RotationSteps) * RotationSteps;
        }

        /// <summary>
        /// Maps each angle toward the -180 to 180 range; for example 350 gives (530 % 360) - 180 =
        /// -10.
        /// </summary>
        public bool IsRotationWithinRestrictions(Vector3 predictedRotation)
        {
            // Estimating a degree from -180 to 180
            float newX = ((predictedRotation.x + 180) % 360) - 180;
            float newY = ((predictedRotation.y + 180) % 360) - 180;
            float newZ = ((predictedRotation.z + 180) % 360) - 180;

            if (AnyAxisLocked)
            {
                if (xAxisIsLocked)
                {
                    // Each locked axis must pass ApproxVal, and the first failure returns false.
                    if (!ApproxVal(newX, xAxisLockAmount))
                        return false;
                }

                if (yAxisIsLocked)
                {
                    if (!ApproxVal(newY, yAxisLockAmount))
                        return false;
                }

                if (zAxisIsLocked)
                {
                    if (!ApproxVal(newZ, zAxisLockAmount))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Passes when the magnitude is within 0.1 of the limit, within 0.1 of zero, or not above
        /// the limit. With a limit of 22.5, 22.55 and 10 pass but 30 fails; with a limit of 0, only
        /// magnitudes up to 0.1 pass.
        /// </summary>
        internal static bool ApproxVal(float val, float lockAmount)
        {
            float epsilon = 0.1f;
            bool onLimit = Helpers.FastApproximately(Mathf.Abs(val), lockAmount, epsilon);

            if (onLimit)
                return true;

            bool atCentre = Helpers.FastApproximately(Mathf.Abs(val), 0f, epsilon);
            if (atCentre)
                return true;


            return (onLimit || Mathf.Abs(val) <= lockAmount);
        }
    }
}
