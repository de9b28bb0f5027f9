/*
 * Carries the ragdoll state a character is asked to enter on a motor task and sends it as one byte
 * after the base task's data. Clearing resets the request to Pinned after the base clear, and this
 * task type returns true for ForceNetworkSyncWhileActive.
 */
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common.Character
{
    public class MotorTaskRagdoll : MotorSystem.MotorTask
    {
        #region Data
        /// <summary>
        /// The byte backing lets Serialize and Deserialize cast the state to and from a single
        /// byte: Pinned is 0, Unpinned 1, GetUp 2 and ForcedGetUp 3.
        /// </summary>
        public enum State : byte { Pinned, Unpinned, GetUp, ForcedGetUp }

        public State DesiredState;
        #endregion

        #region MotorTask Overrides

        protected override void ClearTask()
        {
            base.ClearTask();

            DesiredState = State.Pinned;
        }

        public override string ToString()
        {
            return $"ragdoll req={isRequested} state={DesiredState}";
        }

        public override bool ForceNetworkSyncWhileActive => true;

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            byte stateByte = reader.ReadByte();
            DesiredState = (State)stateByte;
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write((byte)DesiredState);
        }

        public override bool CopyChangesTo(MotorSystem.MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            bool changed = base.CopyChangesTo(copyTo, out overrideImportance);

            MotorTaskRagdoll ragdollTask = (MotorTaskRagdoll)copyTo;

            // Only a differing state marks a change, and an equal state leaves the base task's
            // result as it was.
            if(DesiredState != ragdollTask.DesiredState)
            {
                ragdollTask.DesiredState = DesiredState;
                changed = true;
            }

            return changed;
        }

        public override void NetworkSnapshotCopyTo(MotorSystem.MotorTask copyTo)
        {
            base.NetworkSnapshotCopyTo(copyTo);
            MotorTaskRagdoll ragdollTask = (MotorTaskRagdoll)copyTo;

            ragdollTask.DesiredState = DesiredState;
        }
        
        #endregion
    }
}
