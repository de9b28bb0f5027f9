using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised by the main menu state when the main menu screen should be shown.
    /// </summary>
    public struct OnDisplayMainMenu : IEvent { }

    /// <summary>
    /// Raised by the main menu state when the boot splash screen should be shown first.
    /// </summary>
    public struct OnDisplaySplashScreen : IEvent { }

    /// <summary>
    /// Raised when the lobby screen should be shown.
    /// </summary>
    public struct OnDisplayLobby : IEvent { }

    /// <summary>
    /// Raised when the season screen's tier skip should be shown.
    /// </summary>
    public struct OnDisplayTierSkip : IEvent { }
}
