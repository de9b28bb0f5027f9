/*
 * Offline rolling-ball function that takes the regular MotorFunctionRollingBall ID after init and
 * never applies network state snapshots.
 */
using BrisaRa;

namespace FG.Common.Character
{
    [FGResolve("Character")]
    public sealed class OfflineMotorFunctionRollingBall : MotorFunctionRollingBall
    {
        protected override void OnPostInit()
        {
            base.OnPostInit();
            // Overwritten after base init so this function registers under the rolling ball's own
            // ID.
            ID = MotorSystem.MotorFunction.GetID<MotorFunctionRollingBall>();
        }

        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            return false;
        }
    }
}
