/*
 * Bumper that pushes a player along a configured direction with an impulse. It can refuse hits
 * that don't come from the side opposite that direction, and records per player the time of each
 * bump.
 */
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_DirectionalBumper : COMMON_Bumper
    {
        #region fields
        [SerializeField]
        private Vector3 _bumpDirection = Vector3.up;

        [Tooltip("Only bump the player if they collide with the object in the opposite direction to BumpDirection.")]
        [SerializeField]
        private bool _onlyBumpInOppositeDirection = true;
        #endregion

        /*======================================================================================================================================================*/
        protected override bool IsValidPlayerCollision(out FallGuysCharacterController fgcc, Collision collision)
        {
            if (_onlyBumpInOppositeDirection)
            {
                // && binds before ||, so a ragdoll collider counts only when _bumpRagdollColliders
                // is set; a force-receptive player collider always counts. Either way the hit must
                // also come from -_bumpDirection.
                return (_bumpRagdollColliders && GameState.IsForceReceptivePlayerOrRagdollCollider(collision.collider, out fgcc) || GameState.IsForceReceptivePlayerCollider(collision.collider, out fgcc)) && collision.IsCollisionFromDirection(-_bumpDirection, 10f);
            }
            else
            {
                return base.IsValidPlayerCollision(out fgcc, collision);
            }
        }

        protected override void ApplyForce(Collision collision, FallGuysCharacterController fgcc)
        {
            // Only the first contact point is used as the force position.
            var contact = collision.GetContact(0);

            MIVAREX.Utility.GDbg.DebugLog($"Applying external force to: {collision.collider}");
            // Falls back to the collided object when no bumper collider is assigned.
            var bumperObj = _collider != null ? _collider.gameObject : collision.collider.gameObject;
            // _bumpDirection is passed unnormalised, so its length also scales _bumpForceApplied.
            fgcc.ApplyExternalForce(_bumpDirection, _bumpDirection * _bumpForceApplied, contact.point, bumperObj, _shouldRagdollPlayers, ForceMode.Impulse, false);

            // Stores the bump time in the base class's per-player map.
            _fallGuyLastCollision[fgcc] = Time.time;
        }
    }
}
