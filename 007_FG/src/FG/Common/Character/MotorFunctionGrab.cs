/*
 * Runs the grab motor function, which has inactive, grab and crown-grab states, a grab target held
 * by the base class, and a cooldown. CheckValidGrabTarget picks the target. The local player finds
 * one through the grab controller and pushes it into the grab task, while the server copies it out
 * of that task. Both paths then pass the target through IsValidTarget and clear it on failure.
 * Changing IsPerformingGrabAction restarts the cooldown, which OnManagedUpdate_Local counts down.
 * ShouldApplyStateSnapshot decides which server snapshots to accept, and ApplyStateChangeSnapshot
 * copies or clears the target.
 */
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using System;
using UnityEngine;

namespace FG.Common.Character
{
    public class MotorFunctionGrab : MotorFunctionWithGrabTarget
    {
        /// <summary>
        /// A static hook consulted last in IsValidTarget. Any result other than None rejects the
        /// target and becomes the reported detail. The default accepts everything.
        /// </summary>
        public static Func<FallGuysCharacterController, GrabTarget, InvalidGrabTargetResult> TargetValidator = (a,b) => InvalidGrabTargetResult.None;


        private MotorTaskGrab _grabTask;
        /// <summary>
        /// Seconds left before another grab action is allowed. Any value above zero makes
        /// CanPerformGrabAction false.
        /// </summary>
        private float _grabCooldownTimer = 0;
        private bool _isPerformingGrabAction = false;

        private static readonly int grabStateID = MotorFunctionState.GetID<MotorFunctionGrabStateGrab>();
        private static readonly int grabCrownStateID = MotorFunctionState.GetID<MotorFunctionGrabStateGrabCrown>();

        public override GrabTarget.Type DefaultGrabType { get { return GrabTarget.Type.Grab; } }
        protected override MotorFunctionState[] OriginalStates { get { return _originalStates; } }
        protected MotorFunctionState[] _originalStates = new MotorFunctionState[]
        {
        new MotorFunctionGrabStateInactive(),
        new MotorFunctionGrabStateGrab(),
        new MotorFunctionGrabStateGrabCrown()
        };

        public bool CanPerformGrabAction => !IsPerformingGrabAction && _grabCooldownTimer <= 0;
        public bool IsInGrabState => IsCurrentState(grabStateID);

        public bool IsPerformingGrabAction
        {
            get => _isPerformingGrabAction;
            set
            {
                // Only real changes count, and the cooldown restarts on both begin and end. So
                // ending a grab also blocks the next one for grabCooldown seconds. The flag flips
                // after the cooldown starts and before the callbacks run.
                if (_isPerformingGrabAction != value)
                {
                    StartGrabCooldown();
                    _isPerformingGrabAction = value;

                    if (_isPerformingGrabAction)
                    {
                        OnGrabActionBegin?.Invoke();
                    }
                    else
                    {
                        OnGrabActionEnd?.Invoke();
                    }
                }
            }
        }

        public Action OnGrabActionBegin;
        public Action OnGrabActionEnd;

        protected override void OnPostInit()
        {
            _grabTask = MotorAgent.GetTask<MotorTaskGrab>();
            _stateChangeImportance = SnapshotChange.Urgent;
            // This subscription is what drives OnManagedUpdate_Local, so the cooldown only runs
            // down once OnPostInit has run.
            MotorAgent.SubscribeToManagedUpdate_Local(this);
        }

        /// <summary>
        /// CheckValidGrabTarget calls this for a fresh instance on every local search, so
        /// subclasses can supply their own target type.
        /// </summary>
        protected virtual GrabTarget GetNewGrabTargetInstance()
        {
            return new GrabTarget();
        }

        public void ClearTargets()
        {
            grabTarget.Clear();
            // Only the local player reports the empty target to the grab task, and it does so
            // without forcing.
            if (MotorAgent.IsControlledLocally)
            {
                _grabTask.LocalPlayerTryToReassignTarget(GrabTarget.None, GrabTarget.Type.Grab, Time.frameCount, force: false, DetailedLogs);
            }
        }

