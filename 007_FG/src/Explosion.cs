/*
 * Pushes nearby characters away once when spawned, then destroys its own GameObject. An overlap
 * sphere the size of the serialized collider gathers colliders on the chosen layers. Colliders on
 * the same Transform are merged into one. Each remaining collider that has a
 * FallGuysCharacterController in its parents gets an impulse explosion force centred here.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Explosion : MonoBehaviour
{
    private class FallGuyColliderEqualityComparer : IEqualityComparer<Collider>
    {
        /// <summary>
        /// Two colliders count as equal when they share a Transform, and the hash uses that
        /// Transform's instance ID so equal colliders hash alike.
        /// </summary>
        public bool Equals(Collider x, Collider y)
        {
            return x.transform == y.transform;
        }

        public int GetHashCode(Collider obj)
        {
            return obj.transform.GetInstanceID();
        }
    }

    [SerializeField] private SphereCollider _collider;
    [SerializeField] private LayerMask _layer;
    [SerializeField] private float _force = 250.0f;

    private void Start()
    {
        // The buffer holds at most 100 results; any further overlaps are not seen.
        var colliders = new Collider[100];

        Physics.OverlapSphereNonAlloc(transform.position, _collider.radius, colliders, _layer);

        // Unfilled buffer slots stay null and are filtered out before deduplication.
        var closestCollider = colliders
            .Where(x => x != null)
            .Distinct(new FallGuyColliderEqualityComparer());

        foreach (var fall_guy_collider in closestCollider)
        {
            // The explosion's own sphere collider is left out in case it lies on one of the masked
            // layers.
            if (fall_guy_collider != null && fall_guy_collider != _collider)
            {
                var fallGuyGameObject = fall_guy_collider.gameObject;
                var fallGuysCharacter = fallGuyGameObject.GetComponentInParent<FallGuysCharacterController>();
                if (fallGuysCharacter != null)
                {
                    // Impulse mode with zero upward modifier; the force falls off toward the edge
                    // of the collider's radius.
                    fallGuysCharacter.RigidBody.AddExplosionForce(_force, transform.position, _collider.radius, 0f, ForceMode.Impulse);
                }
            }
        }

        Destroy(gameObject);
    }
}
