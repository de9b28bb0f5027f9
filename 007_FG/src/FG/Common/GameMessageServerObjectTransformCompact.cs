/*
 * Batches up to ten object transform snapshots into one network message that is filled, sent and
 * read back. A message is started with Init or filled with AddTransform, can take snapshots out of
 * another message with AbsorbSnapshots, and is written as a count byte followed by each used
 * snapshot. ValidObjectTransforms is the one piece of state every method relies on: slots below it
 * are in use, and slots at or above it are ignored by hashing, copying, serialization and
 * approximate comparison. Refurbish resets the count to zero so the same instance can be filled
 * again.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerObjectTransformCompact : GameMessageBase, System.IEquatable<GameMessageServerObjectTransformCompact>, ICopyable<GameMessageServerObjectTransformCompact>
    {
        /// <summary>
        /// Number of leading slots in _objectTransforms that hold real snapshots, from 0 to
        /// MaxTransformsPerMessage.
        /// </summary>
        public int ValidObjectTransforms { get; private set; } = 0;

        private const int MaxTransformsPerMessage = 10;
        private readonly MIVAREXNetTransformSnapshot[] _objectTransforms = new MIVAREXNetTransformSnapshot[MaxTransformsPerMessage];
        

        public GameMessageServerObjectTransformCompact()
            : base(EnumGameMessageType.GMT_SERVER_OBJECT_TRANSFORM_COMPACT)
        {

        }
        
        /// <summary>
        /// Replaces any earlier contents with a single snapshot in slot 0 and sets the count to 1.
        /// The asserted netID must be valid.
        /// </summary>
        public void Init(float timestamp, MIVAREXNetID netID, TransformData transformData, TransformFlags flags)
        {
            MIVAREX.Utility.GDbg.assert(netID.IsValid());
            ValidObjectTransforms = 1;
            _objectTransforms[0]._timestamp = timestamp;
            _objectTransforms[0]._netID = netID;
            _objectTransforms[0]._flags = flags;
            _objectTransforms[0]._transformData = transformData;
        }

        /// <summary>
        /// Reads the backing array directly. Only the array length of ten is enforced, so callers
        /// keep the index below ValidObjectTransforms.
        /// </summary>
        public MIVAREXNetTransformSnapshot this[int index] => _objectTransforms[index];

        public override bool Equals(object other)
        {
            return Equals(other as GameMessageServerObjectTransformCompact);
        }

        public bool Equals(GameMessageServerObjectTransformCompact other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (ValidObjectTransforms != other.ValidObjectTransforms)
                return false;

            if (!MIVAREX.Utility.UtilityArray.Equal(_objectTransforms, other._objectTransforms))
                return false;

            return true;
        }

        /// <summary>
        /// Folds in only the used slots in order, so two messages with the same snapshots in a
        /// different order hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 17;

                for (int i = 0; i < ValidObjectTransforms; ++i)
                {
                    hashCode = hashCode * 23 + _objectTransforms[i].GetHashCode();
                }

                return hashCode;
            }
        }

        private void AssignTransform(int idx, float timestamp, MIVAREXNetID netObjectID, Vector3 position, Quaternion rotation, Vector3 velocity, Vector3 angularVelocity, Vector3 scale, TransformFlags transformFlags)
        {
            _objectTransforms[idx]._timestamp = timestamp;
            _objectTransforms[idx]._netID = netObjectID;
            _objectTransforms[idx]._flags = transformFlags;
            _objectTransforms[idx]._transformData.position = position;
            _objectTransforms[idx]._transformData.rotation = rotation;
            _objectTransforms[idx]._transformData.velocity = velocity;
            _objectTransforms[idx]._transformData.angularVelocity = angularVelocity;
            _objectTransforms[idx]._transformData.scale = scale;
        }

        /// <summary>
        /// Returns false and changes nothing once ten snapshots are held. Otherwise the
        /// post-increment hands back the old count as the free slot.
        /// </summary>
        public bool AddTransform(MIVAREXNetTransformSnapshot snapshot)
        {
            if (ValidObjectTransforms >= MaxTransformsPerMessage)
                return false;

            int idx = ValidObjectTransforms++;

            _objectTransforms[idx] = snapshot;

            return true;
        }

        public bool AddTransform(float timestamp, MIVAREXNetID netObjectID, Vector3 position, Quaternion rotation, Vector3 velocity, Vector3 angularVelocity, Vector3 scale, TransformFlags transformFlags)
        {
            if (ValidObjectTransforms >= MaxTransformsPerMessage)
                return false;

            int idx = ValidObjectTransforms++;

            AssignTransform(idx, timestamp, netObjectID, position, rotation, velocity, angularVelocity, scale, transformFlags);

            return true;
        }

        /// <summary>
        /// Resets each used slot before zeroing the count.
        /// </summary>
        public override void Refurbish()
        {
            for (int i = 0; i < ValidObjectTransforms; ++i)
            {
                _objectTransforms[i].Refurbish();
            }

            ValidObjectTransforms = 0;
        }

        /// <summary>
        /// Copies the count and only the used slots. Higher slots in this message keep whatever
        /// they held before.
        /// </summary>
        public void CopyFrom(GameMessageServerObjectTransformCompact original)
        {
            ValidObjectTransforms = original.ValidObjectTransforms;
            for (int i = 0; i < ValidObjectTransforms; ++i)
            {
                _objectTransforms[i] = original._objectTransforms[i];
            }
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            // A byte lets the stream announce up to 255 snapshots, but at most ten are kept.
            int transformCount = reader.ReadByte();
            ValidObjectTransforms = Mathf.Min(transformCount, MaxTransformsPerMessage);
            // Loops over the full announced count so that every serialized snapshot is consumed
            // and the reader stays aligned for SanityCheckReader. For example, a count of 13
            // stores 10 snapshots and reads the last 3 into a discarded value.
            for (int i = 0; i < transformCount; ++i)
            {
                if (i < MaxTransformsPerMessage)
                {
                    _objectTransforms[i].Deserialize(reader);
                }
                else
                {
                    MIVAREXNetTransformSnapshot skipped = default(MIVAREXNetTransformSnapshot);
                    skipped.Deserialize(reader);
                }
            }

            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            // The count never exceeds ten, so the byte cast cannot overflow.
            writer.Write((byte)ValidObjectTransforms);
            for (int i = 0; i < ValidObjectTransforms; ++i)
            {
                _objectTransforms[i].Serialize(writer);
            }

            SanityCheckWriter(writer);
        }

        /// <summary>
        /// Moves snapshots from the end of otherMessage until this message is full or the other is
        /// empty, shrinking the other's count as it goes. For example, with 8 here and 5 there,
        /// slots 4 and 3 of the other are appended and it keeps its first 3. Taken snapshots arrive
        /// in reverse order. The assert requires the other message to be a different instance.
        /// </summary>
        public void AbsorbSnapshots(GameMessageServerObjectTransformCompact otherMessage)
        {
            MIVAREX.Utility.GDbg.assert(!ReferenceEquals(this, otherMessage));
            while (otherMessage.ValidObjectTransforms > 0 && ValidObjectTransforms < MaxTransformsPerMessage)
            {
                MIVAREXNetTransformSnapshot snapshot = otherMessage._objectTransforms[otherMessage.ValidObjectTransforms - 1];
                AddTransform(snapshot);
                otherMessage.ValidObjectTransforms--;
            }
        }

        /// <summary>
        /// Like Equals, but compares only the used slots pairwise with each snapshot's own
        /// ApproximatelyEqual, so order matters.
        /// </summary>
        public bool ApproximatelyEqual(GameMessageServerObjectTransformCompact other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (ValidObjectTransforms != other.ValidObjectTransforms)
                return false;

            for (int i = 0; i < ValidObjectTransforms; ++i)
            {
                if (!_objectTransforms[i].ApproximatelyEqual(other._objectTransforms[i]))
                    return false;
            }
            return true;
        }
    }
}
