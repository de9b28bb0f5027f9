/*
 * Event raised when an explosion's force reaches the local player, carrying the explosion type.
 */
using Events;
using LiveOps.Challenges;

namespace FG.Common.LevelEvents.Definitions
{
    public struct LocalPlayerHitByExplosionTotalEvent : IEvent
    {
        public ExplosionType explosionType;

        public LocalPlayerHitByExplosionTotalEvent(ExplosionType explosionType)
        {
            this.explosionType = explosionType;
        }
    }
}
