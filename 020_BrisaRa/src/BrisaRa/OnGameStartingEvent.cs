using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when a game is about to start (connection authenticated, round ready).
    /// </summary>
    public struct OnGameStartingEvent : IEvent
    {
    }
}
