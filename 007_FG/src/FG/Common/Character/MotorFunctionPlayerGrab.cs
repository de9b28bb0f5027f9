using MIVAREX.Utility;
using FG.Common.Character.MotorSystem;
using UnityEngine;
using System;
using static MIVAREX.Utility.Maths;

namespace FG.Common.Character
{
    public sealed class MotorFunctionPlayerGrab : MotorFunctionWithGrabTarget
    {
        /// <summary>
        /// Extra hook for rejecting targets. It receives the grabber, the candidate, and whether
        /// the candidate is being tagged rather than grabbed. By default every target is accepted.
        /// </summary>
        public static Func<FallGuysCharacterController, FallGuysCharacterController, bool, bool> TargetValidator = (a,b,c) => true;

        private static readonly int attemptGrabStateId = MotorFunctionState.GetID<MotorFunctionPlayerGrabStateAttemptGrab>();
        private static readonly int grabActiveStateId = MotorFunctionState.GetID<MotorFunctionPlayerGrabStateActive>();
        private static readonly int grabBreakStateId = MotorFunctionState.GetID<MotorFunctionPlayerGrabStateBreak>();
        private static readonly int tagGrabStateId = MotorFunctionState.GetID<MotorFunctionPlayerGrabStateTag>();
        
        private MotorTaskGrab _grabTask;
        private readonly MotorSystem.MotorFunctionState[] _originalStates =
        {
            new MotorFunctionPlayerGrabStateInactive(),
            new MotorFunctionPlayerGrabStateAttemptGrab(),
            new MotorFunctionPlayerGrabStateActive(),
            new MotorFunctionPlayerGrabStateBreak(),
            new MotorFunctionPlayerGrabStateTag(),
        };

        protected override MotorSystem.MotorFunctionState[] OriginalStates => _originalStates;
        
        public override GrabTarget.Type DefaultGrabType => GrabTarget.Type.Player;
        public Vector3 PlayerGrabDragDirection {
            get { return grabTarget.CachedLocalDirection; }
            set { grabTarget.CachedLocalDirection = value; }
        }
        public bool IsGrabbingCarriedObject { get; set; }
        public bool IsGrabbingPlayer => IsCurrentState(grabActiveStateId);

        public bool GrabConfirmed { get; set; }

        protected override void OnPostInit()
        {
            _grabTask = MotorAgent.GetTask<MotorTaskGrab>();
            // Grab state changes are marked urgent for snapshot sending.
            _stateChangeImportance = SnapshotChange.Urgent;
            IsGrabbingCarriedObject = false;
            // Remote copies run the fixed update only while the grab is active, and forward it to
            // the active state.
            ManagedFixedUpdateOnRemoteSpecialCase = OnManagedFixedUpdateOnRemoteSpecialCase;
        }

        private void OnManagedFixedUpdateOnRemoteSpecialCase()
        {
            if (CurrentID != grabActiveStateId)
                return;
            MotorFunctionPlayerGrabStateActive state = (MotorFunctionPlayerGrabStateActive)CurrentState();
            state.OnManagedFixedUpdateOnRemoteSpecialCase();
        }

        internal void OnGrabInterrupted(FallGuysCharacterController grabbee)
        {
            // Only an interruption for the character we actually hold, while actively grabbing,
            // drops us back to inactive.
            if (GetGrabbedCharacter() != grabbee)
                return;
            if (CurrentID != grabActiveStateId)
                return;
            SetState(InactiveStateID);
        }

        public bool CanGrabPlayer() {
            if (!MotorAgent.Character.IsPlayerGrabEnabled)
                return false;
            // Grabbing needs ground contact, except that a dive can also start a grab or tag.
            if (!MotorAgent.Character.IsTouchingGround && !MotorAgent.Character.IsDiving)
                return false;
            if (MotorAgent.CharacterTriggerTracker.HasCharacters) {
                if (CheckValidGrabTarget()) {
                    return true;
                }
            }
            return false;
        }
        
