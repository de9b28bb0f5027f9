/*
 * Offline active teleport state that updates on the client and moves the character by writing its
 * transform and rigidbody directly instead of going through a networked transform. Its ID is set
 * to match the networked active state.
 */
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class OfflineMotorFunctionTeleportStateActive : MotorFunctionTeleportStateActive
    {
        public OfflineMotorFunctionTeleportStateActive() : base(isServerOnlyUpdateState: false)
        {
            //Use the base state's id so this state stands in for it, we need to override the cachedId
            _cachedId = typeof(MotorFunctionTeleportStateActive).GetHashCode();
        }

        protected override void RepositionCharacter(Vector3 pos, Quaternion rot)
        {
            MotorAgent.Character.CachedTransform.SetPositionAndRotation(pos, rot);
            Rigidbody rigidbody = MotorAgent.Character.RigidBody;

            if (rigidbody != null)
            {
                rigidbody.position = pos;
                rigidbody.rotation = rot;
                // Velocities are zeroed so the character does not keep momentum from before the
                // teleport.
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
            }

            // Begin also clears the speed boost; this call makes RepositionImmediately, which
            // skips Begin, clear it as well.
            MotorAgent.SpeedBoostManager.ClearSpeedBoost();
        }

        public void RepositionImmediately(Vector3 pos, Quaternion rot)
        {
            RepositionCharacter(pos, rot);
        }
    }
}
