/*
 * Draws each SpringJoint on this GameObject as a line between its two anchor points, and can also
 * draw the joint's current force as a second line from the local anchor. Update draws with
 * Debug.DrawLine in play mode. OnDrawGizmos draws the joint line with Gizmos in the editor outside
 * play mode, when ShowInEditor is set.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace MIVAREX.Utility
{
    public class SpringJointVisualiser : MonoBehaviour
    {
        [SerializeField]
        private Color Colour = new Color(0.7f, 0.2f, 0.5f);

        [SerializeField]
        private bool ShowInEditor = false;

        [Header("Current Force")]
        [SerializeField]
        private bool ShowCurrentForce = false;

        [SerializeField]
        private Color ForceColour = Color.white;

        [SerializeField]
        private float ForceScale = 0.1f;

        [SerializeField]
        private float ForceRenderDuration = 0.0f;

        private SpringJoint[] springJoints = null;

        private void Update()
        {
            // Fetched every frame, so joints added or removed at runtime are drawn; the array
            // holds every SpringJoint on the GameObject.
            springJoints = GetComponents<SpringJoint>();
            if (springJoints != null)
            {
                foreach(SpringJoint joint in springJoints)
                {
                    // A connectedBody's transform converts connectedAnchor to world space;
                    // without one, connectedAnchor is already in world space.
                    Vector3 rigidbody0 = this.gameObject.transform.TransformPoint(joint.anchor);
                    Vector3 rigidbody1 = joint.connectedBody != null ? joint.connectedBody.transform.TransformPoint(joint.connectedAnchor) : joint.connectedAnchor;

                    // A duration of 0 keeps the joint line for one frame, and false turns off
                    // depth testing so it shows through geometry.
                    Debug.DrawLine(rigidbody0, rigidbody1, Colour, 0.0f, false);

                    if (ShowCurrentForce)
                    {
                        Debug.DrawLine(rigidbody0, rigidbody0 + (joint.currentForce * ForceScale), ForceColour, ForceRenderDuration, false);
                    }
                }
            }
        }

        private void OnDrawGizmos()
        {
            if (ShowInEditor && !Application.isPlaying)
            {
                springJoints = GetComponents<SpringJoint>();
                if (springJoints != null)
                {
                    foreach(SpringJoint joint in springJoints)
                    {
                        // anchor is in this object's local space, so TransformPoint converts it to
                        // world space before drawing.
                        Vector3 rigidbody0 = this.gameObject.transform.TransformPoint(joint.anchor);
                        Vector3 rigidbody1 = joint.connectedBody.transform.TransformPoint(joint.connectedAnchor);

                        Gizmos.color = Colour;
                        Gizmos.DrawLine(rigidbody0, rigidbody1);

                        if (ShowCurrentForce)
                        {
                            Debug.DrawLine(rigidbody0, rigidbody0 + (joint.currentForce * ForceScale), ForceColour, ForceRenderDuration, false);
                        }
                    }
                }
            }
        }
    }
}
