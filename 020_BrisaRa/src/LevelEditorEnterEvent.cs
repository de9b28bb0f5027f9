/*
 * Event payload pairing a selected option string with a level editor element type, both fixed at
 * construction.
 */
using Events;

public class LevelEditorEnterEvent : IEvent
{
	public string SelectedOption { get; }

	public LevelEditorElementType ElementType { get; }

	public LevelEditorEnterEvent(string selectedOption, LevelEditorElementType _elementType)
	{
		SelectedOption = selectedOption;
		ElementType = _elementType;
	}
}
