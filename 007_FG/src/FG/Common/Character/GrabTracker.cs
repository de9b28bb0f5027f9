using UnityEngine;
using System.Collections.Generic;
using MIVAREX.Utility;

namespace FG.Common.Character
{
    [RequireComponent(typeof(Rigidbody))]
    public class GrabTracker : MonoBehaviour
    {
        private List<FallGuysCharacterController> _grabbers;
        private Rigidbody _rigidBody;

        private float _originalDrag = 1f;
        private float _originalAngularDrag = 1f;

        private static readonly bool VerboseLogging = false;

        private const float ResetVelocityThreshold = 0.1f;

        private void Awake()
        {
            // Values are captured here, before any grab, so a release can restore the rigidbody's
            // own drag rather than a grabbed value.
            _grabbers = new List<FallGuysCharacterController>(5); //Initialise the list with a max capacity of 5, which will never be reached in reality.
            _rigidBody = GetComponent<Rigidbody>();
            _originalDrag = _rigidBody.drag;
            _originalAngularDrag = _rigidBody.angularDrag;
        }

        /// <summary>
        /// Informs the Grab Tracker component on the rigidbody that it is beign grabbed by someone. This function ensures that the rigidbody physics settings are applied/restored appropriately.
        /// If the rigidbody does not have a Grab Tracker, then it will automatically add one. 
        /// </summary>
        /// <param name="grabbedObject"> The rigidbody that is being grabbed</param>
        /// <param name="grabber"> The character grabbing the rigidbody</param>
        public static void StartGrab(Rigidbody grabbedObject, FallGuysCharacterController grabber)
        {
            // The tracker is added on first use, so grabbable rigidbodies need not carry one
            // beforehand.
            var tracker = grabbedObject.gameObject.GetComponent<GrabTracker>();
            if (tracker == null)
            {
                tracker = grabbedObject.gameObject.AddComponent<GrabTracker>();
            }

            tracker.Grab(grabber);
        }

        /// <summary>
        /// Informs the grab tracker that the specified character has released its grab on the object provided.
        /// </summary>
        /// <param name="grabbedObject"> The rigidbody that is being grabbed</param>
        /// <param name="grabber"> The character grabbing the rigidbody</param>
        public static void ReleaseGrab(Rigidbody grabbedObject, FallGuysCharacterController grabber)
        {
            var tracker = grabbedObject.gameObject.GetComponent<GrabTracker>();
            // Only an assert guards this; if no tracker exists the next line dereferences null.
            GDbg.assert(tracker != null, "[GrabTracker] Ending grab on object that does not have GrabTracker component!");
            tracker.Release(grabber);
        }

        /// <summary>
        /// Sets the drag and angular drag of the grabbed rigidbody to the level specified in the specified character's Grab Points 
        /// </summary>
        /// <param name="grabber"> The character that is grabbing the rigidbody</param>
        public void Grab(FallGuysCharacterController grabber)
        {
            // Only the first grabber changes drag, so several grabbers apply one character's
            // values rather than stacking them; later grabbers' data is ignored until everyone
            // lets go.
            if (_grabbers.Count == 0)
            {
                //The object was not previously grabbed...so we need to change the drag settings;
                _rigidBody.drag = grabber.Data.objectDragWhenGrabbed;
                _rigidBody.angularDrag = grabber.Data.objectAngularDragWhenGrabbed;
                
                if(VerboseLogging)
                { 
                    Debug.LogFormat("Object {0} grabbed for first time, setting rigidbody drag to {1} and angularDrag to {2}", _rigidBody.name, _rigidBody.drag, _rigidBody.angularDrag);
                }
            }

            // A character grabbing twice is added twice and must then release twice before drag is
            // restored.
            _grabbers.Add(grabber);
        }

        /// <summary>
        /// Releases the specified character's grab on this object. If this object is not being grabbed by anyone after release, then the original rigidbody settings are restored
        /// </summary>
        /// <param name="grabber"> The character that is releasing its grab</param>
        public void Release(FallGuysCharacterController grabber)
        {
            //Attempt to remove this grabber from our list of grabbers
            _grabbers.Remove(grabber);

            // Restoration waits for the last grabber; releasing a character that was never in the
            // list still restores drag when the list is empty.
            if (_grabbers.Count == 0)
            {
                //Before we reset the object physics back to normal, if there is any noticeable vertical uplift then we want to diable it, to stop objects
                //from bouncing abruptly when the player initially grabs ontop of a low moving rotating object. This is a decent compromise.
                if (Mathf.Abs(_rigidBody.velocity.y) < ResetVelocityThreshold)
                {
                    _rigidBody.velocity = Vector3.zero;
                    _rigidBody.angularVelocity = Vector3.zero;                    
                }                     

                //No more grabbers exist; restore the rigidbody to normal physics
                _rigidBody.drag = _originalDrag;
                _rigidBody.angularDrag = _originalAngularDrag;

                if(VerboseLogging)
                {
                    Debug.LogFormat("Object {0} no longer grabbed by anyone, restoring rigidbody drag to {1} and angularDrag to {2}", _rigidBody.name, _rigidBody.drag, _rigidBody.angularDrag);
                }
                
            }
        }
    }
}
