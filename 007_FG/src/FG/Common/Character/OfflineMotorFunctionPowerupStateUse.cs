/*
 * Offline use state that never times out waiting for confirmation and always counts as confirmed.
 * Its cached id comes from the base use-state type.
 */
namespace FG.Common.Character
{
    public class OfflineMotorFunctionPowerupStateUse : MotorFunctionPowerupStateUse
    {
        public OfflineMotorFunctionPowerupStateUse()
        {
            _cachedId = typeof(MotorFunctionPowerupStateUse).GetHashCode();
        }
        
        protected override bool ShouldQuitDueToUnconfirmedState()
        {
            return false;
        }

        protected override bool IsConfirmedByServer()
        {
            return true;
        }
    }
}
