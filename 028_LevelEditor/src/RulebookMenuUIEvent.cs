using Events;

/// <summary>
/// Stub implementation for a chain of ViewModels talking to the RulebookMenu screen
/// </summary>
public class RulebookMenuUIEvent : IEvent
{
	private UIEventType _eventType;
	private int			_selectedIndex			= 0;

	public UIEventType EventType => _eventType;

	public int Index => _selectedIndex;

	public RulebookMenuUIEvent(UIEventType type, int selectedIndex = 0)
    {
	    _eventType		= type;
	    _selectedIndex	= selectedIndex;
    }

	/// <summary>
	/// Shorthand for an UpdateIndex event. The body repeats what the chained constructor already
	/// set.
	/// </summary>
	public RulebookMenuUIEvent(int selectedIndex) : this(UIEventType.UpdateIndex, selectedIndex )
	{
		_eventType 		= UIEventType.UpdateIndex;
		_selectedIndex	= selectedIndex;
	}

    /// <summary>
    /// Increment and Decrement change by one. UpdateIndex and ChangeValue use Index.
    /// </summary>
    public enum UIEventType
    {
	    Close,
		Increment,
		Decrement,
		UpdateIndex,
		ChangeValue,
    }
}
