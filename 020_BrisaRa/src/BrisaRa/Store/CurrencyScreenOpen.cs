namespace BrisaRa.Store
{
    /// <summary>
    /// Raised when the store's currency screen is about to show.
    /// </summary>
    public struct CurrencyScreenOpen : Events.IEvent
    {
    }
}
