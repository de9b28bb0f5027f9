/*
 * Attaches and releases one hand joint that ties the character to a grabbable rigidbody or to a
 * world point, and drives arm IK to match. Start caches the character controller and its data. For
 * a locally controlled character it also makes the hand trigger ignore the character's own
 * colliders; otherwise it deactivates the tracker's parent. CheckForObjectToGrab filters the
 * colliders inside the hand trigger and fills a GrabTarget, StartGrab builds a spring-limited
 * ConfigurableJoint from it, and ReleaseGrab, OnJointBreak or HandleObjectBeingDestroyed later
 * remove that joint. The joint reference is the shared state: IsGrabbing, UpdateArms and
 * GetHandMidPointWorld read it, and each removal path nulls it so a new grab can start. Separate
 * methods compute horizontal, clamped forces and hand IK targets for one player grabbing another.
 */
using FallGuysIK;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

namespace FG.Common.Character {
    /// <summary>
    /// Manages the grabbing ladges and joints
    /// </summary>
    public sealed class GrabController : FGBehaviour {
        [SerializeField, FormerlySerializedAs("_leftHandTriggerTracker")]
        private TriggerTracker _handTriggerTracker;

        [SerializeField]
        private FallGuyIkController _fallGuysIKController;
        
        /// <summary>
        /// The single grab joint: it is non-null only while grabbing, because every release path
        /// destroys it and resets it to null, and StartGrab does nothing while one exists.
        /// </summary>
        private ConfigurableJoint _handJoint;
        private FallGuysCharacterController _characterController;
        private CharacterControllerData _characterControllerData;
        private LodLevel _currentLodLevel;
        private Transform _cachedHandTransform = null;
        
        internal bool IsGrabbing => _handJoint != null;

        /// <summary>
        /// The body we're currently grabbing, or null
        /// </summary>
        public Rigidbody ConnectedBody => IsGrabbing ? _handJoint.connectedBody : null;
        
        public TriggerTracker HandTriggerTracker => _handTriggerTracker;
        public FallGuyIkController IKController => _fallGuysIKController;
	  
