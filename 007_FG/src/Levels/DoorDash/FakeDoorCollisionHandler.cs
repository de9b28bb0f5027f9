/*
 * Pushes a slow-moving Fall Guy back off a fake door and passes each collision to the door's hit
 * effects when they are set.
 */
using FG.Common;
using UnityEngine;

namespace Levels.DoorDash
{
	public class FakeDoorCollisionHandler : FGBehaviour
	{
		[SerializeField]
		private float _doorBumpBackForce = 200f;

		[SerializeField]
		private float _velocityLimit = 25f;

		[SerializeField]
		private FakeDoorCollisionVFX _fakeDoorVFXHandler;

		private float _velocityLimitSquared;

		void Awake()
		{
			// The limit is squared once so that each hit can be checked against sqrMagnitude
			// without a square root: 25 becomes 625.
			_velocityLimitSquared = _velocityLimit * _velocityLimit;
		}

		void OnCollisionEnter(Collision collision)
		{
			if(GameState.IsPlayerOrRagdollCollider(collision.collider, out FallGuysCharacterController fgcc))
			{
				if(fgcc != null)
				{
					TryBumpBackFallGuy(collision, fgcc);
				}
			}
			if(_fakeDoorVFXHandler != null)
			{
				_fakeDoorVFXHandler.HandleFakeDoorHit(fgcc);
			}
		}

		private void TryBumpBackFallGuy(Collision collision, FallGuysCharacterController fgcc)
		{

			// Only characters under the speed limit are bumped. The push runs opposite to the
			// first contact's normal, at 200 by default.
			if(fgcc.RigidBody.velocity.sqrMagnitude < _velocityLimitSquared)
			{
				ContactPoint contact = collision.GetContact(0);
				fgcc.ApplyExternalForce(contact.normal, -contact.normal * _doorBumpBackForce, contact.point, this.CachedGameObject);
			}
		}
	}
}
