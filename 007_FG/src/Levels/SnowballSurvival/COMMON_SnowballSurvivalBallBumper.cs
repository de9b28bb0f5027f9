/*
 * Pushes away whatever hits this bumper. Players that can receive force get an impulse along the
 * negated contact normal. The vertical part of that direction is reshaped by a curve, and the push
 * is weakened while the player is airborne. Other objects whose tag is in the configured list get
 * a velocity change along the same direction.
 */
using System;
using FG.Common;
using UnityEngine;

namespace Levels.SnowballSurvival
{
    public class COMMON_SnowballSurvivalBallBumper : FGBehaviour
    {
        [SerializeField]
        private float _playerBumpForceModifier;

        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float _playerAerialModifer = 0.5f;

        [SerializeField]
        private AnimationCurve _playerYImpactCurve;

        [SerializeField]
        private bool _shouldRagdollPlayers;

        [SerializeField]
        [Tooltip("Non-player objects with any of these tags will have the bounce force applied on collision")]
        private TagListScriptableObject _validDynamicObjectTags;
        
        [SerializeField]
        private float _dynamicObjectBumpForceModifier;

        private void OnCollisionEnter(Collision collision)
        {
            if (GameState.IsForceReceptivePlayerCollider(collision.collider, out FallGuysCharacterController fgcc))
            {
                ContactPoint cp = collision.GetContact(0);
                
                Vector3 normalisedNormal = -cp.normal;
                // The curve remaps only Y, and the vector is then renormalized. If the negated
                // normal is (0.6, 0.8, 0) and the curve maps 0.8 to 0.2, the direction becomes
                // about (0.95, 0.32, 0).
                normalisedNormal.y = _playerYImpactCurve.Evaluate(normalisedNormal.y);
                normalisedNormal.Normalize();
                
                // A modifier of 20 gives 20 on the ground and 10 in the air with the default
                // aerial factor of 0.5.
                float bumpForceMult = fgcc.IsTouchingGround ? _playerBumpForceModifier : _playerBumpForceModifier * _playerAerialModifer;
                Vector3 bumpForce = normalisedNormal * bumpForceMult;

                fgcc.ApplyExternalForce(cp.normal, bumpForce, cp.point, CachedGameObject,
                    _shouldRagdollPlayers, ForceMode.Impulse, false);
            }
            else if (_validDynamicObjectTags != null && _validDynamicObjectTags.Contains(collision.gameObject.tag))
            {
                ContactPoint cp = collision.GetContact(0);
                
                Vector3 normalisedNormal = -cp.normal;
                
                Vector3 bumpForce = normalisedNormal * _dynamicObjectBumpForceModifier;

                // VelocityChange ignores mass, so light and heavy tagged objects gain the same
                // speed.
                collision.rigidbody.AddForceMT(bumpForce, ForceMode.VelocityChange);
            }
        }
    }
}
