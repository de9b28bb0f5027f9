using Events;

namespace BrisaRa
{
    /// <summary>
    /// Broadcast once a tier's rewards have been shown on the reward screen, before it moves on to
    /// the next tier, so every reward container shows itself locked again.
    /// </summary>
    public struct RewardContainerLockEvent : IEvent
    {
    }
}