        private bool CheckValidGrabTarget() {
            // The local player picks a fresh target and pushes it to the task. The server instead
            // adopts the target the client sent. Both then revalidate it.
            if (MotorAgent.IsControlledLocally) {
                grabTarget = CheckForGrabTarget();
                _grabTask.LocalPlayerTryToReassignTarget(
                            grabTarget,
                            GrabTarget.Type.Player,
                            Time.frameCount,
                            force: false,
                            DetailedLogs);
            }
            else if (MotorAgent.IsGameServer) {
                // If the player has changed target on their way to the server here
                // lets just store that as the intended target
                if (_grabTask.target.TargetType == GrabTarget.Type.Player ||
                    _grabTask.target.TargetType == GrabTarget.Type.None) {
                    _grabTask.target.CopyChangesTo(grabTarget);
                }
            }
            // We perform all these checks again on server and remote side 

            return IsValidTarget(grabTarget);
        }

        private GrabTarget CheckForGrabTarget() {
            // we push out our projections forwards a bit based on our estimation of latency so the user feels more predicted

            float projectionTime = MotorAgent.CharacterData.playerGrabCheckPredictionBase;
            // Prediction time grows with latency. For example, a base of 0.1 plus a factor of 1
            // times 0.05 s of latency gives 0.15 s of projection.
            projectionTime += MotorAgent.CharacterData.playerGrabCheckPredictionLagFactor * MotorAgent.GameState.CurrentEstimatedLatency;
            Vector3 projectedOurPos = MotorAgent.Character.CachedTransform.position;
            Vector3 velocity = MotorAgent.RigidBody.velocity;

            // Starts at the maximum grab distance, so only closer candidates are kept, and each
            // accepted one tightens the limit.
            float shortestDistance = MotorAgent.CharacterData.playerGrabCheckDistance;

            FallGuysCharacterController chosenTarget = null;

            System.Collections.Generic.HashSet<FallGuysCharacterController>.Enumerator candidates = MotorAgent.CharacterTriggerTracker.Characters;
            while (candidates.MoveNext())
            {
                FallGuysCharacterController targetCandidate = candidates.Current;
                if (targetCandidate == null)
                    continue;

                // Tag candidates skip the dive, height, distance and angle checks and rely on the
                // tail bounds instead.
                bool targetIsTagging = CanBeTagged(targetCandidate);
                // Deliberate exception for whether you can grab or tag people, given that you're close
                // When you're diving, the cut line for your diving bounds catches you at a weird angle
                // The result is that you can be in the center of the grab active collider, but still not "close enough" to tag
                // In contrast, you cannot perform a grab on someone while diving
                if (!targetIsTagging)
                {
                    if (MotorAgent.Character.IsDiving)
                        continue;

                    if (!CanBeGrabbed(targetCandidate))
                        continue;
                }

                Vector3 projectedTheirPos = targetCandidate.CachedTransform.position;

                CarryObject carryObject = null;
                float distanceToGrabPoint = 0;
                if (targetIsTagging)
                {
                    //the tagging can happen later (or never) later on if the tail check using the more constrained region fails
                    //this allows us to be far away from the tail but close enough to get a valid grab from the octagon
                    if (!DoGrabTailCheck(MotorAgent.Character, targetCandidate, projectedTheirPos, targetCandidate.CachedTransform.rotation, out distanceToGrabPoint))
                        continue;
                }
                else
                {
                    Vector3 theirVelocity = targetCandidate.RigidBody.velocity;
                    // This is the target's height, kept so that aiming at a carried object does
                    // not change the height compared against.
                    float ourHeightOnGround = projectedTheirPos.y;
                    if (ShouldGrabCarriedObjectInstead(targetCandidate, out carryObject))
                    {
                        float y = ourHeightOnGround;
                        projectedTheirPos = carryObject.transform.position;
                        projectedTheirPos.y = y;
                    }

                    if (Mathf.Abs(projectedOurPos.y - projectedTheirPos.y) > MotorAgent.CharacterData.playerGrabMaxHeightDifference)
                        continue;

                    Vector3 closestPointInTrajectory;
                    Vector3 closestPointInTrajectoryTarget;
                    // The distance at the closest approach of both predicted paths over the
                    // projection window.
                    distanceToGrabPoint = CPADistance(
                        projectedOurPos, velocity,
                        projectedTheirPos, theirVelocity,
                        0, projectionTime,
                        out closestPointInTrajectory,
                        out closestPointInTrajectoryTarget);

                    if (distanceToGrabPoint >= shortestDistance)
                        continue;

                    Vector3 forward = Vector3.ProjectOnPlane(MotorAgent.Character.CachedTransform.forward, MotorAgent.Character.SurfaceNormal);
                    Vector3 facingVector = projectedTheirPos - projectedOurPos;
                    facingVector.y = 0;

                    // If the target is outside the grab angle now, it still counts when its
                    // predicted closest point falls inside the angle.
                    if (Vector3.Angle(forward, facingVector) > MotorAgent.CharacterData.playerGrabAngle)
                    {
                        //if our projected position xz is within the tolerated angle
                        //then let the target being to be within "predictable" angle
                        facingVector = closestPointInTrajectoryTarget - projectedOurPos;
                        facingVector.y = 0;
                        if (Vector3.Angle(forward, facingVector) > MotorAgent.CharacterData.playerGrabAngle)
                            continue;
                    }
                }

                // Even a tag candidate must have a clear line of sight. Note that shortestDistance
                // is not checked for tags, so a later tag candidate replaces an earlier one.
                if(!CheckNoObstaclesInBetween(targetCandidate, carryObject))
                    continue;

                chosenTarget = targetCandidate;
                shortestDistance = distanceToGrabPoint;
            }

            GrabTarget result = new GrabTarget();

            if (chosenTarget != null)
            {
                result.SetObjectForGrabTarget(chosenTarget.gameObject, GrabTarget.Type.Player);
                // The target is seen as valid, and its current position is cached.
                if (result.IsValid)
                {
                    result.CachedLocalPosition = chosenTarget.CachedTransform.position;
                }
                else
                {
                    Debug.LogWarningFormat("[MotorFunctionPlayerGrab] Character we tried to grab was not targetable for a grab");
                }
            }

            return result;
        }

