using Events;

namespace BrisaRa
{
    /// <summary>
    /// Sent by the main menu when it takes the focus back (shown, or a screen over it closed).
    /// </summary>
    public struct MainMenuGainFocusEvent : IEvent
    {
    }

    /// <summary>
    /// Sent by the main menu when another screen takes the focus from it.
    /// </summary>
    public struct MainMenuLoseFocusEvent : IEvent
    {
    }
}
