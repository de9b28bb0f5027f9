/*
 * Offline grab state registered under the MotorFunctionMantleStateGrab ID. It drops when the grab
 * request ends or the hang time runs out, and climbs once the pause has passed and the ledge is
 * clear. There is no server confirmation, target validation or latency margin.
 */
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class OfflineMotorFunctionMantleStateGrab : MotorFunctionMantleStateGrab
    {
        public OfflineMotorFunctionMantleStateGrab()
        {
            // Taking the base type's hash as the ID lets transitions to the mantle grab state land
            // on this class.
            _cachedId = typeof(MotorFunctionMantleStateGrab).GetHashCode();
        }

        #region Updates

        public override int UpdateState()
        {
            if (!_grabTask.isRequested)
            {
                return InactiveStateID();
            }
            else if (ShouldDrop())
            {
                return InactiveStateID();
            }
            else if (ShouldStartClimbingUp())
            {
                return mantleClimbUpStateId;
            }
            else
                return -1;
        }

        private bool ShouldStartClimbingUp()
        {
            if (TimeActiveLocal < MotorAgent.CharacterData.mantlePauseBeforeClimbDuration)
            {
                return false;
            }

            return _motorFunctionMantle.CheckLedgeIsStillClear();
        }
        #endregion

    }
}
