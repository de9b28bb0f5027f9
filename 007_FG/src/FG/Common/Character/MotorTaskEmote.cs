/*
 * Carries an emote variation index on a motor task and appends it after the base task's data on
 * the wire, reading it back in the same order. CopyChangesTo reports a change only when the index
 * differs, while NetworkSnapshotCopyTo copies it without comparing.
 */
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common.Character
{
    public class MotorTaskEmote : MotorSystem.MotorTask
    {
        public int emoteVariation;

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            emoteVariation = reader.ReadByte();
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            // The index travels as one byte, so it must stay within 0 to 255; the cast keeps only
            // the low eight bits, so 300 would arrive as 44.
            writer.Write((byte)emoteVariation);
        }

        public override bool CopyChangesTo(MotorSystem.MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            bool changed = base.CopyChangesTo(copyTo, out overrideImportance);

            MotorTaskEmote task = (MotorTaskEmote)copyTo;

            if (emoteVariation != task.emoteVariation)
            {
                task.emoteVariation = emoteVariation;
                changed = true;
            }

            return changed;
        }

        public override void NetworkSnapshotCopyTo(MotorSystem.MotorTask copyTo)
        {
            base.NetworkSnapshotCopyTo(copyTo);

            MotorTaskEmote task = (MotorTaskEmote)copyTo;

            task.emoteVariation = emoteVariation;
        }
    }
}
