/*
 * Bumps force-receptive players, and optionally their ragdoll colliders, away from the surface
 * they hit with an impulse along the reversed contact normal. The impulse is reduced in the air
 * and reshaped per axis in the frame of a reference rotation captured in Awake.
 */
using FG.Common;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_PendulumBumper : FGBehaviour
    {
        [SerializeField] private float _bumpForce;
        [SerializeField] private bool _shouldRagdollPlayers;
        private Quaternion _originalRotation;
        
        [SerializeField][Tooltip("This can be left null to simply reference the current transform.")] private Transform _localAxisReference;

        [SerializeField][Header("Limit Force To Local Axises")] private bool _useX = true;
        [SerializeField] private bool _useY = true;
        [SerializeField] private bool _useZ = true;
        
        [SerializeField] private float _aerialModifer = .5f;
        [SerializeField] private float _minLimitedValue;
        
        [SerializeField] private float _verticalityImpactFactor;

        [SerializeField] private bool _bumpRagdollColliders;

        void Awake()
        {
            if (_localAxisReference == null)
            {
                _localAxisReference = transform;
            }
            
            // Captured once, so later rotation of the reference transform does not change which
            // axes are kept.
            _originalRotation = _localAxisReference.rotation;
        }
        
        void OnCollisionEnter(Collision collision)
        {
            // When _bumpRagdollColliders is false the first check is skipped, and the
            // player-collider check alone decides and fills fgtc.
            bool isBumpableObject = (_bumpRagdollColliders && GameState.IsForceReceptivePlayerOrRagdollCollider(collision.collider, out FallGuysCharacterController fgtc)) ||
                                    GameState.IsForceReceptivePlayerCollider(collision.collider, out fgtc);
            
            if (isBumpableObject)
            {
                ContactPoint contactPoint = collision.GetContact(0);
                Vector3 normal = -contactPoint.normal;
                
                // Example: _bumpForce 20 with the default 0.5 modifier gives 10 while airborne.
                float finalBumpForce = fgtc.IsTouchingGround ? _bumpForce : _bumpForce * _aerialModifer;
                
                Vector3 bumpForce = normal * finalBumpForce;
                
                // The force is moved into the reference frame so each local axis can be kept,
                // zeroed or replaced before rotating back.
                Vector3 localBumpForce = Quaternion.Inverse(_originalRotation) * bumpForce;
                localBumpForce = localBumpForce.ReplaceComponents(
                    _useX ? ScaledForceComponent(localBumpForce.x) : 0,
                    _useY ? ScaledForceComponent(localBumpForce.y) : _verticalityImpactFactor * Mathf.Abs(localBumpForce.z),
                    _useZ ? ScaledForceComponent(localBumpForce.z) : 0);
                
                bumpForce = _originalRotation * localBumpForce;
                
                fgtc.ApplyExternalForce(contactPoint.normal, bumpForce, contactPoint.point, CachedGameObject, _shouldRagdollPlayers, ForceMode.Impulse, false);
            }
        }

        /// <summary>
        /// Maps v to v·(1 - m) + m. With m = 0.2, a component of 10 becomes 8.2 and 0 becomes 0.2.
        /// </summary>
        private float ScaledForceComponent(float normalizedValue)
        {
            normalizedValue *= (1 - _minLimitedValue);
            normalizedValue += _minLimitedValue;

            return normalizedValue;
        }
    }
}
