using Events;

namespace BrisaRa
{
    /// <summary>
    /// Broadcast by the top bar when the touch back button is pressed.
    /// </summary>
    public struct MobileBackButtonPressed : IEvent
    {
    }
}
