using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when the matchmaking service has queued the client, for the debug display.
    /// </summary>
    public struct DebugFNMMSMatchmakeQueued : IEvent
    {
    }
}
