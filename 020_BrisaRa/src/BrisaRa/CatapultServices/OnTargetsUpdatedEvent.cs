using Events;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Raised when the player's targeting settings have been fetched again.
    /// </summary>
    public struct OnTargetsUpdatedEvent : IEvent
    {
    }
}
