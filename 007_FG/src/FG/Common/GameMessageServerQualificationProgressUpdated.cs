/*
 * Carries two counts, qualified and eliminated players, as plain 32-bit unsigned integers after
 * the base header. The parameterless constructor builds an empty instance to be filled by
 * Deserialize or reused after Refurbish, while the two-argument one sets both counts for sending.
 */
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common
{ 
    public class GameMessageServerQualificationProgressUpdated : GameMessageBase, ICopyable<GameMessageServerQualificationProgressUpdated>
    {
        public uint NumQualifiedPlayers;
        public uint NumEliminatedPlayers;

        public GameMessageServerQualificationProgressUpdated() : base(EnumGameMessageType.GMT_SERVER_QUALIFICATION_PROGRESS_UPDATED)
        {
        }

        public GameMessageServerQualificationProgressUpdated(uint qualifiedPlayers, uint eliminatedPlayers) :
            base(EnumGameMessageType.GMT_SERVER_QUALIFICATION_PROGRESS_UPDATED)
        {
            GDbg.assert(qualifiedPlayers >= 0);
            NumQualifiedPlayers = qualifiedPlayers;
            NumEliminatedPlayers = eliminatedPlayers;
        }

        public void CopyFrom(GameMessageServerQualificationProgressUpdated original)
        {
            NumQualifiedPlayers = original.NumQualifiedPlayers;
            NumEliminatedPlayers = original.NumEliminatedPlayers;
        }

        public override void Refurbish()
        {
            // Zeroes both counts so a reused instance starts from no progress.
            NumQualifiedPlayers = 0;
            NumEliminatedPlayers = 0;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            // Read as fixed four-byte values rather than packed ones, so each count costs four
            // bytes whatever its size, and the order must match Serialize.
            NumQualifiedPlayers = reader.ReadUInt32();
            NumEliminatedPlayers = reader.ReadUInt32();
            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write(NumQualifiedPlayers);
            writer.Write(NumEliminatedPlayers);
            SanityCheckWriter(writer);
        }
    }
}
