/*
 * Carries a powerup equip target on a motor task and hands each step to the PowerupEquipTarget
 * object it owns: clearing, serializing after the base data, deserializing in the same order, and
 * copying changes. The field is readonly and created once, so every step works on that same
 * instance instead of replacing it.
 */
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common.Character
{
    public class MotorTaskEquipPowerup : MotorSystem.MotorTask
    {
        public readonly PowerupEquipTarget PowerupEquipTarget = new PowerupEquipTarget();

        protected override void ClearTask()
        {
            PowerupEquipTarget.Clear();
            base.ClearTask();
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            PowerupEquipTarget.Serialize(writer);
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            PowerupEquipTarget.Deserialize(reader);
        }

        public override bool CopyChangesTo(MotorSystem.MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            bool changed = base.CopyChangesTo(copyTo, out overrideImportance);

            MotorTaskEquipPowerup task = (MotorTaskEquipPowerup)copyTo;

            // The |= keeps a change already reported by the base task even when the target itself
            // is unchanged.
            changed |= PowerupEquipTarget.CopyChangesTo(task.PowerupEquipTarget);

            return changed;
        }

        public override void NetworkSnapshotCopyTo(MotorSystem.MotorTask copyTo)
        {
            base.NetworkSnapshotCopyTo(copyTo);

            MotorTaskEquipPowerup task = (MotorTaskEquipPowerup)copyTo;

            // The change result is dropped here, because a snapshot copy returns nothing.
            PowerupEquipTarget.CopyChangesTo(task.PowerupEquipTarget);
        }

        public override string ToString()
        {
            return
                $"equip powerup: {isRequested}, PowerupEquipTarget = [{PowerupEquipTarget}]"
                    ;
        }
    }
}
