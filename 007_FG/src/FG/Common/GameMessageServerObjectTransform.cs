/*
 * Carries one transform snapshot for a networked object: timestamp, net id, flags, and position,
 * rotation, velocity, angular velocity and scale. The Init overloads fill the snapshot before
 * sending, Serialize writes its fields in a fixed order, and Deserialize reads them back into the
 * same snapshot. Debug asserts check the net id when a snapshot is set, copied or written.
 */
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerObjectTransform : GameMessageBase, ICopyable<GameMessageServerObjectTransform>
    {
        private MIVAREXNetTransformSnapshot _snapshot;
        
        public GameMessageServerObjectTransform() : base(EnumGameMessageType.GMT_SERVER_OBJECT_TRANSFORM) { } //For serialisation

        /// <summary>
        /// An int argument matches this overload exactly, so it is chosen over the float one
        /// instead of being widened; it only raises an assert and leaves the snapshot untouched.
        /// </summary>
        public void Init(int timestamp, MIVAREXNetID netID, Vector3 pos, Quaternion rot, Vector3 vel, Vector3 angVel, TransformFlags flags)
        {
            GDbg.assert(false, "You called GameMessageServerObjectTransform.Init with an integer as the timestamp when it should be a float");
        }

        public void Init(float timestamp, MIVAREXNetID netID, Vector3 pos, Quaternion rot, Vector3 vel, Vector3 angVel, TransformFlags flags)
        {
            GDbg.assert(netID.IsValid());
            _snapshot._timestamp = (Timestamp)timestamp;
            _snapshot._netID = netID;
            _snapshot._flags = flags;
            _snapshot._transformData.position = pos;
            _snapshot._transformData.rotation = rot;
            _snapshot._transformData.velocity = vel;
            _snapshot._transformData.angularVelocity = angVel;
            
            GDbg.assert(_snapshot._netID.IsValid()); //sanity check.
        }

        public void Init(MIVAREXNetTransformSnapshot snapshot, TransformFlags flags)
        {
            GDbg.assert(snapshot._netID.IsValid());
            this._snapshot = snapshot;
            
            GDbg.assert(_snapshot._netID.IsValid()); //sanity check.
        }

        public MIVAREXNetTransformSnapshot Snapshot => _snapshot;

        public override void Refurbish()
        {
            this._snapshot.Refurbish();
        }

        public void CopyFrom(GameMessageServerObjectTransform original)
        {  
            // The original must already hold a valid id; the whole snapshot is then assigned in
            // one step.
            GDbg.assert(original._snapshot._netID.IsValid(), "NetID was invalid for original transform snapshot!");
            _snapshot = original._snapshot;
            GDbg.assert(_snapshot._netID.IsValid(), "NetID was invalid for our copied transform snapshot!"); //sanity check.
        }


        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            _snapshot._timestamp.Deserialize(reader);
            _snapshot._netID.Deserialise(reader);
            // Flags go as one byte, so only TransformFlags values up to 255 survive.
            this._snapshot._flags = (TransformFlags)reader.ReadByte();

            this._snapshot._transformData.position = reader.ReadVector3();
            this._snapshot._transformData.rotation = reader.ReadQuaternion();
            this._snapshot._transformData.velocity = reader.ReadVector3();
            this._snapshot._transformData.angularVelocity = reader.ReadVector3();
            // --- Scale?
            this._snapshot._transformData.scale = reader.ReadVector3();

            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            GDbg.assert(_snapshot._netID.IsValid(), "NetID was invalid for a transform snapshot!");
            _snapshot._timestamp.Serialize(writer);
            _snapshot._netID.Serialise(writer);
            writer.Write((byte)(_snapshot._flags));

            writer.Write(_snapshot._transformData.position);
            writer.Write(_snapshot._transformData.rotation);
            writer.Write(_snapshot._transformData.velocity);
            writer.Write(_snapshot._transformData.angularVelocity);
            // --- Scale?
            writer.Write(_snapshot._transformData.scale);

            SanityCheckWriter(writer);
        }
    }
}
