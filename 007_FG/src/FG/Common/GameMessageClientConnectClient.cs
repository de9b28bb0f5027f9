/*
 * Client connect message carrying the server key, the player network ID, the client type, an entry
 * token, spectate and local-player settings, a commit hash, and lobby-host and sensors flags.
 * Serialize and Deserialize must keep the same field order: the key, the network ID, the type
 * byte, then the rest as written in Serialize.
 */
using UnityEngine.Networking;
using MIVAREX.Utility;
using System;
using FG.Common.ExtensionMethods;

namespace FG.Common
{
    public class GameMessageClientConnectClient : GameMessageBase, ICopyable<GameMessageClientConnectClient>
    {
        public enum ClientType : byte
        {
            Regular = 0,
            Automated = 1,
            Bot = 2,
        }
        /// <summary>
        /// Length caps passed to the short-string read and write helpers for entryToken and
        /// commitHash.
        /// </summary>
        public const int MaxPlatformAccountNameLength = 32;
        public const int MaxPlayerGeneratedNameLength = 32;
        public const int MaxCommitHashLength = 40;
        public const int MaxEntryTokenLength = 580;

        public ulong serverKey;
        public ClientType clientType;
        public FG_NetworkID playerNetworkID;
        public string entryToken;
        public bool wantsToSpectate = false;
        public byte numLocalPlayers = 1;
        public string commitHash = string.Empty;
        public bool isLobbyHost;
        public bool sensorsEnabled;

        public GameMessageClientConnectClient()
            : base(EnumGameMessageType.GMT_CLIENT_CONNECT_CLIENT)
        {
        }

        public override void Refurbish()
        {
            serverKey = 0;
            clientType = ClientType.Regular;
            playerNetworkID = new FG_NetworkID();
            entryToken = null;
            wantsToSpectate = false;
            numLocalPlayers = 0;
            commitHash = null;
            isLobbyHost = false;
            sensorsEnabled = false;
        }

        public void CopyFrom(GameMessageClientConnectClient original)
        {
            serverKey = original.serverKey;
            clientType = original.clientType;
            playerNetworkID = original.playerNetworkID;
            entryToken = original.entryToken;
            wantsToSpectate = original.wantsToSpectate;
            numLocalPlayers = original.numLocalPlayers;
            commitHash = original.commitHash;
            isLobbyHost = original.isLobbyHost;
            sensorsEnabled = original.sensorsEnabled;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            serverKey = reader.ReadUInt64();

            playerNetworkID.Deserialise(reader);

            byte value = reader.ReadByte();
            // Rejects any client-type byte other than Regular, Automated or Bot; for example, a 3
            // throws IndexOutOfRangeException rather than producing an undefined enum value.
            if (!Enum.IsDefined(typeof(ClientType), value))
            {
                throw new IndexOutOfRangeException(string.Format("[GameMessageClientConnectClient].Deserialize, Value {0} passed is not a valid Enum {1}", value, typeof(ClientType).ToString()));
            }

            clientType = (ClientType)value;

            entryToken = reader.ReadShortString(MaxEntryTokenLength);

            wantsToSpectate = reader.ReadBoolean();

            numLocalPlayers = reader.ReadByte();

            commitHash = reader.ReadShortString(MaxCommitHashLength);
            isLobbyHost = reader.ReadBoolean();
            sensorsEnabled = reader.ReadBoolean();

            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            // The value written is derived from serverKey, not serverKey itself: the key shifted
            // left by serverKey % 30 bits, ANDed with the key. Deserialize stores whatever value
            // arrives in serverKey.
            ulong magic = serverKey & (serverKey << (int) (serverKey % 30));
            writer.Write(magic);

            GDbg.assert(playerNetworkID.IsValid());
            playerNetworkID.Serialise(writer);

            writer.Write((byte)clientType);
            writer.WriteShortString(entryToken, MaxEntryTokenLength);
            writer.Write(wantsToSpectate);
            writer.Write(numLocalPlayers);
            writer.WriteShortString(commitHash, MaxCommitHashLength);

            writer.Write(isLobbyHost);
            writer.Write(sensorsEnabled);

            SanityCheckWriter(writer);
        }
    }
}
