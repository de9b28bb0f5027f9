/*
 * Drives a physics ragdoll layered over an animated character. A root rigidbody is turned toward a
 * desired rotation by torque, and an array of joint rigidbodies is pulled toward the animation
 * pose with a strength that collisions can lower and time restores. The fixed-update entry points
 * record the root's pre-collision velocity, then (for local and server) apply upright torque and
 * scaled joint gravity. The late-update entry points run a shared repin step, then update the
 * center of mass, the blend interpolation and the joint poses. Collisions reach
 * HandleCollisionUnpinning, which adapts the impact and, above a threshold, drops
 * OverallPinStrength and starts a repin delay. Start must run first, because it caches the
 * controller, rigidbody and data and creates the collision dictionary and threshold lists that the
 * other methods read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Events;
using FG.Common.Character.MotorSystem;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public class RagdollController : FGBehaviour
    {
        /// <summary>
        /// Sum of the root rigidbody mass and every joint rigidbody mass, computed once in Start;
        /// it stays 0 before Start and does not follow later mass changes.
        /// </summary>
        public float TotalRBMass
        {
            get { return _totalRBMass; }
        }

        /// <summary>
        /// Raised from OnManagedLateUpdate only when physics auto-simulates and the ragdoll is not
        /// kinematic, before the repin step runs.
        /// </summary>
        public event Action OnReadAnimationPose;

        [Range(0.0f, 1.0f),
         Tooltip(
             "How much the animated skeleton is adapted to show what the physical (ragdoll) hierarchy is doing. At 0 it will show pure animation, at 1 it will show 100% what the physics `muscles` are doing. Note this has NO impact on the actual physics simulation."),
         Header("General")]
        public float RagdollBlend = 0.0f;

        [Header("Root"),
         Tooltip("Transform of the character itself (top-most in hierarchy)")]
        public Transform CharacterRoot;

        [Tooltip("Enable to show placeholder visuals for the various parts of the ragdoll")]
        public bool ShowDummyVisuals = false;

        [Range(0.0f, 1.0f),
         Tooltip(
             "Global multiplier of pin strength: at 0 the ragdoll parts (muscles) will be completely `limb` and flop about under pure physics simulation, at 1 we apply 100% rotational forces to the muscles to match the animation.")]
        public float OverallPinStrength = 1.0f;

        [Tooltip(
            "Maximum torque that can be applied to keep the character in the desired orientation prescribed by gameplay/animation (normally upright)")]
        public float UprightTorque = 50.0f;

        [Tooltip(
            "Higher values closer to 1 are more 'sluggish' but reduce oscillation when applying the torque to get the character in the desired orientation")]
        public float AngularDrag = 0.1f;

        /// <summary>
        /// Acts as a floor for the root center of mass y: the computed y is raised to this value
        /// when lower. Start and Reset set it to 0, which only matters if the computed y is
        /// negative.
        /// </summary>
        public float CustomCenterOfMassY { get; set; }

        public Collider LastCollisionObject
        {
            get { return _lastCollisionObject; }
        }

        [Tooltip(
            "The default center of mass y offset. Typically we want this at the bottom of the feet")]
        public float CenterOfMassYPinned = 0.0f;

        [Tooltip(
            "As we unpin the character root, less torque will be applied, and we would expect the character to start falling over. However if center of mass is at feet, then this won't happen. Typically we want to move the center of mass up as we become more unpinned.")]
        public float CenterOfMassYUnpinned = 0.65f;

        [Tooltip("Center of mass y offset when in the air")]
        public float CenterOfMassYInAir = 1.0f;

        /// <summary>
        /// When false, HandleCollisionUnpinning returns 0 at once, so collisions neither lower pin
        /// strength nor report an impact strength.
        /// </summary>
        public bool EnableUnpinning { get; set; } = true;

        [Range(0.0f, 1.0f),
         Tooltip(
             "How 'pinned' the character root is, is a factor of this RootPinStrength multiplied by the OverallPinStrength. At 0 we apply no torque to keep the character upright (or in desired rotation)")]
        public float RootPinStrength = 1.0f;

        [Range(0.0f, 1.0f),
         Tooltip(
             "How 'pinned' all the joints except the root are, is a factor of this JointsPinStrength multiplied by the OverallPinStrength. We can reduce this to make the character feel more wobbly, whilst still having the RootPinStrength high to ensure the character responds quickly input"),
         Header("Joints")]
        public float JointsPinStrength = 1.0f;

        /// <summary>
        /// Target that remote characters move OverallPinStrength toward at syncPinStrengthSpeed per
        /// second; Start sets it to 1.
        /// </summary>
        public float ServerOverallPinStrength { get; set; }

        public bool UpperBodyEnabled
        {
            get { return _upperBodyEnabled; }
        }

        [Tooltip(
            "Multiplier on normal gravity. Values larger than 1 will make the joint feel heavier, and less than 1 lighter.")]
        public float JointGravityScalePinned = 1.0f;

        [Tooltip(
            "Multiplier on normal gravity when UNPINNED.")]
        public float JointGravityScaleUnPinned = 2.0f;

        [Tooltip("Each of the `muscles` of the ragdoll simulation.")]
        public RagdollJoint[] Joints;

        private Rigidbody _characterRigidbody;
        private FallGuysCharacterController _characterController;
        private CharacterControllerData _characterControllerData;
        private Collider _lastCollisionObject;
        /// <summary>
        /// Read from Time.realtimeSinceStartup, while _recentRegisteredCollisions stores Time.time
        /// values; the two clocks are not mixed.
        /// </summary>
        private float _lastCollisionTimestamp;
        /// <summary>
        /// The blend actually passed to joints; it trails RagdollBlend and is reset to 0 when the
        /// upper body is re-enabled.
        /// </summary>
        private float _interpolatedRagdollBlend;
        /// <summary>
        /// Cached so the rigidbody's centerOfMass is only written when y changes; x and z stay 0.
        /// </summary>
        private Vector3 _currentCenterOfMass;
        /// <summary>
        /// Seconds left before OverallPinStrength may start rising again after a heavy impact.
        /// </summary>
        private float _repinDelay = 0.0f;
        /// <summary>
        /// Root velocity captured at the start of each fixed update, before collisions resolve;
        /// GetAdaptedImpact uses it to judge how much of an impact came from the character's own
        /// motion.
        /// </summary>
        private Vector3 _preCollisionVelocity;
        private bool _isKinematic = false;
        /// <summary>
        /// Starts at -1 so that the first UpdateJoints call differs from any pin strength in 0..1
        /// and pushes it to every joint.
        /// </summary>
        private float _lastUsedJointsPinStrength = -1.0f;
        /// <summary>
        /// OR'd into every SetKinematic request, so while a logical LOD demands it, nothing else
        /// can make the ragdoll dynamic.
        /// </summary>
        private bool _lodRequiresKinematic = false;
        private bool _upperBodyEnabled = true;
        /// <summary>
        /// Cleared by logical LOD changes; when false, both remote update methods return without
        /// doing anything.
        /// </summary>
        private bool _isRemoteRagdollActive = true;
        /// <summary>
        /// Time of the last purge of _recentRegisteredCollisions, compared with the caller's
        /// currentTime to purge at most once a second.
        /// </summary>
        private float _recentRegisteredCollisionsLastPurgeTime = 0.0f;
        private const float InterpolatedRagdollBlendSpeed = 2.0f;
        /// <summary>
        /// Maps each collider to the Time.time of its last registration; created in Start with room
        /// for 4 entries.
        /// </summary>
        private Dictionary<Collider, float> _recentRegisteredCollisions;
        /// <summary>
        /// While the surface modifier the character last stood on is in this set, impacts are
        /// ignored for unpinning.
        /// </summary>
        private HashSet<SurfaceModifier> _ignoreSurfaceModifiersSet = new HashSet<SurfaceModifier>();

        private float _totalRBMass;

        /// <summary>
        /// Switches the root and every joint between kinematic and dynamic, zeroing their
        /// velocities, and does nothing if the effective state is unchanged.
        /// </summary>
        public void SetKinematic(bool isKinematic)
        {
            isKinematic |= _lodRequiresKinematic;

            // Because of this early return, a repeated request neither zeroes velocities nor
            // resets OverallPinStrength.
            if (_isKinematic == isKinematic)
            {
                return;
            }

            // The root returns to DefaultNonKinematicCollisionMode when made dynamic, while each
            // joint returns to its own stored mode.
            SetRigidbodyCollisionsToAvoidWarnings(_characterRigidbody,
                isKinematic,
                CollisionDetectionMode.Discrete,
                DefaultNonKinematicCollisionMode);

            // Controller gravity is turned off while kinematic, so a kinematic root is not pulled
            // down by it.
            _characterController.ApplyGravity = !isKinematic;

            _characterRigidbody.velocity = Vector3.zero;
            _characterRigidbody.angularVelocity = Vector3.zero;

            for (int i = 0; i < Joints.Length; ++i)
            {
                Rigidbody rb = Joints[i].RigidBody;
                SetRigidbodyCollisionsToAvoidWarnings(rb,
                    isKinematic,
                    CollisionDetectionMode.Discrete,
                    Joints[i].DefaultNonKinematicCollisionDetectionMode);

                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
                // Only joint colliders are switched here; the root's detectCollisions is set
                // separately in OnSwitchLogicalLOD.
                rb.detectCollisions = !isKinematic;
            }

            _isKinematic = isKinematic;
            // Every real transition restores full pin strength, so a ragdoll that went kinematic
            // mid-fall comes back fully pinned.
            OverallPinStrength = 1.0f;
        }

        /// <summary>
        /// Applies kinematicMode only on a dynamic-to-kinematic transition, and writes
        /// nonKinematicMode whenever the body ends up dynamic, even if it was already dynamic.
        /// </summary>
        private static void SetRigidbodyCollisionsToAvoidWarnings(Rigidbody rigidBody,
            bool isKinematic,
            CollisionDetectionMode kinematicMode,
            CollisionDetectionMode nonKinematicMode)
        {
            // need to set the detection mode before you can set the rigidbody to NOT be kinematic,
            // and need to set the detection mode after you can set the rigidbody to be kinematic
            if (!rigidBody.isKinematic && isKinematic)
            {
                rigidBody.collisionDetectionMode = kinematicMode;
            }

            rigidBody.isKinematic = isKinematic;

            if (!rigidBody.isKinematic)
            {
                rigidBody.collisionDetectionMode = nonKinematicMode;
            }
        }

        /// <summary>
        /// Returns the ragdoll to its initial, fully pinned, non-kinematic state.
        /// </summary>
        public void Reset()
        {
            // Cleared before SetKinematic(false) so that the LOD flag cannot force the ragdoll to
            // stay kinematic.
            _lodRequiresKinematic = false;
            SetKinematic(false);

            for (int i = 0; i < Joints.Length; ++i)
            {
                Joints[i].Reset();
            }

            OverallPinStrength = 1.0f;
            JointsPinStrength = 1.0f;
            // The interpolated blend is snapped to match, so joints show full physics at once with
            // no ramp.
            RagdollBlend = 1.0f;
            _interpolatedRagdollBlend = RagdollBlend;
            _repinDelay = 0.0f;

            // Pin strength is 1 here, so the pinned value is the correct starting center of mass.
            _currentCenterOfMass = new Vector3(0.0f, CenterOfMassYPinned, 0.0f);
            _characterRigidbody.centerOfMass = _currentCenterOfMass;
            CustomCenterOfMassY = 0.0f;

            _lastCollisionObject = null;
            _lastCollisionTimestamp = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Plain array indexing; an ID whose value is not below Joints.Length throws.
        /// </summary>
        public RagdollJoint GetJoint(RagdollJoint.ID id)
        {
            return Joints[(int)id];
        }

        /// <summary>
        /// Only the two arm joints are affected; the rest of the body keeps colliding.
        /// </summary>
        public void IgnoreCollisionWithArms(Collider collider, bool shouldIgnore)
        {
            GetJoint(RagdollJoint.ID.ArmLeft).IgnoreCollisionWith(collider, shouldIgnore);
            GetJoint(RagdollJoint.ID.ArmRight).IgnoreCollisionWith(collider, shouldIgnore);
        }

        /// <summary>
        /// Applies to every joint but not to the root rigidbody's collider.
        /// </summary>
        public void IgnoreCollision(Collider collider, bool shouldIgnore)
        {
            for (int i = 0, len = Joints.Length; i < len; ++i)
            {
                Joints[i].IgnoreCollisionWith(collider, shouldIgnore);
            }
        }

        /// <summary>
        /// Moves the joints only; the root rigidbody is not translated here.
        /// </summary>
        public void TranslateRigidbodies(Vector3 translation)
        {
            for (int i = 0; i < Joints.Length; ++i)
            {
                Joints[i].Translate(translation);
            }
        }

        /// <summary>
        /// Lets OverallPinStrength start rising on the next late update instead of waiting out the
        /// delay.
        /// </summary>
        public void ClearRepinDelay()
        {
            _repinDelay = 0;
        }

        public CollisionDetectionMode DefaultNonKinematicCollisionMode { get; set; }
        /// <summary>
        /// Changes only Joints[0] and also stores the mode as its default, so SetKinematic restores
        /// it when the ragdoll next turns dynamic.
        /// </summary>
        public void UpdateCollisionDetectionMode(CollisionDetectionMode desiredCollisionDetectionMode)
        {
            RagdollJoint upperBodyJoint = Joints[0];
            upperBodyJoint.RigidBody.collisionDetectionMode = desiredCollisionDetectionMode;
            upperBodyJoint.DefaultNonKinematicCollisionDetectionMode = desiredCollisionDetectionMode;
        }

        /// <summary>
        /// Overrides are keyed by the motor state that set them and ordered by
        /// PriorityFirstComparer; the threshold getters read the first value in that order.
        /// </summary>
        private SortedList<MotorFunctionState, float> _impactPreAdaptedThresholdOverrides { get; set; }
        private SortedList<MotorFunctionState, float> _impactPostAdaptedThresholdOverrides { get; set; }

        /// <summary>
        /// Values of 0 or less leave that threshold without an override. SortedList.Add throws if
        /// the overrider already has an entry, so ClearImpactThresholds must run before the same
        /// state overrides again.
        /// </summary>
        public void OverrideImpactThresholds(MotorFunctionState overrider, float impactPreAdaptedThresholdSqd,
            float impactPostAdaptedThreshold, SurfaceModifier ignoreSurfaceModifier = null)
        {
            if (impactPreAdaptedThresholdSqd > 0f)
            {
                _impactPreAdaptedThresholdOverrides.Add(overrider, impactPreAdaptedThresholdSqd);
            }

            if (impactPostAdaptedThreshold > 0f)
            {
                _impactPostAdaptedThresholdOverrides.Add(overrider, impactPostAdaptedThreshold);
            }

            if (ignoreSurfaceModifier != null)
            {
                _ignoreSurfaceModifiersSet.Add(ignoreSurfaceModifier);
            }
        }

        /// <summary>
        /// Removing an overrider that has no entry does nothing; the surface modifier is dropped
        /// from the ignore set regardless of who added it.
        /// </summary>
        public void ClearImpactThresholds(MotorFunctionState overrider, SurfaceModifier ignoreSurfaceModifier = null)
        {
            _impactPreAdaptedThresholdOverrides.Remove(overrider);
            _impactPostAdaptedThresholdOverrides.Remove(overrider);

            if (_ignoreSurfaceModifiersSet.Contains(ignoreSurfaceModifier))
            {
                _ignoreSurfaceModifiersSet.Remove(ignoreSurfaceModifier);
            }
        }

        /// <summary>
        /// The set holds one entry per modifier, so a single StopIgnoringSurfaceModifier undoes any
        /// number of calls here.
        /// </summary>
        public void IgnoreSurfaceModifier(SurfaceModifier ignoreSurfaceModifier)
        {
            if (!_ignoreSurfaceModifiersSet.Contains(ignoreSurfaceModifier))
            {
                _ignoreSurfaceModifiersSet.Add(ignoreSurfaceModifier);
            }
        }

        public void StopIgnoringSurfaceModifier(SurfaceModifier ignoreSurfaceModifier)
        {
            if (_ignoreSurfaceModifiersSet.Contains(ignoreSurfaceModifier))
            {
                _ignoreSurfaceModifiersSet.Remove(ignoreSurfaceModifier);
            }
        }

        /// <summary>
        /// Sets the root, upper body and both arms to the same velocity; any other joints keep
        /// their own velocity.
        /// </summary>
        public void SetDesiredVelocity(Vector3 velocity)
        {
            _characterRigidbody.velocity = velocity;

            GetJoint(RagdollJoint.ID.UpperBody).RigidBody.velocity = velocity;
            GetJoint(RagdollJoint.ID.ArmLeft).RigidBody.velocity = velocity;
            GetJoint(RagdollJoint.ID.ArmRight).RigidBody.velocity = velocity;
        }

        private void Start()
        {
            // Everything below depends on the controller found here, since the rigidbody and data
            // come from it.
            CharacterRoot.TryGetComponent(out _characterController);

            _characterRigidbody = _characterController.RigidBody;
            _characterControllerData = _characterController.Data;

            _currentCenterOfMass = new Vector3(0.0f, CenterOfMassYPinned, 0.0f);
            _characterRigidbody.centerOfMass = _currentCenterOfMass;

            // Destroys the game object of every MeshRenderer under this object, inactive ones
            // included.
            foreach (Renderer mesh in GetComponentsInChildren<MeshRenderer>(true))
            {
                Destroy(mesh.gameObject);
            }

            // A positive global setting takes priority over the per-character data value; both the
            // root and every joint get the chosen limit.
            float maxDepenetrationVelocity;
            if (CMSGlobalSettings.MaxDepenetrationVelocity > 0) {
                maxDepenetrationVelocity = CMSGlobalSettings.MaxDepenetrationVelocity;
            }
            else {
                maxDepenetrationVelocity = _characterControllerData.collisionMaxDepenetrationVelocity;
            }
            _characterRigidbody.maxDepenetrationVelocity = maxDepenetrationVelocity;

            Collider collider = _characterController.Collider;
            // Starts from the root mass; each joint's mass is added in the loop below.
            _totalRBMass = _characterRigidbody.mass;

            for (int i = 0; i < Joints.Length; ++i)
            {
                Joints[i].Init();
                // Joints ignore the character's own collider so the ragdoll does not push against
                // its root.
                Joints[i].IgnoreCollisionWith(collider, true);

                // GD-6598 - jelly beans were shooting off -playtest
                Joints[i].RigidBody.maxDepenetrationVelocity = maxDepenetrationVelocity;

                _totalRBMass += Joints[i].RigidBody.mass;
            }

            ColliderEvents colliders = GetJoint(RagdollJoint.ID.UpperBody).ColliderEvents;
            // Only the upper body joint raises collision callbacks to this class.
            colliders.OnCollisionEnterAction += OnCollisionUpperBody;

            _lastCollisionObject = null;
            _lastCollisionTimestamp = Time.realtimeSinceStartup;
            _interpolatedRagdollBlend = RagdollBlend;
            CustomCenterOfMassY = 0;
            ServerOverallPinStrength = 1.0f;

            // Disabled arms are skipped by joint gravity and joint pose updates.
            if (_characterController.IsRemoteCharacterOnClient)
            {
                GetJoint(RagdollJoint.ID.ArmLeft).SetEnabled(false);
                GetJoint(RagdollJoint.ID.ArmRight).SetEnabled(false);
            }

            // These collections exist only after Start; collision registration and the threshold
            // methods fail if called earlier.
            _recentRegisteredCollisions = new Dictionary<Collider, float>(4);
            _impactPreAdaptedThresholdOverrides = new SortedList<MotorFunctionState, float>(2, new MotorFunctionState.PriorityFirstComparer());
            _impactPostAdaptedThresholdOverrides = new SortedList<MotorFunctionState, float>(2, new MotorFunctionState.PriorityFirstComparer());
        }

        /// <summary>
        /// Snaps every joint, enabled or not, to the current animation pose.
        /// </summary>
        public void SetRagdollToAnimationPose()
        {
            for (int i = 0; i < Joints.Length; ++i)
            {
                Joints[i].SetRagdollToAnimationPose();
            }
        }
        
        // DO NOT add bloat to this function. It is on the HOT PATH for EVERY character
        // every frame. If you need newly added functionality to run inside of the AC
        // Motors FixedUpdate, use OnManagedFixedUpdate_Local or OnManagedFixedUpdate_Server
        public void OnManagedFixedUpdate_Local(bool physicsSimulationDisabled, UnityEngine.Vector3 gravityVector)
        {
            // Recorded before the early return, so impact adaptation has a current velocity even
            // while physics is disabled or the ragdoll is kinematic.
            _preCollisionVelocity = _characterRigidbody.velocity;

            if (physicsSimulationDisabled || _isKinematic)
            {
                return;
            }

            // A zero product skips the upright torque entirely, leaving the root free to tip over.
            float pinStrength = RootPinStrength * OverallPinStrength;
            if (pinStrength > 0.0f)
            {
                UpdateCharacterRotation(pinStrength);
            }

            // Joint gravity is applied on every non-kinematic step, whatever the pin strength.
            ApplyGravitytoJoints(gravityVector);
        }

        // DO NOT add bloat to this function. It is on the HOT PATH for EVERY character
        // every frame. If you need newly added functionality to run inside of the AC
        // Motors FixedUpdate, use OnManagedFixedUpdate_Local or OnManagedFixedUpdate_Server
        public void OnManagedFixedUpdate_Server(bool physicsSimulationDisabled, UnityEngine.Vector3 gravityVector) {
            // Performs the same steps as the local variant, so both roles pin and weigh the
            // ragdoll identically.
            _preCollisionVelocity = _characterRigidbody.velocity;

            if (physicsSimulationDisabled || _isKinematic)
            {
                return;
            }

            float pinStrength = RootPinStrength * OverallPinStrength;
            if (pinStrength > 0.0f)
            {
                UpdateCharacterRotation(pinStrength);
            }

            ApplyGravitytoJoints(gravityVector);
        }
        
        // DO NOT add bloat to this function. It is on the HOT PATH for EVERY character
        // every frame. If you need newly added functionality to run inside of the AC
        // Motors FixedUpdate, use OnManagedFixedUpdate_Local or OnManagedFixedUpdate_Server
        public void OnManagedFixedUpdate_Remote()
        {
            // Remote characters only track velocity here; they get no upright torque or joint
            // gravity.
            if (!_isRemoteRagdollActive)
            {
                return;
            }

            _preCollisionVelocity = _characterRigidbody.velocity;
        }

        // DO NOT add bloat to these functions (or THIS ONE EITHER DANG IT).
        // It is on the HOT PATH for EVERY character every frame (even multiple times).
        // If you need to run your own functionality in this class, try to hook into it with
        // other functions!!! DO NOT ADD HERE AT ALL COSTS!!!!!!!!
        private void UpdateRootCenterOfMass(float pinStrength)
        {
            // Worked example with default values and pin 1: y is 0, raised to 1 when airborne,
            // then raised further if CustomCenterOfMassY is higher.
            float y = Mathf.Lerp(CenterOfMassYUnpinned, CenterOfMassYPinned, pinStrength);
            if (!_characterController.IsTouchingGround && y < CenterOfMassYInAir)
            {
                y = CenterOfMassYInAir;
            }

            // Always use whichever is the highest centre of mass
            if (y < CustomCenterOfMassY)
            {
                y = CustomCenterOfMassY;
            }

            // Writing centerOfMass only on change avoids touching the rigidbody each frame when
            // nothing moved.
            if (y != _currentCenterOfMass.y)
            {
                _currentCenterOfMass.y = y;
                _characterRigidbody.centerOfMass = _currentCenterOfMass;
            }
        }

        // DO NOT add bloat to these functions (or THIS ONE EITHER DANG IT).
        // It is on the HOT PATH for EVERY character every frame (even multiple times).
        // If you need to run your own functionality in this class, try to hook into it with
        // other functions!!! DO NOT ADD HERE AT ALL COSTS!!!!!!!!
        private void UpdateCharacterRotation(float pinStrength)
        {
            // The rotation from the rigidbody's current orientation to the desired one, expressed
            // relative to the rigidbody.
            Quaternion desiredWorldRotation = _characterController.DesiredRotation;
            Quaternion toDesiredRotation = Quaternion.Inverse(_characterRigidbody.transform.rotation) *
                                           desiredWorldRotation;
            // ToAngleAxis gives 0..360, so values above 180 are wrapped to negative; 350 becomes
            // -10 and the character turns the short way.
            toDesiredRotation.ToAngleAxis(out float angle, out Vector3 axis);
            if (angle > 180.0f)
            {
                angle -= 360.0f;
            }

            MotorFunctionMovement movementMotorFunction = _characterController.MovementMotorFunction;
            float maxAngleDiff = movementMotorFunction.MaxRotationAngle;           
            // A MaxRotationAngle of 0 or less turns this clamp off.
            if (maxAngleDiff > 0 && Mathf.Abs(angle) > maxAngleDiff)
            {
                angle = Mathf.Clamp(angle, -maxAngleDiff, maxAngleDiff);
            }

            if (Mathf.Abs(angle) > 0f)
            {
                // The axis is converted to world space with CharacterRoot's rotation, because
                // AddTorque expects a world-space vector.
                axis = CharacterRoot.TransformDirection(axis);
                float itemsBasedTorque =
                    angle * UprightTorque * _characterController
                        .DesiredRotationSpeed; // this additional desired rotation speed from surfaces is egregiously naive and wrong but needed for 3.1.1. hot fix
                Vector3 rotationTorque = axis * itemsBasedTorque;
                rotationTorque -= AngularDrag * _characterRigidbody.angularVelocity;
                // The angular velocity limit is raised to at least the torque magnitude and is
                // never lowered here.
                _characterRigidbody.maxAngularVelocity =
                    Mathf.Max(Mathf.Abs(itemsBasedTorque), _characterRigidbody.maxAngularVelocity);
                // Squaring here and again in the next line applies pin to the fourth power;
                // VelocityChange ignores mass.
                pinStrength = Mathf.Pow(pinStrength, 2);
                _characterRigidbody.AddTorque(pinStrength * pinStrength * rotationTorque, ForceMode.VelocityChange);
            }
        }

        // DO NOT add bloat to these functions (or THIS ONE EITHER DANG IT).
        // It is on the HOT PATH for EVERY character every frame (even multiple times).
        // If you need to run your own functionality in this class, try to hook into it with
        // other functions!!! DO NOT ADD HERE AT ALL COSTS!!!!!!!!
        private void ApplyGravitytoJoints(Vector3 gravityVec)
        {
            // Joints get gravity on top of the physics step, scaled up as they become unpinned so
            // limp limbs drop faster.
            float pinStrength = JointsPinStrength * OverallPinStrength;
            float jointGravityScale = Mathf.Lerp(JointGravityScaleUnPinned, JointGravityScalePinned, pinStrength);
            Vector3 jointGravForce = gravityVec * jointGravityScale;
            for (int i = 0; i < Joints.Length; ++i)
            {
                // Disabled joints, such as the arms on remote clients, get no extra gravity.
                if (!Joints[i].IsEnabled)
                {
                    continue;
                }

                Joints[i].RigidBody.AddForceMT(jointGravForce, ForceMode.Acceleration);
            }
        }

        // DO NOT add bloat to these functions (or THIS ONE EITHER DANG IT).
        // It is on the HOT PATH for EVERY character every frame (even multiple times).
        // If you need to run your own functionality in this class, try to hook into it with
        // other functions!!! DO NOT ADD HERE AT ALL COSTS!!!!!!!!
        private bool OnManagedLateUpdate(bool isPhysicsAutoSimulation, float deltaTime)
        {
            // When physics is not auto-simulating or the ragdoll is kinematic, joints are snapped
            // to the animation and false tells callers to skip pinning and joint updates.
            if (!isPhysicsAutoSimulation || _isKinematic)
            {
                for (int i = 0; i < Joints.Length; ++i)
                {
                    Joints[i].SetRagdollToAnimationPose();
                }

                return false;
            }

            OnReadAnimationPose?.Invoke();

            // The delay counts down first; strength only rises on the frames after it has reached
            // zero or below.
            if (_repinDelay > 0.0f)
            {
                _repinDelay -= deltaTime;
            }
            else if (OverallPinStrength < 1.0f)
            {
                // With ragdollRepinSpeed 2 and a 0.02 second frame, strength rises by 0.04 per
                // frame until clamped at 1.
                OverallPinStrength += _characterControllerData.ragdollRepinSpeed * deltaTime;
                OverallPinStrength = Mathf.Clamp01(OverallPinStrength);
            }

            return true;
        }

        // DO NOT add bloat to these functions (or THIS ONE EITHER DANG IT).
        // It is on the HOT PATH for EVERY character every frame (even multiple times).
        // If you need to run your own functionality in this class, try to hook into it with
        // other functions!!! DO NOT ADD HERE AT ALL COSTS!!!!!!!!
        private void UpdatePining(float deltaTime)
        {
            // Uses root pin strength only; joint pin strength is handled in UpdateJoints.
            float pinStrength = RootPinStrength * OverallPinStrength;

            UpdateRootCenterOfMass(pinStrength);

            // Stops once within 0.01 of the target, so the interpolated value may settle up to
            // 0.01 away from it.
            if (Math.Abs(_interpolatedRagdollBlend - RagdollBlend) > 0.01f)
            {
                _interpolatedRagdollBlend = Mathf.MoveTowards(_interpolatedRagdollBlend, RagdollBlend,
                    InterpolatedRagdollBlendSpeed * deltaTime);
            }
        }

        /// <summary>
        /// Remote late update: shared repin step, then pull toward the server's pin strength, then
        /// pinning and, if visible, joints.
        /// </summary>
        public void OnManagedLateUpdate_Remote(bool isPhysicsAutoSimulation,
            float deltaTime)
        {
            if (!_isRemoteRagdollActive)
            {
                return;
            }

            if (!OnManagedLateUpdate(isPhysicsAutoSimulation, deltaTime))
            {
                return;
            }

            // Applied after the local repin step, so in the same frame the server value wins any
            // disagreement at syncPinStrengthSpeed per second.
            OverallPinStrength = Mathf.MoveTowards(OverallPinStrength, ServerOverallPinStrength,
                _characterControllerData.syncPinStrengthSpeed * deltaTime);

            UpdatePining(deltaTime);

            // Don't update joints every frame if we know we can't see the renderer (performance optimisation)
            if (_upperBodyEnabled)
            {
                // Joints update when at least one renderer is visible, and the loop stops at the
                // first one.
                Renderer[] renderers = _characterController.Renderers;
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i].isVisible)
                    {
                        UpdateJoints();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the remote path, joints update whenever the upper body is enabled, visible or
        /// not.
        /// </summary>
        public void OnManagedLateUpdate_ServerAndLocal(
            bool isPhysicsAutoSimulation,
            float currentTime,
            float deltaTime)
        {
            if (!OnManagedLateUpdate(isPhysicsAutoSimulation, deltaTime))
            {
                return;
            }

            UpdatePining(deltaTime);

            if (_upperBodyEnabled)
            {
                UpdateJoints();
            }

            // Runs last so collisions registered this frame are not purged before being seen.
            PurgeRecentRegisteredCollisions(currentTime);
        }

        /// <summary>
        /// LOD levels up to High keep the upper body simulated; the switch is skipped while
        /// performance overrides apply.
        /// </summary>
        public void OnSwitchLOD(LodLevel newLOD)
        {
            if (PerformanceManager.IsApplyingPerformanceOverrides())
            {
                return;
            }

            EnableUpperBody(newLOD <= LodLevel.High);
        }

        /// <summary>
        /// Logical LOD can turn off root collisions and force kinematic mode for this character.
        /// </summary>
        public void OnSwitchLogicalLOD(LodLevel newLOD)
        {
            if (PerformanceManager.IsApplyingPerformanceOverrides())
            {
                return;
            }

            bool lodDisableRagdoll = LodManager.Instance.ShouldDisableCharacterCollisions(newLOD);

            _characterRigidbody.detectCollisions = !lodDisableRagdoll;
            // Set before SetKinematic so the request cannot be overridden; on re-enable
            // SetKinematic(false) makes the ragdoll dynamic again.
            _lodRequiresKinematic = lodDisableRagdoll;
            SetKinematic(_lodRequiresKinematic);

            _isRemoteRagdollActive = !lodDisableRagdoll;
        }

        /// <summary>
        /// Enables or disables the upper body joint, and re-enabling makes the visible blend ramp
        /// up from pure animation.
        /// </summary>
        public void EnableUpperBody(bool onOff)
        {
            if (_upperBodyEnabled == onOff)
            {
                return;
            }
            RagdollJoint upperBodyJoint = GetJoint(RagdollJoint.ID.UpperBody);
            upperBodyJoint.SetEnabled(onOff);
            if (onOff)
                _interpolatedRagdollBlend = 0f;
            _upperBodyEnabled = onOff;
        }

        // DO NOT add bloat to these functions (or THIS ONE EITHER DANG IT).
        // It is on the HOT PATH for EVERY character every frame (even multiple times).
        // If you need to run your own functionality in this class, try to hook into it with
        // other functions!!! DO NOT ADD HERE AT ALL COSTS!!!!!!!!
        private void UpdateJoints()
        {
            // Pin strength and center of mass are pushed to joints only when the product changed
            // since the last call.
            float pinStrength = JointsPinStrength * OverallPinStrength;

            for (int i = 0; i < Joints.Length; ++i)
            {
                RagdollJoint joint = Joints[i];

                if (!joint.IsEnabled)
                {
                    continue;
                }

                if (pinStrength != _lastUsedJointsPinStrength)
                {
                    joint.UpdatePinStrength(pinStrength);
                    joint.UpdateCenterOfMass(pinStrength);
                }

                // The pose update runs every call for each enabled joint, even when the pin
                // strength did not change.
                joint.UpdatePhysicalAndVisualPose(_interpolatedRagdollBlend);
            }

            _lastUsedJointsPinStrength = pinStrength;
        }

        /// <summary>
        /// Records the collider for OnCollisionUpperBody's one-second dedupe, then returns the
        /// impact strength, which is 0 when the impact is ignored.
        /// </summary>
        public float OnCharacterCollision(Collision collision)
        {
            _lastCollisionObject = collision.collider;
            _lastCollisionTimestamp = Time.realtimeSinceStartup;

            return HandleCollisionUnpinning(collision);
        }

        /// <summary>
        /// Broadcasts how fast the other character was moving toward this one, as speed times the
        /// cosine between its velocity and the direction from it to us.
        /// </summary>
        public void CheckForPlayerBump(Collider lastCollisionCollider, FallGuysCharacterController otherCharacter)
        {
            _lastCollisionObject = lastCollisionCollider;
            _lastCollisionTimestamp = Time.realtimeSinceStartup;

            var otherPlayerVelocity = otherCharacter.AnimatedPlayerVelocity;
            var delta = _characterController.CachedTransform.position - otherCharacter.CachedTransform.position;
            // Head-on at speed 5 gives 5, a sideways pass gives 0, and moving away gives a
            // negative value.
            float dot = Vector3.Dot(delta.normalized, otherPlayerVelocity.normalized);
            
            Broadcaster.Instance
                       .Broadcast(new LocalPlayerBumpedEvent(otherPlayerVelocity.magnitude * dot));
        }

        /// <summary>
        /// Returns true when the same collider was registered less than timeframe seconds ago; the
        /// time is refreshed either way.
        /// </summary>
        public bool RegisterAndCheckRecentCollision(Collider otherCollider, float timeframe = 0.5f)
        {
            if (otherCollider == null)
            {
                return false;
            }

            bool registerAndCheck = false;
            // Example: with the default 0.5 second window, a second hit 0.3 seconds after the
            // first returns true, while a first hit returns false.
            if (_recentRegisteredCollisions.TryGetValue(otherCollider, out float lastCollisionTime))
            {
                float timeSincePreviousCollision = Time.time - lastCollisionTime;

                if (timeSincePreviousCollision < timeframe)
                {
                    registerAndCheck = true;
                }

                _recentRegisteredCollisions[otherCollider] = Time.time;
            }
            else
            {
                _recentRegisteredCollisions.Add(otherCollider, Time.time);
            }

            return registerAndCheck;
        }

        /// <summary>
        /// Keeps the dictionary small by dropping entries more than a second old, checked at most
        /// once a second.
        /// </summary>
        private void PurgeRecentRegisteredCollisions(float currentTime)
        {
            if (_recentRegisteredCollisions.Count == 0)
            {
                return;
            }

            if (currentTime - _recentRegisteredCollisionsLastPurgeTime < 1.0)
            {
                return;
            }

            float twoSecondsInThePast = currentTime - 1.0f;
            // Keys are copied because removing entries while enumerating the dictionary itself
            // would throw.
            Collider[] colliders = _recentRegisteredCollisions.Keys.ToArray();
            foreach (Collider otherCollider in colliders)
            {
                // Unity object comparison checks accounts destroyed objects...
                if (otherCollider != null && _recentRegisteredCollisions[otherCollider] < twoSecondsInThePast)
                {
                    _recentRegisteredCollisions.Remove(otherCollider);
                }
            }

            _recentRegisteredCollisionsLastPurgeTime = currentTime;
        }

        private void OnCollisionUpperBody(Collision collision)
        {
            // Skips repeat hits from the collider last recorded by OnCharacterCollision or
            // CheckForPlayerBump within one second; this method does not record it itself.
            if (collision.collider == _lastCollisionObject &&
                Time.realtimeSinceStartup - _lastCollisionTimestamp < 1.0f)
            {
                return;
            }

            // Sent for locally controlled characters before the impulse check, so even light
            // landings are reported.
            if (_characterController.IsControlledLocally)
            {
                Broadcaster.Instance
                           .Broadcast(new OnLocalFallGuyLandedOnUpperBodyEvent(
                                _characterController.TimeSinceGrounded,
                                _characterController.transform.up));
            }

            // Only the horizontal part of the impulse counts; an impulse of (0.6, 5, 0.6) has
            // magnitude about 0.85 and stops here with no audio, effects or unpinning.
            Vector3 impactVec = collision.impulse;
            impactVec.y = 0.0f;
            float impactMagnitude = impactVec.magnitude;
            if (impactMagnitude < 1.0f)
            {
                return;
            }

            ContactPoint contact = collision.GetContact(0);
            _characterController.FXController.HandleObjectCollisionAudio(collision.collider.gameObject,
                contact.normal, impactMagnitude, contact.point);
            _characterController.HandleVfxCollision(collision, impactMagnitude, false, false);

            HandleCollisionUnpinning(collision);
        }

        /// <summary>
        /// Turns a collision into an impact strength and, when it passes the post-adaptation
        /// threshold, lowers pin strength and sets a repin delay.
        /// </summary>
        private float HandleCollisionUnpinning(Collision collision)
        {
            if (!EnableUnpinning)
            {
                return 0f;
            }

            GameObject collisionObject = collision.gameObject;
            // Objects with either tag never unpin the character.
            if (collisionObject.CompareTag("NoRagdoll") || collisionObject.CompareTag("CarryObject"))
            {
                return 0f;
            }

            if (_ignoreSurfaceModifiersSet.Contains(_characterController.LastStoodOnSurfaceModifier))
            {
                return 0f;
            }

            float mass = _characterRigidbody.mass;
            
            float impactStrength = CalculateImpactStrength(collision, collisionObject, mass, out bool _);

            // Below the threshold the strength is returned, but pins are not changed.
            if (impactStrength < ImpactPostAdaptedThreshold)
            {
                return impactStrength;
            }

            // reduce required magnitude so it doesn't skyrocket.
            float heavyImpact = impactStrength - ImpactPostAdaptedThreshold;
            // Example: threshold 10, strength 14 and multiplier 0.2 give a heavy impact of 4, so
            // 0.8 is clamped and the pin strength limit becomes 0.2.
            float reverseOverallPinStrength = 1.0f - Mathf.Clamp01(heavyImpact * _characterControllerData.impactUnpinMultiplier);

            // Min keeps the weakest pin from overlapping impacts, so a light hit never raises a
            // lower strength.
            OverallPinStrength = Mathf.Min(OverallPinStrength, reverseOverallPinStrength);
            // The delay only grows, never shrinks, then is capped at ragdollRepinMaxDelay.
            _repinDelay = Mathf.Max(heavyImpact * _characterControllerData.ragdollRepinDelayMultiplier, _repinDelay);
            _repinDelay = Mathf.Min(_repinDelay, _characterControllerData.ragdollRepinMaxDelay);
            return impactStrength;
        }

        /// <summary>
        /// Unadapted strength: the larger of impulse per unit mass and relative velocity, with no
        /// thresholds or multipliers.
        /// </summary>
        public float GetBasicImpactStrength(Collision collision, float mass)
        {
            GetBasicImpactVector(collision, mass, out float sqrMag);
            return Mathf.Sqrt(sqrMag);
        }

        private Vector3 GetBasicImpactVector(Collision collision, float mass, out float sqrMag)
        {
            // Example: impulse (0, 0, 20) at mass 2 gives (0, 0, 10) with square 100; a relative
            // velocity of (3, 0, 4) has square 25, so the impulse vector is kept.
            Vector3 impactVec = collision.impulse / mass;
            sqrMag = impactVec.sqrMagnitude;

            Vector3 relativeVelocity = collision.relativeVelocity;
            float relativeVelocitySqrtMag = relativeVelocity.sqrMagnitude;

            // these values are nonsense, but let's take the biggest
            if (relativeVelocitySqrtMag > sqrMag)
            {
                impactVec = relativeVelocity;
                sqrMag = relativeVelocitySqrtMag;
            }
            
            return impactVec;
        }

        /// <summary>
        /// Returns 0 for impacts under the squared pre-threshold or while standing on an ignored
        /// surface; otherwise the adapted impact magnitude.
        /// </summary>
        public float CalculateImpactStrength(Collision collision, GameObject collisionObject, float mass, out bool ignoredBySurface)
        {
            Vector3 impactVec;
            float sqrMag;
            impactVec = GetBasicImpactVector(collision, mass, out sqrMag);

            ignoredBySurface = false;
            // Compared as squares to avoid a square root; a value of 16 equals a magnitude of 4.
            if (sqrMag < ImpactPreAdaptedThresholdSqd)
            {
                return 0f;
            }

            if (_ignoreSurfaceModifiersSet.Contains(_characterController.LastStoodOnSurfaceModifier))
            {
                // Only the surface path sets this flag, so callers can tell a surface skip from a
                // weak impact.
                ignoredBySurface = true;
                return 0f;
            }

            impactVec = GetAdaptedImpact(collision, collisionObject, impactVec);

            return impactVec.magnitude;
        }

        /// <summary>
        /// Scales the raw impact for own motion, floor contact, vertical direction, player hits,
        /// air time and run speed.
        /// </summary>
        private Vector3 GetAdaptedImpact(Collision collision, GameObject collisionObject, Vector3 impulse)
        {
            bool isInAir = !_characterController.IsTouchingGround;

            // feels fairer considering the other player will be moving too
            float preCollisionVelocityContribution = 1f;
            // Against a rigidbody, own-motion share is pre speed over pre plus post speed.
            // Velocity (5, 0, 0) with impulse (-5, 0, 0) gives post 0 and share 1; standing still
            // gives 0.
            if (collision.rigidbody != null)
            {
                float postCollisionForce = (_preCollisionVelocity + impulse).magnitude;
                float preCollisionForce = _preCollisionVelocity.magnitude;
                preCollisionVelocityContribution = preCollisionForce / (postCollisionForce + preCollisionForce);
            }
            if (preCollisionVelocityContribution > 0f)
            {
                // Example: share 0.5 and impactOwnVelocityContribution 0.4 give 1 - 0.5 * 0.6 =
                // 0.7.
                float newImpactStrengthMultiplier = 1f - preCollisionVelocityContribution * (1f - _characterControllerData.impactOwnVelocityContribution);
                impulse *= newImpactStrengthMultiplier;
            }
                

            if (preCollisionVelocityContribution > 0f)
            {
                // The contact normal's elevation in degrees, where a flat floor is 90, is mapped
                // with input range 45..90 onto output range 0.5..1.
                float floorLeniencyMultiplier = Mathf.Asin(Mathf.Clamp(collision.GetContact(0).normal.y, -1f, 1f)) * Mathf.Rad2Deg;
                floorLeniencyMultiplier = Maths.Map(floorLeniencyMultiplier, 45f, 90f, 0.5f, 1f);

                if (floorLeniencyMultiplier > 0.5f)
                {
                    // The impulse's elevation, 0 to 90 degrees, is mapped onto 1 to 0, so flatter
                    // impulses get the larger reduction below.
                    float horizontalImpactMultiplier = Mathf.Asin(impulse.normalized.y) * Mathf.Rad2Deg;
                    horizontalImpactMultiplier = Maths.Map(horizontalImpactMultiplier, 0f, 90f, 1f, 0f);

                    if (horizontalImpactMultiplier > 0f)
                    {
                        float impactVectorReduction = 1f - preCollisionVelocityContribution * _characterControllerData.impactAlongFloorMultiplier * (floorLeniencyMultiplier * horizontalImpactMultiplier);
                        impulse *= impactVectorReduction;
                    }
                }
            }

            // Applied before the player and air branches, so every path returns the scaled
            // vertical part.
            impulse.y *= _characterControllerData.impactVerticalMultiplier;
            
            int collisionObjectLayer = collisionObject.layer;
            // Any of these four layers counts as another player.
            bool isCollisionWithPlayer =
                            collisionObjectLayer == 9 ||
                            collisionObjectLayer == 14 ||
                            collisionObjectLayer == 15 ||
                            collisionObjectLayer == 11;

            // Player hits return here and skip the in-air and run-speed scaling below.
            if (isCollisionWithPlayer)
            {
                impulse *= isInAir
                    ? _characterControllerData.impactAgainstPlayerInAirMultiplier
                    : _characterControllerData.impactAgainstPlayerMultiplier;

                return impulse;
            }

            // In the air only the horizontal parts are scaled, keeping the vertical scaling above.
            if (isInAir)
            {
                impulse.x *= _characterControllerData.impactInAirMultiplier;
                impulse.z *= _characterControllerData.impactInAirMultiplier;

                return impulse;
            }

            float maxSpeed = _characterControllerData.normalMaxSpeed;
            float currSpeed = _characterController.CurrentNaturalRunSpeed;

            // Example: max speed 10 and current speed 15 give a ratio of 1.5, so the impulse is
            // divided by 1.5; at or below max speed the ratio is 1 and nothing changes.
            float maxCurrRatio = Mathf.Max(1.0f, currSpeed / maxSpeed);
            impulse /= maxCurrRatio;

            return impulse;
        }

        /// <summary>
        /// Uses the first override in priority order, or the data default when none is active.
        /// </summary>
        private float ImpactPreAdaptedThresholdSqd
        {
            get
            {
                if (_impactPreAdaptedThresholdOverrides.Count > 0)
                {
                    return _impactPreAdaptedThresholdOverrides.Values[0];
                }

                return _characterControllerData.impactPreAdaptedThresholdSqd;
            }
        }

        /// <summary>
        /// Resolved the same way as the pre-threshold, but compared against the unsquared adapted
        /// magnitude.
        /// </summary>
        private float ImpactPostAdaptedThreshold
        {
            get
            {
                if (_impactPostAdaptedThresholdOverrides.Count > 0)
                {
                    return _impactPostAdaptedThresholdOverrides.Values[0];
                }

                return _characterControllerData.impactPostAdaptedThreshold;
            }
        }
    }
}
