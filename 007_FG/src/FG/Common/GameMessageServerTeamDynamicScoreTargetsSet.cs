/*
 * Sends per-team dynamic score targets as a packed unsigned count followed by one packed value per
 * target. Each int is cast to uint for writing and back to int when read, so its bit pattern
 * round-trips. The constructor and CopyFrom keep the caller's array instead of copying it, and
 * Refurbish sets it to null.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerTeamDynamicScoreTargetsSet : GameMessageBase, ICopyable<GameMessageServerTeamDynamicScoreTargetsSet>
    {
        public int[] DynamicScoreTargets;

        public GameMessageServerTeamDynamicScoreTargetsSet() : base(EnumGameMessageType.GMT_SERVER_TEAM_DYNAMIC_SCORE_TARGETS_SET)
        {
        }
        public GameMessageServerTeamDynamicScoreTargetsSet(int[] dynamicScoreTargets)
            : base(EnumGameMessageType.GMT_SERVER_TEAM_DYNAMIC_SCORE_TARGETS_SET)
        {
            DynamicScoreTargets = dynamicScoreTargets;
        }

        public void CopyFrom(GameMessageServerTeamDynamicScoreTargetsSet original)
        {
            DynamicScoreTargets = original.DynamicScoreTargets;
        }

        public override void Refurbish()
        {
            DynamicScoreTargets = null;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            uint numValues = reader.ReadPackedUInt32();
            // Each packed value takes at least one byte, so the count cannot exceed what is left to read
            if (numValues > (long)reader.Length - reader.Position)
            {
                throw new System.IndexOutOfRangeException("DynamicScoreTargets count " + numValues + " exceeds remaining message data");
            }
            DynamicScoreTargets = new int[numValues];

            for (int i = 0; i < DynamicScoreTargets.Length; ++i)
            {
                // Casting the packed uint back to int restores values that were negative when
                // written.
                DynamicScoreTargets[i] = (int)reader.ReadPackedUInt32();
            }

            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            // Needs a non-null array; after Refurbish, DynamicScoreTargets must be assigned before
            // Serialize is called.
            writer.WritePackedUInt32((uint)DynamicScoreTargets.Length);
            foreach (var dynamicScore in DynamicScoreTargets)
            {
                writer.WritePackedUInt32((uint)dynamicScore);
            }

            SanityCheckWriter(writer);
        }
    }
}
