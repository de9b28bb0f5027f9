using FG.Common;
using FG.Common.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_ObstacleKnockback : FGBehaviour
    {
        [SerializeField] private ObstacleKnockbackConfig _knockbackConfig;

        private void Start()
        {
            GDbg.assert(_knockbackConfig != null,
                $"[{nameof(COMMON_ObstacleKnockback)}] Variable _knockbackConfig on object {name} is missing a reference. Please assign or the component will not function!", gameObject);
        }

        /// <summary>
        /// Applies configured knockback to the provided player's physics controller.
        /// </summary>
        /// <param name="fgcc">The player controller to apply knockback to</param>
        public void ApplyKnockback(FallGuysCharacterController fgcc)
        {
            if (_knockbackConfig == null)
            {
                return;
            }

            Vector3 xzKnockbackDir = GetXZKnockbackDirection(fgcc);
            // The XZ direction is scaled by the horizontal force, then the vertical force is added
            // on its own. The Y force applies even when the direction is zero.
            Vector3 fgccKnockbackDir = xzKnockbackDir * _knockbackConfig.KnockbackXZForce;
            fgccKnockbackDir.y += _knockbackConfig.KnockbackYForce;
            fgcc.SetVelocity(fgccKnockbackDir, fgcc.transform.position, gameObject, _knockbackConfig.KnockbackShouldRagdoll);
        }
        
        /// <summary>
        /// Applies configured knockback to the provided physics object's Rigidbody.
        /// </summary>
        /// <param name="obj">The physics object to apply knockback to</param>
        /// <param name="rb">The physics object's rigidbody to apply knockback to</param>
        public void ApplyKnockback(FGBehaviour obj, Rigidbody rb)
        {
            if (_knockbackConfig == null)
            {
                return;
            }
            
            Vector3 xzKnockbackDir = GetXZKnockbackDirection(obj, rb);
            Vector3 objKnockbackVector = xzKnockbackDir * _knockbackConfig.KnockbackXZForce;
            objKnockbackVector.y += _knockbackConfig.KnockbackYForce;
            // Velocity is replaced rather than added to, so the object's previous motion is
            // discarded.
            rb.velocity = objKnockbackVector;
        }
        
        private Vector3 GetXZKnockbackDirection(FallGuysCharacterController fgcc)
        {
	        if (_knockbackConfig == null)
	        {
		        return Vector3.zero;
	        }

	        if (_knockbackConfig.KnockbackXZDirection == ObstacleKnockbackDirection.OppositeOfObjectForwardVelocity)
	        {
		        //For projecting FGCC velocity onto the XZ plane, we can just take the vector's X and Z values,
		        //because the player isn't expected to have a Y orientation.
		        //And we don't currently care about extreme orientations like lying down flat on the platform either.

		        //BAUAU-13973 If the FGCC has 0 relevant velocity, attempt to infer a knockback vector from relevant inherited velocity.
		        Vector3 relativeVector = fgcc.XZVelocity.sqrMagnitude > 0 
			        ? fgcc.XZVelocity 
			        : fgcc.XZInheritedVelocity.sqrMagnitude > 0 
				        ? fgcc.XZInheritedVelocity 
				        : fgcc.CachedTransform.forward;
		        relativeVector.Normalize();
		        return -relativeVector;
	        }

	        // Every other direction mode uses the shared rigidbody path.
	        return GetXZKnockbackDirection(fgcc, fgcc.RigidBody);
        }
        
        private Vector3 GetXZKnockbackDirection(FGBehaviour obj, Rigidbody rb)
        {
	        Vector3 knockbackUnitVector = Vector3.zero;
	        
	        if (_knockbackConfig != null)
	        {
		        switch (_knockbackConfig.KnockbackXZDirection)
		        {
			        //For an FGCC, if we're hitting this code path, we still want to be able to apply knockback to non-FGCC objects.
			        //This is handled via this second method.
			        case ObstacleKnockbackDirection.OppositeOfObjectForwardVelocity:
				        
				        //For projecting Rigidbody velocity onto the XZ plane, we can just take the vector's X and Z values,
				        //because the object isn't expected to have a Y orientation.
				        //And we don't currently care about extreme orientations like lying down flat on the platform either.
				        Vector3 relativeRbVector = rb.velocity.sqrMagnitude > 0 ? rb.velocity : obj.CachedTransform.forward;
				        // Y is dropped before normalising so that vertical speed cannot shorten
				        // the horizontal push.
				        relativeRbVector.y = 0;
				        relativeRbVector.Normalize();
				        knockbackUnitVector = -relativeRbVector;
				        break;

			        case ObstacleKnockbackDirection.OutwardRelativeToObstacleCentre:
				        Vector3 outwardObjVector = obj.CachedTransform.position - gameObject.transform.position;
				        // An object exactly at the centre gives a zero vector, so there is no
				        // horizontal knockback.
				        knockbackUnitVector = new Vector3(outwardObjVector.x, 0, outwardObjVector.z).normalized;
				        break;
			        
			        case ObstacleKnockbackDirection.ForwardRelativeToObstacleOrientation:
				        knockbackUnitVector = gameObject.transform.forward;
				        break;
			        
			        case ObstacleKnockbackDirection.BackwardRelativeToObstacleOrientation:
				        knockbackUnitVector = -gameObject.transform.forward;
				        break;

			        case ObstacleKnockbackDirection.ConstantGlobalDirection:
				        // The configured direction is normalised, so only its direction matters
				        // and not its length.
				        knockbackUnitVector = _knockbackConfig.GlobalKnockbackDirection;
				        knockbackUnitVector.Normalize();
				        break;
		        }
	        }

	        return knockbackUnitVector;
        }
    }
}
