/*
 * Drives a physics body through a ConfigurableJoint so that it follows an animated bone, and
 * blends the bone back toward the simulated body. Init must run first. It caches the joint's
 * starting local rotation, the connected body's transform, the connected anchor and the pinned
 * centre of mass, and the other methods rely on these. Each tick, UpdatePhysicalAndVisualPose
 * turns the bone's world pose into joint targets relative to the connected body, then writes a
 * blend of the simulated pose back onto the bone. UpdatePinStrength and UpdateCenterOfMass scale
 * the drive, the mass ratio and the centre of mass by a pin multiplier, and Reset snaps the body
 * to its rest pose at full pin.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

namespace FG.Common.Character
{
    /// <summary>Represents a simulated rigidbody and joint that follows the animation</summary>
    [Serializable]
    public sealed class RagdollJoint
    {
        public ColliderEvents ColliderEvents => _cachedColliderEvents;

        public enum ID
        {
            UpperBody,
            ArmLeft,
            ArmRight
        }

        public bool IsEnabled => _isEnabled;

        /// <summary>
        /// Base drive strength; CalculateJointStrength multiplies it by rigidbody mass and by the
        /// square of the pin product.
        /// </summary>
        [Tooltip("The maximum amount of rotational force to apply to get the muscle to match the animation")]
        public float MuscleStrength = 100;

        /// <summary>
        /// Used by UpdateCenterOfMass at pin strength 0; at pin strength 1 the Y value captured by
        /// Init is used instead.
        /// </summary>
        [Tooltip("Y value of center of mass in local space, to use when unpinned")]
        public float CenterOfMassYUnpinned = 0.5f;

        [Range(0, 3)]
        [Tooltip(
                "Pin multiplier for this individual muscle (i.e. how wobbly the muscle). This gets multiplied by the JointPinStrength and OverallPinStrength, to get " +
                "the final pin strength.")]
        public float PinStrength = 1.0f;

        public CollisionDetectionMode DefaultNonKinematicCollisionDetectionMode { get; set; } = CollisionDetectionMode.Discrete;
        public Rigidbody RigidBody => _rigidbody;
        public Transform CachedTransform => _cachedTransform;
        public Collider CachedCollider => _cachedCollider;

        /// <summary>
        /// Its pose is what the bone blends toward, and what Reset and SetRagdollToAnimationPose
        /// write.
        /// </summary>
        [Tooltip("The transform containing the rigidbody that represents this joint.")] [SerializeField]
        private Transform _cachedTransform = default;

        /// <summary>
        /// UpdatePhysicalAndVisualPose both reads this bone's pose and, when the blend is above 0,
        /// overwrites it.
        /// </summary>
        [Tooltip("The corresponding bone in the animation that this joint represents")]
        public Transform Animation = default;

        /// <summary>
        /// Its connectedBody must be assigned before Init, which dereferences it; every target is
        /// expressed relative to that body.
        /// </summary>
        [SerializeField] private ConfigurableJoint _physicsJoint = default;
        [SerializeField] private Rigidbody         _rigidbody    = default;
        [SerializeField] private Collider          _cachedCollider;
        [SerializeField] private ColliderEvents    _cachedColliderEvents;

        private bool      _isEnabled = true;
        private Transform _connectedBodyTransform;
        private Vector3   _connectedAnchor;

        private Quaternion _startLocalRotation;
        private float      _centerOfMassYPinned;

        /// <summary>
        /// Reset runs only on a disabled-to-enabled change, so a re-enabled body reappears at its
        /// rest pose under the connected body rather than where it was left.
        /// </summary>
        public void SetEnabled(bool shouldBeEnabled)
        {
            if (shouldBeEnabled && !_isEnabled)
            {
                Reset();
            }

            _isEnabled = shouldBeEnabled;
            _cachedTransform.gameObject.SetActive(shouldBeEnabled);
        }

        /// <summary>
        /// Every method below reads the values cached here, so call this once before them.
        /// </summary>
        public void Init()
        {
            GDbg.assert(_cachedTransform != null);
            GDbg.assert(Animation        != null);
            GDbg.assert(_physicsJoint    != null);
            GDbg.assert(_rigidbody       != null);
            GDbg.assert(_cachedCollider  != null);
            
            _startLocalRotation  = _physicsJoint.transform.localRotation;
            _connectedBodyTransform = _physicsJoint.connectedBody.transform;
            _connectedAnchor        = _physicsJoint.connectedAnchor;
            // The centre of mass at Init is taken as the fully pinned value.
            _centerOfMassYPinned    = _rigidbody.centerOfMass.y;
        }

        /// <summary>
        /// JointDrive is a struct, so the drive is copied, changed and written back, and only when
        /// the spring differs. Mathf.Lerp clamps its factor, so the mass scale runs from 1 at
        /// multiplier 0 to 0.1 at 1 or above; 0.5 gives 0.55.
        /// </summary>
        public void UpdatePinStrength(float multiplier)
        {
            float     jointStrength = CalculateJointStrength(multiplier);
            JointDrive drive        = _physicsJoint.slerpDrive;
            if (jointStrength != drive.positionSpring)
            {
                drive.positionSpring = jointStrength;
                _physicsJoint.slerpDrive = drive;
            }
            _physicsJoint.connectedMassScale = Mathf.Lerp(1, 0.1f, multiplier);
        }
            
        /// <summary>
        /// A ragdollBlend of 0 leaves the bone untouched, 1 copies the simulated pose, and 0.25
        /// moves the bone a quarter of the way toward the body.
        /// </summary>
        public void UpdatePhysicalAndVisualPose(float ragdollBlend)
        {
            Quaternion animationRotation = Animation.rotation;
            Vector3    animationPosition = Animation.position;
             
            // get rotation relative to parent
            Quaternion relativeToParent       = Quaternion.Inverse(_connectedBodyTransform.rotation) * animationRotation;
            // When the bone's rotation relative to the connected body equals the rotation captured
            // by Init, this yields identity.
            _physicsJoint.targetRotation = Quaternion.Inverse(relativeToParent) * _startLocalRotation;
            
            // get offset from parent
            Vector3 offsetFromParent = _connectedBodyTransform.InverseTransformPoint(animationPosition);
            // This is zero when the bone sits exactly at the connected anchor in the connected
            // body's space.
            _physicsJoint.targetPosition = _connectedAnchor - offsetFromParent;
            
            if (ragdollBlend == 1.0f)
            {
                Animation.SetPositionAndRotation(_cachedTransform.position, _cachedTransform.rotation);
            }
            else if (ragdollBlend > 0.0f)
            {
                Animation.SetPositionAndRotation(Vector3.Lerp(animationPosition, _cachedTransform.position, ragdollBlend), Quaternion.Slerp(animationRotation, _cachedTransform.rotation, ragdollBlend));
            }
        }

        /// <summary>
        /// Only the transform is moved, not the rigidbody. The targets are set just as in
        /// UpdatePhysicalAndVisualPose so the drive does not pull away from the new pose.
        /// </summary>
        public void SetRagdollToAnimationPose()
        {
            _cachedTransform.SetPositionAndRotation(Animation.position, Animation.rotation);

            // set 'last position' to be regenerated next tick
            Quaternion relativeToParent = Quaternion.Inverse(_connectedBodyTransform.rotation) * Animation.rotation;
            _physicsJoint.targetRotation = Quaternion.Inverse(relativeToParent) * _startLocalRotation;

            Vector3 offsetFromParent = _connectedBodyTransform.InverseTransformPoint(Animation.position);
            _physicsJoint.targetPosition = _connectedAnchor - offsetFromParent;
        }

        /// <summary>
        /// Sets the targets to their rest values and places the transform at the anchor point with
        /// the rest rotation. It then copies that pose to the rigidbody and applies full pin to the
        /// centre of mass and drive.
        /// </summary>
        public void Reset()
        {
            Transform parent = _physicsJoint.connectedBody.transform;

            _physicsJoint.targetRotation = _startLocalRotation;
            _physicsJoint.targetPosition = _connectedAnchor;

            _cachedTransform.SetPositionAndRotation(
                                                   parent.TransformPoint(_physicsJoint.targetPosition),
                                                   _physicsJoint.targetRotation * parent.rotation);
            
            // The rigidbody pose is set directly so the physics body matches the moved transform
            // at once.
            _rigidbody.position = _cachedTransform.position;
            _rigidbody.rotation = _cachedTransform.rotation;

            UpdateCenterOfMass(1.0f);
            UpdatePinStrength(1.0f);
        }

        /// <summary>
        /// Moves relative to the rigidbody's position, not the transform's.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            _rigidbody.MovePosition(_rigidbody.position + translation);
        }
        
        public void IgnoreCollisionWith(Collider collider, bool shouldIgnore)
        {
            Physics.IgnoreCollision(collider, _cachedCollider, shouldIgnore);
        }

        /// <summary>
        /// For example, with unpinned 0.5, pinned 0.1 and pinStrength 0.5, the Y becomes 0.3. Only
        /// Y changes, and it is written only when it differs.
        /// </summary>
        public void UpdateCenterOfMass(float pinStrength)
        {
            float newCenterOfMassY = Mathf.Lerp(CenterOfMassYUnpinned, _centerOfMassYPinned, pinStrength);
            Vector3 centerOfMass = _rigidbody.centerOfMass;
            if (newCenterOfMassY != centerOfMass.y)
            {
                centerOfMass.y = newCenterOfMassY;
                _rigidbody.centerOfMass = centerOfMass;
            }
        }
        
        /// <summary>
        /// Strength = MuscleStrength × mass × (PinStrength × multiplier)². With defaults 100 and 1,
        /// mass 2 and multiplier 0.5, this gives 100 × 2 × 0.25 = 50, so the drive falls off fast
        /// as the pin drops.
        /// </summary>
        private float CalculateJointStrength(float multiplier)
        {
            float pinBasedStrengthMultiplier = PinStrength * multiplier;
            pinBasedStrengthMultiplier    = Mathf.Pow(pinBasedStrengthMultiplier, 2);
            return MuscleStrength * _rigidbody.mass * pinBasedStrengthMultiplier;
        }
        
    }
}
