namespace BrisaRa.Store
{
    /// <summary>
    /// Raised when a store transaction has finished, whatever its result.
    /// </summary>
    public struct StoreTransactionCompletedEvent : Events.IEvent
    {
    }
}
