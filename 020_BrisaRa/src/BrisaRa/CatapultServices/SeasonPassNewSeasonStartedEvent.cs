using Events;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Raised when a new season of the season pass has started. It carries no data.
    /// </summary>
    public struct SeasonPassNewSeasonStartedEvent : IEvent
    {
    }
}
