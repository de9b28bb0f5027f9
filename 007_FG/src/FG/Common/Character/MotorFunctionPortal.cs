/*
 * Carries out character teleports between paired portals and keeps the client's prediction in step
 * with the server. A local request is checked, then it fills PortalData with both portal IDs, the
 * frame and the entry point, copies that into the shared MotorTaskPortal and marks it requested;
 * the inactive state sees the flag and enters the active state, which calls PortalTo. On the
 * server the same task data is checked again by VerifyActivePortalTask_Server before the state
 * change. A client that controls the character without being the server stays locked until a
 * snapshot at or after its request frame either confirms, corrects or rolls back the teleport.
 */
using System;
using FG.Common.Character.MotorSystem;
using Levels.Wormholes;
using LiveOps.Challenges;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionPortal : MotorFunction
    {
        public const float MaxWaitConfirmationTimeFromServer = 1f;

        /// <summary>
        /// Describes the teleport in progress. A valid PortalData blocks new local requests until
        /// it is cleared after confirmation, rollback or ClearFailSafe.
        /// </summary>
        public readonly PortalData PortalData = new PortalData();

        /// <summary>
        /// Inactive and active states. The inactive state moves to the active one once the task is
        /// requested.
        /// </summary>
        private readonly MotorFunctionState[] _originalStates = new MotorFunctionState[]
        {
            new MotorFunctionPortalStateInactive(),
            new MotorFunctionPortalStateActive(),
        };

        /// <summary>
        /// Set in OnPostInit, so every method that reads the task needs OnPostInit to have run
        /// first.
        /// </summary>
        private MotorTaskPortal _motorTaskPortal;
        /// <summary>
        /// Fallback spot used to undo a predicted teleport that the server rejects. It is reset to
        /// zero once the request is resolved.
        /// </summary>
        private Vector3 _lastPositionBeforePortal;
        /// <summary>
        /// Set only on a client that controls the character and is not the server, from the request
        /// until a snapshot at or after PortalData.FrameStart arrives.
        /// </summary>
        private bool _lockedAnotherPortalUntilServerConfirmed = false;

        /// <summary>
        /// Raised on the server with the end wormhole's offset point first and the start wormhole's
        /// offset point second.
        /// </summary>
        public Action<Vector3, Vector3> OnServerAcknowledgedTeleport;


        protected override MotorFunctionState[] OriginalStates => _originalStates;

        protected override void OnPostInit()
        {
            // Marks this function's state changes as important snapshot changes.
            _stateChangeImportance = SnapshotChange.Important;
            _motorTaskPortal = MotorAgent.MotorTasks.GetTask<MotorTaskPortal>();
        }

        /// <summary>
        /// Reconciles a pending predicted teleport with server snapshots, and returns false on
        /// every path. Snapshots older than the request frame leave the lock in place: with
        /// FrameStart 500, a snapshot for frame 498 is ignored and one for frame 500 is processed.
        /// </summary>
        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex )
        {
            if (_lockedAnotherPortalUntilServerConfirmed)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][ShouldApplyStateSnapshot] " + 
                                         $"StateSnapshot frameNumber:{stateSnapshot.FrameNumber} portal: {stateSnapshot.PortalData} || " +
                                         $"Local:{PortalData}");
                }

                if (stateSnapshot.FrameNumber >= PortalData.FrameStart)
                {
                    // Invalid server data means the teleport did not happen there. Velocity is
                    // zeroed, the character goes back to the fallback spot with its rotation kept,
                    // and the function is forced inactive.
                    if (!stateSnapshot.PortalData.IsValid())
                    {
                        MotorAgent.RigidBody.velocity = Vector3.zero;
                        MotorAgent.CachedTransform.SetPositionAndRotation(_lastPositionBeforePortal, MotorAgent.CachedTransform.rotation);
                        if (DetailedLogs)
                            GDbg.DebugLogWarning("[MotorFunctionPortal][ShouldApplyStateSnapshot] Server data came invalid. " +
                                                 $"Reposition back to {_lastPositionBeforePortal}");

                        ForceState(InactiveStateID);
                        _lockedAnotherPortalUntilServerConfirmed = false;
                        PortalData.Clear();
                        _lastPositionBeforePortal = Vector3.zero;
                        return false;
                    }

                    // When the essential data matches, the local result stands. Otherwise the
                    // server's data is copied in and PortalTo runs again, so the character ends up
                    // at the server's exit.
                    if (stateSnapshot.PortalData.EssentialDataEqual(PortalData))
                    {
                        if (DetailedLogs)
                            GDbg.DebugLogWarning($"[MotorFunctionPortal][ShouldApplyStateSnapshot] Server confirmed data. All is good.");
                    }
                    else
                    {
                        if (DetailedLogs)
                            GDbg.DebugLogWarning("[MotorFunctionPortal][ShouldApplyStateSnapshot] " +
                                                 $"Server PortalData {stateSnapshot.PortalData} is different to " +
                                                 $"Local PortalData {PortalData}. Reposition the local player.");
                        stateSnapshot.PortalData.CopyChangesTo(PortalData);
                        PortalTo();
                    }

                    // The lock is released and the data cleared in both cases, so the next local
                    // request can pass the IsValid check.
                    _lockedAnotherPortalUntilServerConfirmed = false;
                    PortalData.Clear();
                    _lastPositionBeforePortal = Vector3.zero;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the server's portal data on a state change, so the state being entered works from
        /// the server's endpoints.
        /// </summary>
        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
            stateSnapshot.PortalData.CopyChangesTo(PortalData);
        }
        
        public bool ValidatePortalRequest_Server(PortalData portalData)
        {
            if (!MotorAgent.IsGameServer)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][ValidatePortalRequest_Server] Attempted to enter in a Server function while not being it!");
                }
                return false;
            }

            // A listen server that controls the character already ran the local checks, so it
            // accepts the request at once.
            if (MotorAgent.IsGameServer && MotorAgent.IsControlledLocally)
            {
                // No need to do anything if you're a listen server and do the local validations once.
                return true;
            }

            // Both IDs must resolve to net objects, and each must have an IPortal in its parents.
            // The first one that is missing rejects the request.
            var startPortalNetObject = MotorAgent.GameState.GetNetObjectByJointTargetDescription(portalData.StartPortalNetID);
            if (startPortalNetObject == null)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][ValidatePortalRequest_Server] Start Portal Net Object is null, " +
                                        $"received PortalData is {portalData}");
                }
                return false;
            }

            var endPortalNetObject = MotorAgent.GameState.GetNetObjectByJointTargetDescription(portalData.EndPortalNetID);
            if (endPortalNetObject == null)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][ValidatePortalRequest_Server] End Portal Net Object is null, " +
                                        $"received PortalData is {portalData}");
                }
                return false;
            }

            var startPortalInterface = startPortalNetObject.GetComponentInParent<IPortal>();

            if (startPortalInterface == null)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][ValidatePortalRequest_Server] Start Portal Object is null.");
                }
                return false;
            }
            
            var endPortalInterface = endPortalNetObject.GetComponentInParent<IPortal>();

            if (endPortalInterface == null)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][ValidatePortalRequest_Server] End Portal Object is null.");
                }
                return false;
            }

            // Uses the server's own character position together with the entry point the client
            // reported.
            if (!startPortalInterface.IsCharacterWithinUseDistance(MotorAgent.CachedTransform.position,
                    portalData.EntryPoint))
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning(
                        "[MotorFunctionPortal][ValidatePortalRequest_Server] Character is too far away from the Portal.");
                }
                
                return false;
            }

            // The request is rejected if either end is blocked.
            if (startPortalInterface.IsBlocked() || endPortalInterface.IsBlocked())
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][ValidatePortalRequest_Server] Can't use the Portals, one of them is blocked.");
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the portal IDs from the task's data. It computes each wormhole's offset point as
        /// position plus OffsetBound times OffsetQuantity times OffsetDirection. For example, a
        /// position of (0,0,0) with bound 2, quantity 0.5 and direction up gives (0,1,0).
        /// </summary>
        private void AcknowledgeTeleportAttempt_Server(bool wasValidated, PortalData portalData)
        {
            var startPortalNetObject = MotorAgent.GameState.GetNetObjectByJointTargetDescription(_motorTaskPortal.PortalData.StartPortalNetID);
            var endPortalNetObject = MotorAgent.GameState.GetNetObjectByJointTargetDescription(_motorTaskPortal.PortalData.EndPortalNetID);

            // Unity's bool conversion treats a destroyed object as false, just like null.
            var startPortalInterface = startPortalNetObject ? startPortalNetObject.GetComponentInParent<COMMON_Wormhole>() : null;
            var endPortalInterface = endPortalNetObject ? endPortalNetObject.GetComponentInParent<COMMON_Wormhole>() : null;
            
            // The event is raised only when both wormholes are found.
            if (startPortalInterface && endPortalInterface)
            {
                var startWormholeEndPosition =
                    startPortalInterface.CachedTransform.position +
                        startPortalInterface.OffsetBound *
                        startPortalInterface.OffsetQuantity *
                        startPortalInterface.OffsetDirection;
                
                var endWormholeStartPosition =
                    endPortalInterface.CachedTransform.position +
                        endPortalInterface.OffsetBound *
                        endPortalInterface.OffsetQuantity *
                        endPortalInterface.OffsetDirection;

                OnServerAcknowledgedTeleport?.Invoke(endWormholeStartPosition, startWormholeEndPosition);
            }
        }

        /// <summary>
        /// Entry point for a teleport from the character's side. It does nothing beyond logging
        /// when ValidatePortalRequest_Local refuses.
        /// </summary>
        public void RequestPortalTeleport_Local(IPortal portalInterface, Vector3 collisionEntryPoint)
        {
            if (ValidatePortalRequest_Local(portalInterface))
            {
                // Network values.
                portalInterface.StartPortalIdentifier.CopyChangesTo(PortalData.StartPortalNetID);
                portalInterface.EndPortalIdentifier.CopyChangesTo(PortalData.EndPortalNetID);
                // Frame stamp that ShouldApplyStateSnapshot compares against snapshot frame
                // numbers.
                PortalData.FrameStart = (uint)Time.frameCount;
                PortalData.EntryPoint = collisionEntryPoint;

                // Transfer local values to motor task. 
                PortalData.CopyChangesTo(_motorTaskPortal.PortalData);
                _motorTaskPortal.isRequested = true;

                // The lock is true only for a client that is not the server. Listen servers and
                // the server side never wait for confirmation.
                _lockedAnotherPortalUntilServerConfirmed = MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer;

                // Fallback spot: the point on the portal collider's bounds nearest the character,
                // moved 1.5 units back along its forward direction, then back by four fixed steps
                // of velocity. At velocity (0,0,10) and a fixedDeltaTime of 0.02, that is a
                // further 0.8 units along -z.
                _lastPositionBeforePortal = portalInterface.PortalCollider.ClosestPointOnBounds(MotorAgent.CachedTransform.position);
                _lastPositionBeforePortal -= MotorAgent.CachedTransform.forward * 1.5f;
                _lastPositionBeforePortal -= MotorAgent.RigidBody.velocity * Time.fixedDeltaTime * 4f;
                
                // Call character methods
                portalInterface.OnPortalConfirmed_Local(MotorAgent.Character);
            }
            else
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][RequestPortalTeleport_Local] Requested Portal Teleport but the conditions to do so are not met.");
                }
            }
        }

        /// <summary>
        /// Moves the character out of the end wormhole. It returns without moving if either ID or
        /// either COMMON_Wormhole cannot be resolved. It is called when the active state begins and
        /// again when a client is corrected.
        /// </summary>
        public void PortalTo()
        {
            if (DetailedLogs)
            {
                GDbg.DebugLog($"[MotorFunctionPortal][PortalTo] BEGIN is {PortalData.StartPortalNetID}");
            }

            var startPortalNetObject = MotorAgent.GameState.GetNetObjectByJointTargetDescription(PortalData.StartPortalNetID);
            if (startPortalNetObject == null)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][PortalTo] Start object is null, " +
                                        $"netData is {PortalData.StartPortalNetID}");
                }
                return;
            }

            var endPortalNetObject = MotorAgent.GameState.GetNetObjectByJointTargetDescription(PortalData.EndPortalNetID);
            if (endPortalNetObject == null)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][PortalTo] End object is null, " +
                                        $"netData is {PortalData.EndPortalNetID}");
                }
                return;
            }

            var startWormhole = startPortalNetObject.GetComponentInParent<COMMON_Wormhole>();
            
            if (startWormhole == null)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning($"[MotorFunctionPortal][PortalTo] Cannot retrieve COMMON_Wormhole script from {startWormhole} - it's NULL.");
                }
                return;
            }

            var endWormhole = endPortalNetObject.GetComponentInParent<COMMON_Wormhole>();

            if (endWormhole == null)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning($"[MotorFunctionPortal][PortalTo] Cannot retrieve COMMON_Wormhole script from {endWormhole} - it's NULL.");
                }
                return;
            }

            // The wormhole-entry event is broadcast only for the local player, with its carry type
            // and action state.
            if (MotorAgent.IsLocalPlayer)
            {
                //Broadcast wormhole event.
                Events.Broadcaster.Instance.Broadcast(
                    new LocalPlayerEnterWormholeEvent(
                        MotorAgent.Character.CarryObject != null ? MotorAgent.Character.CarryObject.CarryType : CarryType.None,
                        MotorAgent.Character.GetPlayerActionStateType()
                    ));
            }
            // Exit speed is the current speed or the configured minimum, whichever is larger,
            // along the end wormhole's up axis. A speed of 3 with a minimum of 8 leaves at 8.
            var force = Mathf.Max(MotorAgent.RigidBody.velocity.magnitude, CMSGlobalSettings.CharacterPortalMinimumExitForce);
            var forceDirection = endWormhole.transform.up;
            var newVelocity = new Vector3(force * forceDirection.x, force * forceDirection.y, force * forceDirection.z);

            MotorAgent.RigidBody.velocity = newVelocity;
            // The character faces its exit direction, both as its desired rotation and as its
            // rotation right away.
            var rotation = Quaternion.LookRotation(endWormhole.transform.up);
            MotorAgent.Character.SetDesiredRotation(rotation, MotorAgent.Character.Data.normalTurnSpeed);

            // The exit point is offset from the end wormhole by its ProjectedForceDirection.
            Vector3 endPosition = endWormhole.CachedTransform.position + endWormhole.ProjectedForceDirection;
            
            MotorAgent.Character.CachedTransform.SetPositionAndRotation(endPosition, rotation);

            //Notifification Dispatch (Server)
            if(MotorAgent.IsGameServer)
            {
                startWormhole.OnPortalSucceeded_Server();

                _lockedAnotherPortalUntilServerConfirmed = false;
            }
        }
        
        /// <summary>
        /// Checks are made in order: active state, pending data, null portal, pending task, then
        /// blocked portal. The first one that fails rejects the request.
        /// </summary>
        private bool ValidatePortalRequest_Local(IPortal portalInterface)
        {
            if (_lockedAnotherPortalUntilServerConfirmed)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning( $"[MotorFunctionPortal][ValidatePortalRequest_Local] Waiting for Server Confirmation, can't process Portal Request.");
                }
            }

            if (CurrentState() is MotorFunctionPortalStateActive)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning($"[MotorFunctionPortal][ValidatePortalRequest_Local] RequestPortalTeleport when in ActiveState current:{PortalData} / " +
                                         $"new: start:{portalInterface.StartPortalIdentifier} end:{portalInterface.EndPortalIdentifier}");
                }
                return false;
            }

            // Valid data here means an earlier teleport has not yet been confirmed or cleared.
            if (PortalData.IsValid())
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning($"[MotorFunctionPortal][ValidatePortalRequest_Local] RequestPortalTeleport when in the current data is Valid:{PortalData} / " +
                                         $"new: start:{portalInterface.StartPortalIdentifier} end:{portalInterface.EndPortalIdentifier}");
                }
                return false;
            }

            if (portalInterface == null)
            {
                if (DetailedLogs)
                {
                    GDbg.assert(true, "[MotorFunctionPortal][ValidatePortalRequest_Local] PortalInterface is NULL.", null);
                }
                return false;
            }

            // The task's request flag stays set until the active state clears it or ClearFailSafe
            // runs.
            if (_motorTaskPortal.isRequested)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][ValidatePortalRequest_Local] IsRequested is true, can't process Portal Request.");
                }
                return false;
            }

            if (portalInterface.IsBlocked())
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning("[MotorFunctionPortal][ValidatePortalRequest_Local] Portal is Blocked, can't process Portal Request.");
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resets every piece of request tracking: the fallback spot, the task flag, the lock and
        /// the data. The active state calls it from End when a teleport it started ends.
        /// </summary>
        public void ClearFailSafe()
        {
            _lastPositionBeforePortal = Vector3.zero;
            _motorTaskPortal.isRequested = false;
            _lockedAnotherPortalUntilServerConfirmed = false;
            PortalData.Clear();
        }

        /// <summary>
        /// Runs on the server from the inactive state. On success the task's data becomes
        /// PortalData, so PortalTo uses what was checked, and true lets the state turn active. The
        /// acknowledgement is attempted in both outcomes.
        /// </summary>
        public bool VerifyActivePortalTask_Server()
        {
            if (ValidatePortalRequest_Server(_motorTaskPortal.PortalData))
            {
                _motorTaskPortal.PortalData.CopyChangesTo(PortalData);

                AcknowledgeTeleportAttempt_Server(true, _motorTaskPortal.PortalData);
                    
                return true;
            }

            AcknowledgeTeleportAttempt_Server(false, _motorTaskPortal.PortalData);
            return false;
        }
    }
}
