namespace BrisaRa.Store
{
    /// <summary>
    /// Carries whether the store menu is now enabled.
    /// </summary>
    public struct SymphonyStoreMenuEnabledStateEvent : Events.IEvent
    {
        public bool Enabled;
    }
}
