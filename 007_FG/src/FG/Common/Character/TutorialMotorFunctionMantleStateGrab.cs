/*
 * Tutorial grab state under the MotorFunctionMantleStateGrab ID. It checks only auto-drop and the
 * climb conditions, skipping the grab request, server target validation and confirmation timeout.
 */
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class TutorialMotorFunctionMantleStateGrab : MotorFunctionMantleStateGrab
    {
        public TutorialMotorFunctionMantleStateGrab()
        {
            _cachedId = typeof(MotorFunctionMantleStateGrab).GetHashCode();
        }
        public override int UpdateState()
        {
            if (ShouldDrop())
            {
                return InactiveStateID();
            }
            
            if (ServerShouldStartClimbingUp())
            {
                return mantleClimbUpStateId;
            }
            
            return -1;
        }
    }
}
