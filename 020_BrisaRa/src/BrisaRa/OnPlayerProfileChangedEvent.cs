using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when the services report a change to the player's profile.
    /// </summary>
    public struct OnPlayerProfileChangedEvent : IEvent
    {
    }
}
