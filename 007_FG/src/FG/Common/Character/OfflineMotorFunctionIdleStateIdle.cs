/*
 * Offline idle state that takes the base idle state's ID and moves to extended idle once it has
 * been active longer than a random delay.
 */
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class OfflineMotorFunctionIdleStateIdle : MotorFunctionIdleStateIdle
    {
        public OfflineMotorFunctionIdleStateIdle()
        {
            _cachedId = typeof(MotorFunctionIdleStateIdle).GetHashCode();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // A new delay is drawn on each Begin; the float Random.Range is inclusive, so it falls
            // between 3 and 7 seconds.
            _chosenDelay = Random.Range(3f, 7f);
        }

        public override int UpdateState()
        {
            if(TimeActiveLocal > _chosenDelay)
            {
                return extendedIdleStateId;
            }

            return base.UpdateState();
        }
    }
}
