using Events;

namespace Levels.Tag
{
    /// <summary>
    /// Raised on the local player's client each time the local player wins a tail.
    /// </summary>
    public struct LocalPlayerTailStolenTotalEvent : IEvent
    {
    }
}
