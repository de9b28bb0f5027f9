/*
 * Answers a client's ready request with a response code, saying it may join as a participant or as
 * a spectator or that the server is not ready, plus a list of player ids. On the wire this is one
 * byte for the code, a one-byte count, and that many packed unsigned ids. CopyFrom shares the id
 * array with the original rather than copying it, and Refurbish sets it to null.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerReadyRoundResponse : GameMessageBase, ICopyable<GameMessageServerReadyRoundResponse>
    {
        public enum EnumReadyResponse : byte
        {
            AllowParticipant,
            AllowSpectator,
            ServerNotReady
        }

        public uint[] playerIds;
        public EnumReadyResponse responseCode;

        public GameMessageServerReadyRoundResponse() : base(EnumGameMessageType.GMT_SERVER_READY_ROUND_RESPONSE)
        {
        }

        public override void Refurbish()
        {
            responseCode = EnumReadyResponse.AllowParticipant;
            playerIds = null;
        }

        public void CopyFrom(GameMessageServerReadyRoundResponse original)
        {
            responseCode = original.responseCode;
            playerIds = original.playerIds;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            responseCode = (EnumReadyResponse)reader.ReadByte();
            // The count is a single byte, so a list read here holds 0 to 255 ids; Serialize writes
            // the array length cast to a byte to match.
            byte lengthResult = reader.ReadByte();
            playerIds = new uint[lengthResult];
            for (int i = 0; i < lengthResult; i++)
            {
                // Packed ids use a variable-length encoding, so small ids take fewer bytes than a
                // fixed four.
                playerIds[i] = reader.ReadPackedUInt32();
            }
            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write((byte)responseCode);
            // Serialize needs a non-null array, so after Refurbish the ids must be assigned before
            // sending.
            writer.Write((byte)playerIds.Length);
            foreach (uint result in playerIds)
            {
                writer.WritePackedUInt32(result);
            }
            SanityCheckWriter(writer);
        }
    }
}
