/*
 * Event payload carrying the scored button and the InstanceId of the manager that made it the
 * target.
 */
using UnityEngine;
using Events;

public class ButtonBasherScoredEvent : IEvent
{
    public uint InstanceId;
    public ScoredButton ButtonRef;

    public ButtonBasherScoredEvent(uint id, ScoredButton buttonRef)
    {
        InstanceId = id;
        ButtonRef = buttonRef;
    }
}
