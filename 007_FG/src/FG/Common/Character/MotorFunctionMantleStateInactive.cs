using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common.Character
{
    /// <summary>
    /// State machine that detect when mantle is activated
    /// </summary>
    public sealed class MotorFunctionMantleStateInactive : MotorFunctionState
    {
        private MotorTaskGrab _grabTask;
        private MotorFunctionGrab _grabMotorFunction;
        private static readonly int mantleGrabStateId = MotorFunctionState.GetID<MotorFunctionMantleStateGrab>();

        private MotorFunctionMantle _motorFunctionMantle;

        /// <summary>
        /// Set up for when FSM of MotorAgent File receive the State Action
        /// </summary>
        protected override void Init()
        {
            base.Init();
            _grabTask = GetTask<MotorTaskGrab>();
        }


        /// <summary>
        /// When the state trigger there are 2 things that happen before hand
        /// 1. grab motor function will call try find grab target to find a target
        /// 2. Then this function will be called to check get the target and change state
        /// </summary>
        /// <param name="prevState"></param>
        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            _motorFunctionMantle = GetMotorFunction<MotorFunctionMantle>();

            _grabMotorFunction = GetOtherMotorFunction<MotorFunctionGrab>();

            // The state only ticks while the grab state's resources are free, so a hang cannot
            // start while another function holds them.
            OnlyUpdateIfResourcesAvailableFor(mantleGrabStateId);
        }

        public override int UpdateState()
        {
            // Entry needs either auto-hang or a fresh grab request that is not itself an
            // auto-hang, plus the grab function allowing a grab; grounded characters never mantle.
            if ((MotorAgent.Character.CanAutoHang || (_grabTask.isRequested && !MotorAgent.Character.IsAutoHanging))
                && _grabMotorFunction.CanPerformGrabAction)
            {
                if (!MotorAgent.Character.IsTouchingGround)
                {
                    // CanHang fills failedReason even on success, so it is only read on the
                    // failure branch.
                    if (_motorFunctionMantle.CanHang(out MotorFunctionMantle.MantleTargetFailed failedReason))
                    {
                        // Local player needs to say that they are already befor using the mantle.
                        if (MotorAgent.IsControlledLocally && MotorAgent.Character.CanAutoHang)
                        {
                            _grabTask.isRequested = true;
                            MotorAgent.Character.IsAutoHanging = true;
                        }

                        if (DetailedLogs)
                        {
                            GDbg.DebugLog($"MotorFunctionMantle: Grab target has been acquired -> {_grabTask.target} BF:{StateBeginFrameNumber} CF:{UnityEngine.Time.frameCount}");
                        }

                        // Returning the grab state's ID is what leaves this state; any other path
                        // returns the base result.
                        return mantleGrabStateId;
                    }
                    else
                    {
                        if (MotorAgent.IsControlledLocally)
                        {
                            // This could happen a LOT
                            if (DetailedLogs)
                            {
                                GDbg.DebugLog($"MotorFunctionMantle: Grab task requested, the target wasn't found. Reason -> {failedReason} BF:{StateBeginFrameNumber} CF:{UnityEngine.Time.frameCount}");
                            }
                        }
                    }
                }
            }
            else
            {
                // Clears a stale auto-hang flag when nothing could be grabbed, unless the
                // character is swinging, so auto-hang does not stay set forever.
                if (MotorAgent.IsLocalPlayer && MotorAgent.Character.IsAutoHanging && !MotorAgent.Character.IsSwinging)
                {
                    MotorAgent.Character.IsAutoHanging = false;
                    GDbg.DebugLog("MotorFunctionMantle: Auto Hang was requested, however nothing happened. Getting out of AutoHang NOW.");
                }
            }

            return base.UpdateState();
        }
    }
}
