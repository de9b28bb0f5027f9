namespace BrisaRa.Store
{
    /// <summary>
    /// Asks the store input handler to select the previous bundle.
    /// </summary>
    public struct PreviousBundleSelectedEvent : Events.IEvent
    {
    }
}