        public void StartGrabCooldown()
        {
            _grabCooldownTimer = MotorAgent.CharacterData.grabCooldown;
        }

        public override void OnManagedUpdate_Local()
        {
            if (_grabCooldownTimer > 0)
            {
                // The timer may drop below zero, which CanPerformGrabAction treats the same as
                // zero. Example: 0.05 with a frame time of 0.016 goes 0.034, 0.018, 0.002, -0.014,
                // so it takes four frames to reach zero or below.
                _grabCooldownTimer -= Time.deltaTime;
            }
        }

        protected override void SetStateTo(int newStateID)
        {
            base.SetStateTo(newStateID);

            // If the base change did not land in the crown state, the crown state is forced after
            // a warning. No other state gets this fallback.
            if (newStateID == grabCrownStateID && _currentID != grabCrownStateID)
            {
                Debug.LogWarning("[MotorFunctionGrab][Crown] Failed to go to grab crown state, forcing state change");
                ForceState(newStateID);
            }
        }

        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            // An inactive function rejects every snapshot.
            if (!IsActive)
            {
                return false;
            }

            if (DetailedLogs && CurrentState() is MotorFunctionGrabStateGrabCrown)
            {
                GDbg.DebugLogWarning(
                    $"[MotorFunctionGrab] [ShouldApplyStateSnapshot] [Crown]" +
                    $"local: {CurrentState().GetType().Name} frame {CurrentState().StateBeginFrameNumber} {grabTarget} " +
                    $"and snapshot data: {stateSnapshot.ToFullString(MotorAgent)}"
                    );
            }

            int incomingStateID = OrderedStates[stateIndex].ID;
            // A snapshot counts as next when its frame is at or after the frame the current state
            // began. For example, a state that began at frame 100 treats a snapshot from frame 99
            // as older.
            bool incomingSnapshotIsNextState = stateSnapshot.FrameNumber >= CurrentState().StateBeginFrameNumber;

            if (incomingStateID == CurrentID)
            {
                //In the grab state we might get a grab target from the server that has an index that is no longer there in our (already agreed) grabTarget.
                //This should not happen but for some reason it does

                bool targetsMatchFromServer = grabTarget.IsTargetTheSame(stateSnapshot.GrabTarget);

                // Server confirmed grab target
                if (targetsMatchFromServer && incomingSnapshotIsNextState)
                {
                    // Marks the current state as confirmed by the server. The method still returns
                    // false, so nothing from this snapshot is applied.
                    MotorFunctionGrabStateConfirm grabState = (MotorFunctionGrabStateConfirm)CurrentState();
                    grabState.HasServerConfirmedGrab = true;
                }
            }
            else if (incomingStateID == InactiveStateID)
            {
                // An older inactive snapshot is dropped, so only server data at least as new as
                // the local state moves the function to inactive.
                if (incomingSnapshotIsNextState)
                {
                    if (DetailedLogs)
                    {
                        GDbg.DebugLogWarning(
                            $"[MotorFunctionGrab][ShouldApplyStateSnapshot][TRUE]" +
                            $"local: {CurrentState().GetType().Name} frame {CurrentState().StateBeginFrameNumber} {grabTarget} " +
                            $"and snapshot data: {stateSnapshot.ToFullString(MotorAgent)}"
                            );
                    }

                    return true;
                }
            }
            else
            {
                // Unlike the same-state branch, this compares the snapshot target against the
                // local one and ignores frame numbers.
                bool targetsMatchFromServer = stateSnapshot.GrabTarget.IsTargetTheSame(grabTarget);

                // If the targets match there is nothing to apply
                if (targetsMatchFromServer)
                {
                    return false;
                }

                //In all cases we go to inactive state (or do nothing) to wait for the server to update us again
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning(
                        $"[MotorFunctionGrab]: Going into inactive state due to new snapshot and targets don't match " +
                        $"local: {grabTarget} frame {CurrentState().StateBeginFrameNumber} " +
                        $"and snapshot data: {stateSnapshot.ToFullString(MotorAgent)}"
                        );
                }

