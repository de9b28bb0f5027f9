/*
 * Motor task whose only extra payload is a carry target. Serialization, deserialization, change
 * copying and snapshot copying each run the base step first and then hand the carry target the
 * same writer, reader or copy, so the carry target's bytes always follow the base fields in the
 * stream. Clearing the task resets just the carry target.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common.Character.MotorSystem
{
    public class MotorTaskCarry : MotorTask
    {
        public readonly CarryTarget carryTarget = new CarryTarget();

        protected override void ClearTask()
        {
            carryTarget.Clear();
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            carryTarget.Deserialize(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            carryTarget.Serialize(writer);
        }

        public override bool CopyChangesTo(MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            bool added = base.CopyChangesTo(copyTo, out overrideImportance);
            var other = (MotorTaskCarry)copyTo;
            // The |= keeps a change reported by the base copy even when the carry target itself
            // has nothing new, and the reverse.
            added |= carryTarget.CopyChangesTo(other.carryTarget);
            return added;
        }

        public override void NetworkSnapshotCopyTo(MotorTask copyTo)
        {
            base.NetworkSnapshotCopyTo(copyTo);
            var other = (MotorTaskCarry)copyTo;
            carryTarget.NetworkSnapshotCopyTo(other.carryTarget);
        }

        public override string ToString()
        {
            return $"carry={carryTarget._carryObjectMIVAREXNetID}";
        }
    }
}
