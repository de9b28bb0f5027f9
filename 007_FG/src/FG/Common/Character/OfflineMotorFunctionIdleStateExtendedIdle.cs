/*
 * Offline extended-idle state that takes the base state's ID and picks a random idle animation
 * value from 1 to 4, since the integer Random.Range excludes its maximum.
 */
namespace FG.Common.Character
{
    public sealed class OfflineMotorFunctionIdleStateExtendedIdle : MotorFunctionIdleStateExtendedIdle
    {
        public OfflineMotorFunctionIdleStateExtendedIdle()
        {
            _cachedId = typeof(MotorFunctionIdleStateExtendedIdle).GetHashCode();
        }

        protected override void CalculateAnimValue()
        {
            _motorFunctionIdle.idleAnimationValue = UnityEngine.Random.Range(1, 5);
        }
    }
}
