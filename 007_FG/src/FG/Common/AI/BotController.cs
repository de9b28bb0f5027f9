/*
 * Turns bot intentions into requests on the character's motor tasks: movement sets a desired
 * direction, while jump, dive, grab and carry set request flags. Subclasses must assign
 * _characterController before any of these run.
 */
using System.Collections;
using FG.Common;
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.AI
{
public class BotController : FGBehaviour
{
    protected FallGuysCharacterController _characterController;

    protected void TryMove(Vector3 direction)
    {
        var moveTask = _characterController.MotorAgent.GetTask<MotorTaskMove>();
        moveTask.DesiredMove = direction;
    }

    protected void TryJump()
    {
        var jumpTask = _characterController.MotorAgent.GetTask<MotorTaskJump>();
        jumpTask.isRequested = true;
    }

    protected void TryGrab(bool doGrab)
    {
        var task = _characterController.MotorAgent.GetTask<MotorTaskGrab>();
        task.isRequested = doGrab;
    }

    protected void TryCarry(bool doCarry)
    {
        var task = _characterController.MotorAgent.GetTask<MotorTaskCarry>();
        task.isRequested = doCarry;
    }

    protected void TryDive()
    {
        var diveTask = _characterController.MotorAgent.GetTask<MotorTaskDive>();
        diveTask.isRequested = true;
    }

    protected void TryLongDive()
    {
        StartCoroutine(LongDive());
    }

    /// <summary>
    /// Jumps, waits 0.1 s, then requests a dive, so the dive follows the jump instead of replacing
    /// it.
    /// </summary>
    private IEnumerator LongDive()
    {
        TryJump();
        yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(0.1f);
        TryDive();
    }

    /// <summary>
    /// Grab and jump are requested in the same tick.
    /// </summary>
    protected void TryClimb()
    {
        TryGrab(true);
        TryJump();
    }
}
}
