using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised by the main menu state when it displays the main menu.
    /// </summary>
    public struct OnDisplayMainMenu : IEvent
    {
    }
}
