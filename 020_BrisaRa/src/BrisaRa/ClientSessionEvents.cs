using Events;

namespace BrisaRa
{
    /// <summary>Raised when the local player comes first in a round.</summary>
    public struct OnLocalPlayerFirstInRound : IEvent
    {
    }

    /// <summary>Raised when the client game session has completed.</summary>
    public class ClientGameSessionCompleteEvent : IEvent
    {
    }

    /// <summary>Raised when the player profile held by the profile service has changed.</summary>
    public struct OnPlayerProfileChangedEvent : IEvent
    {
    }

    /// <summary>
    /// Raised by the client game manager once the round has played past the start message's wait
    /// time, asking the intro UI to show the start-of-game text.
    /// </summary>
    public struct TryShowStartGameTextEvent : IEvent
    {
    }
}
