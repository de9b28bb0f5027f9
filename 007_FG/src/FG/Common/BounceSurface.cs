/*
 * Turns the parent object's colliders into bounce pads. Awake registers each parent collider with
 * the physics manager against this component. When a player hits one, HandlePlayerCollision works
 * out an exit velocity along the surface normal, applies it to the player's rigidbody, resets some
 * movement state, and plays vibration and audio feedback. Exit speed moves toward a target speed
 * on each bounce: faster hits are scaled down, slower ones scaled up, and the result is then
 * clamped to the minimum and maximum.
 */
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Put this on a floor to cause it to act with the bouncing floors/bumpers behaviour.
    /// </summary>
    [DisallowMultipleComponent]
    public class BounceSurface : MonoBehaviour
    {
        [Tooltip("Bounce velocity will tend towards this value with each bounce.")]
        [SerializeField]
        private float _targetVelocityMagnitude = 35;
        /// <summary>
        /// Lower bound of the final clamp, and also the point where the audio velocity parameter
        /// reads 0.
        /// </summary>
        [SerializeField]
        private float _minimumMagnitudeBounce = 10;
        /// <summary>
        /// Upper bound of the final clamp, applied after the target-seeking scale.
        /// </summary>
        [SerializeField]
        private float _maximumMagnitudeBounce = 100;
        /// <summary>
        /// Multiplies speeds at or below the target, but the result never goes past the target.
        /// </summary>
        [SerializeField]
        private float _bounceUpscaleFactor = 1.5f;
        /// <summary>
        /// Multiplies speeds above the target, but the result never drops below the target.
        /// </summary>
        [SerializeField]
        private float _bounceDownscaleFactor = 0.8f;

        /// <summary>
        /// Given in local space and normalised in Awake. TransformVector also applies the
        /// transform's scale, so CalculateBounceVelocity normalises it again.
        /// </summary>
        [SerializeField, ShowIf("_useSurfaceNormalOverride")]
        private Vector3 _surfaceNormalOverride;
        [SerializeField]
        private bool _useSurfaceNormalOverride = false;

        private void Awake()
        {
            // The colliders that get registered live on the parent, so with no parent there is
            // nothing to register.
            if (transform.parent == null)
            {
                Debug.LogError(string.Format("{0} on gameobject [{1}] has no parent. {2} should always be a child of an object with at least one collider.", GetType(), name, GetType()));
                return;
            }

            // Only the parent's own colliders are taken, not colliders on this object or on
            // siblings.
            var colliders = transform.parent.GetComponents<Collider>();
            if (colliders.Length == 0)
            {
                Debug.LogError(string.Format("{0} on gameobject [{1}] found no colliders on its parent.", GetType(), name));
                return;
            }

            foreach (var collider in colliders)
            {
                PhysicsManager.Instance.RegisterBounceSurface(collider, this);
            }
            transform.parent.gameObject.layer = LayersConsts.DYNAMIC_OBJECT_INT;
            // Normalised once here so it is ready for every collision; a zero vector stays zero.
            _surfaceNormalOverride = _surfaceNormalOverride.normalized;
        }

        public void HandlePlayerCollision(Collision collision, FallGuysCharacterController fgcc)
        {
            // The negation gives the entrance velocity; CalculateBounceVelocity measures it
            // against the inward normal.
            Vector3 entranceVelocity = -collision.relativeVelocity;
            Vector3 surfaceNormal = _useSurfaceNormalOverride ? transform.TransformVector(_surfaceNormalOverride) : collision.GetContact(0).normal;
            Vector3 exitingVelocity = CalculateBounceVelocity(entranceVelocity, surfaceNormal);
            RigidbodyUtils.SetProjectedVelocity(fgcc.RigidBody, exitingVelocity);

            fgcc.ResetLastSurfaceNormal();
            fgcc.ResetDiveIfDiving();
            fgcc.IncrementBounceRagdollResetCounter();

            // With a target of 35, an upward exit speed of 35 gives 1. The value can go above 1 or
            // below 0, depending on the exit direction.
            var inputIntensity = exitingVelocity.y / _targetVelocityMagnitude;
            FallGuysCharacterControllerInput.RequestVibration(fgcc, inputIntensity);

            var fmodEventInstance = AudioManager.CreateAudioEvent(fgcc.IsLocalPlayer ? AudioManager.EventMasterData.BouncingFloorBounce2D : AudioManager.EventMasterData.BouncingFloorBounce3D, transform.position);
            if (fmodEventInstance != null)
            {
                // InverseLerp maps the exit speed from the minimum..target range onto 0..1,
                // clamped. With 10..35, an exit speed of 22.5 gives 0.5.
                fmodEventInstance.Value.setParameterByName(AudioManager.EventMasterData.BouncingFloorVelocityParam, Mathf.InverseLerp(_minimumMagnitudeBounce, _targetVelocityMagnitude, exitingVelocity.magnitude));
                fmodEventInstance.Value.start();
                // Releasing right after start lets FMOD free the instance once playback ends.
                fmodEventInstance.Value.release();
            }
        }

        /// <summary>
        /// The speed into the surface and the absolute vertical speed are compared, and the larger
        /// one is used. The result always lies along the normal, so any sideways motion is dropped.
        /// Example with target 35, up 1.5, down 0.8, clamp 10..100: 20 becomes min(35, 30) = 30; 50
        /// becomes max(35, 40) = 40; 4 becomes 6, then is clamped to 10.
        /// </summary>
        public Vector3 CalculateBounceVelocity(Vector3 entranceVelocity, Vector3 surfaceNormal)
        {
            surfaceNormal = surfaceNormal.normalized;
            var baseMagnitude = Vector3.Dot(entranceVelocity, -surfaceNormal);
            // The vertical speed keeps a steep fall bouncing hard even when the normal is tilted
            // away from it.
            var abs_y = Mathf.Abs(entranceVelocity.y);  // consider the Y factor
            var outputMagnitude = Mathf.Max(baseMagnitude, abs_y);
            float newMagnitude;
            if (outputMagnitude > _targetVelocityMagnitude)
            {
                newMagnitude = Mathf.Max(_targetVelocityMagnitude, outputMagnitude * _bounceDownscaleFactor);
            }
            else
            {
                newMagnitude = Mathf.Min(_targetVelocityMagnitude, outputMagnitude * _bounceUpscaleFactor);
            }
            newMagnitude = Mathf.Clamp(newMagnitude, _minimumMagnitudeBounce, _maximumMagnitudeBounce);
            return newMagnitude * surfaceNormal;
        }
    }
}
