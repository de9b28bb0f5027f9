/*
 * Dive task that adds a ShouldSlide flag to the base request. The flag is reset with the task and
 * written as one boolean after the base fields. It is copied to a snapshot only when it differs,
 * which marks that copy as changed.
 */
using UnityEngine;
using UnityEngine.Networking;
using MIVAREX.Utility;

namespace FG.Common.Character.MotorSystem
{
    /// <summary> 
    /// data structure filled out by server or local input. 
    /// </summary> 
    public class MotorTaskDive : MotorTask
    {
        public override string ToString()
        {
            return $"dive:{isRequested}, shouldSlide = {ShouldSlide}";
        }

        protected override void ClearTask()
        {
            base.ClearTask();
            ShouldSlide = false;
        }

        public bool ShouldSlide { get; set; }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            // Must be read at the same position Serialize writes it, right after the base fields,
            // or every later read is misaligned.
            ShouldSlide = reader.ReadBoolean();
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write(ShouldSlide);
        }

        public override bool CopyChangesTo(MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            bool added = base.CopyChangesTo(copyTo, out overrideImportance);
            var other = (MotorTaskDive)copyTo;
            // Copying only on a difference means added is true just when something changed; a
            // change already reported by the base copy is kept.
            if (other.ShouldSlide != ShouldSlide)
            {
                other.ShouldSlide = ShouldSlide;
                added = true;
            }
            return added; 
        }
    }
}
