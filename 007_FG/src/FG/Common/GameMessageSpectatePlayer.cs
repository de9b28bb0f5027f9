/*
 * Client message carrying an old and a new player ID, each an unsigned 32-bit integer written in
 * that order; Refurbish resets both to zero.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageSpectatePlayer : GameMessageBase, ICopyable<GameMessageSpectatePlayer>
    {
        public uint OldPlayerId;
        public uint NewPlayerId;

        public GameMessageSpectatePlayer() : base(EnumGameMessageType.GMT_CLIENT_SPECTATE_PLAYER) { }

        public override void Refurbish()
        {
            OldPlayerId = 0;
            NewPlayerId = 0;
        }

        public void CopyFrom(GameMessageSpectatePlayer other)
        {
            OldPlayerId = other.OldPlayerId;
            NewPlayerId = other.NewPlayerId;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            // Read order must match Serialize: old ID first, then new ID.
            OldPlayerId = reader.ReadUInt32();
            NewPlayerId = reader.ReadUInt32();
            SanityCheckReader(reader); // must be last operation
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write(OldPlayerId);
            writer.Write(NewPlayerId);
            SanityCheckWriter(writer); // must be last operation
        }
    }
}
