/*
 * Carries a PortalData object on a motor task and passes serialization, snapshot copying, clearing
 * and change copying to it after the base task's own step. Deserialize reads the portal data right
 * after the base data and logs a warning when the result fails IsValid, but keeps the data either
 * way.
 */
using MIVAREX.Utility;
using System;
using UnityEngine.Networking;

namespace FG.Common.Character
{
    public class MotorTaskPortal : MotorSystem.MotorTask
    {
        public readonly PortalData PortalData = new PortalData();

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            PortalData.Deserialize(reader);
            if (!PortalData.IsValid())
            {
                GDbg.DebugLogWarning($"[PortalTask][Deserialize] PortalData is present, although the deserialized CachedPortalData is INVALID.");
            }
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            PortalData.Serialize(writer);
        }

        public override void NetworkSnapshotCopyTo(MotorSystem.MotorTask copyTo)
        {
            base.NetworkSnapshotCopyTo(copyTo);

            MotorTaskPortal task = (MotorTaskPortal)copyTo;

            PortalData.NetworkSnapshotCopyTo(task.PortalData);
        }

        protected override void ClearTask()
        {
            PortalData.Clear();
        }

        public override bool CopyChangesTo(MotorSystem.MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            bool changed = base.CopyChangesTo(copyTo, out overrideImportance);

            MotorTaskPortal task = copyTo as MotorTaskPortal;
            // The as-cast yields null for a null or differently typed copyTo, and this assert
            // reports that case before task is used.
            GDbg.assert(task != null, "MotorTaskPortal cannot copy changes to task that is not a MotorTaskPortal or is null");


            // Data is copied, and a change reported, only when Equals finds the two PortalData
            // objects different.
            if (!PortalData.Equals(task.PortalData))
            {
                PortalData.CopyChangesTo(task.PortalData);
                changed = true;
            }

            return changed;
        }

        public override string ToString()
        {
            return $"portal:{isRequested} {PortalData}";
        }
    }
}
