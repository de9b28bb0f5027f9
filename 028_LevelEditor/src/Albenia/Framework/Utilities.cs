using UnityEngine;

namespace Albenia.Framework
{
    /// <summary>
    /// Collider bounds of an object, expressed in the space of the object's own transform.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// The bounds, in root's local space, that hold the world bounds of every collider given; with
        /// enabledOnly, colliders that are disabled or on inactive objects are skipped. No collider
        /// gives zero-size bounds.
        /// </summary>
        public static Bounds EncapsulateColliders(Transform root, Collider[] colliders, bool enabledOnly)
        {
            bool any = false;
            Bounds result = default;
            if (colliders == null)
            {
                return result;
            }

            foreach (Collider collider in colliders)
            {
                if (collider == null || enabledOnly && (!collider.enabled || !collider.gameObject.activeInHierarchy))
                {
                    continue;
                }

                Bounds world = collider.bounds;
                Vector3 min = world.min, max = world.max;
                for (int corner = 0; corner < 8; corner++)
                {
                    Vector3 point = new Vector3((corner & 1) == 0 ? min.x : max.x, (corner & 2) == 0 ? min.y : max.y, (corner & 4) == 0 ? min.z : max.z);
                    Vector3 local = root.InverseTransformPoint(point);
                    if (!any)
                    {
                        result = new Bounds(local, Vector3.zero);
                        any = true;
                    }
                    else
                    {
                        result.Encapsulate(local);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The bounds of the enabled colliders on the object and its children, in its local space.
        /// </summary>
        public static Bounds EncapsulateColliders(this GameObject gameObject)
        {
            return EncapsulateColliders(gameObject.transform, gameObject.GetComponentsInChildren<Collider>(), true);
        }
    }
}
