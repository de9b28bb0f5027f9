using Events;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// A season pass reward was claimed; the store refreshes what it offers after an item is
    /// obtained.
    /// </summary>
    public struct SeasonPassClaimedEvent : IEvent
    {
    }
}
