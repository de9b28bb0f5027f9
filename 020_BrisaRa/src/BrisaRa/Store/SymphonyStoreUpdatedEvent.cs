namespace BrisaRa.Store
{
    /// <summary>
    /// Raised when the store's remote service has new store data.
    /// </summary>
    public struct SymphonyStoreUpdatedEvent : Events.IEvent
    {
    }
}
