/*
 * Grab target for non-networked level geometry. It identifies what was grabbed by the
 * GeometryHashID on the object or on a parent and builds a static joint target keyed by that hash.
 * When the ID is an OfflineGrabTargetID, its flags also limit which grab kinds (grab, mantle,
 * swing) the geometry accepts.
 */
using FG.Common;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class OfflineGrabTarget : GrabTarget
    {
        protected override bool FindAndSetJointTargetDescription(GrabTarget grabTarget, GameObject targetGameObject, out Transform rootTransform, GrabTarget.Type type)
        {
            rootTransform = null;
            if (targetGameObject == null)
            {
                MIVAREX.Utility.GDbg.DebugLogError("[OfflineGrabTarget].FindAndSetJointOfflineTargetDescription, targetGameObject is null!");
                return false;
            }

            GeometryHashID geometryHashId = targetGameObject.GetComponent<GeometryHashID>();

            // Because GetComponentInParent starts at the object itself, the parent lookup below
            // only reaches an ancestor's component when this object has none.
            if (geometryHashId != null && IsOfflineGeometryValid(geometryHashId, type))
            {
                //the targetGameObject holds the GeometryHashID component itself
                rootTransform = geometryHashId.transform;
                // The grabbed object holds the ID itself, so no separate holder object is passed.
                return SetJointTargetDescription(grabTarget, targetGameObject, JointTargetObjectType.Static, new MIVAREXNetID(geometryHashId.HashID), null);
            }

            geometryHashId = targetGameObject.GetComponentInParent<GeometryHashID>();
            if (geometryHashId != null && IsOfflineGeometryValid(geometryHashId, type))
            {
                //the geometryHashId is on a parent of the targetGameObject 
                rootTransform = geometryHashId.transform;
                // Here the GameObject that holds the ID is passed along with the grabbed object.
                return SetJointTargetDescription(grabTarget, targetGameObject, JointTargetObjectType.Static, new MIVAREXNetID(geometryHashId.HashID), geometryHashId.gameObject);
            }

            return false;
        }

        private static bool IsOfflineGeometryValid(GeometryHashID ghi, GrabTarget.Type targetType)
        {
            OfflineGrabTargetID offlineGrabTargetID = ghi as OfflineGrabTargetID;
            if (offlineGrabTargetID != null)
            {
                // Type is a flag set; e.g. geometry flagged Grab and Swing accepts Grab and Swing
                // targets but rejects Mantle.
                return ((offlineGrabTargetID.Type & OfflineGrabTargetID.OfflineGrabTargetIDType.Grab) > 0 && targetType == GrabTarget.Type.Grab) ||
                       ((offlineGrabTargetID.Type & OfflineGrabTargetID.OfflineGrabTargetIDType.Mantle) > 0 && targetType == GrabTarget.Type.Mantle) ||
                       ((offlineGrabTargetID.Type & OfflineGrabTargetID.OfflineGrabTargetIDType.Swing) > 0 && targetType == GrabTarget.Type.Swing);
            }
            //if ghi doesn't have any specifier for the valid targets, we assume it's valid
            return true;
        }
        //checks whether a non-networked gameObject can be grabbed, i.e. it or a parent holds an OfflineGrabTargetID
        public override bool IsGameObjectEligibleForGrab(GameObject gameObject)
        {
            // Only an OfflineGrabTargetID counts here; a plain GeometryHashID does not make an
            // object eligible, even though FindAndSetJointTargetDescription accepts one.
            return gameObject.GetComponentInParent<OfflineGrabTargetID>() != null;
        }
    }
}
