/*
 * Carries one player's progress outcome from server to clients: the player's id, whether they
 * succeeded, whether the result is final, and a set of per-player stats. Refurbish puts every
 * field back to its default so an instance can be reused, and CopyFrom copies every field one by
 * one. Serialize and Deserialize must keep the same field order and widths, because the stream has
 * no field tags and each value is found only by its position after the previous one.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerPlayerProgress : GameMessageBase, ICopyable<GameMessageServerPlayerProgress>
    {
        /// <summary>
        /// Holds the same stat fields as the message itself, minus the player id and the succeeded
        /// and final flags.
        /// </summary>
        public class ProgressData
        {
            public ProgressCause progressCause;
            public LiveOps.Challenges.CarryType carryType;
            public bool fellInSlime;
            public int playerRespawnCount;
            public int qualifyTime;
            public int teamGoalsScored;
            public int hoopsDivedThrough;
            public int timeSurvived;
            public int playerManualRestartCount;
            public bool isDisconnected;
        }

        /// <summary>
        /// Backed by a byte, matching the single byte Serialize writes for it and Deserialize reads
        /// back.
        /// </summary>
        public enum ProgressCause : byte
        {
            Individual,
            Team,
            Admin,
        }

        public uint playerId;
        public bool succeeded;
        public bool isFinal;

        public ProgressCause progressCause;
        public LiveOps.Challenges.CarryType carryType;
        public bool fellInSlime;
        public int playerRespawnCount;
        public int qualifyTime;
        public int teamGoalsScored;
        public int hoopsDivedThrough; 
        public int timeSurvived;
        public int playerManualRestartCount;
        public bool isDisconnected;

        public GameMessageServerPlayerProgress() : base(EnumGameMessageType.GMT_SERVER_PLAYER_PROGRESS)
        {
        }

        public void CopyFrom(GameMessageServerPlayerProgress original)
        {
            playerId = original.playerId;
            succeeded = original.succeeded;
            isFinal = original.isFinal;

            progressCause = original.progressCause;
            carryType = original.carryType;
            fellInSlime = original.fellInSlime;
            playerRespawnCount = original.playerRespawnCount;
            qualifyTime = original.qualifyTime;
            teamGoalsScored = original.teamGoalsScored;
            hoopsDivedThrough = original.hoopsDivedThrough;
            timeSurvived = original.timeSurvived;
            playerManualRestartCount = original.playerManualRestartCount;
            isDisconnected = original.isDisconnected;
        }

        public override void Refurbish()
        {
            playerId = 0;
            succeeded = false;
            isFinal = false;

            progressCause = ProgressCause.Individual;
            carryType = LiveOps.Challenges.CarryType.None;
            fellInSlime = false;
            playerRespawnCount = 0;
            qualifyTime = 0;
            teamGoalsScored = 0;
            hoopsDivedThrough = 0;
            timeSurvived = 0;
            playerManualRestartCount = 0;
            isDisconnected = false;
        }
        
        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            // Payload order after the base data is a 4-byte id, two booleans, one byte for the
            // cause, a 16-bit carry type, a boolean, six 32-bit counts and finally the disconnect
            // flag.
            playerId = reader.ReadUInt32();
            succeeded = reader.ReadBoolean();
            isFinal = reader.ReadBoolean();
            progressCause = (ProgressCause)reader.ReadByte();
            // The carry type travels as a signed 16-bit value, paired with the cast to short in
            // Serialize; changing either side alone shifts every field read after it.
            carryType = (LiveOps.Challenges.CarryType)reader.ReadInt16();
            fellInSlime = reader.ReadBoolean();
            playerRespawnCount = reader.ReadInt32();
            qualifyTime = reader.ReadInt32();
            teamGoalsScored = reader.ReadInt32();
            hoopsDivedThrough = reader.ReadInt32();
            timeSurvived = reader.ReadInt32();
            playerManualRestartCount = reader.ReadInt32();
            isDisconnected = reader.ReadBoolean();
            // Called only after the last field has been consumed, so it sees the reader at the end
            // of this message's payload.
            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            writer.Write(playerId);
            writer.Write(succeeded);
            writer.Write(isFinal);
            // Each write here mirrors one read in Deserialize, in the same order and with the same
            // width.
            writer.Write((byte)progressCause);
            writer.Write((short)carryType);
            writer.Write(fellInSlime);
            writer.Write(playerRespawnCount);
            writer.Write(qualifyTime);
            writer.Write(teamGoalsScored);
            writer.Write(hoopsDivedThrough);
            writer.Write(timeSurvived);
            writer.Write(playerManualRestartCount);
            writer.Write(isDisconnected);

            SanityCheckWriter(writer);
        }
    }
}
