using Events;

namespace BrisaRa.UI.PrivateLobby
{
    /// <summary>
    /// Raised when the private lobby's player list is closed, so the lobby screen can restore its
    /// nav prompts; it carries no data.
    /// </summary>
    public class PlayerListClosed : IEvent
    {
    }
}
