using Events;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Raised after the platform store's DLC items have been processed and added to the player. It carries no data.
    /// </summary>
    public struct OnDlcItemsProcessedAddedEvent : IEvent
    {
    }
}
