using Events;

namespace BrisaRa
{
    /// <summary>
    /// Broadcast when the spectator camera starts following a player.
    /// </summary>
    public struct OnSpectatingPlayer : IEvent
    {
    }
}
