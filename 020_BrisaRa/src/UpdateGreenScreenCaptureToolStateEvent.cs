/*
 * Carries whether the green-screen background is now on.
 */
using Events;

public class UpdateGreenScreenCaptureToolStateEvent : IEvent
{
    public bool Enabled;

    public UpdateGreenScreenCaptureToolStateEvent(bool enabled)
    {
        Enabled = enabled;
    }
}
