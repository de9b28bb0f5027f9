using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when a friend's party invitation arrives, so the main menu shows its invite
    /// notification; it carries no data.
    /// </summary>
    public class OnInvitationReceived : IEvent
    {
    }

    /// <summary>
    /// Raised when the player accepts the platform's own party popup; it carries no data.
    /// </summary>
    public class OnEOSNativePopupAccepted : IEvent
    {
    }

    /// <summary>
    /// Raised when the main menu loses focus to another screen; it carries no data.
    /// </summary>
    public struct MainMenuLoseFocusEvent : IEvent
    {
    }

    /// <summary>
    /// Raised when the game is about to start: after the server accepted the connection, and
    /// again when a round is ready to play. It carries no data.
    /// </summary>
    public class OnGameStartingEvent : IEvent
    {
    }
}
