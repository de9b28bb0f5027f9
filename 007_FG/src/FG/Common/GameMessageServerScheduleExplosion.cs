/*
 * Describes an explosion tied to a mine index, with its force, origin, radius and a delay in
 * milliseconds, plus a list of players, each given as a network id and transform data. Serialize
 * writes a one-byte player count, then each player through SerializePerPlayerData, then the
 * explosion fields. Deserialize reads the same sequence back through DeserializePerPlayerData. The
 * two static helpers must stay mirror images, because each player's fields are read back only by
 * their position in the stream.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerScheduleExplosion : GameMessageBase, ICopyable<GameMessageServerScheduleExplosion>
    {
        /// <summary>
        /// Pairs a player's network id with a position, rotation, velocity and angular velocity.
        /// </summary>
        public struct PerPlayerData
        {
            public MIVAREXNetID id;
            public TransformData transformData;
        }

        public PerPlayerData[] initialPlayerData;
        public byte mineIndex;
        public float force;
        public Vector3 origin;
        public float radius;
        public byte delayInMs;

        public GameMessageServerScheduleExplosion() : base(EnumGameMessageType.GMT_SERVER_SCHEDULE_EXPLOSION)
        {
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            // The count is a single byte, so the receiver rebuilds an array of 0 to 255 entries.
            writer.Write((byte)initialPlayerData.Length);
            foreach (var d in initialPlayerData)
            {
                SerializePerPlayerData(d, writer);
            }

            writer.Write(mineIndex);
            writer.Write(force);
            writer.Write(origin);
            writer.Write(radius);
            // delayInMs is a byte, so the delay carried lies between 0 and 255 milliseconds.
            writer.Write(delayInMs);
        }

        public override void Refurbish()
        {
            // Uses an empty array rather than null, so a Serialize call after Refurbish writes a
            // count of zero.
            initialPlayerData = Array.Empty<PerPlayerData>();
            mineIndex = default;
            force = default;
            origin = default;
            radius = default;
            delayInMs = default;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            var playerDataCount = reader.ReadByte();
            initialPlayerData = new PerPlayerData[playerDataCount];
            for (int i = 0; i < playerDataCount; i++)
            {
                initialPlayerData[i] = DeserializePerPlayerData(reader);
            }

            mineIndex = reader.ReadByte();
            force = reader.ReadSingle();
            origin = reader.ReadVector3();
            radius = reader.ReadSingle();
            delayInMs = reader.ReadByte();
        }

        private static void SerializePerPlayerData(PerPlayerData data, NetworkWriter writer)
        {
            // Per player, the order is id, then position, rotation, velocity and angular velocity;
            // DeserializePerPlayerData reads the same order.
            data.id.Serialise(writer);
            writer.Write(data.transformData.position);
            writer.Write(data.transformData.rotation);
            writer.Write(data.transformData.velocity);
            writer.Write(data.transformData.angularVelocity);
        }

        private static PerPlayerData DeserializePerPlayerData(NetworkReader reader)
        {
            PerPlayerData data = new PerPlayerData();
            data.id.Deserialise(reader);
            data.transformData.position = reader.ReadVector3();
            data.transformData.rotation = reader.ReadQuaternion();
            data.transformData.velocity = reader.ReadVector3();
            data.transformData.angularVelocity = reader.ReadVector3();
            return data;
        }

        public void CopyFrom(GameMessageServerScheduleExplosion original)
        {
            // PerPlayerData is a struct, so Array.Copy copies each element by value into an array
            // the copy owns alone.
            initialPlayerData = new PerPlayerData[original.initialPlayerData.Length];
            Array.Copy(original.initialPlayerData, initialPlayerData, original.initialPlayerData.Length);
            mineIndex = original.mineIndex;
            force = original.force;
            origin = original.origin;
            radius = original.radius;
            delayInMs = original.delayInMs;
        }
    }
}
