using Events;

namespace BrisaRa
{
    /// <summary>
    /// Asks the menu character to go back to its resting position.
    /// </summary>
    public class MainMenuCharacterResetPositionEvent : IEvent
    {
    }
}
