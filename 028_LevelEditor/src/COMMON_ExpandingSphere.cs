/*
 * Gives players touching this sphere a push: a player standing on top is launched along the
 * sphere's up axis, and a player touching the side gets a horizontal acceleration. Awake
 * subscribes OnCollisionStay to the ColliderEvents relay and OnDestroy unsubscribes it. CanBump
 * gates every push, so nothing happens until another caller sets it. SetScale sends each scale
 * proportion to both the base expander and the visuals.
 */
using Cinemachine.Utility;
using Levels.Obstacles;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework.ExtensionMethods;

public class COMMON_ExpandingSphere : Levels.Obstacles.COMMON_Expander
{
    /// <summary>
    /// Angle tolerance handed to IsCollisionFromAbove to decide whether a contact counts as
    /// standing on top of the sphere.
    /// </summary>
    private const float StandingContactAngleDeviationAllowance = 35f;

    /// <summary>
    /// Speed along the sphere's up axis given to a player who is standing on top.
    /// </summary>
    [SerializeField] private float _upVelocityMagnitude;
    [SerializeField] private float _horizontalBumpForce;

    [SerializeField, HideInNormalInspector] private SphereCollider _sphereCollider;
    [SerializeField, HideInNormalInspector] private ColliderEvents _colliderEvents;

    [SerializeField, HideInNormalInspector] private COMMON_ExpandingSphereVisuals _expandingSphereVisuals;

    public bool CanBump { get; set; }

    protected override void Awake()
    {
        base.Awake();
        // The visuals receive the expanded size multiplier before SetScale starts sending them
        // proportions.
        _expandingSphereVisuals.InitSizeMultiplier(_expandedSizeMultiplier);

        if (_colliderEvents != null)
        {
            _colliderEvents.OnCollisionStayAction += OnCollisionStay;
        }
        else
        {
            GDbg.DebugLogError("[COMMON_ExpandingSphere] Collider Events was null so OnCollisionStay was not registered to.");
        }
    }

    private void OnDestroy()
    {
        if (_colliderEvents != null)
        {
            _colliderEvents.OnCollisionStayAction -= OnCollisionStay;
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        FallGuysCharacterController fgcc;
        // The contact is ignored while CanBump is false or when the collider is not a
        // force-receptive player, and fgcc is only used after this check has passed.
        if (!CanBump || !GameState.IsForceReceptivePlayerCollider(collision.collider, out fgcc))
        {
            return;
        }

        Rigidbody rb = collision.collider.attachedRigidbody;

        // The contact counts as from above when it lies within
        // StandingContactAngleDeviationAllowance of the sphere's up axis.
        if (collision.IsCollisionFromAbove(CachedTransform, StandingContactAngleDeviationAllowance))
        {
            rb.SetProjectedVelocity(CachedTransform.up, _upVelocityMagnitude);
        }
        else
        {
            // Only the first contact point decides the push direction.
            ContactPoint point = collision.GetContact(0);

            // The contact normal is flattened onto the plane perpendicular to up, normalized and
            // negated. For example, normal (1, 0.5, 0) with up (0, 1, 0) projects to (1, 0, 0),
            // which gives (-1, 0, 0).
            Vector3 point2Center = -point.normal.ProjectOntoPlane(CachedTransform.up).normalized;
            Vector3 bumpForce = point2Center * _horizontalBumpForce;

            // ForceMode.Acceleration makes the push independent of the player's mass.
            fgcc.ApplyExternalForce(
                point2Center,
                bumpForce,
                point.point,
                CachedGameObject,
                false,
                ForceMode.Acceleration
            );
        }
    }
    
    protected override void SetScale(float proportion)
    {
        base.SetScale(proportion);
        _expandingSphereVisuals.SetVisualScale(proportion);
    }
}
