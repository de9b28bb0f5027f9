/*
 * Builds the overlay-changed event from its visibility and input-exclusive flags.
 */
using Events;

public partial struct OnEOSOverlayChangedEvent : IEvent
{
    public OnEOSOverlayChangedEvent(bool isVisible, bool isInputExclusive)
    {
        this.isVisible = isVisible;
        this.isInputExclusive = isInputExclusive;
    }
}