        /// <summary>
        /// The grab methods dereference _characterController and its Data, so they rely on this
        /// caching having run first.
        /// </summary>
        private void Start() {
            _characterController = GetComponent<FallGuysCharacterController>();
            _characterControllerData = _characterController.Data;
            _cachedHandTransform = _handTriggerTracker.transform;
            // only setup collider if we're controlled locally.
            if (_characterController.IsControlledLocally) {
                SetupHandCollider(_handTriggerTracker);
            } else {
                // avatar's trackers
                _cachedHandTransform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Makes the hand trigger collider ignore every other collider under the character, so the
        /// hand does not detect or collide with its own body. It returns quietly if the tracker or
        /// its collider is missing.
        /// </summary>
        private void SetupHandCollider(TriggerTracker triggerTracker) {
            if (triggerTracker == null) {
                return;
            }
            
            Collider handCollider = triggerTracker.GetComponent<Collider>();
            if (handCollider == null) {
                return;
            }
	        
            Collider[] allOtherColliders = _characterController.GetComponentsInChildren<Collider>();
            foreach (var otherCollider in allOtherColliders) {
                // The hand collider can appear in this list; it is skipped rather than paired with
                // itself.
                if (otherCollider == handCollider) {
                    continue;
                }
		        
                Physics.IgnoreCollision(handCollider, otherCollider);
            }
        }

        /// <summary>
        /// True only when the joint is attached to a rigidbody whose GameObject is exactly go.
        /// World-anchored grabs with a null connectedBody never match, even when go is null.
        /// </summary>
        public bool IsCurrentlyGrabbing(GameObject go) {
            return _handJoint != null && _handJoint.connectedBody != null && _handJoint.connectedBody.gameObject == go;
        }

        public bool IsCurrentlyGrabbingObjectWithRigidbody() {
            return IsGrabbing && _handJoint.connectedBody != null;
        }

        /// <summary>
        /// Calls GrabTracker only for rigidbody grabs, mirroring the StartGrab call in CreateJoint.
        /// It then destroys the joint, clears the field and calls UpdateArms, which now sees no
        /// joint and turns IK off. With no joint it does nothing.
        /// </summary>
        public void ReleaseGrab() {
            if (_handJoint == null) {
                return;
            }
            
            if (_handJoint.connectedBody != null) {
                GrabTracker.ReleaseGrab(_handJoint.connectedBody, _characterController);
            }
            Destroy(_handJoint);
            _handJoint = null;
            UpdateArms(Vector3.zero, Vector3.zero);
        }

        /// <summary>
        /// Stops at the first trigger collider that passes every filter and leaves result valid;
        /// result is filled in place and also returned. Raycast ignoring for the character is
        /// switched on for the scan and off at the end, so the two calls must stay paired.
        /// </summary>
        public GrabTarget CheckForObjectToGrab(GrabTarget.Type grabTargetType, ref GrabTarget result) {
            _characterController.SetTemporarilyIgnoreRaycasts(true);

            // The point used for ClosestPoint is pushed ahead of the hand by
            // grabCheckForwardsOffset along the character's facing. The ray below starts at the
            // hand itself.
            Vector3 raycastStartPoint = _handTriggerTracker.transform.position + _characterController.CachedTransform.forward * _characterControllerData.grabCheckForwardsOffset;
            Vector3 raycastStartPointPlayer = _handTriggerTracker.transform.position;

            foreach (Collider collider in _handTriggerTracker.Colliders) {
                // we don't want triggers to enter our result
                if(collider == null || collider.isTrigger) { continue; }

                GameObject newTargetGameObject = collider.gameObject;

                // check if game object is allowed to be grabbed
                if(!LayerMaskExtensions.MatchesLayer(_characterControllerData.grabbableLayers, newTargetGameObject.layer)) { continue; }

                // mesh colliders needs to be convex
                if(collider is MeshCollider) {
                    MeshCollider meshCollider = collider as MeshCollider;
                    GDbg.assert(meshCollider != null);
                    if(meshCollider.convex == false) { continue; }
                }

                // check with result for client specific checks (eg can't grab shuriken from a ninja tree)
                if(result.IsGameObjectEligibleForGrab(newTargetGameObject) == false) {
                    continue;
                }

                // This closest point becomes the stored grab point, unless the raycast below
                // replaces it with the hit point.
                Vector3 colliderPoint = collider.ClosestPoint(raycastStartPoint);
                
                // we only check with a raycast if it's not a crown
                if (newTargetGameObject.CompareTag("Crown")) {
                    Debug.Log($"[GrabController][Crown] detecting crown grab target {newTargetGameObject}");
                    // Crown objects skip the raycast and facing checks entirely, but they must
                    // carry COMMON_GrabToQualify.
                    if(newTargetGameObject.GetComponent<COMMON_GrabToQualify>() == null) {
                        Debug.Log($"[GrabController][Crown] crown grab target {newTargetGameObject} has no COMMON_GrabToQualify component!");
                        continue;
                    }
                } else {
                    // determine player grabbing before shooting the raycast
                    raycastStartPointPlayer.y = colliderPoint.y;
                    // The ray starts at the hand, moved to the candidate point's height, so it
                    // runs horizontally. For example, hand (0,1,0) and point (0,2,1) give start
                    // (0,2,0) and direction (0,0,1).
                    Vector3 raycastPlayerDirection = (colliderPoint - raycastStartPointPlayer);

                    // raycast a plain ray towards the grab candidate
                    RaycastHit hit;
                    Ray ray = new Ray(raycastStartPointPlayer, raycastPlayerDirection);
                    // Blocking layers are included with grabbable ones, so a wall in between is
                    // hit first and fails the same-object check below.
                    int everythingButIgnored = _characterControllerData.grabbableLayers | _characterControllerData.grabBlockingLayers;
                    // The ray length is the distance to the point plus grabRaycastFudgeDistance,
                    // so it still reaches the surface. With no hit, the candidate is skipped.
                    if(!Physics.Raycast(ray, out hit, raycastPlayerDirection.magnitude + _characterControllerData.grabRaycastFudgeDistance, everythingButIgnored, QueryTriggerInteraction.Ignore)) {
                        continue;
                    }

                    newTargetGameObject = hit.collider.gameObject;
                    colliderPoint = hit.point;
                    // The candidate is accepted only when the ray struck that same collider's
                    // object; the hit point has already replaced the closest point.
                    if (newTargetGameObject != collider.gameObject) {
                        continue;
                    }
                
                
                    // Surfaces whose normal is more than half vertical are rejected: a normal of
                    // (0,0.6,0.8) fails because 0.6 > 0.5.
                    if (Mathf.Abs(hit.normal.y) > 0.5f) {
                        continue;
                    }
                    // The surface must face the character. A wall squarely ahead gives 0 degrees
                    // between forward and the reversed normal, which passes any non-negative
                    // limit.
                    if (Vector3.Angle(_characterController.CachedTransform.forward, -hit.normal) > _characterControllerData.grabCheckMaxFacingAngleDifference) {
                        continue;
                    }
                }
                
                // SetObjectForGrabTarget clears result when the object has no usable network ID,
                // which is why IsValid is checked afterwards.
                result.SetObjectForGrabTarget(newTargetGameObject, grabTargetType);

                // valid object for grab, get out of loop
                if(result.IsValid) {
                    // The point is stored relative to the target's root transform, so it stays on
                    // the object if the object moves.
                    result.CachedLocalPosition = result.RootTransform.InverseTransformPoint(colliderPoint);
                    break;
                }
            }

            _characterController.SetTemporarilyIgnoreRaycasts(false);

            return result;
        }

        /// <summary>
        /// A call made while already grabbing is ignored. The rigidbody is searched on the target
        /// and its parents; if none is found, the hand is jointed to the world point.
        /// </summary>
        public void StartGrab(GrabTarget grabTarget, Vector3 grabPointWorld, Vector3 grabDirection) {
            if (_handJoint == null) {
                Rigidbody pOtherRB = grabTarget.TargetGameObject?.GetComponentInParent<Rigidbody>();
                _handJoint = CreateJoint(pOtherRB, _handTriggerTracker, grabPointWorld, grabDirection);
            }
        }
        
        
        /// <summary>
        /// The joint is added to this GameObject. Its anchor is the hand position in this object's
        /// local space, pushed forward along local z by grabForwardsOffset.
        /// </summary>
        private ConfigurableJoint CreateJoint(Rigidbody pOtherRB, TriggerTracker triggerTracker, Vector3 grabPointWorld, Vector3 grabDirection) {
            GDbg.assert(triggerTracker != null);
            // set joint anchor point
            ConfigurableJoint newHandJoint = gameObject.AddComponent<ConfigurableJoint>();
            
            Vector3 jointAnchor = CachedTransform.InverseTransformPoint(triggerTracker.transform.position);
            jointAnchor.z += _characterControllerData.grabForwardsOffset;
            newHandJoint.anchor = jointAnchor;

            // Auto-configuration is turned off so Unity keeps the connected anchors assigned below
            // instead of computing its own.
            newHandJoint.autoConfigureConnectedAnchor = false;
            if (pOtherRB != null) {
                // The anchor is backed off the surface along grabDirection and stored in the
                // body's local space. For example, point (0,1,2), direction (0,0,1) and offset 0.1
                // give (0,1,1.9) before conversion.
                Vector3 grabSurfacePosition = grabPointWorld - grabDirection * _characterControllerData.grabSurfaceOffset;
                newHandJoint.connectedAnchor = pOtherRB.transform.InverseTransformPoint(grabSurfacePosition);
                newHandJoint.connectedBody = pOtherRB;
            } else {
                // joint to world
                newHandJoint.connectedAnchor = grabPointWorld;
                // With no connected body, Unity treats connectedAnchor as a world position, so
                // grabPointWorld is used unchanged.
                newHandJoint.connectedBody = null;
            }

            newHandJoint.enableCollision = true;
            // The connected mass scale is the inverse of objectDragMassScale: a value of 4 gives
            // 0.25.
            newHandJoint.connectedMassScale = 1.0f / _characterControllerData.objectDragMassScale;

            // All three axes are limited, not locked. The hand may drift up to armLength from the
            // anchor, with the spring and damper below acting at that limit.
            newHandJoint.xMotion = ConfigurableJointMotion.Limited;
            newHandJoint.yMotion = ConfigurableJointMotion.Limited;
            newHandJoint.zMotion = ConfigurableJointMotion.Limited;
            
            SoftJointLimitSpring spring = newHandJoint.linearLimitSpring;
            spring.spring = _characterControllerData.armSpringValue;
            spring.damper = _characterControllerData.armSpringDamper;
            newHandJoint.linearLimitSpring = spring;

            SoftJointLimit limit = newHandJoint.linearLimit;
            limit.limit = _characterControllerData.armLength;
            newHandJoint.linearLimit = limit;

            // When this force is exceeded, Unity breaks the joint and sends OnJointBreak.
            newHandJoint.breakForce = _characterControllerData.playerGrabBreakForce;
            if (pOtherRB) {
                GrabTracker.StartGrab(pOtherRB, _characterController);
            }

            return newHandJoint;
        }

        public void SetLOD(LodLevel value) {
            _currentLodLevel = value;
        }

        public void LODDisableIKController() {
        }

        public void LODGrabAnimation() {
        }

        /// <summary>
        /// IK is active only while the joint exists. The two hand targets straddle grabPoint along
        /// the surface, grabHandsSpacing apart.
        /// </summary>
        public void UpdateArms(Vector3 grabPoint, Vector3 grabSurfaceNormal) {
            if (_fallGuysIKController == null) {
	            Debug.LogWarning("No IK controller", this);
	            return;
            }

            // also turn off the arm animation if we're done grabbing
            var grabMotorFunction = _characterController.GrabMotorFunction;
            if (grabMotorFunction?.IsPerformingGrabAction == false) {
                LODDisableIKController();
            } else {
                LODGrabAnimation();
            }
			
            bool isGrabbing = _handJoint != null;
            _fallGuysIKController.SetIKActive(isGrabbing);
            if (isGrabbing) {
                // The cross product of the normal with up gives a horizontal direction along the
                // surface. A normal of (0,0,-1) yields (1,0,0), so with spacing 0.4 the hands land
                // at grabPoint minus and plus (0.2,0,0).
                Vector3 alignedHandDirection = Vector3.Cross(grabSurfaceNormal, Vector3.up);
                float armDistance = _characterControllerData.grabHandsSpacing * 0.5f;
                _fallGuysIKController.UpdateLeftHandTarget(grabPoint - armDistance * alignedHandDirection);
                _fallGuysIKController.UpdateRightHandTarget(grabPoint + armDistance * alignedHandDirection);
            }
        }

        /// <summary>
        /// Requires an active grab, since _handJoint is used without a null check.
        /// </summary>
        public Vector3 GetHandMidPointWorld() {
            return _handJoint.GetConnectedAnchorWorld();
        }

        /// <summary>
        /// Unity sends this message when breakForce is exceeded. Routing it through ReleaseGrab
        /// updates GrabTracker and the arms as a normal release would.
        /// </summary>
        private void OnJointBreak(float breakForce) {
            if (_handJoint != null) {
                ReleaseGrab();
            }
            else {
                Debug.LogError("We were told a joint broke, but didn't find one");
            }
        }
        
        /// <summary>
        /// Drops the joint if it holds the dying object, without calling GrabTracker or UpdateArms.
        /// It also removes the object from the hand trigger, so later scans cannot pick it.
        /// </summary>
        public void HandleObjectBeingDestroyed(GameObject dyingGameObject) {
            if (_handJoint != null && _handJoint.connectedBody?.gameObject == dyingGameObject) {
                Destroy(_handJoint);
                _handJoint = null;
            }
            
            _handTriggerTracker.RemoveCollisionsWithObject(dyingGameObject);
        }

        /// <summary>
        /// Returns the horizontal offset from the grabbed player to the object it carries, or zero
        /// when it carries nothing.
        /// </summary>
        private Vector3 PlayerGrabCarryOffset(FallGuysCharacterController grabbedPlayer) {
            CarryObject carryObject = grabbedPlayer.MotorAgent.GetMotorFunction<MotorFunctionCarry>()?.CarryObject;
            if (carryObject != null) {
                Vector3 carryObjectPosition = carryObject.transform.position;
                Vector3 carryObjectOffset = carryObjectPosition - grabbedPlayer.CachedTransform.position;
                carryObjectOffset.y = 0; // ignore vertical offset

                return carryObjectOffset;
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Computes the force on the grabbed player. It predicts the grabber's position, adds the
        /// drag direction, and turns the grabber's forward by the predicted rotation. It then
        /// targets a point playerGrabTargetOffset ahead and steers the grabbee to reach it in
        /// playerGrabTimeOfArrival.
        /// </summary>
        public Vector3 CalculatePlayerGrabbeeForce(
            FallGuysCharacterController grabber, Vector3 grabberDragDirection,
            FallGuysCharacterController grabbedPlayer, bool isGrabbingCarriedObject
        ) {
            Vector3 myPos = grabbedPlayer.CachedTransform.position;

            CharacterControllerData grabberData = grabber.Data;

            Vector3 otherPos = grabber.CachedTransform.position;
            // The prediction horizon in seconds: for example, 3 steps at 0.02 s give 0.06 s.
            float fdt = grabberData.playerGrabPositionPrediction * Time.fixedDeltaTime;
            otherPos += grabber.RigidBody.velocity * fdt;
            otherPos += grabberDragDirection * grabberData.playerGrabberDragDirectionContribution;

            // calculate angularvelocity prediction
            Vector3 otherPosVec = grabber.CachedTransform.forward;
            otherPosVec = Quaternion.Euler(grabber.RigidBody.angularVelocity * fdt) * otherPosVec;
            Vector3 otherPosTarget = otherPos + otherPosVec * grabberData.playerGrabTargetOffset;

            if (grabber.StoodOnMoveableObject && grabbedPlayer.StoodOnMoveableObject) {
                // if both players are on external things, eg. a train, we want the force calculation to
                // happen as if we and the player we grabbed arrived at our destination side by side
                Vector3 grabberTarget = grabber.CachedTransform.position + grabber.CachedTransform.forward * grabber.Data.playerGrabTargetOffset;
                // Adds the grabbee's offset from the grabber's current front point, so the target
                // follows where the two stand relative to each other.
                otherPosTarget += grabbedPlayer.CachedTransform.position - grabberTarget;
            }

            // extra correction if carrying
            if (isGrabbingCarriedObject) {
                otherPosTarget -= PlayerGrabCarryOffset(grabbedPlayer);
            }

            // final movement vector
            Vector3 otherPosVec2 = otherPosTarget - myPos;

            // Steering is the displacement divided by the arrival time, minus a share of current
            // velocity. For example, 2 m, 0.5 s, 1 m/s and a component of 0.5 give 4 - 0.5 = 3.5.
            Vector3 forceVec =
                otherPosVec2 / grabberData.playerGrabTimeOfArrival
                - grabberData.playerGrabbeeVelocityComponent * grabbedPlayer.RigidBody.velocity;

            // The vertical part is dropped, so the force only acts horizontally.
            forceVec = new Vector3(forceVec.x, 0, forceVec.z);

            float forceNorm = forceVec.magnitude;
            float forceMax = grabberData.playerGrabbeeMaxForce * CMSGlobalSettings.CharacterPlayerGrabPhysicsMultiplier;
            // The length is clamped with direction kept: a force of length 10 with a limit of 6
            // becomes 6.
            if (forceNorm > forceMax) {
                forceVec = forceMax * forceVec / forceNorm;
            }

            return forceVec;
        }

        /// <summary>
        /// Pulls the grabber toward a point playerGrabTargetOffset short of the grabbee's predicted
        /// position. It uses the same arrival-time steering, horizontal projection and clamp as the
        /// grabbee force, writing the result to grabberVec.
        /// </summary>
        public void CalculatePlayerGrabberForce(
            FallGuysCharacterController grabber,
            FallGuysCharacterController grabbedPlayer, 
            bool isGrabbingCarriedObject,
            out Vector3 grabberVec
        ) {
            Vector3 myPos = grabber.CachedTransform.position;
            Vector3 otherPos = grabbedPlayer.CachedTransform.position;


            CharacterControllerData data = grabber.Data;

            float fdt = data.playerGrabPositionPrediction * Time.fixedDeltaTime;
            otherPos += grabbedPlayer.RigidBody.velocity * fdt;

            if (isGrabbingCarriedObject) {
                otherPos += PlayerGrabCarryOffset(grabbedPlayer);
            }

            Vector3 otherPosVec = otherPos - myPos;
            float otherPosNorm = otherPosVec.magnitude;
            // The target lies on the line between the players. For example, a grabbee predicted 3
            // m away with an offset of 1 gives a target 2 m along that line.
            Vector3 otherPosTarget = myPos + (otherPosNorm - data.playerGrabTargetOffset)*(otherPosVec / otherPosNorm);

            otherPosVec = otherPosTarget - myPos;

            grabberVec = otherPosVec / data.playerGrabTimeOfArrival
                         - data.playerGrabberVelocityComponent * grabber.RigidBody.velocity;

            grabberVec = new Vector3(grabberVec.x, 0, grabberVec.z);

            float grabberVecNorm = grabberVec.magnitude;
            float grabberVecMax = data.playerGrabberMaxForce * CMSGlobalSettings.CharacterPlayerGrabPhysicsMultiplier;
            if (grabberVecNorm > grabberVecMax) {
                grabberVec = grabberVecMax * grabberVec / grabberVecNorm;
            }
        }

        /// <summary>
        /// Hand targets sit playerGrabOffset.y above the grabbed player, spread sideways by
        /// ±playerGrabOffset.x and pulled back toward the grabber by playerGrabOffset.z. The
        /// offsets come from this character's data, while the positions come from the two
        /// controllers passed in.
        /// </summary>
        public void UpdatePlayerGrabberIK(FallGuysCharacterController grabber, FallGuysCharacterController grabbedPlayer) {
            if (grabber == null || grabbedPlayer == null) return;
            
            Vector3 myPos = grabber.CachedTransform.position;
            Vector3 otherPos = grabbedPlayer.CachedTransform.position;

            Vector3 otherVec = otherPos;
            otherVec.y += _characterControllerData.playerGrabOffset.y;

            _fallGuysIKController.SetIKActive(true);
            Vector3 meToOther = (otherPos - myPos);
            meToOther.y = 0;
            meToOther.Normalize();

            Vector3 meToOtherPerp = Vector3.Cross(meToOther, Vector3.up).normalized;
            Vector3 t1 = (otherVec + meToOtherPerp * (_characterControllerData.playerGrabOffset.x)) - (meToOther * _characterControllerData.playerGrabOffset.z);
            Vector3 t2 = (otherVec - meToOtherPerp * (_characterControllerData.playerGrabOffset.x)) - (meToOther * _characterControllerData.playerGrabOffset.z);

            _fallGuysIKController.UpdateLeftHandTarget(t1);
            _fallGuysIKController.UpdateRightHandTarget(t2);
        }
    }
}
