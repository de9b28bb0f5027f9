/*
 * Base for messages that carry a batch of motor agent snapshots for one networked object. It keeps
 * a pool of snapshot instances plus a separate live count, so adding, clearing and reading reuse
 * instances and allocate only when the pool must grow. Snapshots arrive by copying or through
 * Deserialize, and Serialize writes only the live ones. Init or CopyFrom must set a valid object
 * ID before Serialize, which asserts it.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    /// <summary>
    /// Contract for one snapshot type: Update refreshes it from a live agent and grades the change,
    /// Serialize and Deserialize must mirror each other, and CopyFrom overwrites this instance in
    /// place.
    /// </summary>
    public abstract class NetMotorAgentSnapshot
    {
        public abstract SnapshotChange Update(float timestamp, uint frameNumber, MotorAgent motorAgent);

        public abstract void Deserialize(NetworkReader reader);

        public abstract void Serialize(NetworkWriter writer);

        public abstract void CopyFrom(NetMotorAgentSnapshot other);

        public abstract Timestamp Timestamp { get; }
    }

    public abstract class GameMessageMotorAgent<T> : GameMessageBase where T : NetMotorAgentSnapshot, new()
    {
        public MIVAREXNetID _netObjectID;

        /// <summary>
        /// Entries from index _numSnapshots onward are spare instances kept for reuse; only the
        /// first _numSnapshots entries hold live data.
        /// </summary>
        private List<T> _snapShots;
        private int _numSnapshots;
        public int NumSnapshots
        {
            get { return _numSnapshots; }
        }

        public GameMessageMotorAgent(EnumGameMessageType msgType)
            : base(msgType)
        {
            _snapShots = new List<T>();
            _snapShots.Add(new T());
            _numSnapshots = 0;
        }

        public void Init(MIVAREXNetID netObjID)
        {
            GDbg.assert(netObjID.IsValid());
            _netObjectID = netObjID;
        }

        /// <summary>
        /// Copies contents rather than references: each live snapshot of the original is copied
        /// into this message's own pooled instances.
        /// </summary>
        public void CopyFrom(GameMessageMotorAgent<T> original)
        {
            GDbg.assert(original._netObjectID.IsValid());
            _netObjectID = original._netObjectID;

            _numSnapshots = 0;
            for (int i = 0; i < original._numSnapshots; i++)
            {
                AddSnapshot(original._snapShots[i]);
            }
            GDbg.assert(_numSnapshots == original._numSnapshots, "Copy of GameMessageMotorTasks should have same number of snapshots");
        }

        public override void Refurbish()
        {
            _netObjectID.Clear();
            _numSnapshots = 0;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            _netObjectID.Deserialise(reader);

            // The count comes from one byte and only 1 to 10 is accepted; zero or anything above
            // ten throws before any snapshot is read, so a sender must hold between one and ten.
            int numSnapshots = reader.ReadByte();
            if (numSnapshots <= 0 || numSnapshots > 10)
            {
                throw new IndexOutOfRangeException(string.Format("[{0}].Deserialize, the number of snapshots read is too many: {1}", nameof(GameMessageMotorAgent<T>), numSnapshots));
            }

            for (int i = 0; i < numSnapshots; i++)
            {
                // Existing pool entries are overwritten in place; only counts beyond the pool size
                // allocate, and those instances then stay in the pool.
                if (i < _snapShots.Count)
                {
                    _snapShots[i].Deserialize(reader);
                }
                else
                {
                    T newSnapshot = new T();
                    newSnapshot.Deserialize(reader);
                    _snapShots.Add(newSnapshot);
                }
            }

            _numSnapshots = numSnapshots;

            SanityCheckReader(reader); // must be the last item
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            GDbg.assert(_netObjectID.IsValid());
            _netObjectID.Serialise(writer);

            writer.Write((byte)_numSnapshots);

            for (int i = 0; i < _numSnapshots; i++)
            {
                _snapShots[i].Serialize(writer);
            }

            SanityCheckWriter(writer); // must be the last item
        }

        /// <summary>
        /// Copies into the next free entry, so the caller keeps its own instance and may reuse it.
        /// </summary>
        public void AddSnapshot(T motorSystemSnapshot)
        {
            if (_numSnapshots < _snapShots.Count)
            {
                _snapShots[_numSnapshots].CopyFrom(motorSystemSnapshot);
            }
            else
            {
                T motorTasks = new T();
                motorTasks.CopyFrom(motorSystemSnapshot);
                _snapShots.Add(motorTasks);
            }
            _numSnapshots++;
        }

        /// <summary>
        /// Replaces the newest live snapshot, or adds one when empty, then checks order; with live
        /// timestamps 1.0 and 2.0, overwriting the last with 0.5 throws.
        /// </summary>
        public void OverwriteLatestSnapshot(T motorSystemSnapshot)
        {
            if (_numSnapshots == 0)
            {
                AddSnapshot(motorSystemSnapshot);

                CheckSnapshotOrder();
            }
            else
            {
                _snapShots[_numSnapshots - 1].CopyFrom(motorSystemSnapshot);

                CheckSnapshotOrder();
            }

        }

        /// <summary>
        /// Returns the pooled instance itself; an index at or beyond the live count asserts and
        /// yields null.
        /// </summary>
        public T GetSnapShot(int index)
        {
            if (index >= NumSnapshots)
            {
                GDbg.assert(false, $"Snapshot index not valid, it contains only {NumSnapshots} snapshots.");
                return default(T);
            }

            return _snapShots[index];
        }

        /// <summary>
        /// Only the count resets; pooled instances keep their old contents until overwritten.
        /// </summary>
        public void ClearSnapshots()
        {
            _numSnapshots = 0;
        }

        /// <summary>
        /// A NaN timestamp never triggers the throw, because every comparison with NaN is false.
        /// </summary>
        private void CheckSnapshotOrder()
        {
            float lastTimestamp = float.NegativeInfinity;
            for (var i = 0; i < _numSnapshots; i++)
            {
                var snapshot = _snapShots[i];
                if (snapshot.Timestamp._timestamp < lastTimestamp)
                    throw new ApplicationException("Snapshots were out of order");

                lastTimestamp = snapshot.Timestamp._timestamp;
            }
        }
    }
}
