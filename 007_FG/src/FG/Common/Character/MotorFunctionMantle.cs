/*
 * Decides whether a character can hang from the ledge in front of it, and manages that hang on
 * both the owning client and the server. On the locally controlled client, CheckForMantleTarget
 * runs a fixed chain of physics probes and stores the accepted ledge in grabTarget as a position
 * and direction local to the target's root transform. CanHang then hands that target to the grab
 * task. On the server, CanHang copies the client's target from the grab task, rebuilds the hang
 * pose and passes it to TargetValidator. EnterMantle and ExitMantle switch kinematic ragdoll,
 * network position updates and collision ignoring on and off as a pair. UpdateLedgeHangPos turns
 * the stored local data into a world pose on each call, so the hang point follows a moving target.
 * The snapshot overrides decide when server state may replace the local mantle state.
 */
using System;
using System.Runtime.CompilerServices;
using Events;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    /// <summary>
    /// Motor function with three states (inactive, grab, climb up), which the constructor builds in
    /// that order. The current target lives in grabTarget, and _mantleTargetTransform and
    /// MantleTargetCollider mirror it for quick use.
    /// </summary>
    public class MotorFunctionMantle : MotorFunctionWithGrabTarget
    {
        /// <summary>
        /// Result codes from CanHang and CheckForMantleTarget. None means the ledge was accepted.
        /// Every other value is a rejection, and on the local client it is raised in
        /// OnLocalPlayerMantleFailedEvent.
        /// </summary>
        public enum MantleTargetFailed
        {
            None,
            Unidentified,
            WallIsProhibited,
            NotEnoughSpaceToHang,
            NotEnoughSpaceToMoveUp,
            NoFreeSpaceToHang,
            HandsInWrongPosition,
            FailedToSetObjectAsTarget,
            ServerSyncFailed,
            ServerTargetValidationFailed,
            AngleIsTooSteep,
            RaycastFailed,
            ObjectAbovePlayer,
            ObjectFalling
        }

        /// <summary>
        /// Server-side hook that CanHang calls with the character, hang origin, hang rotation,
        /// target transform, target collider and the cached local position and direction. The
        /// default lambda returns Success for every input, so the server rejects nothing until this
        /// field is replaced.
        /// </summary>
        public static Func<FallGuysCharacterController, Vector3, Quaternion, Transform, Collider, Vector3, Vector3, ServerMantleTargetValidationResult>
            TargetValidator = (a, b, c, d, e, f, g) => ServerMantleTargetValidationResult.Success;

        /// <summary>
        /// Wall hits whose normal has an absolute y above this are rejected as AngleIsTooSteep. For
        /// example, a normal y of 0.05 passes and 0.3 fails. IsObjectAbovePlayer also uses the same
        /// value as the length of its backward step from the ledge.
        /// </summary>
        private const float MaxWallNormalY = 0.1f;
        /// <summary>
        /// Seconds that the debug rays and sphere casts stay visible.
        /// </summary>
        private const float DebugRaycastDuration = 5.0f;

        /// <summary>
        /// State IDs cached once, so the snapshot methods can compare the current state and
        /// snapshot states without looking them up again.
        /// </summary>
        static readonly int mantleGrabStateId = MotorFunctionState.GetID<MotorFunctionMantleStateGrab>();
        static readonly int mantleClimbUpStateId = MotorFunctionState.GetID<MotorFunctionMantleStateClimbUp>();

        /// <summary>
        /// Returned through OriginalStates. Its order follows the constructor: inactive, grab,
        /// climb up.
        /// </summary>
        protected MotorFunctionState[] _originalStates;

        protected MotorTaskGrab _grabTask;

        /// <summary>
        /// Root transform of the current mantle target. Null means there is no target, and
        /// StartHang, AddClimbUpOffset and UpdateLedgeHangPos then do nothing.
        /// </summary>
        private Transform _mantleTargetTransform;

        private Vector3 _mantleTargetLocalPosition;
        /// <summary>
        /// Extra offset, in the target's local space, added to the cached hang position in
        /// UpdateLedgeHangPos. It is reset to zero in StartHang and in server validation, and it
        /// grows through AddClimbUpOffset.
        /// </summary>
        private Vector3 _climbUpOffset;
        /// <summary>
        /// Assigned in FirstStart. EnterMantle and ExitMantle dereference it, so they must not run
        /// before FirstStart.
        /// </summary>
        private MotorFunctionGrab _motorFunctionGrab = null;

        /// <summary>
        /// The grab type this function reports to the shared grab machinery.
        /// </summary>
        public override GrabTarget.Type DefaultGrabType
            => GrabTarget.Type.Mantle;

        protected override MotorFunctionState[] OriginalStates => _originalStates;

        /// <summary>
        /// World hang position and facing, written only by UpdateLedgeHangPos.
        /// </summary>
        public Vector3 MantleOriginPos { get; private set; }
        public Quaternion MantleRotation { get; private set; }

        /// <summary>
        /// The collider the character stops colliding with while hanging. It is restored in
        /// ExitMantle or when a snapshot swaps the target.
        /// </summary>
        private Collider MantleTargetCollider { get; set; }

        public MotorFunctionMantle()
        {
            // Built here rather than per start, so the same three state instances are reused for
            // the agent's lifetime.
            _originalStates = new MotorFunctionState[]
            {
                new MotorFunctionMantleStateInactive(),
                new MotorFunctionMantleStateGrab(),
                new MotorFunctionMantleStateClimbUp()
            };
        }

        /// <summary>
        /// Fetches the grab task, which CanHang, ExitMantle and SyncMotorTaskDataFromClient need.
        /// It also marks this function's state changes as Important in network snapshots.
        /// </summary>
        protected override void OnPostInit()
        {
            _grabTask = MotorAgent.GetTask<MotorTaskGrab>();

            _stateChangeImportance = SnapshotChange.Important;
        }

        public override void FirstStart()
        {
            _motorFunctionGrab = MotorAgent.GetMotorFunction<MotorFunctionGrab>();

            base.FirstStart();
        }

        /// <summary>
        /// Has three paths. The locally controlled agent probes the world and registers the target
        /// with the grab task. The server syncs the target from the grab task and runs
        /// TargetValidator. Any other agent returns false with failedReason left at None.
        /// </summary>
        public virtual bool CanHang(out MantleTargetFailed failedReason)
        {
            failedReason = MantleTargetFailed.None;

            if (MotorAgent.IsControlledLocally)
            {
                failedReason = CheckForMantleTarget();
                // Even when the physics checks failed, grabTarget (now cleared) is still offered
                // to the grab task. A refused reassignment turns a success into Unidentified and
                // clears the target.
                if (!_grabTask.LocalPlayerTryToReassignTarget(grabTarget, GrabTarget.Type.Mantle, Time.frameCount, false, DetailedLogs))
                {
                    // Keeps the more specific reason from the physics checks when it already names
                    // a failure.
                    if (failedReason == MantleTargetFailed.None)
                    {
                        failedReason = MantleTargetFailed.Unidentified;
                    }

                    grabTarget.Clear();
                }

                if (MotorAgent.IsControlledLocally && failedReason != MantleTargetFailed.None)
                {
                    Broadcaster.Instance.RaiseEvent(new OnLocalPlayerMantleFailedEvent() { Reason = failedReason});
                }
                
                // Success only when both the probe and the grab task reassignment succeeded.
                return failedReason == MantleTargetFailed.None;
            }
            else if (MotorAgent.IsGameServer)
            {
                // The server has no probe results of its own, so it uses the target the client
                // wrote into the grab task.
                var syncedData = SyncMotorTaskDataFromClient();
                if (syncedData == false)
                {
                    failedReason = MantleTargetFailed.ServerSyncFailed;
                    return false;
                }

                // The climb offset is zeroed so the validator sees the same starting hang pose the
                // client computed in StartHang.
                _climbUpOffset = Vector3.zero;
                UpdateLedgeHangPos();

                var validate = TargetValidator(MotorAgent.Character, MantleOriginPos, MantleRotation,
                    _mantleTargetTransform, MantleTargetCollider,
                    grabTarget.CachedLocalPosition,
                    grabTarget.CachedLocalDirection
                );

                if (validate == ServerMantleTargetValidationResult.Success)
                {
                    return true;
                }

                failedReason = MantleTargetFailed.ServerTargetValidationFailed;
                GDbg.DebugLogWarning($"MotorFunctionMantle: VALIDATION FAILED ({validate}) -> " +
                                     $"{MotorAgent.Character.name}  failed to mantle on the server " +
                                $"{_mantleTargetTransform.name} at p:{grabTarget.CachedLocalPosition} and d:{grabTarget.CachedLocalDirection}");

                return false;
            }

            // Reached only by an agent that is neither locally controlled nor the game server.
            return false;
        }

        /// <summary>
        /// Prepares the character to hang. The ragdoll becomes kinematic, network positional
        /// updates are bypassed so they do not move the character off the ledge, and the grab
        /// function is flagged busy. Collisions with the ledge collider are ignored so the
        /// character can overlap the ledge. ExitMantle undoes each of these steps.
        /// </summary>
        public void EnterMantle()
        {
            MotorAgent.RagdollController.SetKinematic(true);
            if (MotorAgent.Character.NetObject)
            {
                MotorAgent.Character.NetObject.BypassPositionalUpdates = true;
            }
            
            _motorFunctionGrab.IsPerformingGrabAction = true;

            if (MantleTargetCollider != null)
            {
                MotorAgent.Character.IgnoreCollisions(MantleTargetCollider, true);
            }

            // Registers a helper collider only when the target is movable (see
            // SetupCollisionHelperCollider).
            SetupCollisionHelperCollider();
        }

        /// <summary>
        /// Helper data registered with MantleColliderHelper while hanging on a movable target, and
        /// null otherwise.
        /// </summary>
        private MantleColliderHelperData CollisionHelperCollider { get; set; }

        /// <summary>
        /// Unregisters any previous helper before anything else, so at most one is registered per
        /// character. It runs again whenever a snapshot changes the target object.
        /// </summary>
        private void SetupCollisionHelperCollider()
        {
            if (CollisionHelperCollider != null)
            {
                MantleColliderHelper.UnregisterColliderData(CollisionHelperCollider);
                CollisionHelperCollider = null;
            }

            if (grabTarget.IsMovable == false)
            {
                return;
            }

            CollisionHelperCollider = MantleColliderHelper.RegisterColliderWithData(MotorAgent.Character, grabTarget.RootTransform);
        }

        /// <summary>
        /// Collisions with MantleTargetCollider are re-enabled before the field is nulled. In the
        /// other order the reference would be lost and the character would keep passing through
        /// that collider.
        /// </summary>
        public void ExitMantle()
        {
            if (MantleTargetCollider != null)
            {
                MotorAgent.Character.IgnoreCollisions(MantleTargetCollider, false);
            }

            MotorAgent.RagdollController.SetKinematic(false);
            if (MotorAgent.Character.NetObject)
            {
                MotorAgent.Character.NetObject.BypassPositionalUpdates = false;
            }

            _mantleTargetTransform = null;
            MantleTargetCollider = null;
            // Clearing grabTarget here means a later CheckForMantleTarget or snapshot starts from
            // no target.
            grabTarget.Clear();
            if (MotorAgent.IsControlledLocally)
            {
                // The local client also tells the grab task that it no longer holds a mantle
                // target. A refusal is only logged.
                if (!_grabTask.LocalPlayerTryToReassignTarget(GrabTarget.None, GrabTarget.Type.Mantle, Time.frameCount, false, DetailedLogs))
                {
                    if (DetailedLogs)
                    {
                        GDbg.DebugLogWarning($"MotorFunctionMantle: Clean up passed. Current target {_grabTask.target}");
                    }

                }
            }

            _motorFunctionGrab.IsPerformingGrabAction = false;

            // IsAutoHanging is reset only on the local player's copy.
            if (MotorAgent.IsLocalPlayer)
            {
                MotorAgent.Character.IsAutoHanging = false;
            }

            // The helper exists only for movable targets, so there is often nothing to unregister.
            if (CollisionHelperCollider == null)
            {
                return;
            }

            MantleColliderHelper.UnregisterColliderData(CollisionHelperCollider);
            CollisionHelperCollider = null;
        }

        /// <summary>
        /// Snapshots are considered only while the current state is grab. A grab snapshot applies
        /// when it names the same target and is no older than the current state, and otherwise it
        /// only marks the grab as server-confirmed. A climb-up snapshot needs both conditions. Any
        /// other snapshot state applies when it is not older.
        /// </summary>
        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            var snapshotStateID = OrderedStates[stateIndex].ID;

            //Local player getting confirmation from server that you are well and properly grabbing something
            if (IsCurrentState(mantleGrabStateId) == false)
            {
                return false;
            }

            var sameTarget = grabTarget.IsTargetTheSame(stateSnapshot.GrabTarget);
            // True when the snapshot frame is at or after the frame the current state began. For
            // example, a state begun at frame 100 rejects a snapshot stamped 98 and accepts one
            // stamped 100.
            var identicalStates = stateSnapshot.FrameNumber >= CurrentState().StateBeginFrameNumber;

            //Local player got confirmation that he is successfully grabbing something
            if (snapshotStateID == mantleGrabStateId)
            {
                if (sameTarget && identicalStates)
                {
                    //When Server sends a confirmation for grabbing something, the Snapshot will contain the matching target.
                    //Only then apply the state
                    return true;
                }

                // The cast relies on the grab-state check at the top of the method.
                var mantleGrabState = (MotorFunctionMantleStateGrab) CurrentState();
                // The server did report a grab, so the state records the confirmation even though
                // this snapshot is not applied.
                mantleGrabState.HasServerConfirmedGrab = true;

                return false;
            }

            if (snapshotStateID == mantleClimbUpStateId)
            {
                return sameTarget && identicalStates;
            }

            if (snapshotStateID == mantleGrabStateId)
            {
                //already grabbing
                return false;
            }

            return identicalStates;
        }

        /// <summary>
        /// Only snapshots whose target type is Mantle or None update the local target. For any
        /// other type, grabTarget is cleared. A locally controlled agent ignores a snapshot older
        /// than the start of its current state.
        /// </summary>
        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
            if (stateSnapshot.GrabTarget.TargetType == GrabTarget.Type.Mantle ||
                stateSnapshot.GrabTarget.TargetType == GrabTarget.Type.None)
            {
                // For example, a local state begun at frame 120 ignores a snapshot stamped 115, so
                // the client's newer decision is kept.
                if (MotorAgent.IsControlledLocally && CurrentState().StateBeginFrameNumber > stateSnapshot.FrameNumber)
                {
                    if (DetailedLogs)
                    {
                        GDbg.DebugLogWarning($"MotorFunctionMantle: Trying to override current state with old information " +
                                             $"(current: {CurrentState().GetType().Name}(f:{CurrentState().StateBeginFrameNumber}) " +
                                             $"to {GetState(newStateID).GetType().Name}(f:{stateSnapshot.FrameNumber}) " + $"{stateSnapshot.ToFullString(MotorAgent)}");
                    }
                }
                else
                {
                    // Captured before the copy so the log can show both the old and the new
                    // target.
                    var prevTarget = grabTarget.ToString();

                    // Copies only what changed and reports what kind of change it was. Collider
                    // and helper updates follow only when the target object itself changed.
                    var changeReason = stateSnapshot.GrabTarget.CopyChangesToWithReason(grabTarget);
                    if (changeReason == GrabTarget.CopyChanges.Object ||
                        changeReason == GrabTarget.CopyChanges.ObjectAndCachedData)
                    {
                        if (DetailedLogs)
                        {
                            GDbg.DebugLogWarning($"MotorFunctionMantle: target change due to {changeReason} from {prevTarget} to {grabTarget}, " +
                                                 $"Snapshot frame {stateSnapshot.FrameNumber}, Current Frame {CurrentState().StateBeginFrameNumber} " +
                                                 $"SnapshotData: {stateSnapshot.ToFullString(MotorAgent)}");
                        }

                        // The old collider is kept so its collisions can be restored after the
                        // swap.
                        var oldTargetCollider = MantleTargetCollider;
                        // If the new target is invalid or has no object, both fields keep their
                        // old values, so the two blocks below do nothing.
                        if (grabTarget.IsValid && grabTarget.TargetGameObject != null)
                        {
                            MantleTargetCollider = grabTarget.TargetGameObject.GetComponent<Collider>();
                            _mantleTargetTransform = grabTarget.RootTransform;
                        }

                        // Restores collisions with the previous ledge so the character does not
                        // stay passing through it.
                        if (oldTargetCollider != null && oldTargetCollider != MantleTargetCollider)
                        {
                            if (DetailedLogs)
                            {
                                GDbg.DebugLogWarning($"MotorFunctionMantle: Re-enable collisions with old collider and enable collisions with new! Something went horribly wrong! (Potentially)");
                            }
                            MotorAgent.Character.IgnoreCollisions(oldTargetCollider, false);
                        }
                        // Ignores the new ledge, matching what EnterMantle does for a fresh hang.
                        if (MantleTargetCollider != null && oldTargetCollider != MantleTargetCollider)
                        {
                            MotorAgent.Character.IgnoreCollisions(MantleTargetCollider, true);
                        }

                        // Re-registers the helper for the new target, or drops it when the new
                        // target is not movable.
                        SetupCollisionHelperCollider();
                    }
                    else
                    {
                        if (DetailedLogs)
                        {
                            GDbg.DebugLog($"MotorFunctionMantle: ApplyStateChangeSnapshot is passed. The changes aren't applicable {changeReason} -> {stateSnapshot}");
                        }
                    }
                }

                return;
            }

            if (DetailedLogs)
            {
                GDbg.DebugLogWarning($"MotorFunctionMantle: ApplyStateChangeSnapshot " +
                                     $"(current: {CurrentState().GetType().Name}(f:{CurrentState().StateBeginFrameNumber}) " +
                                     $"to {GetState(newStateID).GetType().Name}(f:{stateSnapshot.FrameNumber}) " + $"{stateSnapshot.ToFullString(MotorAgent)}");
            }
            // Target types other than Mantle or None do not belong to this function, so the local
            // mantle target is dropped.
            grabTarget.Clear();
        }

        /// <summary>
        /// Handles only one urgent case: the server dropping a grabbing agent to inactive. It
        /// returns true only when it forced that change, and it ignores snapshots older than the
        /// current grab state.
        /// </summary>
        public override bool ApplyUrgentUnbufferedStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            var snapshotStateID = OrderedStates[stateIndex].ID;

            if (CurrentID != mantleGrabStateId || snapshotStateID != InactiveStateID)
            {
                return false;
            }

            // For example, a grab begun at frame 200 is not cancelled by a snapshot stamped 195.
            if (stateSnapshot.FrameNumber < CurrentState().StateBeginFrameNumber)
            {
                return false;
            }

            SetState(InactiveStateID);
            return true;
        }

        /// <summary>
        /// Begins hanging on the target already stored. It needs _mantleTargetTransform to be set,
        /// zeroes the climb offset and computes the first world hang pose.
        /// </summary>
        internal void StartHang()
        {
            if (_mantleTargetTransform == null)
                return;

            MotorAgent.RagdollController.SetKinematic(true);

            _climbUpOffset = Vector3.zero;
            UpdateLedgeHangPos();
        }

        /// <summary>
        /// The world-space offset is turned into a target-local vector and accumulated, so the
        /// climb progress stays attached to the target if it moves or rotates. With no target, the
        /// call is ignored.
        /// </summary>
        internal void AddClimbUpOffset(Vector3 offset)
        {
            if (_mantleTargetTransform != null)
            {
                _climbUpOffset += _mantleTargetTransform.InverseTransformVector(offset);
            }
        }

        /// <summary>
        /// Server side. Copies the client's target from the grab task into grabTarget, then mirrors
        /// its root transform and collider. It clears grabTarget and fails when the grab task holds
        /// a non-mantle target, or when the copied target is invalid or has no object.
        /// </summary>
        internal bool SyncMotorTaskDataFromClient()
        {
            if (_grabTask.target.TargetType != GrabTarget.Type.Mantle)
            {
                grabTarget.Clear();
                return false;
            }

            _grabTask.target.CopyChangesTo(grabTarget);

            if (grabTarget.IsValid == false || grabTarget.TargetGameObject == null)
            {
                grabTarget.Clear();
                return false;
            }

            _mantleTargetTransform = grabTarget.RootTransform;
            MantleTargetCollider = grabTarget.TargetGameObject.GetComponent<Collider>();
            return true;
        }

        /// <summary>
        /// Rebuilds the world hang pose from the target-local cache plus the climb offset, then
        /// applies mantleGrabOffset: y raises the point, and z moves it along the wall direction.
        /// For example, a ledge at world (0,2,0) facing (0,0,1) with offset y 0.5 and z -0.3 gives
        /// an origin of (0,2.5,-0.3), facing +z.
        /// </summary>
        internal void UpdateLedgeHangPos()
        {
            if (_mantleTargetTransform == null)
                return;

            var worldHangPos = _mantleTargetTransform.TransformPoint(grabTarget.CachedLocalPosition + _climbUpOffset);
            var worldDirection = _mantleTargetTransform.TransformDirection(grabTarget.CachedLocalDirection);

            worldHangPos.y += MotorAgent.CharacterData.mantleGrabOffset.y;
            // The direction is normalized so the z offset is measured in world units whatever the
            // cached direction's length.
            worldHangPos += worldDirection.normalized * MotorAgent.CharacterData.mantleGrabOffset.z;

            MantleOriginPos = worldHangPos;
            MantleRotation = Quaternion.LookRotation(worldDirection);
            
            // Moves the helper collider to the character's current pose, not to the computed hang
            // pose.
            if (CollisionHelperCollider != null)
            {
                CollisionHelperCollider.ColliderCachedTransform.SetPositionAndRotation(MotorAgent.Character.CachedTransform.position, MotorAgent.Character.CachedTransform.rotation);
            }
        }

        /// <summary>
        /// Ray from the cached ledge point, plus mantleCheckPosition, into the wall direction for
        /// mantleCheckDistance. It returns true when nothing on the top-clear layers is hit. The
        /// bool conversion uses Unity's object check, so a destroyed target also returns false.
        /// </summary>
        internal bool CheckLedgeIsStillClear()
        {
            if ( !(bool)_mantleTargetTransform )
                return false;

            var data = MotorAgent.CharacterData;
            
            var checkOrigin = _mantleTargetTransform.TransformPoint(grabTarget.CachedLocalPosition) + data.mantleCheckPosition;
            var checkDir = _mantleTargetTransform.TransformDirection(grabTarget.CachedLocalDirection);
            return !Physics.Raycast(checkOrigin, checkDir, data.mantleCheckDistance, data.mantleTopClearSpaceBlockingLayers.value, QueryTriggerInteraction.Ignore);
        }

        /// <summary>
        /// Probe chain, in order: forward ray to find a wall, falling and angle checks, tag check,
        /// space below, obstruction above, room to climb, hand clearance, both hand rays, and a
        /// sideways ray. Only then is the target set. The character ignores raycasts for the whole
        /// chain so its own colliders cannot block it, and every return path turns that back on.
        /// The target is cleared first, so any failure leaves no target.
        /// </summary>
        protected MantleTargetFailed CheckForMantleTarget()
        {
            MantleTargetFailed failReason = MantleTargetFailed.Unidentified;

            MotorAgent.Character.SetTemporarilyIgnoreRaycasts(true);

            _mantleTargetTransform = null;

            grabTarget.Clear();

            Vector3 mantleDir;
            Collider wallCollider;
            Vector3 directionCheckOrigin, directionCheckDir, initialHitPoint;

            float rayDistance = 0.0f;
            // A diving character probes from a dive-specific offset and distance along its
            // dive-relative forward direction.
            if (MotorAgent.Character.IsDiving)
            {
                directionCheckOrigin = MotorAgent.Character.CachedTransform.TransformPoint(MotorAgent.CharacterData.mantleDirectionCheckPositionDive);
                rayDistance = MotorAgent.CharacterData.mantleCheckDistanceDive;
                directionCheckDir = MotorAgent.Character.DiveRelativeForwardDirection;
            }
            else
            {
                directionCheckOrigin =
                    MotorAgent.Character.CachedTransform
                        .TransformPoint(MotorAgent.CharacterData.mantleDirectionCheckPosition);

                directionCheckDir = MotorAgent.Character.CachedTransform.forward;
                directionCheckDir.y = 0; //remove vertical bias recovery

                // Non-diving distance. The same mantleCheckDistance is reused later for the sphere
                // cast.
                rayDistance = MotorAgent.CharacterData.mantleCheckDistance;
            }

            if (Physics.Raycast(directionCheckOrigin, directionCheckDir, out var ray, rayDistance,
                MotorAgent.CharacterData.mantleableLayers, QueryTriggerInteraction.Ignore))
            {
                // Rejects targets whose rigidbody is moving vertically at or above
                // mantleCheckMaxFallSpeed, rising as well as falling, since the speed is taken as
                // an absolute value.
                if (ray.rigidbody != null && Mathf.Abs(ray.rigidbody.velocity.y) >= MotorAgent.CharacterData.mantleCheckMaxFallSpeed)
                {
                    MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                    return MantleTargetFailed.ObjectFalling;
                }

                // Accepts only near-vertical surfaces. mantleDir is the negated normal, so it
                // points into the wall.
                if (Mathf.Abs(ray.normal.y) <= MaxWallNormalY)
                {
                    mantleDir = -ray.normal;
                    wallCollider = ray.collider;
                    initialHitPoint = ray.point;

                    PhysicsVisualization.DrawRaycast(directionCheckOrigin,
                        directionCheckDir,
                        rayDistance,
                        DebugRaycastDuration,
                        Color.green,
                        PhysicsVisualization.VisualizationTag.Mantle);
                }
                else
                {
                    PhysicsVisualization.DrawRaycast(directionCheckOrigin,
                        directionCheckDir,
                        rayDistance,
                        DebugRaycastDuration,
                        Color.red,
                        PhysicsVisualization.VisualizationTag.Mantle);

                    MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                    return MantleTargetFailed.AngleIsTooSteep;
                }
            }
            else
            {
                PhysicsVisualization.DrawRaycast(directionCheckOrigin,
                    directionCheckDir,
                    rayDistance,
                    DebugRaycastDuration,
                    Color.red,
                    PhysicsVisualization.VisualizationTag.Mantle);

                MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                return MantleTargetFailed.RaycastFailed;
            }

            // At this point we already know that we hit a surface at a "gentle" angle and we should able to mantle it
            // if there are no objects in front of ledge or as well as the ledge itself is not damaged and the player has enough room
            // to stand up after clutching it.

            if (IsMantlingWallAllowed(wallCollider))
            {
                MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                return MantleTargetFailed.WallIsProhibited;
            }

            // Also produces the shifted ledge point and the forward check point, which every later
            // check uses.
            if (IsEnoughSpaceToHang(initialHitPoint, directionCheckDir, mantleDir, out var ledgeCheckPosition,
                out var forwardCheckPositionWorld) == false)
            {
                MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                return MantleTargetFailed.NotEnoughSpaceToHang;
            }

            //In this case, the Player might be able to mantle up but there is a platform / something blocking
            //the space behind the current player position to stand up in the destination location
            if (IsObjectAbovePlayer(mantleDir, ledgeCheckPosition, out var mantleDirectionOffset))
            {
                MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                return MantleTargetFailed.ObjectAbovePlayer;
            }

            // Sphere cast check to make sure the character can move up and forward to mantle onto the ledge
            float checkRadius = MotorAgent.CharacterData.mantleCheckSphereRadius;
            // Starts from the forward check point, moved back by the same offset used above the
            // player. It is then raised by one radius and pulled back from the wall by one radius,
            // so the sphere starts clear of the surface and sweeps into it.
            var origin = (forwardCheckPositionWorld - mantleDirectionOffset) +
                         new Vector3(0f, checkRadius, 0f) +
                         (-mantleDir * checkRadius);

            if (PhysicsExtensions.SphereCast(origin, checkRadius, mantleDir, out var hitInfo,
                MotorAgent.CharacterData.mantleCheckDistance,
                MotorAgent.CharacterData.mantleTopClearSpaceBlockingLayers.value, QueryTriggerInteraction.Ignore,
                Color.red, Color.cyan, DebugRaycastDuration, PhysicsVisualization.VisualizationTag.Mantle))
            {
                MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                return MantleTargetFailed.NotEnoughSpaceToMoveUp;
            }

            // Overlap sphere check to make sure the hand positions are clear to grab
            if (CheckSpaceToHangIsClear(ledgeCheckPosition, mantleDir, wallCollider) == false)
            {
                MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                return MantleTargetFailed.NoFreeSpaceToHang;
            }

            //Valid if we found a left and right valid downward facing ledge
            float handOffset;
            if (IsValidLedge(forwardCheckPositionWorld, mantleDir, initialHitPoint, out var ledgeDirection,
                out handOffset, out var leftHit, out var rightHit) == false)
            {
                MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                return MantleTargetFailed.HandsInWrongPosition;
            }

            //Position and orientation
            var resized = ledgeCheckPosition - MotorAgent.Character.CachedTransform.position;
            resized.y = 0;

            var resized2 = Vector3.Project(resized, ledgeDirection);

            var mag = resized2.magnitude;
            // A sideways ray reaching past that distance by half the hand spacing. Any blocking
            // hit means a hand would land inside something. For example, a ledge 0.4 to the side
            // with hand spacing 0.6 gives a ray of length 0.7.
            if (Physics.Raycast(directionCheckOrigin, resized2 / mag, out var downwardLedgeHit, mag + handOffset,
                    MotorAgent.CharacterData.mantleBlockingLayers, QueryTriggerInteraction.Ignore))
            {
                MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                return MantleTargetFailed.HandsInWrongPosition;
            }

            PhysicsVisualization.DrawRaycast(directionCheckOrigin,
                resized2 / mag,
                mag + handOffset,
                DebugRaycastDuration,
                Color.magenta,
                PhysicsVisualization.VisualizationTag.Mantle);

            // The left hand's collider is used because IsValidLedge only succeeds when both hands
            // hit the same collider.
            var hitObject = leftHit.collider.transform;
            grabTarget.SetObjectForGrabTarget(hitObject.gameObject, GrabTarget.Type.Mantle);
            if (grabTarget.IsValid)
            {
                // The ledge height becomes the average of the two hand hit heights.
                var checkY = (rightHit.point + leftHit.point) / 2.0f;
                ledgeCheckPosition.y = checkY.y;

                _mantleTargetTransform = grabTarget.RootTransform;
                MantleTargetCollider = leftHit.collider;
                // Stored local to the target root so later world positions follow the target's
                // movement.
                grabTarget.CachedLocalDirection = _mantleTargetTransform.InverseTransformDirection(mantleDir);
                grabTarget.CachedLocalPosition = _mantleTargetTransform.InverseTransformPoint(ledgeCheckPosition);

                MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
                return MantleTargetFailed.None;
            }

            GDbg.DebugLogWarning($"[MotorFunctionMantle] Trying to grab {hitObject.name} and it is not a target for a grab. Assign correct network component to proceed.");

            // Clears the mirrors of a target that SetObjectForGrabTarget did not accept.
            _mantleTargetTransform = null;
            MantleTargetCollider = null;

            MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);

            return MantleTargetFailed.FailedToSetObjectAsTarget;
        }

        /// <summary>
        /// Moves the wall hit point back against the part of the probe ray that runs along the
        /// wall, scaled by mantlePositionShiftFactor. It then adds mantleCheckPosition for the
        /// forward check point. For example, a ray of (0.6,0,0.8) into a wall along +z, with factor
        /// 0.5, shifts the point by (-0.3,0,0). A downward ray from 0.5 out from the wall, of
        /// length mantleCheckHeight, must hit nothing. Both out values are assigned before either
        /// return.
        /// </summary>
        private bool IsEnoughSpaceToHang(Vector3 initialHitPoint, Vector3 rayDirection, Vector3 mantleDir, out Vector3 ledgeCheckPosition, out Vector3 forwardCheckPositionWorld)
        {
            ledgeCheckPosition = initialHitPoint;
            ledgeCheckPosition = ledgeCheckPosition - MotorAgent.CharacterData.mantlePositionShiftFactor * Vector3.ProjectOnPlane(rayDirection, mantleDir);
            forwardCheckPositionWorld = ledgeCheckPosition + MotorAgent.CharacterData.mantleCheckPosition;

            var projectedCheckPosition = forwardCheckPositionWorld - mantleDir * 0.5f;

            // Raycast downwards to ensure that there is enough space under the target to hang without falling
            if (Physics.Raycast(projectedCheckPosition, Vector3.down,
                out var belowCheckPosition,
                MotorAgent.CharacterData.mantleCheckHeight,
                MotorAgent.CharacterData.mantleDownwardBlockingLayers, QueryTriggerInteraction.Ignore))
            {
                PhysicsVisualization.DrawRaycast(projectedCheckPosition,
                    Vector3.down,
                    MotorAgent.CharacterData.mantleCheckHeight,
                    DebugRaycastDuration,
                    Color.red,
                    PhysicsVisualization.VisualizationTag.Mantle);
                // Something close below the ledge means there is no room to hang, so the ledge is
                // rejected.
                return false;
            }

            PhysicsVisualization.DrawRaycast(projectedCheckPosition,
                Vector3.down,
                MotorAgent.CharacterData.mantleCheckHeight,
                DebugRaycastDuration,
                Color.green,
                PhysicsVisualization.VisualizationTag.Mantle);

            return true;
        }

        /// <summary>
        /// Casts up from a point one offset (mantleDir times 0.1) out from the ledge. A hit within
        /// mantleCheckHeight means something overhead. The offset is returned so the caller's
        /// sphere cast starts from the same backed-off line.
        /// </summary>
        private bool IsObjectAbovePlayer(Vector3 mantleDir, Vector3 ledgeCheckPosition, out Vector3 mantleDirectionOffset)
        {
            mantleDirectionOffset = mantleDir * MaxWallNormalY;
            Vector3 aboveCheckPosition = ledgeCheckPosition - mantleDirectionOffset;
            if (Physics.Raycast(aboveCheckPosition, Vector3.up,
                out var aboveCheckHit,
                MotorAgent.CharacterData.mantleCheckHeight,
                MotorAgent.CharacterData.mantleDownwardBlockingLayers, QueryTriggerInteraction.Ignore))
            {
                PhysicsVisualization.DrawRaycast(aboveCheckPosition,
                    Vector3.up,
                    MotorAgent.CharacterData.mantleCheckHeight,
                    DebugRaycastDuration,
                    Color.red,
                    PhysicsVisualization.VisualizationTag.Mantle);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the two hand positions. It starts at a point past the forward check point by the
        /// forward distance (a dive-specific one when diving), then steps half the hand spacing
        /// each way along ledgeDirection, the horizontal perpendicular to mantleDir. Each hand
        /// casts down by the height gap to the wall hit plus a fudge distance. The ledge is valid
        /// only when both rays hit the same collider within mantleMaxHandsHeightDifference of each
        /// other. For example, spacing 0.6 puts each hand 0.3 from the centre.
        /// </summary>
        private bool IsValidLedge(Vector3 forwardCheckPositionWorld, Vector3 mantleDir, Vector3 initialHitPoint,
            out Vector3 ledgeDirection, out float handOffset,
            out RaycastHit leftHit, out RaycastHit rightHit)
        {
            var distance = MotorAgent.Character.IsDiving
                ? MotorAgent.CharacterData.mantleTopCheckForwardDistanceDive
                : MotorAgent.CharacterData.mantleTopCheckForwardDistance;

            // Raycasts downward in front of the wall to get left and right hand positions of the player in world space
            var belowDownwardCheckPosition = forwardCheckPositionWorld + mantleDir * distance;
            ledgeDirection = Vector3.Cross(Vector3.up, mantleDir);
            handOffset = MotorAgent.CharacterData.mantleHandsSpacing * 0.5f;

            var heightDifference = Mathf.Abs(belowDownwardCheckPosition.y - initialHitPoint.y);

            var downwardCheckPositionLeftHand = belowDownwardCheckPosition - ledgeDirection * handOffset;

            var validLayerLeft = Physics.Raycast(downwardCheckPositionLeftHand,
                Vector3.down,
                out leftHit,
                heightDifference + MotorAgent.CharacterData.grabRaycastFudgeDistance,
                MotorAgent.CharacterData.mantleableLayers.value,
                QueryTriggerInteraction.Ignore);

            var downwardCheckPositionRightHand = belowDownwardCheckPosition + ledgeDirection * handOffset;

            var validLayerRight = Physics.Raycast(downwardCheckPositionRightHand,
                Vector3.down,
                out rightHit,
                heightDifference + MotorAgent.CharacterData.grabRaycastFudgeDistance,
                MotorAgent.CharacterData.mantleableLayers.value,
                QueryTriggerInteraction.Ignore);

            var isGrabValid =
                (validLayerLeft && validLayerRight) && leftHit.collider == rightHit.collider &&
                Mathf.Abs(leftHit.point.y - rightHit.point.y) <= MotorAgent.CharacterData.mantleMaxHandsHeightDifference;

            PhysicsVisualization.DrawRaycast(downwardCheckPositionLeftHand,
                Vector3.down,
                heightDifference + MotorAgent.CharacterData
                    .grabRaycastFudgeDistance,
                DebugRaycastDuration,
                isGrabValid ? Color.yellow : Color.red,
                PhysicsVisualization.VisualizationTag.Mantle);

            PhysicsVisualization.DrawRaycast(downwardCheckPositionRightHand,
                Vector3.down,
                heightDifference + MotorAgent.CharacterData
                    .grabRaycastFudgeDistance,
                DebugRaycastDuration,
                isGrabValid ? Color.yellow : Color.red,
                PhysicsVisualization.VisualizationTag.Mantle);

            return isGrabValid;
        }

        /// <summary>
        /// True only for a wall collider tagged "Crown". CheckForMantleTarget rejects the wall in
        /// that case.
        /// </summary>
        private bool IsMantlingWallAllowed(Collider wallCollider)
        {
            return wallCollider.CompareTag("Crown");
        }

        /// <summary>
        /// Two-slot buffer shared across all instances. Two slots are enough to tell apart nothing,
        /// only the wall, and something more.
        /// </summary>
        private static readonly Collider[] overlapSphereResultsCache = new Collider[2];

        /// <summary>
        /// The sphere sits one radius back from the wall and one radius below the ledge point. The
        /// space is clear when nothing overlaps, or when the single overlap is the wall being
        /// grabbed. radiusScale shrinks the sphere for later re-checks.
        /// </summary>
        private bool CheckSpaceToHangIsClear(Vector3 ledgeCheckPosition, Vector3 mantleDir, Collider wallCollider, float radiusScale = 1.0f)
        {
            float checkRadius = radiusScale * MotorAgent.CharacterData.mantleBlockedCheckSphereRadius;
            var origin = ledgeCheckPosition - checkRadius * mantleDir - checkRadius * Vector3.up;
            var hitCount = Physics.OverlapSphereNonAlloc(origin, checkRadius, overlapSphereResultsCache,
                MotorAgent.CharacterData.mantleBlockingLayers.value, QueryTriggerInteraction.Ignore);

            return hitCount < 1 || (hitCount == 1 && overlapSphereResultsCache[0] == wallCollider);
        }

        /// <summary>
        /// Repeats the hand-clearance test at 0.75 scale from the cached target-local data while
        /// hanging. It dereferences _mantleTargetTransform directly, so it must only be called
        /// while a target is set. Raycast ignoring is toggled around the test, as in
        /// CheckForMantleTarget.
        /// </summary>
        public bool CheckSpaceToHangStillClear()
        {
            MotorAgent.Character.SetTemporarilyIgnoreRaycasts(true);
            
            var clear = CheckSpaceToHangIsClear(_mantleTargetTransform.TransformPoint(grabTarget.CachedLocalPosition),
                _mantleTargetTransform.TransformDirection(grabTarget.CachedLocalDirection), MantleTargetCollider, 0.75f);
            
            MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);

            return clear;
        }
    }
}
