namespace BrisaRa.Store
{
    /// <summary>
    /// Asks the store input handler to select the next bundle.
    /// </summary>
    public struct NextBundleSelectedEvent : Events.IEvent
    {
    }
}
