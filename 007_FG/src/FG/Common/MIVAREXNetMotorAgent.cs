using MIVAREX.Utility;
using Unity.Mathematics;
using UnityEngine;
using static FallGuysCharacterController;

namespace FG.Common
{
    /// <summary>
    /// Batches motor agent snapshots into one pending message per agent and decides each Update
    /// whether to flush it. Subclasses supply the send limits, the batching rule and the transport.
    /// </summary>
    public abstract class MIVAREXNetMotorAgent<TNetMotorAgentSnapshot, TGameMessageMotorAgent>
        where TNetMotorAgentSnapshot : NetMotorAgentSnapshot, new()
        where TGameMessageMotorAgent : GameMessageMotorAgent<TNetMotorAgentSnapshot>, new()
    {
        protected FallGuysCharacterController _character;
        protected MIVAREXNetObject _netObject;
        protected Character.MotorSystem.MotorAgent _motorAgent;

        protected TNetMotorAgentSnapshot _netMotorAgentSnapshot;
        protected TGameMessageMotorAgent _nextMotorAgentMessage;
        protected float _timeOfLastSend;
        protected SnapshotChange _messageImportance;
        protected SnapshotChange _lastSnapshotImportance;

        protected abstract float MaxTimeBetweenSends { get; }
        protected abstract int MaxSnapshotsPerSend { get; }
        protected abstract int MaxImportantSnapshotsPerSend { get; }

        protected abstract void ConsiderAddingSnapshotToMessage(SnapshotChange snapshotChange);
        protected abstract void SendMessage(bool bypassNetworkLOD = false);
        protected abstract void OnSendEvenIfNoChanges();

        private float _statTimeStarted;
        private int _statTotalSends;
        protected bool _logStats = false;

        private bool _isFirstUpdate = true;

        /// <summary>
        /// Time elapsed since last send. (this is real time, not simulation time!)
        /// </summary>
        protected float TimeSinceLastSend { get => Time.time - _timeOfLastSend; }

        public MIVAREXNetMotorAgent(FallGuysCharacterController character, MIVAREXNetObject netObject)
        {
            _character = character;
            _netObject = netObject;
            _motorAgent = character.MotorAgent;

            AllocateMessage();

            _statTotalSends = 0;

            // Limits above 10 trip these asserts, so a batch never needs to hold more than 10
            // snapshots.
            GDbg.assert(MaxSnapshotsPerSend <= 10);
            GDbg.assert(MaxImportantSnapshotsPerSend <= 10);
        }

        public void Update(float simulationTime, bool isServer)
        {
            // The first Update backdates nothing. It only starts the send clock, which the
            // constructor leaves at zero.
            if ( _isFirstUpdate )
            {
                _timeOfLastSend = Time.time;
                // The random offset of up to 50 ms keeps agents created on the same frame from all
                // hitting MaxTimeBetweenSends on the same frame.
                _timeOfLastSend += UnityEngine.Random.Range(0.0f, 0.050000004f);
                _isFirstUpdate = false;
            }

            //only build up state snapshots if we are connected to this object,
            //allow the server to be able to build up states too in order to force replicate in case of an operation that moves a character from point A to B instantaneously,
            //for, the player would see B_local -> A_network if it's character controlling another character, 
            //then B_server to B_network which would lead to unwanted teleportation for the player
            bool canSend = _netObject.CanSend();
            // The server always records snapshots, for example to push out an instant A-to-B move
            // before stale network state reaches the player. Clients record them only when they
            // can send.
            if (isServer || canSend)
            {
                uint currFrameNumber = (uint)Time.frameCount;
                SnapshotChange change = _netMotorAgentSnapshot.Update(
                    simulationTime,
                    currFrameNumber,
                    _motorAgent
                );
                ConsiderAddingSnapshotToMessage(change);
            }

            bool shouldSend = false;

            //as shouldSend depends on the following, we'll try to limit the amount of snapshots per delta shipment
            if (_nextMotorAgentMessage.NumSnapshots > 0)
            {
                //can send message only if we can
                shouldSend |= canSend;

                // The batch size limit depends on the highest importance in the pending message.
                // With the state limits of 5 and 5, a fifth snapshot forces a flush.
                int maxAllowedSnapshots = _messageImportance == SnapshotChange.Important ? MaxImportantSnapshotsPerSend : MaxSnapshotsPerSend;
                shouldSend |= _nextMotorAgentMessage.NumSnapshots >= maxAllowedSnapshots;
                shouldSend |= _messageImportance == SnapshotChange.Urgent;
            }
            else if (Time.time - _timeOfLastSend >= MaxTimeBetweenSends)
            {
                // The current snapshot is refreshed before it is re-added, so the heartbeat
                // carries up-to-date data rather than the last recorded change.
                OnSendEvenIfNoChanges();
                _nextMotorAgentMessage.AddSnapshot(_netMotorAgentSnapshot);
                FlushSnapshotsImmediately(bypassNetworkLOD: true); //always bypass network LOD if the state has been idle for a while
                // The heartbeat has already flushed, so a second flush this Update is suppressed.
                shouldSend = false;
            }

            if (shouldSend)
            {
                FlushSnapshotsImmediately();
            }
        }


        /// <summary>
        /// This adds the snapshot without raising _messageImportance, so it never changes the
        /// delivery type on its own.
        /// </summary>
        public void ForceAddSnapshotToMessage(TNetMotorAgentSnapshot snapshot)
        {
            _nextMotorAgentMessage.AddSnapshot(snapshot);
        }

        /// <summary>
        /// With an empty batch this does nothing, and neither the send clock nor the message is
        /// touched.
        /// </summary>
        public void FlushSnapshotsImmediately(bool bypassNetworkLOD = false)
        {
            if (_nextMotorAgentMessage.NumSnapshots > 0)
            {
                SendMessage(bypassNetworkLOD);

                _timeOfLastSend = Time.time;
                // Sending gives the message away, and a fresh one is allocated so later
                // AddSnapshot calls never touch the sent one. This also resets both importance
                // trackers to None.
                AllocateMessage();
            }

            GDbg.assert(_nextMotorAgentMessage.NumSnapshots == 0);
        }

        private void AllocateMessage()
        {
            _nextMotorAgentMessage = GameMessageFactory.AllocateMessage<TGameMessageMotorAgent>();
            _nextMotorAgentMessage.Init(_netObject.NetID);

            _messageImportance = SnapshotChange.None;
            _lastSnapshotImportance = SnapshotChange.None;
        }

    }
}
