/*
 * Round-trips game network data through matching writers and readers: a generic payload message,
 * the hex snake manager's spawn data, the RPC binary writer and reader, and compacted transform
 * data. Each test writes values with one side, reads them back with the matching reader and checks
 * that they survive, within a tolerance where the data is quantised.
 */
using System;
using System.Reflection;
using FG.Common;
using FG.Common.Messages;
using Levels.HexSnake;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Tests.Game
{
    public class NetworkTests
    {
        [Fact]
        public void GenericPayloadSendsOnlyTheFieldsSetAndItsArgumentsComeBackTyped()
        {
            var sent = new GameMessageGenericPayload
            {
                IntParam1 = -1,
                StrParam2 = "hoop",
                MivarexNetId = new MIVAREXNetID(7),
                ObjectArray = new object[] { 3, true, "set", new ArraySegment<byte>(new byte[] { 9, 8, 7 }, 1, 2), null },
            };
            var writer = new NetworkWriter();
            sent.Serialize(writer);

            var read = new GameMessageGenericPayload();
            // The reader is built over the same writer that serialised, so it sees exactly the
            // bytes written.
            read.Deserialize(new NetworkReader(writer));

            // Fields never set come back as their defaults: IntParam2 as 0 and StrParam1 as null.
            Assert.Equal((-1, 0, (string)null, "hoop", new MIVAREXNetID(7)),
                (read.IntParam1, read.IntParam2, read.StrParam1, read.StrParam2, read.MivarexNetId));
            // A byte segment (an RMI's serialised state) arrives as the byte array the receiver expects.
            Assert.Equal(new object[] { 3, true, "set", new byte[] { 8, 7 }, null }, read.ObjectArray);
        }

        // Spawn data applied again on a plain client (not a combo server): the player count, applied only the first time,
        // is still read, so the components after it read their own bytes.
        [Fact]
        public void HexSnakeSpawnDataAppliedTwiceReadsItsPlayerCountBothTimes()
        {
            var manager = new GameObject("hex snake").AddComponent<HexSnakeManager>();
            // A proxy playing the client's game state view is put into the manager's private cache
            // by reflection.
            Tests.UI.Fields.Set(manager, "_cachedGameStateView", DispatchProxy.Create<IGameStateView, MotorTests.ClientStateProxy>());
            var writer = new NetworkWriter();
            // The player count 2 is followed by a marker 7; reading 7 after NetDeserialise shows
            // that exactly the count's bytes were consumed.
            writer.Write(2);
            writer.Write(7);

            for (int applied = 0; applied < 2; applied++)
            {
                // A fresh reader on each pass, so both applications start at the player count.
                var reader = new NetworkReader(writer.ToArray());
                manager.NetDeserialise(reader);
                Assert.Equal(7, reader.ReadInt32());
            }
        }

        [Fact]
        public void RpcIntsAndStringsReadBackAsWritten()
        {
            var buffer = new byte[64];
            var writer = new FG.Common.RPC.FGBinaryWriter(new ArraySegment<byte>(buffer));
            writer.Write(5);
            writer.Write(300);
            writer.Write("hoop");

            // The reader is limited to writer.Position bytes, so it sees only what was written,
            // not the rest of the 64-byte buffer.
            var reader = new FG.Common.RPC.FGBinaryReader(new ArraySegment<byte>(buffer, 0, writer.Position));
            Assert.Equal((5, 300, "hoop"), (reader.ReadInt32(), reader.ReadInt32(), reader.ReadString()));
        }

        [Fact]
        public void TransformCrossesTheNetworkCompactedWithinItsQuantisation()
        {
            var sent = new TransformData
            {
                position = new Vector3(12.5f, -3f, 100f),
                rotation = Quaternion.Euler(0f, 90f, 0f),
                velocity = new Vector3(1f, 0.05f, -2f),
                angularVelocity = Vector3.zero,
                scale = new Vector3(2f, 2f, 2f),
            };
            var writer = new NetworkWriter();
            sent.Serialize(writer, TransformFlags.IncludeScale);

            var read = new TransformData();
            // The same flags as on writing, so the reader parses the same layout that was written,
            // scale included.
            read.Deserialize(new NetworkReader(writer), TransformFlags.IncludeScale);

            // Position must land within 0.05 units and rotation within 0.1 degrees.
            Assert.True(Vector3.Distance(sent.position, read.position) < 0.05f);
            Assert.True(Quaternion.Angle(sent.rotation, read.rotation) < 0.1f);
            // Horizontal velocity travels in 12 bits per axis; a vertical speed under 0.08 is not sent.
            Assert.True(Mathf.Abs(read.velocity.x - 1f) < 0.05f && Mathf.Abs(read.velocity.z + 2f) < 0.05f);
            Assert.Equal(0f, read.velocity.y);
            // Scale is compared exactly, with no tolerance.
            Assert.Equal(new Vector3(2f, 2f, 2f), read.scale);
        }
    }
}
