using Events;

/// <summary>
/// Raised when the EOS social overlay is shown or hidden.
/// </summary>
public partial struct OnEOSOverlayChangedEvent : IEvent
{
    public bool isVisible;
    public bool isInputExclusive;

    public bool isOverlayVisibleAndInputExclusive => isVisible && isInputExclusive;
}
