/*
 * An event that carries the type of button the local player pressed.
 */
using Events;
using LiveOps.Challenges;

public struct LocalPlayerButtonPressTotalEvent : IEvent
{
    public ButtonType ButtonType;

    public LocalPlayerButtonPressTotalEvent(ButtonType buttonType)
    {
        ButtonType = buttonType;
    }
}
