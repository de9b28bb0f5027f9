/*
 * Holds one moment of a character's motor state for the network: requested motor tasks, transform
 * data, camera direction, a triggered character state, a force-apply flag, activation requests,
 * and the frame and server tick it was taken on. When sending, Update or FromMotorAgent fills it
 * from a MotorAgent and returns a SnapshotChange grading how much needs sending. When receiving,
 * Deserialize fills it and ToMotorAgent plus QueueActivationRequests apply it. Serialize and
 * Deserialize must keep exactly the same field order. GameMessageMotorTasks binds this snapshot
 * type to the generic snapshot message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    public class NetMotorTasksSnapshot : NetMotorAgentSnapshot, IEquatable<NetMotorTasksSnapshot>
    {
        private uint _localFrameNumber;
        private uint _serverTickCount;
        private Timestamp _timestamp;
        private TriggeredCharacterState _localTriggeredCharacterState = TriggeredCharacterState.None;
        private bool _forceApplyTransform = false;
        private Vector3 _cameraDirection;
        /// <summary>
        /// Never replaced after construction; Refurbish, CopyFrom and Deserialize change the tasks
        /// in place, and CopyFrom expects both snapshots to hold the same task count.
        /// </summary>
        public readonly MotorTask[] MotorTasks;
        private readonly ActivationRequestCollection _activationRequests = new ActivationRequestCollection();
        private TransformData _transformData;
        private StringBuilder _builder = null;

        public override Timestamp Timestamp => _timestamp;
        public uint LocalFrameNumber => _localFrameNumber;
        public uint ServerTickCount => _serverTickCount;
        public bool ForceApplyTransform => _forceApplyTransform;
        public Vector3 CameraDirection => _cameraDirection;
        public TransformData TransformData => _transformData;

        /// <summary>
        /// The timestamp stays NaN until Update, CopyFrom or Deserialize sets a real one.
        /// </summary>
        public NetMotorTasksSnapshot()
        {
            _timestamp = float.NaN;
            _localFrameNumber = 0;
            _serverTickCount = 0;
            MotorTasks = MotorTaskCollection.CreateMotorTasks();
            _transformData.Clear();
            _cameraDirection = default(Vector3);
        }

        /// <summary>
        /// Callers must pass a finite timestamp; other fields keep their type defaults.
        /// </summary>
        public NetMotorTasksSnapshot(float timeStamp)
        {
            GDbg.assert(!float.IsInfinity(timeStamp) && !float.IsNaN(timeStamp));
            _timestamp = timeStamp;
            MotorTasks = MotorTaskCollection.CreateMotorTasks();
            _transformData.Clear();
        }

        public NetMotorTasksSnapshot(float timeStamp, uint localFrameNumber)
            : this(timeStamp)
        {
            _localFrameNumber = localFrameNumber;
        }

        public NetMotorTasksSnapshot(float timestamp, MotorAgent motorAgent)
            : this(timestamp)
        {
            FromMotorAgent(motorAgent);
        }

        public NetMotorTasksSnapshot(float timestamp, uint localFrameNumber, MotorAgent motorAgent)
            : this(timestamp, localFrameNumber)
        {
            FromMotorAgent(motorAgent);
        }

        /// <summary>
        /// Compares only motor tasks and transform data; timestamps, frame numbers, camera
        /// direction and activation requests are ignored.
        /// </summary>
        public bool Equals(NetMotorTasksSnapshot other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return MotorTasks.SequenceEqual(other.MotorTasks) && _transformData.Equals(other._transformData);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NetMotorTasksSnapshot);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((MotorTasks != null ? MotorTasks.GetHashCode() : 0) * 397) ^ _transformData.GetHashCode();
            }
        }

        /// <summary>
        /// Resets fields for pooled reuse; the task array is kept and each task only has
        /// isRequested cleared.
        /// </summary>
        public void Refurbish()
        {
            _timestamp = float.NaN;
            _localFrameNumber = 0;
            _serverTickCount = 0;
            _localTriggeredCharacterState = TriggeredCharacterState.None;
            _forceApplyTransform = false;
            _cameraDirection = default(Vector3);
            _activationRequests.Clear();
            _transformData.Clear();

            for (int i = 0; i < MotorTasks.Length; i++)
            {
                MotorTasks[i].isRequested = false;
            }
        }

        /// <summary>
        /// Stamps time and frame first, then lets FromMotorAgent fill the content and grade the
        /// change.
        /// </summary>
        public override SnapshotChange Update(float timestamp, uint frameNumber, MotorAgent motorAgent)
        {
            _localFrameNumber = frameNumber;
            _timestamp = timestamp;
            // We want to include the last server tick count so the server can stay tick synchronized with the clients
            _serverTickCount = motorAgent.LastReceivedServerTickCount;

            return FromMotorAgent(motorAgent);
        }

        public override void CopyFrom(NetMotorAgentSnapshot originalGeneric)
        {
            var original = originalGeneric as NetMotorTasksSnapshot;
            GDbg.assert(original != null);
            // On a wrong type nothing is copied and the snapshot keeps its earlier contents.
            if (original == null)
            {
                Debug.LogError($"[{nameof(GameMessageMotorTasks)}] Wrong snapshot type, aborting");
                return;
            }

            _localFrameNumber = original._localFrameNumber;
            _serverTickCount = original._serverTickCount;
            _timestamp = original._timestamp;
            _localTriggeredCharacterState = original._localTriggeredCharacterState;
            _forceApplyTransform = original._forceApplyTransform;
            _cameraDirection = original._cameraDirection;

            GDbg.assert(MotorTasks.Length == original.MotorTasks.Length,
                "All snapshots should have same number of motor tasks");
            for (int i = 0; i < original.MotorTasks.Length; i++)
            {
                // Each task copies itself into the matching entry here, so both arrays keep their
                // own task objects.
                original.MotorTasks[i].NetworkSnapshotCopyTo(MotorTasks[i]);
            }

            original._activationRequests.NetworkSnapshotCopyTo(_activationRequests);

            _transformData = original._transformData;
        }

        public override void Deserialize(NetworkReader reader)
        {
            _localFrameNumber = reader.ReadPackedUInt32();
            _serverTickCount = reader.ReadPackedUInt32();
            _timestamp.Deserialize(reader);
            _localTriggeredCharacterState = (TriggeredCharacterState)reader.ReadByte();
            _forceApplyTransform = reader.ReadBoolean();
            _cameraDirection = reader.ReadVector3();

            // Bit i says whether task i follows in the stream; tasks whose bit is clear are not
            // read, keep their old data and are marked not requested.
            int deserializedTasks = reader.ReadUInt16();
            for (int i = 0; i < MotorTasks.Length; i++)
            {
                bool taskIsRequested = (deserializedTasks & (1 << i)) != 0;
                if (taskIsRequested)
                {
                    MotorTasks[i].Deserialize(reader);
                }
                MotorTasks[i].isRequested = taskIsRequested;
            }

            _transformData.Deserialize(reader, TransformFlags.None);

            _activationRequests.Deserialize(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32(_localFrameNumber);
            writer.WritePackedUInt32(_serverTickCount);
            _timestamp.Serialize(writer);
            writer.Write((byte)_localTriggeredCharacterState);
            writer.Write(_forceApplyTransform);
            writer.Write(_cameraDirection);

            // Builds the mask read back in Deserialize; with only tasks 0 and 2 requested it is 1
            // | 4 = 5. Written as 16 bits, it can flag only tasks 0 to 15.
            int requestedTasksMask = 0;
            for (int i = 0; i < MotorTasks.Length; i++)
            {
                if (MotorTasks[i].isRequested)
                {
                    requestedTasksMask |= 1 << i;
                }
            }
            writer.Write((ushort)requestedTasksMask);
            // Only requested tasks are written, in index order, so the reader pairs them with set
            // mask bits.
            for (int i = 0; i < MotorTasks.Length; i++)
            {
                MotorTask task = MotorTasks[i];
                if (task.isRequested)
                {
                    task.Serialize(writer);
                }
            }

            _transformData.Serialize(writer, TransformFlags.None);

            _activationRequests.Serialize(writer);
        }

        /// <summary>
        /// Gathers changes from the agent's tasks, modifiers, speed boosts and generic character
        /// requests, each able to raise the grade passed by ref. Transform, camera direction and
        /// triggered state are refreshed only when something changed, the transform moved past its
        /// thresholds, or the triggered state differs; otherwise they keep earlier values. A
        /// refresh lifts the grade to at least Unimportant.
        /// </summary>
        public SnapshotChange FromMotorAgent(MotorAgent motorAgent)
        {
            SnapshotChange changes = motorAgent.MotorTasks.GetChangesAndImportanceLevel(MotorTasks);

            motorAgent.ModifierManager.GetChangesAndReconsiderImportanceLevel(_activationRequests, ref changes, true);

            motorAgent.SpeedBoostManager.GetChangesAndReconsiderImportanceLevel(_activationRequests, ref changes, true);

            motorAgent.Character.GetGenericActivationRequests(_activationRequests, ref changes);

            bool hasChanges = changes > SnapshotChange.None;
            if (hasChanges || HasTransformChangedSufficiently(motorAgent) || HasTriggeredStateChanged(motorAgent))
            {
                UpdateFromTransform(motorAgent);

                if (changes < SnapshotChange.Unimportant)
                    changes = SnapshotChange.Unimportant;

                _cameraDirection = motorAgent.CurrentLocalPlayerCameraDirection;

                _localTriggeredCharacterState = motorAgent.Character.ActiveTriggeredCharacterState;
                // A set triggered state makes the snapshot Urgent, and the character is asked to
                // reset it right after it is captured.
                if (_localTriggeredCharacterState != TriggeredCharacterState.None)
                {
                    changes = SnapshotChange.Urgent;
                    motorAgent.Character.LocalPlayerResetTriggerStateIfNeeded();
                }
            }

            // The force flag is read and reset on every call, whether or not anything else
            // changed.
            _forceApplyTransform = motorAgent.ReadAndResetForceApplyTransform();
            // Raises to Urgent but never lowers a change that is already Urgent.
            if (_forceApplyTransform && changes < SnapshotChange.Urgent)
            {
                changes = SnapshotChange.Urgent;
            }

            return changes;
        }

        private bool HasTriggeredStateChanged(MotorAgent motorAgent)
        {
            TriggeredCharacterState newState = motorAgent.Character.ActiveTriggeredCharacterState;
            if (newState != _localTriggeredCharacterState)
                return true;
            else
                return false;
        }

        /// <summary>
        /// True once any value passes its threshold against the last captured transform: position
        /// 0.025, rotation 0.089 degrees, velocity 0.04, angular velocity 0.0075.
        /// </summary>
        private bool HasTransformChangedSufficiently(MotorAgent motorAgent)
        {
            TransformData newTransformData = motorAgent.CurrentTransformData;
            if (!IsWithinDistance(_transformData.position, newTransformData.position, 0.025f))
                return true;
            if (Quaternion.Angle(TransformData.rotation, newTransformData.rotation) > 0.089f)
                return true;
            if (!IsWithinDistance(_transformData.velocity, newTransformData.velocity, 0.04f))
                return true;
            if (!IsWithinDistance(_transformData.angularVelocity, newTransformData.angularVelocity, 0.0075f))
                return true;

            return false;
        }

        public void UpdateFromTransform(MotorAgent motorAgent)
        {
            _transformData = motorAgent.CurrentTransformData;
            _transformData.CheckIntegrity();
        }

        /// <summary>
        /// Shifts only the stored position. With localRotation the offset is turned by the
        /// snapshot's rotation and its height dropped; a 90 degree rotation about Y turns (1, 0, 0)
        /// into (0, 0, -1). Otherwise it is added in world space.
        /// </summary>
        internal void UpdateFromMirrorConnection(Vector3 offsetPosition, bool localRotation = false)
        {
            if (localRotation)
            {
                offsetPosition = _transformData.rotation * offsetPosition;
                offsetPosition.y = 0; //no translational offset in the y axis
            }
            _transformData.position += offsetPosition;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private bool IsWithinDistance(Vector3 a, Vector3 b, float threshold)
        {
            // Compares squared lengths; for 0.025 the limit is 0.000625, so a difference of (0.02,
            // 0.02, 0), squared 0.0008, is out of range.
            return ((a - b).sqrMagnitude <= threshold*threshold);
        }

        /// <summary>
        /// Applies tasks, triggered state and camera direction; transform data and activation
        /// requests are not applied here, the latter going through QueueActivationRequests.
        /// </summary>
        public bool ToMotorAgent(MotorAgent motorAgent, out SnapshotChange snapshotChange)
        {
            // Older frames are dropped: with frame 120 applied, frame 119 returns false with None,
            // while another frame 120 is still applied.
            if (_localFrameNumber < motorAgent.LastReceivedRemoteTaskFrameNumber)
            {
                snapshotChange = SnapshotChange.None;
                return false;
            }
            motorAgent.LastReceivedRemoteTaskFrameNumber = _localFrameNumber;

            SnapshotChange changes;
            motorAgent.MotorTasks.CopyChangesFrom(MotorTasks, out changes);

            motorAgent.Character.ServerRegisterTriggeredCharacterState(_localTriggeredCharacterState);
            motorAgent.Character.CurrentCameraForwardServerPlayer = _cameraDirection;

            snapshotChange = changes;
            return true;
        }

        public static readonly EqualWithCloseEnoughTransformData EqualWithCloseEnoughTransformDataInstance = new EqualWithCloseEnoughTransformData();

        /// <summary>
        /// Equality that also requires matching frame number and server tick, and lets transform
        /// data differ within ApproximatelyEqual; a null on either side gives false, even both
        /// null.
        /// </summary>
        public class EqualWithCloseEnoughTransformData : EqualityComparer<NetMotorTasksSnapshot>
        {
            public override bool Equals(NetMotorTasksSnapshot x, NetMotorTasksSnapshot y)
            {
                if (x == null)
                    return false;

                if (y == null)
                    return false;

                if (ReferenceEquals(x, y))
                    return true;

                if (x._localFrameNumber != y._localFrameNumber)
                    return false;

                if (x._serverTickCount != y._serverTickCount)
                    return false;

                if (!x.MotorTasks.SequenceEqual(y.MotorTasks)) // It might be cheaper to compare one by one considering their importance instead of SequenceEqual, but it's actually pretty complex to manage.
                    return false;

                if (!x._transformData.ApproximatelyEqual(y._transformData))
                    return false;

                return true;
            }

            public override int GetHashCode(NetMotorTasksSnapshot obj)
            {
                if (obj == null)
                    return 0;

                unchecked
                {
                    // Uses only frame number and server tick, both required by Equals, so equal
                    // snapshots share a hash.
                    return (int)(obj._localFrameNumber * 397) ^ (int)obj._serverTickCount;
                }
            }
        }

        /// <summary>
        /// Hands the requests to the character's applier and clears them, so this snapshot does not
        /// queue them twice.
        /// </summary>
        public void QueueActivationRequests(FallGuysCharacterController fgcc)
        {
            fgcc.ActivationRequestApplier.AddActivationRequests(_activationRequests);
            _activationRequests.Clear();
        }

        /// <summary>
        /// Reuses one builder per instance to limit allocations; tasks whose ToString is empty are
        /// left out.
        /// </summary>
        public override string ToString()
        {
            if (_builder == null)
            {
                _builder = new StringBuilder(200);
            }
            else
            {
                _builder.Clear();
            }

            _builder.AppendLine($"<t={_timestamp._timestamp} lf={_localFrameNumber} st={_serverTickCount} pos={_transformData.position} rot={_transformData.rotation} vel={_transformData.velocity} avel={_transformData.angularVelocity} tasks: ");

            if (MotorTasks != null)
            {
                for (int i = 0; i < MotorTasks.Length; i++)
                {
                    string opLine = MotorTasks[i].ToString();
                    if (!string.IsNullOrEmpty(opLine))
                    {
                        _builder.Append(opLine);
                        _builder.Append("; ");
                    }
                }
            }

            return _builder.ToString();
        }
    }

    /// <summary>
    /// Fixes the generic message to NetMotorTasksSnapshot; subclasses supply the message type.
    /// </summary>
    public abstract class GameMessageMotorTasks : GameMessageMotorAgent<NetMotorTasksSnapshot>
    {
        public GameMessageMotorTasks(EnumGameMessageType gmt) : base(gmt)
        {
        }
    }
}
