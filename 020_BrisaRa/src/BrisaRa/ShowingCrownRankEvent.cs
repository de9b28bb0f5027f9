using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when the crown ranks screen shows the crown ranks, so the crown rank background is shown.
    /// </summary>
    public struct ShowingCrownRankEvent : IEvent
    {
    }
}
