/*
 * Returns a joint's connected anchor in world space, or the anchor unchanged when there is no
 * connected body; a null joint gives Vector3.zero.
 */
using UnityEngine;

namespace FG.Common
{
    public static class JointExtensions
    {
        public static Vector3 GetConnectedAnchorWorld(this Joint joint)
        {
            if (joint == null)
                return Vector3.zero;
            
            if (joint.connectedBody == null)
                return joint.connectedAnchor;

            return joint.connectedBody.transform.TransformPoint(joint.connectedAnchor);
        }
    }
}
