using Events;

namespace BrisaRa
{
    /// <summary>
    /// Sent when the local player's shown name, or whether it is shown, changes.
    /// </summary>
    public struct PlayerNameOrVisibilityChanged : IEvent
    {
    }
}
