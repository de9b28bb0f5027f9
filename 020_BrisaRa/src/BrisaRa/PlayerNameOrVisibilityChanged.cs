using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when the player's shown name, or whether it is shown, changed. It carries no data.
    /// </summary>
    public struct PlayerNameOrVisibilityChanged : IEvent
    {
    }
}
