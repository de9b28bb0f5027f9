namespace BrisaRa.Store
{
    /// <summary>
    /// Raised when the store's remote service starts fetching new store data.
    /// </summary>
    public struct SymphonyStoreStartUpdateEvent : Events.IEvent
    {
    }
}
