namespace BrisaRa.ShowSelector
{
    /// <summary>
    /// Raised when the party state changes, so the show selector button can refresh.
    /// </summary>
    public struct UpdateShowSelectorButtonEvent : Events.IEvent
    {
    }
}