        public bool DoGrabTailCheck(FallGuysCharacterController ourCharacter, FallGuysCharacterController targetCharacter, Vector3 theirPosition, Quaternion theirRotation, out float distanceToGrabPoint)
        {
            distanceToGrabPoint = -1.0f;
            Bounds tailCheckBounds = GetTailCheckBounds(ourCharacter, targetCharacter);

            // The target point is raised by the grab offset along the target's own up axis before
            // being tested in our local space.
            theirPosition = theirPosition + theirRotation * Vector3.up * MotorAgent.CharacterData.playerGrabOffset.y;
            Vector3 localTargetPos = ourCharacter.CachedTransform.InverseTransformPoint(theirPosition);

            if(tailCheckBounds.Contains(localTargetPos)) { 
                distanceToGrabPoint = localTargetPos.magnitude;
                return true;
            }

            //in case the functionality was changed to add grab Offset for the culprit (because their tail can be longer )
            //we can allow for it here
            float grabOffset = targetCharacter.ActiveTagAccessory.GrabOffset;
            // A non-zero accessory offset gives a second chance by shifting the point along the
            // target's forward direction.
            if (grabOffset != 0)
            {
                Vector3 localOurForward = ourCharacter.CachedTransform.InverseTransformDirection(theirRotation * Vector3.forward);
                Vector3 localMock = localTargetPos + grabOffset * localOurForward;

                if (tailCheckBounds.Contains(localMock))
                {
                    distanceToGrabPoint = localMock.magnitude;
                    return true;
                }
            }

            distanceToGrabPoint = -1.0f;
            return false;
        }

        public bool CheckNoObstaclesInBetween(FallGuysCharacterController targetCharacter, CarryObject carryObject)
        {
            CharacterControllerData data = MotorAgent.CharacterData;
            // offset our position using the offset configured for player grab, and theirs using the player grab target offset for tags, to match the offset reference position for projection and distance check
            Vector3 ourLocation = MotorAgent.Character.CachedTransform.TransformPoint(data.playerGrabOffset);
            Vector3 theirLocation = targetCharacter.CachedTransform.TransformPoint(data.playerGrabTargetOffsetTag);

            // grab target being lower than our offset will result in a too weak ray for the distance
            Vector3 beamForward = theirLocation - ourLocation;

            Ray beam = new Ray(ourLocation, beamForward);

            // The ray stops on grabbable or blocking layers. Triggers are ignored, and our own
            // colliders are excluded for the duration of the cast.
            int physicsLayers = (int)MotorAgent.CharacterData.grabbableLayers | (int)MotorAgent.CharacterData.grabBlockingLayers;

            MotorAgent.Character.SetTemporarilyIgnoreRaycasts(true);

            bool hit = Physics.Raycast(beam, out RaycastHit raycastHit, beamForward.magnitude, physicsLayers, QueryTriggerInteraction.Ignore);
            
            MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);

