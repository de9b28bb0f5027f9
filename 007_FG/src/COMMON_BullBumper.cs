/*
 * Handles the bull obstacle's collisions. When a force-receptive player or ragdoll is hit, the hit
 * is classed by whether any contact point lies inside the head or back collider bounds, and by
 * whether the RMI controller reports a charge. Those cases pick the force size, its direction and
 * its upward lift, and the force is then applied to the character and reported through
 * OnPlayerCollision. Any other collision whose normals are not roughly along the bull's up axis
 * pushes the bull's own rigidbody away sideways. Against a static or rigidbody-less object it also
 * raises OnChargeCancel.
 */
using FG.Common;
using UnityEngine;

public class COMMON_BullBumper : FGBehaviour
{
    public System.Action OnChargeCancel;
    public System.Action OnPlayerCollision;

    [SerializeField] private Levels.COMMON_BullRMIController rmiController;

    [SerializeField] private Collider headCollider, backCollider;

    [Range(0f, 100f)]
    public float chargeHeadBumpForceLiftPercentage = 25f;
    public float normalHeadBumpForce, chargeHeadBumpForce, normalBodyBumpForce, chargeBodyBumpForce;

    [SerializeField]
    private float seperationForce = 100f;

    [SerializeField]
    private Rigidbody rigidbody;

    private float chargeHeadBumpForceLiftRatio;

    void Awake()
    {
        // The percentage is stored as a 0–1 fraction, so the default 25 becomes 0.25. It is read
        // only here, so changing the percentage after Awake has no effect.
        chargeHeadBumpForceLiftRatio = chargeHeadBumpForceLiftPercentage / 100;
    }

    //Meh would have prefered trigger colliders, but having to deal with Collisions cause it automatically calculates direction and bump force for us
    void OnCollisionEnter(Collision collision)
    {
        // Only the first contact supplies the normal and point used for the direction and for
        // where the force is applied.
        ContactPoint contact = collision.GetContact(0);
        if (GameState.IsForceReceptivePlayerOrRagdollCollider(collision.collider, out FallGuysCharacterController fgcc))
        {
            bool hitHead = InsideCollider(collision, headCollider);
            bool hitBack = InsideCollider(collision, backCollider);
            // Back hits always stun, head hits stun only during a charge, and body hits never
            // stun.
            bool canStun = hitBack || (hitHead && rmiController.BullCharging);

            var direction = CalcDirection(contact, hitBack);
            float bumpForce = CalcBumpForce(hitHead, hitBack);
            Vector3 impactForce = CalcImpactForce(direction, bumpForce, hitHead, hitBack);

            // The bull's rigidbody object is reported as the source when one is assigned;
            // otherwise the other collider's object is used.
            GameObject instigator = rigidbody != null ? rigidbody.gameObject : collision.collider.gameObject;
            fgcc.ApplyExternalForce(contact.normal, impactForce, contact.point, instigator, canStun);
            OnPlayerCollision?.Invoke();
        }
        else if (!collision.AreContactNormalsApproximatelyInDirection(transform.up))
        {
            var force = contact.normal;
            force.y = 0;
            // The vertical part is zeroed so the push is horizontal only. VelocityChange applies
            // it regardless of mass.
            rigidbody.AddForceMT(force * seperationForce, ForceMode.VelocityChange);

            //Only if static or no rigidbody (so doesn't eg. bump into a snowball)
            if (contact.otherCollider.gameObject.isStatic || contact.otherCollider.attachedRigidbody == null)
            {
                OnChargeCancel?.Invoke();
            }
        }
    }

    bool InsideCollider(Collision collision, Collider collider)
    {
        foreach (var contactPoint in collision.contacts)
        {
            if (collider.bounds.Contains(contactPoint.point))
            {
                return true;
            }
        }
        return false;
    }

    Vector3 CalcDirection(ContactPoint contact, bool hitBack)
    {
        Vector3 direction = -contact.normal;
        if (hitBack)
        {
            // A back hit adds a sideways push toward the side of the bull where the contact lies,
            // judged by the sign of its local x. For example, a contact at local x = 0.5 adds
            // transform.right to the reversed normal.
            direction += transform.InverseTransformPoint(contact.point).x > 0 ? transform.right : -transform.right;
        }
        return direction;
    }

    float CalcBumpForce(bool hitHead, bool hitBack)
    {
        if (hitHead || hitBack)
        {
            // Back hits use the head force values too; only pure body hits use the body values.
            return rmiController.BullCharging ? chargeHeadBumpForce : normalHeadBumpForce;
        }
        else
        {
            return rmiController.BullCharging ? chargeBodyBumpForce : normalBodyBumpForce;
        }
    }

    Vector3 CalcImpactForce(Vector3 direction, float bumpForce, bool hitHead, bool hitBack)
    {
        Vector3 impactForce = direction * bumpForce;
        if (hitHead || hitBack)
        {
            if (rmiController.BullCharging)
            {
                // During a charge the same magnitude is split between the hit direction and
                // straight up. With a ratio of 0.25 and a force of 40, the direction gets 30 and
                // up gets 10.
                impactForce = direction * bumpForce * ( 1f - chargeHeadBumpForceLiftRatio );
                impactForce += Vector3.up * bumpForce * chargeHeadBumpForceLiftRatio;
            }
        }
        return impactForce;
    }
}
