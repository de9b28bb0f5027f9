using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when the show schedule reaches its next change; listeners rebuild the show selector page data.
    /// </summary>
    public struct ShowsUpdatedEvent : IEvent
    {
    }
}