            // No hit counts as blocked, since the ray is expected to reach the target's own
            // collider.
            if (!hit)
                return false;

            GameObject foundLocation = raycastHit.collider.gameObject;
            FallGuysCharacterController foundCharacter = foundLocation.GetComponentInParent<FallGuysCharacterController>();
            if (foundCharacter == targetCharacter)
                return true;

            if (carryObject != null && carryObject.CarrierActiveColliderTransform == foundLocation.transform)
            { 
                // valid impact on the target's carry objects active collider, but we want the target, so it is a valid hit
                // may cause problems if overlapping other players etc. but ok in context where we know the target is holding something tagged
                return true;
            }

            return false;
        }

        private bool IsValidTarget(GrabTarget grabTargetToCheck)
        {
            // A target that has already been destroyed fails here, so the tag and grab checks
            // never see a null character.
            if (!grabTargetToCheck.IsValid || grabTargetToCheck.TargetGameObject == null)
            {
                return false;
            }
            FallGuysCharacterController targetCandidate = grabTargetToCheck.TargetGameObject.GetComponent<FallGuysCharacterController>();

            if (targetCandidate == null)
                return false;
            
            bool targetIsTagging = CanBeTagged(targetCandidate);
            // see reasoning in the other similar method. we use the instantiation approach to be capable of local calculation
            // with the rough reference position and rotation
            if (!targetIsTagging)
            {
                if (!CanBeGrabbed(targetCandidate))
                {
                    return false;
                }
            }

            if(!TargetValidator(MotorAgent.Character, targetCandidate, targetIsTagging))
            {
                return false;
            }

            return true;
        }

        public bool ShouldGrabCarriedObjectInstead(FallGuysCharacterController grabbedCharacter, out CarryObject carriedObject)
        {
            // if we are close to someone, stealing an object they are carrying, we actually want to grab their object instead
            // this is a whole lot of math
            carriedObject = grabbedCharacter.MotorAgent.GetMotorFunction<MotorFunctionCarry>()?.CarryObject;
            if (carriedObject != null && carriedObject.CanBeStolen)
            {
                Vector3 theirForward = grabbedCharacter.CachedTransform.forward;
                Vector3 toUs = (MotorAgent.Character.CachedTransform.position - grabbedCharacter.CachedTransform.position);
                toUs.y = 0;
                // Stealing is allowed only when we are within the tussle angle in front of the
                // carrier.
                bool isCloseEnough = Vector3.Angle(theirForward, toUs) <= MotorAgent.CharacterData.playerGrabCarryTussleAngle;
                return isCloseEnough;
            }
            return false;
        }

        public bool CanBeTagged(FallGuysCharacterController grabbedCharacter)
        {
            // we as the tagging candidate want to make sure we specifically can tag the person we are checking
            if (!MotorAgent.Character.CanTag(grabbedCharacter))
            {
                return false;
            }

            // but also we want the tag target to want to be tagged, noone wants an accidental whack
            return grabbedCharacter.CanBeTagged;
        }

        private bool CanBeGrabbed(FallGuysCharacterController grabbedCharacter)
        {
            // only take grabbees that wont tag, to make sure the grab mechanics talks sensibly with the tagging mechanics
            MotorFunctionBeingGrabbed grabbedMotorFunction = grabbedCharacter.MotorAgent.GetMotorFunction<MotorFunctionBeingGrabbed>();

            // This assumes every candidate has a MotorFunctionBeingGrabbed, because no null check
            // is made here.
            return grabbedMotorFunction.CanBeGrabbed();

        }

        private Bounds GetTailCheckBounds(FallGuysCharacterController ourCharacter, FallGuysCharacterController targetCharacter)
        {
            // Our own dive takes precedence over the target's dive when choosing bounds.
            if (ourCharacter.IsDiving)
            {
                return MotorAgent.CharacterData.playerTagDiveCheckBounds;
            }
            else if (targetCharacter.IsDiving)
            {
                return MotorAgent.CharacterData.targetPlayerTagDiveCheckBounds;
            }
            else
            {
                return MotorAgent.CharacterData.playerTagCheckBounds;
            }
        }

