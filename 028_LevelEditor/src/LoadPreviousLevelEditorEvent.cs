/*
 * Empty event type with no data, usable as a broadcast signal.
 */
using Events;

public class LoadPreviousLevelEditorEvent : IEvent
{
}
