using Events;

/// <summary>
/// Raised when a level editor element is clicked, carrying its ID and type.
/// </summary>
public class LevelEditorSelectEvent : IEvent
{
	public string SelectedOption { get; }

	public LevelEditorElementType ElementType { get; }

	public LevelEditorSelectEvent(string selectedOption, LevelEditorElementType _elementType)
	{
		SelectedOption = selectedOption;
		ElementType = _elementType;
	}
}
