/*
 * Mantle function for offline play. It builds its own state list with the offline grab state and
 * uses an OfflineGrabTarget. After init it takes the ID of MotorFunctionMantle. CanHang checks for
 * a target and claims it through the grab task locally. Network state snapshots are never applied.
 */
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class OfflineMotorFunctionMantle : MotorFunctionMantle
    {
        public override GrabTarget grabTarget { get; protected set; } = new OfflineGrabTarget();
        public OfflineMotorFunctionMantle()
        {
            _originalStates = new MotorFunctionState[3]
            {
                new MotorFunctionMantleStateInactive(),
                new OfflineMotorFunctionMantleStateGrab(),
                new MotorFunctionMantleStateClimbUp(),
            };
        }

        protected override void OnPostInit()
        {
            base.OnPostInit();
            // Set after base.OnPostInit so this instance is registered under the
            // MotorFunctionMantle ID that the mantle states look up.
            ID = MotorFunction.GetID<MotorFunctionMantle>();
        }

        public override bool CanHang(out MantleTargetFailed failedReason)
        {
            failedReason = CheckForMantleTarget();
            
            // A target that was found can still fail here if the grab task refuses it under its
            // frame or priority rules. The reason then becomes Unidentified unless one was already
            // set, and the local target is cleared.
            if(!_grabTask.LocalPlayerTryToReassignTarget(grabTarget, GrabTarget.Type.Mantle, Time.frameCount, false, DetailedLogs))
            {
                if (failedReason == MantleTargetFailed.None)
                {
                    failedReason = MantleTargetFailed.Unidentified;
                }

                grabTarget.Clear();
            }
            
            return failedReason == MantleTargetFailed.None;
        }

        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            // Offline, snapshots are always refused, so the state change hook below has nothing to
            // do.
            return false;
        }

        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
        }
    }
}
