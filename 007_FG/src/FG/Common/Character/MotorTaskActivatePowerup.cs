/*
 * Carries a float time for a powerup activation request on a motor task. Each override runs the
 * base task's version first and then handles that one float, so it always follows the base data on
 * the wire, and Deserialize must read it in the same order that Serialize wrote it.
 */
using MIVAREX.Utility;
using SRF;
using UnityEngine.Networking;

namespace FG.Common.Character
{
    public class MotorTaskActivatePowerup : MotorSystem.MotorTask
    {
        public float useTime;

        protected override void ClearTask()
        {
            useTime = 0;

            base.ClearTask();
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write(useTime);
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            useTime = reader.ReadSingle();
        }

        public override bool CopyChangesTo(MotorSystem.MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            bool changed = base.CopyChangesTo(copyTo, out overrideImportance);

            // The cast throws when copyTo is another task type, so callers must pair tasks of the
            // same class.
            MotorTaskActivatePowerup task = (MotorTaskActivatePowerup)copyTo;

            if (!useTime.Approx(task.useTime))
            {
                task.useTime = useTime;
                changed = true;
            }

            return changed;
        }

        public override void NetworkSnapshotCopyTo(MotorSystem.MotorTask copyTo)
        {
            base.NetworkSnapshotCopyTo(copyTo);

            MotorTaskActivatePowerup task = (MotorTaskActivatePowerup)copyTo;

            // Unlike CopyChangesTo, this copies the value without comparing and reports nothing.
            task.useTime = useTime;
        }

        public override string ToString()
        {
            return
                $"activate powerup: {isRequested}, " +
                $"useTime = {useTime}"
                    ;
        }
    }
}
