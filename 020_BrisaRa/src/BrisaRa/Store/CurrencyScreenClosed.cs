namespace BrisaRa.Store
{
    /// <summary>
    /// Raised when the store's currency screen goes away.
    /// </summary>
    public struct CurrencyScreenClosed : Events.IEvent
    {
    }
}
