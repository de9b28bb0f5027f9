/*
 * Carries a server update of one player's time attack run: lap state, update kind, lap count,
 * per-lap elapsed times and deductions, and a pause time. Serialize and Deserialize mirror each
 * other field by field, each array travelling as a 16-bit length followed by its values.
 */
using FG.Common.ExtensionMethods;
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerTimeAttackRegistered : GameMessageBase, ICopyable<GameMessageServerTimeAttackRegistered>
    {
        public uint RemoteId;
        public TimeAttackLapState LapState = TimeAttackLapState.NotStarted;
        public TimeAttackUpdateType MessageType = TimeAttackUpdateType.Restart;
        public ushort LapCount = 0;
        public float[] ElapsedTimes = new float[1];
        public float[] Deductions = new float[1];
        public float PauseTime = 0f;

        public GameMessageServerTimeAttackRegistered() : base(EnumGameMessageType.GMT_SERVER_TIMEATTACK_REGISTERED) { }

        /// <summary>
        /// The two arrays are assigned by reference, so the copy shares them with the original and
        /// changing an element in one shows in the other.
        /// </summary>
        public void CopyFrom(GameMessageServerTimeAttackRegistered original)
        {
            RemoteId = original.RemoteId;
            LapState = original.LapState;
            MessageType = original.MessageType;
            LapCount = original.LapCount;
            ElapsedTimes = original.ElapsedTimes;
            Deductions = original.Deductions;
            PauseTime = original.PauseTime;
        }

        public override void Refurbish()
        {
            RemoteId = 0;
            LapState = TimeAttackLapState.NotStarted;
            MessageType = TimeAttackUpdateType.Restart;
            LapCount = 0;
            ElapsedTimes = new float[1];
            Deductions = new float[1];
            PauseTime = 0f;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            RemoteId = reader.ReadUInt32();
            // Both enums travel as 32-bit integers.
            LapState = (TimeAttackLapState)reader.ReadInt32();
            MessageType = (TimeAttackUpdateType)reader.ReadInt32();
            LapCount = reader.ReadUInt16();

            ushort elapsedTimesLength = reader.ReadUInt16();
            // On a length of zero the existing array is left as it was; a new array is allocated
            // only for a positive length.
            if (elapsedTimesLength > 0)
            {
                ElapsedTimes = new float[elapsedTimesLength];
                for (int i = 0; i < elapsedTimesLength; i++)
                {
                    // ReadFloat16 must stay paired with Write16 in Serialize.
                    ElapsedTimes[i] = reader.ReadFloat16();
                }
            }
           
            ushort deductionsLength = reader.ReadUInt16();
            if (deductionsLength > 0)
            {
                Deductions = new float[deductionsLength];
                for (int i = 0; i < deductionsLength; i++)
                {
                    Deductions[i] = reader.ReadFloat16();
                }
            }

            PauseTime = reader.ReadFloat16();

            SanityCheckReader(reader); // must be the last item
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            // RemoteId 0 counts as unset, so the sender must fill it first.
            GDbg.assert(RemoteId != 0);
            writer.Write(RemoteId);
            writer.Write((int)LapState);
            writer.Write((int)MessageType);
            writer.Write(LapCount);

            // Lengths are cast to ushort to match ReadUInt16 on the reading side.
            writer.Write((ushort)ElapsedTimes.Length);
            if (ElapsedTimes.Length > 0)
            {
                for (int i = 0; i < ElapsedTimes.Length; i++)
                {
                    writer.Write16(ElapsedTimes[i]);
                }
            }

            writer.Write((ushort)Deductions.Length);
            if(Deductions.Length > 0)
            {
                for (int i = 0; i < Deductions.Length; i++)
                {
                    writer.Write16(Deductions[i]);
                }
            }

            writer.Write16(PauseTime);

            SanityCheckWriter(writer); // must be the last item
        }
    }
}
