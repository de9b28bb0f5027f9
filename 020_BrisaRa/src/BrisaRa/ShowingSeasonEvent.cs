using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when the crown ranks screen shows the season, so the season background is shown.
    /// </summary>
    public struct ShowingSeasonEvent : IEvent
    {
    }
}
