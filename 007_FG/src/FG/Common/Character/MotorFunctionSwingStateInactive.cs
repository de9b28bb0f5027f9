/*
 * Idle state of the swing motor function that decides on each update whether to move to the
 * swing-grab state. It caches the grab task at init and the grab and swing motor functions on each
 * Begin. It switches when auto-hang is possible or a grab is requested, grabbing is allowed, the
 * character is airborne and the swing function allows hanging.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character;
public sealed class MotorFunctionSwingStateInactive : MotorFunctionState
{
    private static int swingGrabStateId = GetID<MotorFunctionSwingStateGrab>();
    private MotorTaskGrab _grabTask;
    private MotorFunctionGrab _motorFunctionGrab;
    private MotorFunctionSwing _motorFunctionSwing;

    protected override void Init()
    {
        base.Init();
        _grabTask = GetTask<MotorTaskGrab>();
    }

    public override void Begin(int prevState)
    {
        base.Begin(prevState);
        // Limits updates to times when the swing-grab state's resources are free, so the
        // transition below is only tested when it could be taken.
        OnlyUpdateIfResourcesAvailableFor(swingGrabStateId);

        _motorFunctionGrab = GetOtherMotorFunction<MotorFunctionGrab>();
        _motorFunctionSwing = GetOtherMotorFunction<MotorFunctionSwing>();
    }

    public override int UpdateState()
    {
        if ((MotorAgent.Character.CanAutoHang || (_grabTask.isRequested && !MotorAgent.Character.IsAutoHanging))
                                                                     && _motorFunctionGrab.CanPerformGrabAction)
        {
            if(!MotorAgent.Character.IsTouchingGround && _motorFunctionSwing.CanHang())
            {
                // Only a locally controlled agent marks the grab as requested and sets
                // IsAutoHanging; while that flag stays set, the grab-request path of the outer
                // test is closed and only CanAutoHang can pass it.
                if (MotorAgent.IsControlledLocally && MotorAgent.Character.CanAutoHang)
                {
                    _grabTask.isRequested = true;
                    MotorAgent.Character.IsAutoHanging = true;
                }
                Debug.Log($"MotorFunctionSwingStateInactive {MotorAgent.Character.gameObject.name} {MotorAgent.Character.NetObject.NetID} thinks it's time to go into swingGrab {_grabTask.target.ToString()}");
                return swingGrabStateId;
            }
        }
        return base.UpdateState();
    }
}
