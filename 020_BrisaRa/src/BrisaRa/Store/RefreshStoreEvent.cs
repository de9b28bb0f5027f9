namespace BrisaRa.Store
{
    /// <summary>
    /// Asks the store item views to refresh their display.
    /// </summary>
    public struct RefreshStoreEvent : Events.IEvent
    {
    }
}
