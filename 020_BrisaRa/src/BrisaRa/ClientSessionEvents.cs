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
}
