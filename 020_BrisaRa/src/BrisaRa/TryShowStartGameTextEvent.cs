using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised by the client game manager once the round has played past the start message's wait
    /// time, asking the intro UI to show the start-of-game text.
    /// </summary>
    public struct TryShowStartGameTextEvent : IEvent
    {
    }
}
