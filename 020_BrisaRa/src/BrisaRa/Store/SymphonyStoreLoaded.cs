namespace BrisaRa.Store
{
    /// <summary>
    /// Raised once every store section has been populated.
    /// </summary>
    public struct SymphonyStoreLoaded : Events.IEvent
    {
    }
}
