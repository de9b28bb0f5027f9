using System;
using MIVAREX.Utility;
using Unity.Mathematics;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Sends this character's motor state. It sends reliably to the server when the batch or any
    /// applied task was Important or higher, and always unreliably to clients.
    /// </summary>
    public class MIVAREXNetMotorAgentState :
          MIVAREXNetMotorAgent<NetMotorAgentStateSnapshot, GameMessageServerMotorAgentState>
    {
        //These are the interfaces we should expose to any MIVAREXNetxxxxx agent	
        //interface
        public delegate void MessageSender(GameMessageServerMotorAgentState message,
                                            MIVAREXNetID netObjectId,
                                            FG_NetworkManager.DeliveryType deliveryTypeToLocalClient,
                                            FG_NetworkManager.DeliveryType deliveryTypeToRemoteClient,
                                            FG_NetworkID[] excludedRecipientIDs,
                                            int amountExcluded);

        public delegate FG_NetworkID[] GetNetworkExclusionArray(MIVAREXNetID objectNetID, out int amountExcluded, bool inverted = false);

        private MessageSender _messageSender;
        private GetNetworkExclusionArray _getNetworkExclusionArray;

        //this variable caches what is the most important change that needs to reliably go out to the server
        //when we flush this snapshot, we'll use this variable to compute the delivery type
        private SnapshotChange _appliedTaskImportance = SnapshotChange.None;

        protected override float MaxTimeBetweenSends { get { return 0.1f; } }
        protected override int MaxSnapshotsPerSend { get { return 5; } }
        protected override int MaxImportantSnapshotsPerSend { get { return 5; } }

        public MIVAREXNetMotorAgentState(
             FallGuysCharacterController character,
             MIVAREXNetObject netObject
        )
           : base(character, netObject)
        {
            _netMotorAgentSnapshot = new NetMotorAgentStateSnapshot(character.GameState.SimulationFixedTime, _motorAgent);
        }

        //ensures that the task with the highest importance gets treated as such
        //the real importance will be discovered when going through the message batch
        public void AppliedTaskImportance(SnapshotChange change)
        {
            // Keeps the maximum importance seen since the last send. SendMessage resets it to
            // None.
            _appliedTaskImportance = (change > _appliedTaskImportance) ? change : _appliedTaskImportance;
        }

        public void ClearAllPendingSnapshots()
        {
            // Only the snapshots are dropped. _messageImportance keeps its value until the next
            // AllocateMessage.
            _nextMotorAgentMessage.ClearSnapshots();
        }

        public void SetMessageSender(MessageSender senderCallback)
        {
            _messageSender = senderCallback;
        }

        public void SetNetworkLODCalls(GetNetworkExclusionArray getNetworkExclusionArray)
        {
            _getNetworkExclusionArray = getNetworkExclusionArray;
        }

        protected override void ConsiderAddingSnapshotToMessage(SnapshotChange snapshotChange)
        {
            switch (snapshotChange)
            {
                case SnapshotChange.None:
                    break;
                case SnapshotChange.Unimportant:
                    // Consecutive Unimportant snapshots collapse into one slot holding only the
                    // newest. Any other importance in between starts a new slot.
                    if (_lastSnapshotImportance == SnapshotChange.Unimportant)
                    {
                        _nextMotorAgentMessage.OverwriteLatestSnapshot(_netMotorAgentSnapshot);
                    }
                    else
                    {
                        _nextMotorAgentMessage.AddSnapshot(_netMotorAgentSnapshot);
                    }
                    break;
                case SnapshotChange.Important:
                    _nextMotorAgentMessage.AddSnapshot(_netMotorAgentSnapshot);
                    break;
                case SnapshotChange.Urgent:
                    _nextMotorAgentMessage.AddSnapshot(_netMotorAgentSnapshot);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(snapshotChange), snapshotChange, null);
            }

            _messageImportance = (snapshotChange > _messageImportance) ? snapshotChange : _messageImportance;
            _lastSnapshotImportance = snapshotChange;
        }

        protected override void OnSendEvenIfNoChanges()
        {
            //If ignored and held for too long, transform may become outdated,
            //however the motor agent snapshot may still contain a different position and would thus be sent to the network
            //mitigation: update the motor agent position to the transforms whenever we're about to send a snapshot
            TransformData currTransform = _netObject.GetNetTransform().CurrentTransformData;
            // The snapshot position is synced from the live transform so a heartbeat never sends a
            // position older than the transform.
            _netMotorAgentSnapshot.UpdateFromTransform(ref currTransform);
        }

        protected override void SendMessage(bool bypassNetworkLOD = false)
        {
            GDbg.assert(_messageSender != null, "Message sender for MIVAREXNetMotorAgentState has not been set!");
            GDbg.assert(_nextMotorAgentMessage._netObjectID.IsValid());

            FG_NetworkManager.DeliveryType serverBoundDeliveryType = FG_NetworkManager.DeliveryType.None;
            FG_NetworkManager.DeliveryType clientBoundDeliveryType = FG_NetworkManager.DeliveryType.Unreliable;
            // Reliable delivery goes to the server only. Client-bound delivery stays Unreliable
            // whatever the importance.
            if (_messageImportance >= SnapshotChange.Important || (_appliedTaskImportance >= SnapshotChange.Important))
            {
                serverBoundDeliveryType = FG_NetworkManager.DeliveryType.Reliable;
            }
            //clear the applied task importance cache as we're sending out its value already
            _appliedTaskImportance = SnapshotChange.None;

            FG_NetworkID[] networkIdsExcluded = null;
            int maxExcluded = 0;
            // Network LOD exclusion applies only to below-Important messages that were not told to
            // bypass it. Otherwise no recipient is excluded and the count stays 0.
            bool networkLODException = !bypassNetworkLOD && (_messageImportance < SnapshotChange.Important);
            if (networkLODException)
            {
                networkIdsExcluded = _getNetworkExclusionArray(_netObject.NetID, out maxExcluded);
            }

            _messageSender(_nextMotorAgentMessage, _netObject.NetID, serverBoundDeliveryType, clientBoundDeliveryType, networkIdsExcluded, maxExcluded);
        }
    }

    /// <summary>
    /// Applies received state snapshots to a character. Remote characters get smoothed replication
    /// toward _targetSnapshot, and positions are snapped when they drift too far.
    /// </summary>
    public class MIVAREXNetMotorAgentStateReceiver
    {
        private FallGuysCharacterController _character;
        private MIVAREXNetObject _netObject;
        private Character.MotorSystem.MotorAgent _motorAgent;

        public TransformData TargetSnapshotTransformData => _targetSnapshot.TransformData;
        public NetMotorAgentStateSnapshot SourceSnapshot => _sourceSnapshot;

        //snapshot that changes with time
        private NetMotorAgentStateSnapshot _targetSnapshot;
        private NetMotorAgentStateSnapshot _sourceSnapshot;

        //are we storing snapshots to log them?
        private bool _detailedSnapshotLogs = false;

        #region Snap Reconciliation / Net Object Teleportation

        /// <summary>
        /// Starts at true but is replaced from global settings in the constructor.
        /// </summary>
        private bool _performSnapReconciliation = true;

        private bool _isBypassingSnapReconciliationForTime = false;
        /// <summary>
        /// Infinity means no timed bypass is pending.
        /// </summary>
        private float _stopBypassSnapReconciliationTimestamp = float.PositiveInfinity;
        private int _lastFixedFrameCount = 0;

        public MIVAREXNetMotorAgentStateReceiver(
             FallGuysCharacterController character,
             MIVAREXNetObject netObject
        )
        {
            _character = character;
            _netObject = netObject;
            _motorAgent = character.MotorAgent;

            _character.OnTeleport += OnTeleport;

            //assert that our Character, NetObject, and MotorAgent are not null
            GDbg.assert(_character != null, "Character was null");
            GDbg.assert(_netObject != null, "NetObject was null");
            GDbg.assert(_motorAgent != null, "MotorAgent was null");


            _targetSnapshot = new NetMotorAgentStateSnapshot();
            _sourceSnapshot = new NetMotorAgentStateSnapshot();

            _performSnapReconciliation = CMSGlobalSettings.ClientCharacterPerformSnapReconciliation;
        }

        ~MIVAREXNetMotorAgentStateReceiver()
        {
            _targetSnapshot = null;
            _sourceSnapshot = null;
        }

        private bool _performReplication = false;

        public void CharacterReplication(float simulationTime)
        {
            SingleStateReplication(simulationTime);
        }

        // Replication method just for SingleState snapshot: Receives snapshot and maps to character's motor agent variables
        private void SingleStateReplication(float simulationTime)
        {
            if (_performReplication)
            {
                // On the first replicated frame the frame count is pretended to be one step back,
                // so deltaTime equals one fixedDeltaTime instead of a huge gap.
                if (_lastFixedFrameCount == 0)
                {
                    _lastFixedFrameCount = _character.GameState.FixedFrameCount - 1;
                }
                // The delta covers every fixed step since the last call. For example, 3 skipped
                // fixed frames at 0.02 s give 0.06 s.
                float deltaTime = Time.fixedDeltaTime * (_character.GameState.FixedFrameCount - _lastFixedFrameCount);
                _lastFixedFrameCount = _character.GameState.FixedFrameCount;

                // If we set the character's positional authority to local, we stop receiving positional transformation information
                if (_netObject.BypassPositionalUpdates)
                    return;

                // A snap computed from physics differences or a snap caused by some custom system is allowed and needed if the character is not supposed to be moving kinematically (ragdolling or trampoline system)
                if (ShouldPerformSnapReconciliation && !_motorAgent.RigidBody.isKinematic &&
                    ((_targetSnapshot.TransformData.position - _motorAgent.RigidBody.position).sqrMagnitude > 36f))
                {
                    if (_detailedSnapshotLogs)
                    {
                        Debug.Log($"Player with NetID {_netObject.NetID} performing RepositionObjectImmediately() in SingleStateReplication due to distance reconciliation." +
                            $" Current position: {_motorAgent.RigidBody.position}, Snapshot to apply: {_targetSnapshot.ToStringTransformOnly()}, TransformFlag: {_targetSnapshot.TransformFlags}");
                    }
                    PerformSnapReconciliation(_targetSnapshot);
                }
                else
                {
                    _targetSnapshot.ToTransform(_netObject, _netObject.InterpolationBackTime, deltaTime);
                }

                //if the target snapshot is too old compared to the current simulation time, zero its velocity to prevent drift
                if (_targetSnapshot.Timestamp._timestamp + 0.12f < simulationTime)
                {
                    _targetSnapshot.TransformData.velocity = Vector3.zero;
                }

                // Apply any velocity that the net transform has to the visual representation here
                _targetSnapshot.TransformData.position += _targetSnapshot.TransformData.velocity * deltaTime;
                _targetSnapshot.TransformData.position += _character.InheritedVelocityForReplication() * deltaTime;

            }
        }

        /// <summary>
        /// This runs before the new snapshot is copied, so _sourceSnapshot still holds the previous
        /// one. A value of 1.5625 is the squared distance, so the check only runs for gaps over
        /// 1.25 units, and snapping happens only if a collider lies in between.
        /// </summary>
        private void ConsiderStuckReconciliation()
        {
            if (_performReplication && !_character.RigidBody.isKinematic && !_netObject.BypassPositionalUpdates)
            {
                if ((_sourceSnapshot.TransformData.position - _character.CachedTransform.position).sqrMagnitude > 1.5625f)
                {
                    //when the client receives an update from a remote player, 
                    //and suggests this remote player has moved past the breadth of a character,
                    //we shall check for walls and, if there is one, teleport the player (because of a high movement speed, for instance)
                    // Only perform this if detects obstacles between last snapshot and last simulation state
                    if (_character.LinecastToCheckColliders(_character.CachedTransform.position, _sourceSnapshot.TransformData.position))
                    {
                        if (_detailedSnapshotLogs)
                        {
                            Debug.Log($"Player with NetID {_netObject.NetID} performing RepositionObjectImmediately() in SingleStateReplication due to remote player appearing stuck behind collider." +
                              $" Current position: {_character.CachedTransform.position}, Snapshot to apply: {_sourceSnapshot.ToStringTransformOnly()}, TransformFlag: {_sourceSnapshot.TransformFlags}");
                        }
                        PerformSnapReconciliation(_sourceSnapshot);
                    }
                }
            }
        }

        private void PerformSnapReconciliation(NetMotorAgentStateSnapshot snapshot)
        {
            // If we set the character's positional authority to local, we stop receiving positional transformation information
            if (_netObject.BypassPositionalUpdates)
                return;

            _netObject.pNetTX_.RepositionObjectImmediately(snapshot.TransformData.position,
                snapshot.TransformData.rotation,
                snapshot.TransformData.velocity,
                snapshot.TransformData.angularVelocity);
        }

        #endregion Snap Reconciliation / Net Object Teleportation

        #region Process incoming state transforms

        public void ReceiveStateMessage(GameMessageMotorAgent<NetMotorAgentStateSnapshot> stateSnapshotMessage, bool detailedLogs, float simulationTime, UnityEngine.Object optionalLogContext = null)
        {
            _detailedSnapshotLogs = detailedLogs;

            System.Text.StringBuilder sb = null;
            if (_detailedSnapshotLogs)
            {
                // The StringBuilder is built only with detailed logs on, and the final Debug.Log
                // is guarded by the same flag, so sb is never null when used.
                sb = new System.Text.StringBuilder($"MotorAgent State receive snapshot for player with NetID: {_netObject.NetID}, \n", 3000);
                sb.Append($"local sim time {simulationTime}, effective simulating time {simulationTime}:\n");

                //List the contents of the message
                sb.Append($"\nQuantity in message: {stateSnapshotMessage.NumSnapshots}\n");
                for (int i = 0; i < stateSnapshotMessage.NumSnapshots; i++)
                {
                    NetMotorAgentStateSnapshot snapshot = stateSnapshotMessage.GetSnapShot(i);
                    sb.AppendLine("Msg      SS: " + snapshot.ToStringTransformOnly());
                }
            }

            // Snapshots are processed in message order. Older ones are rejected later by the
            // timestamp check.
            for (int i = 0; i < stateSnapshotMessage.NumSnapshots; i++)
            {
                ProcessReceivedSnapshot(stateSnapshotMessage.GetSnapShot(i));
            }

            if (_detailedSnapshotLogs)
            {
                Debug.Log(sb.ToString(), optionalLogContext);
            }

        }

        private void ProcessReceivedSnapshot(NetMotorAgentStateSnapshot snapShot)
        {
            if (snapShot == null)
            {
                Debug.LogError("[ProcessReceivedSnapshot] Snapshot is null for " + _character.name + "!");
                return;
            }

            GDbg.assert(!float.IsNaN(snapShot.Timestamp._timestamp));

            if (_detailedSnapshotLogs)
            {
                Debug.Log($"Player with NetID {_netObject.NetID} is receiving a new snapshot, new snapshot: {snapShot.ToStringTransformOnly()}");
            }

            //Handle "on-going" (nonpredicted) remote characters
            if (_character.IsRemoteCharacterOnClient)
            {
                UpdateSingleStateReplicationVariables(snapShot);
                snapShot.ToMotorAgent(_motorAgent);
            }

            //Handle client-controlled objects (nonserver)
            if (_character.IsControlledLocally) // we're the controller
            {
                _motorAgent.LastReceivedServerTickCount = snapShot.ServerTickCount;

                //if we're temporarily bypassing the positional authority, we'll want to still update the 'back transforms'
                if (_motorAgent.Character.NetObject.BypassClientPositionalAuthorityTemporarily)
                {
                    UpdateSingleStateReplicationVariables(snapShot);
                }

                snapShot.ToMotorAgentLocal(_motorAgent);
            }

            SnapshotVisualization.UpdateSnapshotMarker(snapShot.Timestamp, snapShot.FrameNumber, snapShot.TransformData.position, snapShot.TransformData.rotation);
        }

        private void UpdateSingleStateReplicationVariables(NetMotorAgentStateSnapshot snapShot)
        {
            // Only strictly newer snapshots replace the target, so a duplicate timestamp is
            // ignored. A NaN target timestamp counts as no target yet.
            if (_targetSnapshot.Timestamp._timestamp < snapShot.Timestamp._timestamp || float.IsNaN(_targetSnapshot.Timestamp._timestamp))
            {
                _netObject.RegisterSyncPeriod(snapShot.Timestamp._timestamp);

                //Only consider snap reconciliation if the snapshot being processed is not a fake one
                if (!snapShot.IsFake)
                {
                    ConsiderStuckReconciliation();
                }

                _targetSnapshot.CopyFrom(snapShot);

                _sourceSnapshot.CopyFrom(snapShot);

                _performReplication = true;

                if (_detailedSnapshotLogs)
                {
                    Debug.Log($"Player with NetID {_netObject.NetID} started using a new SingleState snapshot: \n {_targetSnapshot.ToStringTransformOnly()}");
                }

                GDbg.assert(!float.IsNaN(_targetSnapshot.Timestamp._timestamp));
            }
            else
            {
                if (_detailedSnapshotLogs)
                {
                    Debug.Log($"Player with NetID {_netObject.NetID} tried to update target snapshot in SingleState replication but the new snapshot was older than the current snapshot. \n" +
                    " Current Snapshot: " + _targetSnapshot.ToStringTransformOnly() + ", New Snapshot: " + snapShot.ToStringTransformOnly());
                }
            }
        }
        #endregion Process incoming state transforms

        #region Handle Teleports

        private void OnTeleport(FallGuysCharacterController fgcc)
        {
        }

        #endregion Handle Teleports

        #region Target Snapshot - Snap Reconciliation Control

        public void StopSnapReconciliationForTime(float seconds)
        {
            // When reconciliation is already off, a timed bypass is not started, so the bypass
            // never re-enables something that was turned off permanently.
            if (!_performSnapReconciliation)
                return;

            _performSnapReconciliation = false;
            _isBypassingSnapReconciliationForTime = true;
            _stopBypassSnapReconciliationTimestamp = _character.GameState.SimulationFixedTime + seconds;
        }

        private bool ShouldPerformSnapReconciliation
        {
            get
            {
                // The bypass expires lazily, the first time this property is read after the
                // deadline. Until then the getter has no side effects.
                if (!_performSnapReconciliation && _isBypassingSnapReconciliationForTime && _character.GameState.SimulationFixedTime > _stopBypassSnapReconciliationTimestamp)
                {
                    _performSnapReconciliation = true;
                    _isBypassingSnapReconciliationForTime = false;
                    _stopBypassSnapReconciliationTimestamp = float.PositiveInfinity;
                }
                return _performSnapReconciliation;
            }
        }

        #endregion Target Snapshot - Snap Reconciliation Control

        #region Replication control

        //made sure the replication is smooth by preventing an old snapshot to be processed on frame 1
        public void RestartReplication()
        {
            // Replication is paused until a newer snapshot arrives, and the next delta will start
            // from one fixed step.
            _lastFixedFrameCount = _character.GameState.FixedFrameCount - 1;
            _performReplication = false;
        }

        #endregion Replication control

        #region Shutdown

        public void OnDestroy()
        {
            if (_character != null)
            {
                _character.OnTeleport -= OnTeleport;
            }
        }

        #endregion Shutdown
    }

    /// <summary>
    /// Queues motor tasks received from the network and applies them. Snapshot objects come from a
    /// static pool shared by all receivers.
    /// </summary>
    public class MIVAREXNetMotorAgentTaskReceiver
    {
        public delegate void MotorTasksAppliedCallback(int numApplied, float lastAppliedTimestamp);
        public MotorTasksAppliedCallback OnMotorTasksApplied { get; set; } // Optional externally provided callback. Passes the number of motortasks that were applied this frame.

        private readonly System.Collections.Generic.Queue<NetMotorTasksSnapshot> _motorTaskQueue = new System.Collections.Generic.Queue<NetMotorTasksSnapshot>(MaxExpectedSnapshots);

        private FallGuysCharacterController _character;
        private MIVAREXNetObject _netObject;
        private Character.MotorSystem.MotorAgent _motorAgent;

        private uint _lastServerTickCount = 0;

        //time value that, if our SERVER (not global) time is lower than this,
        //we'll be ignoring any incoming motortasks from the network
        private uint _blockedServerTickCount = 0;

        /// <summary>
        /// Tasks stay blocked until a snapshot's server tick reaches the frame count recorded at
        /// the block.
        /// </summary>
        public bool IsBlocked => _lastServerTickCount < _blockedServerTickCount;

        #region Pooling
        private const int MaxExpectedSnapshots = 10;
        private const int PreallocatedSnapshotCount = 3;
        //this size is set by the following calculation: 
        //MaxNumSnapshots:10 * PlayerCount:60 + LeewayOfSnapshots:10
        private const int SnapshotBufferCapacity = (MaxExpectedSnapshots * 60) + 10;
        private static readonly System.Collections.Generic.Stack<NetMotorTasksSnapshot> _snapshotPool = new System.Collections.Generic.Stack<NetMotorTasksSnapshot>(SnapshotBufferCapacity);
        #endregion

        public MIVAREXNetMotorAgentTaskReceiver(
            FallGuysCharacterController character,
            MIVAREXNetObject netObject
       )
        {
            _character = character;
            _netObject = netObject;
            _motorAgent = character.MotorAgent;

            PrepareSnapshotPool();
        }

        public void ServerAuthorityBlock()
        {
            _blockedServerTickCount = (uint)Time.frameCount;

            //since we're blocking any incoming tasks from the network,
            //we can discard ALL pending tasks from our queue
            _motorTaskQueue.Clear();
        }

        public void QueueMotorTask(NetMotorTasksSnapshot snapshot)
        {
            // The tick is recorded before the block check, so a blocked snapshot can still be the
            // one that lifts the block.
            _lastServerTickCount = snapshot.ServerTickCount;

            if (IsBlocked)
            {
                return;
            }

            NetMotorTasksSnapshot queuedSnapshot = AllocateSnapshot();
            queuedSnapshot.CopyFrom(snapshot);

            _motorTaskQueue.Enqueue(queuedSnapshot);
        }

        public void ApplyMotorTasks()
        {
            int numApplied = 0;
            float lastAppliedTimestamp = 0;

            // Tasks are dequeued until the queue is empty or a forced transform stops the loop.
            while (_motorTaskQueue.Count > 0)
            {
                //Handle FGCommon.MotorAgent tasks
                NetMotorTasksSnapshot netMotorTasksSnapshot = _motorTaskQueue.Dequeue();

                //automatically force update all motor functions in case the controller decides to set a new task without invoking one
                if (_motorAgent.frameNumberProcessed == _character.GameState.FixedFrameCount)
                {
                    _motorAgent.ForceUpdateAllMotorFunctions();
                }

                _motorAgent.frameNumberProcessed = _character.GameState.FixedFrameCount;

                //only update our character's state if the received task have a higher or equal importance action
                bool receivedTask = netMotorTasksSnapshot.ToMotorAgent(_motorAgent, out SnapshotChange receivedTaskImportance);
                if (receivedTask)
                {
                    _character.NetMotorAgentState.AppliedTaskImportance(receivedTaskImportance);
                }

                netMotorTasksSnapshot.QueueActivationRequests(_character);

                //only apply transform data if forced or it's our last action for this simulation tick
                if (!netMotorTasksSnapshot.ForceApplyTransform &&
                    ((!receivedTask) ||
                    (_character.NetObject.ShouldServerIgnoreClientSnapshotTransformData) ||
                    _motorTaskQueue.Count > 0))
                {
                    DeallocateSnapshot(netMotorTasksSnapshot);
                    continue;
                }

                TransformData netTransformData = netMotorTasksSnapshot.TransformData;
                TransformFlags dummyTransformFlags = TransformFlags.None;

                _netObject.GetNetTransform().ReceiveTransformData(ref netTransformData, dummyTransformFlags, 0.0f);
                _character.SetDesiredRotation(netTransformData.rotation, _character.DesiredRotationSpeed);

                numApplied++;
                lastAppliedTimestamp = netMotorTasksSnapshot.Timestamp._timestamp;

                DeallocateSnapshot(netMotorTasksSnapshot);

                //if the motor task being processed asks to be forced, we must overwrite ALL of our character's motor transform
                if (netMotorTasksSnapshot.ForceApplyTransform)
                {
                    break;
                }
            }

            if (numApplied > 0)
            {
                OnMotorTasksApplied?.Invoke(numApplied, lastAppliedTimestamp);
            }
        }

        #region Pooling

        static NetMotorTasksSnapshot AllocateSnapshot()
        {
            if (_snapshotPool.Count == 0)
            {
                return new NetMotorTasksSnapshot();
            }

            var snapshot = _snapshotPool.Pop();
            snapshot.Refurbish();
            return snapshot;
        }

        static void DeallocateSnapshot(NetMotorTasksSnapshot deadSnapshot)
        {
            _snapshotPool.Push(deadSnapshot);
        }

        static void PrepareSnapshotPool()
        {
            // Each constructor adds 3 pooled snapshots until the pool reaches capacity. The pool
            // never removes snapshots, so it can exceed capacity when many are returned.
            if (_snapshotPool.Count < SnapshotBufferCapacity)
            {
                for (int i = 0; i < PreallocatedSnapshotCount; i++)
                {
                    _snapshotPool.Push(new NetMotorTasksSnapshot());
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Client-side sender of motor tasks to the server. Tight limits mean an Important snapshot is
    /// flushed on its own.
    /// </summary>
    public class MIVAREXNetMotorTasks :
         MIVAREXNetMotorAgent<NetMotorTasksSnapshot, GameMessageClientMotorTasks>
    {
        protected override float MaxTimeBetweenSends { get { return 0.2f; } }
        protected override int MaxSnapshotsPerSend { get { return 2; } }
        protected override int MaxImportantSnapshotsPerSend { get { return 1; } }


        private float _simulationTimeOfLastSend = -1f;

        public MIVAREXNetMotorTasks(
             FallGuysCharacterController character,
             MIVAREXNetObject netObject
        )
           : base(character, netObject)
        {
            uint dummyFrameNumber = (uint)Time.frameCount;
            _netMotorAgentSnapshot = new NetMotorTasksSnapshot(character.GameState.SimulationFixedTime,
                                                                dummyFrameNumber,
                                                                _motorAgent);
        }

        protected override void ConsiderAddingSnapshotToMessage(SnapshotChange snapshotChange)
        {
            switch (snapshotChange)
            {
                case SnapshotChange.None:
                    break;
                case SnapshotChange.Unimportant:
                    // Overwrites happen based on the message's highest importance, so once
                    // anything Important is pending, every Unimportant snapshot is added rather
                    // than merged.
                    if (_messageImportance == SnapshotChange.Unimportant)
                    {
                        _nextMotorAgentMessage.OverwriteLatestSnapshot(_netMotorAgentSnapshot);
                    }
                    else
                    {
                        _nextMotorAgentMessage.AddSnapshot(_netMotorAgentSnapshot);
                    }

                    break;
                case SnapshotChange.Important:
                    _nextMotorAgentMessage.AddSnapshot(_netMotorAgentSnapshot);
                    break;
                case SnapshotChange.Urgent:
                    _nextMotorAgentMessage.AddSnapshot(_netMotorAgentSnapshot);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(snapshotChange), snapshotChange, null);
            }

            _messageImportance = (snapshotChange > _messageImportance) ? snapshotChange : _messageImportance;
        }

        protected override void OnSendEvenIfNoChanges()
        {
            _netMotorAgentSnapshot.UpdateFromTransform(_motorAgent);
        }

        protected override void SendMessage(bool bypassNetworkLOD = false)
        {
            //considering all snapshots share the same timestamp at this point, we'll use the last one
            var lastSnapshot = _nextMotorAgentMessage.GetSnapShot(_nextMotorAgentMessage.NumSnapshots - 1);
            var messageTimestamp = lastSnapshot.Timestamp._timestamp;

            // A warning is logged if the message's simulation time advanced less than 1 ms since
            // the previous send. The message is still sent.
            if (messageTimestamp - _simulationTimeOfLastSend < 0.001f)
            {
                Debug.LogWarning($"Sending {_messageImportance} motor task message on frame {lastSnapshot.LocalFrameNumber} with" +
                                 $" simulation time ({messageTimestamp}) similar to previous message ({_simulationTimeOfLastSend})!");
            }

            _simulationTimeOfLastSend = messageTimestamp;

            if (_messageImportance >= SnapshotChange.Important)
            {
                // The message is serialized and deallocated here. The base class then allocates a
                // new one.
                _character.ConnectionToServer.SendReliable(FG_NetworkManager.SerializeAndDeallocateGameMessage(_nextMotorAgentMessage));
            }
            else
            {
                _character.ConnectionToServer.SendUnreliable(FG_NetworkManager.SerializeAndDeallocateGameMessage(_nextMotorAgentMessage));
            }
        }
    }
}