                SetState(InactiveStateID);
                return true;
            }

            return false;
        }

        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
            // Only targets of type Grab or None are copied into the local target with
            // CopyChangesTo. Any other type clears it instead.
            if (stateSnapshot.GrabTarget.TargetType == GrabTarget.Type.Grab || stateSnapshot.GrabTarget.TargetType == GrabTarget.Type.None)
            {
                stateSnapshot.GrabTarget.CopyChangesTo(grabTarget);
            }
            else
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning(
                        $"{nameof(MotorFunctionGrab)}: ApplyStateChangeSnapshot " +
                        $"(current: {CurrentState().GetType().Name}(f:{CurrentState().StateBeginFrameNumber}) " +
                        $"to {GetState(newStateID).GetType().Name}(f:{stateSnapshot.FrameNumber}) " +
                        $"{stateSnapshot.ToFullString(MotorAgent)}"
                        );
                }
                
                //We cant do anything but clear the target because the grab task could be overwritten with some other task here and we don't know about that.
                grabTarget.Clear();
            }
        }

        /// <summary>
        /// Returns whether the resulting grab target passes IsValidTarget, and leaves the target
        /// cleared when it does not. The local player replaces the target and the server syncs it
        /// from the task. Any other agent only validates the target it already has.
        /// </summary>
        public bool CheckValidGrabTarget()
        {
            if (MotorAgent.IsControlledLocally)
            {
                // A search only happens when the grab state is reachable and a grab controller
                // exists. Otherwise the target is cleared so a stale one is not kept.
                bool canStartGrabbing = CanGoToState(grabStateID);
                GrabController grabController = MotorAgent.GrabController;

                if (canStartGrabbing && grabController != null)
                {
                    GrabTarget newGrabTarget = GetNewGrabTargetInstance();
                    grabController.CheckForObjectToGrab(GrabTarget.Type.Grab, ref newGrabTarget);
                    // The field is replaced by the new instance rather than copied into.
                    grabTarget = newGrabTarget;

                    if (DetailedLogs)
                    {
                        GDbg.DebugLog($"[MotorFunctionGrab]: (local) {MotorAgent.Character.name} Can go to {nameof(MotorFunctionGrabStateGrab)} and the target is {grabTarget}");
                    }
                }
                else
                {
                    if (DetailedLogs)
                    {
                        GDbg.DebugLog($"[MotorFunctionGrab]: (local) {MotorAgent.Character.name} Can't go to {nameof(MotorFunctionGrabStateGrab)}. Clearing the grabTarget.");
                    }
                    grabTarget.Clear();
                }

                // The event is broadcast only when the task accepts the reassignment and the
                // target has a game object. Pushing an empty target raises nothing.
                if (_grabTask.LocalPlayerTryToReassignTarget(grabTarget, GrabTarget.Type.Grab, Time.frameCount, force: false, DetailedLogs))
                {
                    if (grabTarget.TargetGameObject != null)
                    {
                        OnLocalObjectGrab onLocalObjectGrab = new OnLocalObjectGrab
                        {
                            Self = MotorAgent.Character,
                            Target = grabTarget.TargetGameObject
                        };
                        Events.Broadcaster.Instance.Broadcast(onLocalObjectGrab);
                    }   
                }
            }
            else if (MotorAgent.IsGameServer)
            {
                // The server only takes the task's target when its type is Grab. Any other type
                // clears the local target.
                if (_grabTask.target.TargetType == GrabTarget.Type.Grab)
                {
                    if (DetailedLogs)
                    {
                        GDbg.DebugLog($"[MotorFunctionGrab]: (server) {MotorAgent.Character.name} received grab target in the grab task. {_grabTask}");
                    }

                    _grabTask.target.CopyChangesTo(grabTarget);
                }
                else
                {
                    if (DetailedLogs && grabTarget.TargetType == GrabTarget.Type.Grab)
                    {
                        GDbg.DebugLog($"{nameof(MotorFunctionGrab)}: (server) {MotorAgent.Character.name} Grab Target is no longer valid in the task. Clearing it up {_grabTask}");
                    }
                    grabTarget.Clear();
                }
            }

            // Validation runs on every path, including agents that are neither local nor server.
            var result = IsValidTarget(grabTarget, out var resultDetails);

            if (MotorAgent.IsGameServer)
            {
                if (DetailedLogs && grabTarget.TargetType == GrabTarget.Type.Grab)
                {
                    GDbg.DebugLog($"[MotorFunctionGrab]:(server) {MotorAgent.Character.name} IsValidTarget({result} -> {resultDetails}) {grabTarget}");
                }
            }

            // On failure the caller gets false along with an empty target.
            if (!result)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog($"[MotorFunctionGrab]: {MotorAgent.Character.name} Target is no longer valid ({resultDetails}). Cleaning {grabTarget}.");
                }

                grabTarget.Clear();
            }

            return result;
        }
        
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, with details naming the
        /// failing check. The order is: invalid or null target, part of a player, part of a carry
        /// object, lacking both a MIVAREXNetObject and an OfflineGrabTargetID, in the air, and the
        /// external validator.
        /// </summary>
        private bool IsValidTarget(GrabTarget target, out InvalidGrabTargetResult details)
        {
            if (!target.IsValid || (target.TargetGameObject == null))
            {
                details = InvalidGrabTargetResult.TargetOrGameObjectNull;
                return false;
            }

            GameObject targetGameObject = target.TargetGameObject;
            bool isCrown = targetGameObject.CompareTag("Crown");
            
            if (isCrown)
            {
                Debug.Log($"[MotorFunctionGrab][Crown] {MotorAgent.Character.name} Checking if crown grab target {targetGameObject} is valid");
            }

            // GetComponentInParent searches the object and its ancestors, so anything inside a
            // player character or a carry object is rejected.
            if (targetGameObject.GetComponentInParent<FallGuysCharacterController>() != null)
            {
                details = InvalidGrabTargetResult.TargetIsAPlayerAbort;
                return false;
            }

            if (targetGameObject.GetComponentInParent<CarryObject>() != null)
            {
                details = InvalidGrabTargetResult.TargetIsACarryObjectAbort;
                return false;
            }

            if (targetGameObject.GetComponentInParent<MIVAREXNetObject>() == null && targetGameObject.GetComponentInParent<OfflineGrabTargetID>() == null)
            {
                if(isCrown) Debug.Log($"[MotorFunctionGrab][Crown] {MotorAgent.Character.name} Grab target {targetGameObject} doesn't have MIVAREXNetObject!");
                details = InvalidGrabTargetResult.TargetDoesntHaveMIVAREXNetObject;
                return false;
            }

            // Crown is an exception - you can pick it up in the air
            if (MotorAgent.Character.TimeOnGround < MotorAgent.CharacterData.grabRequiredMinTimeOnGround)
            {
                if (!target.TargetGameObject.CompareTag("Crown"))
                {
                    details = InvalidGrabTargetResult.CantGrabWhileInTheAir;
                    return false;
                }
            }

            // The hook only runs once every built-in check has passed.
            details = TargetValidator(MotorAgent.Character, target);
            if (details != InvalidGrabTargetResult.None)
            {
                return false;
            }
            
            if (isCrown)
            {
                Debug.Log($"[MotorFunctionGrab][Crown] {MotorAgent.Character.name} Grab target {targetGameObject} passed validation tests");
            }

            details = InvalidGrabTargetResult.None;
            return true;
        }

	}
}
