using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised by the main menu manager once the main menu has been shown.
    /// </summary>
    public struct OnMainMenuDisplayed : IEvent
    {
    }
}
