/*
 * Carries one networked object's transform and motion state: an id, position, rotation, linear
 * velocity and angular velocity. Init or CopyFrom fills the fields. Serialize writes them after
 * the base header in a fixed order, and Deserialize must read them back in exactly that order, so
 * a new field has to be added to both methods together. Refurbish blanks every field so that a
 * reused instance carries nothing over from its last use.
 */
using UnityEngine;
using UnityEngine.Networking;
using MIVAREX.Utility;

namespace FG.Common
{
    public class GameMessageClientObjectTransform
        : GameMessageBase, ICopyable<GameMessageClientObjectTransform>
    {
        public MIVAREXNetID m_netObjectID;
        public Vector3 m_position;
        public Quaternion m_rotation;
        public Vector3 m_velocity;
        public Vector3 m_angularVelocity;

        public GameMessageClientObjectTransform()
            : base(EnumGameMessageType.GMT_CLIENT_OBJECT_TRANSFORM)
        {
        }

        public void Init(
            MIVAREXNetID netObjID,
            Vector3 pos,
            Quaternion rot,
            Vector3 vel,
            Vector3 angVel)
        {
            // Init and CopyFrom both assert a valid id, so a bad id is caught when the message is
            // filled and not only at the assert in Serialize.
            GDbg.assert(netObjID.IsValid());
            this.m_netObjectID = netObjID;
            this.m_position = pos;
            this.m_rotation = rot;
            this.m_velocity = vel;
            this.m_angularVelocity = angVel;
        }

        public void CopyFrom(GameMessageClientObjectTransform original)
        {
            GDbg.assert(original.m_netObjectID.IsValid());
            this.m_netObjectID = original.m_netObjectID;
            this.m_position = original.m_position;
            this.m_rotation = original.m_rotation;
            this.m_velocity = original.m_velocity;
            this.m_angularVelocity = original.m_angularVelocity;
        }

        public override void Refurbish()
        {
            // Clear resets the id, so after Refurbish the message fails IsValid until Init or
            // CopyFrom runs again.
            this.m_netObjectID.Clear();
            this.m_position = default(Vector3);
            // default(Quaternion) is all zeros, not the identity rotation, so a refurbished
            // message holds no usable rotation.
            this.m_rotation = default(Quaternion);
            this.m_velocity = default(Vector3);
            this.m_angularVelocity = default(Vector3);
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            this.m_netObjectID.Deserialise(reader);
            this.m_position = reader.ReadVector3();
            this.m_rotation = reader.ReadQuaternion();
            this.m_velocity = reader.ReadVector3();
            this.m_angularVelocity = reader.ReadVector3();

            // Runs only after every field has been consumed, so it sees the reader at the end of
            // this message's payload.
            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            GDbg.assert(this.m_netObjectID.IsValid());
            this.m_netObjectID.Serialise(writer);

            writer.Write(this.m_position);
            writer.Write(this.m_rotation);
            writer.Write(this.m_velocity);
            writer.Write(this.m_angularVelocity);

            SanityCheckWriter(writer);
        }

    }
}
