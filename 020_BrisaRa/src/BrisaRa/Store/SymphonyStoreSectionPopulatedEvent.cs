namespace BrisaRa.Store
{
    /// <summary>
    /// Raised by each store section once its bundles are populated.
    /// </summary>
    public struct SymphonyStoreSectionPopulatedEvent : Events.IEvent
    {
    }
}
