using Events;

namespace BrisaRa.FallFeed
{
    /// <summary>
    /// Raised when the fall feed option is switched on or off.
    /// </summary>
    public struct FallFeedOptionChangeEvent : IEvent
    {
    }
}
