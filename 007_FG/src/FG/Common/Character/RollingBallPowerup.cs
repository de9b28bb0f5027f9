using System;
using UnityEngine;

namespace FG.Common.Character
{
    [Serializable]
    [CreateAssetMenu(fileName = "POW_RollingBallPowerup", menuName = "Scriptable Objects/Powerups/RollingBall")]
    public class RollingBallPowerup : PowerupSO
    {
        public override bool Use(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance)
        {
            // Should never fail to activate as it should not be possible to have an invalid/uninitialized RollingBallMotorFunction on the FallGuysCharacterController
            return fgcc.RollingBallMotorFunction.TryActivateRollingBall();
        }

        public override bool IsEnabled()
        {
            // Controlled by a global setting instead of per character.
            return CMSGlobalSettings.EnableCharacterRollingBall;
        }

        public override bool IsValid(FallGuysCharacterController fgcc)
        {
            // Not possible to make illegal/invalid by game logic changes at the moment
            return true;
        }

        public override bool CanUse(FallGuysCharacterController fgcc, float simulationTime)
        {
            return IsValid(fgcc) && fgcc.RollingBallMotorFunction.CanActivateRollingBall();
        }

        public override void OnCancel(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance)
        {
            // Nothing to do
        }

        public override void End(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance)
        {
            fgcc.RollingBallMotorFunction.DeactivateRollingBall();
        }

        /// <summary>
        /// A requested dive cancels the rolling ball.
        /// </summary>
        public override bool ShouldAutoCancelPowerupUse(FallGuysCharacterController fgcc, float simulationTime)
        {
            return fgcc.DiveMotorTask != null && fgcc.DiveMotorTask.isRequested;
        }
    }
}
