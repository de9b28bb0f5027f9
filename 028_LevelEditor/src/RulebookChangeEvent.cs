/*
 * An event that carries the reason a rulebook value changed; Reason is fixed when the event is
 * constructed.
 */
using Events;

public class RulebookChangeEvent : IEvent
{
	public readonly ChangeReason	Reason		= ChangeReason.None;

	public RulebookChangeEvent(ChangeReason reason)
	{
		Reason = reason;
	}
	
	public enum ChangeReason
	{
		None,
		MaxCapacityChange,
	}
}