        public bool ShouldTag()
        {
            FallGuysCharacterController character = GetGrabbedCharacter();
            if (character == null)
                return false;

            if (CanBeTagged(character))
                return true;
            return false;
        }

        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            // force it to stick once it happens, since whenever we enter this state, we will tag or be tagged momentarily after
            // note that the inherent "wobbliness" is due to network latency switching us back and forth between the two
            // so we might as well be spitting into the wind trying to prevent it
            int otherStateId = OrderedStates[stateIndex].ID;

            // Receiving the active grab state while we are already in it confirms the grab. This
            // is checked before the early return for a matching state.
            if (!GrabConfirmed && CurrentID == grabActiveStateId && otherStateId == grabActiveStateId)
            {
                GrabConfirmed = true;
            }

            if (CurrentID == otherStateId)
            {
                // we are already here
                return false;
            }
            // The tag state is always accepted, because a tag follows right after it.
            if (otherStateId == tagGrabStateId)
            {
                return true;
            }
            if (IsCurrentState(attemptGrabStateId))
            {
                if (otherStateId == grabActiveStateId)
                {
                    // if don't have any idea about which target to apply, thats bad, we'll ignore it. we'll better luck next time
                    if (!stateSnapshot.GrabTarget.IsValid || stateSnapshot.GrabTarget.TargetGameObject == null)
                    {
                        return false;
                    }
                }
            }
            if (IsCurrentState(grabActiveStateId))
            {
                //  breaking the grab should always be SEKURE
                if (otherStateId == grabBreakStateId)
                {
                    return true;
                }
                //  ignore startup jiggles
                if (otherStateId == grabActiveStateId)
                {
                    return false;
                }
                else if (stateSnapshot.FrameNumber >= CurrentState().StateBeginFrameNumber)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
            // Only player or empty targets are copied. Any other type clears our target.
            if (stateSnapshot.GrabTarget.TargetType == GrabTarget.Type.Player ||
                stateSnapshot.GrabTarget.TargetType == GrabTarget.Type.None)
            {
                stateSnapshot.GrabTarget.CopyChangesTo(grabTarget);
            }
            else
            {
                if (DetailedLogs)
                    GDbg.DebugLogWarning("MotorFunctionPlayerGrab: ApplyStateChangeSnapshot " +
                    $"(current: {CurrentState().GetType().Name}(f:{CurrentState().StateBeginFrameNumber}) " +
                    $"to {GetState(newStateID).GetType().Name}(f:{stateSnapshot.FrameNumber}) " +
                    $"{stateSnapshot.ToFullString(MotorAgent)}");
                grabTarget.Clear();
                //  changes are always destructive at this point
            }
        }

        public FallGuysCharacterController GetGrabbedCharacter()
        {
            if (!grabTarget.IsValid || grabTarget.TargetGameObject == null)
                return null;
            return grabTarget.TargetGameObject.GetComponent<FallGuysCharacterController>();
        }

        public void ClearGrabTarget()
        {
            grabTarget.Clear();
            if (MotorAgent.IsControlledLocally)
            {
                _grabTask.LocalPlayerTryToReassignTarget(
                            GrabTarget.None,
                            GrabTarget.Type.Player,
                            Time.frameCount,
                            force: false,
                            DetailedLogs);
            }
        }

        public void AttemptBreakMutualGrab()
        {
            if (!IsCurrentState(grabActiveStateId))
                return;

            FallGuysCharacterController grabbedCharacter = GetGrabbedCharacter();
            if (grabbedCharacter == null)
                return;

            // The flag is true when the grabbee holds us back. The recursion stops
            // because the other side leaves the active state once it is broken.
            bool doesGrabTargetGrab = grabbedCharacter.PlayerGrabMotorFunction.grabTarget.TargetGameObject == MotorAgent.Character.gameObject;
            if (!doesGrabTargetGrab)
                return;

            SetState(grabBreakStateId);
            grabbedCharacter.PlayerGrabMotorFunction.AttemptBreakMutualGrab();
        }
    }
}
