/*
 * Bumps players who touch an expanding sphere once bumping is allowed and its growth has
 * physically begun. Collision stay and exit callbacks come from a ColliderEvents component that
 * Awake subscribes to. Contacts from above launch the player upward. Side contacts push them
 * horizontally, either with a fixed force or, in deoverlap mode, with a speed that clears the
 * overlap within one physics step. In deoverlap mode, exit caps the upward and outward speeds
 * again, and SetScale keeps the visuals and the bump gate in step with the scale.
 */
using UnityEngine;
using Cinemachine.Utility;
using Events;
using MIVAREX.Utility;
using TMPro;
using UnityEngine.Events;

namespace Levels.Obstacles
{
    public class COMMON_ExpandingSphere : COMMON_Expander
    {
        /// <summary>
        /// Stays false while the expansion curve still evaluates to zero, so no one is bumped
        /// before the scale curve rises.
        /// </summary>
        private bool _hasPhysicallyBegunExpansion = false;

        public bool CanBump { get; set; }

        [SerializeField]
        private float _upVelocityMagnitude;

        /// <summary>
        /// Switches both contact cases from fixed values to speeds computed from the overlap, and
        /// turns on the speed caps in OnCollisionExit.
        /// </summary>
        [SerializeField]
        private bool _forciblyDeoverlapPlayers;

        [SerializeField]
        private float _horizontalBumpForce;

        [SerializeField]
        private float _horizontalVelocityMaxMagnitude;

        [SerializeField, HideInNormalInspector]
        private SphereCollider _sphereCollider;
        
        [SerializeField, HideInNormalInspector]
        private ColliderEvents _colliderEvents;

        [SerializeField, HideInNormalInspector]
        private COMMON_ExpandingSphereVisuals _expandingSphereVisuals;

        private const float StandingContactAngleDeviationAllowance = 35f;
        
        protected override void Awake()
        {
            base.Awake();
            _expandingSphereVisuals.InitSizeMultiplier(_expandedSizeMultiplier);
            if (_colliderEvents != null)
            {
                _colliderEvents.OnCollisionStayAction += OnCollisionStay;
                _colliderEvents.OnCollisionExitAction += OnCollisionExit;
            }
            else
            {
                Debug.LogError("[COMMON_ExpandingSphere] Collider Events was null so OnCollisionStay was not registered to.");
            }
        }

        void OnDestroy()
        {
            if (_colliderEvents != null)
            {
                _colliderEvents.OnCollisionStayAction -= OnCollisionStay;
                _colliderEvents.OnCollisionExitAction -= OnCollisionExit;
            }
        }
        
        private void OnCollisionStay(Collision collision)
        {
            if (!CanBump || !_hasPhysicallyBegunExpansion || !GameState.IsForceReceptivePlayerCollider(collision.collider, out var fcc))
                return;

            var otherRb = collision.collider.attachedRigidbody;

            var contactPoint = collision.GetContact(0);

            if (CollisionExtensions.IsCollisionFromAbove(collision, CachedTransform, StandingContactAngleDeviationAllowance))
            {
                float launchBoostAmount;

                if (_forciblyDeoverlapPlayers)
                {
                    var overlapDirection = Vector3.up;
                    var playerHeight = fcc.transform.position.y;
                    var distanceToContact = contactPoint.thisCollider.bounds.max.y - playerHeight;

                    // The gap from the player's height to the sphere top, divided by the fixed
                    // step, is the speed that closes it in one step: a 0.1 gap at 0.02 s needs 5,
                    // so with _upVelocityMagnitude 8 the boost stays 8.
                    launchBoostAmount = Mathf.Max(_upVelocityMagnitude, distanceToContact / GameState.SimulationFixedDeltaTime);
                }
                else
                {
                    launchBoostAmount = _upVelocityMagnitude;
                }

                // Only raises the upward speed; a player already rising faster is left alone, and
                // effects fire only when a boost is applied.
                if (Vector3.Dot(CachedTransform.up, otherRb.velocity) < launchBoostAmount)
                {
                    otherRb.SetProjectedVelocity(CachedTransform.up, launchBoostAmount);
                    fcc.ApplyExternalForceEffects(CachedTransform.up, CachedTransform.up * launchBoostAmount, contactPoint.point, CachedGameObject);
                }
            }
            else
            {
                var horizontalDirection = -contactPoint.normal.ProjectOntoPlane(CachedTransform.up).normalized;

                if (_forciblyDeoverlapPlayers)
                {
                    if (Physics.ComputePenetration(contactPoint.otherCollider, contactPoint.otherCollider.transform.position, contactPoint.otherCollider.transform.rotation,
                            contactPoint.thisCollider, contactPoint.thisCollider.transform.position, contactPoint.thisCollider.transform.rotation,
                            out var overlapDirection, out var overlapDistance))
                    {
                        // Penetration depth turned into the speed that removes it in one step,
                        // scaled by how closely the separation direction lines up with the
                        // horizontal push.
                        var overlapDistanceIntoDirection = overlapDistance / GameState.SimulationFixedDeltaTime;
                        var launchBoostAmount = Vector3.Dot(horizontalDirection, overlapDirection) * overlapDistanceIntoDirection;

                        if (Vector3.Dot(horizontalDirection, otherRb.velocity) < launchBoostAmount)
                        {
                            otherRb.SetProjectedVelocity(horizontalDirection, launchBoostAmount);
                        }
                    }
                }
                else
                {
                    // Without deoverlap, side contacts get a fixed force on every stay callback.
                    var horizontalForceVec = horizontalDirection * _horizontalBumpForce;
                    fcc.ApplyExternalForce(horizontalDirection, horizontalForceVec, contactPoint.point, CachedGameObject);
                }
            }
        }

        private void OnCollisionExit(Collision collision)
        {
            // Caps apply only in deoverlap mode, where stay callbacks can set large one-step
            // separation speeds.
            if (!_forciblyDeoverlapPlayers || !GameState.IsForceReceptivePlayerCollider(collision.collider, out var fcc))
                return;

            if (Vector3.Dot(CachedTransform.up, fcc.RigidBody.velocity) > _upVelocityMagnitude)
            {
                var vel = fcc.RigidBody.velocity;
                collision.collider.attachedRigidbody.SetProjectedVelocity(CachedTransform.up, _upVelocityMagnitude);
            }

            // Outward direction from the physics transform to the player, flattened against up;
            // speed along it is cut back to _horizontalVelocityMaxMagnitude.
            var horizontalDirection = (fcc.transform.position - _physicsTransform.position).ProjectOntoPlane(CachedTransform.up).normalized;

            if (Vector3.Dot(fcc.RigidBody.velocity, horizontalDirection) > _horizontalVelocityMaxMagnitude)
            {
                collision.collider.attachedRigidbody.SetProjectedVelocity(horizontalDirection, _horizontalVelocityMaxMagnitude);
            }
        }

        protected override void SetScale(float proportion)
        {
            base.SetScale(proportion);
            
            _expandingSphereVisuals.SetVisualScale(proportion);
            // Example: with a curve that stays at 0 until proportion 0.2, bumping starts only
            // after the scale passes 0.2; without a curve it starts at once.
            _hasPhysicallyBegunExpansion = !_useExpansionCurve || _expansionCurve.Evaluate(proportion) > 0f;
        }
    }
}
