/*
 * Event that asks for the text input screen to open or close for a name or description, with
 * optional characters to reject.
 */
using Events;
public class LevelEditorRulebookOpenInputScreen : IEvent
{
	public enum InputType
	{
		Name, Description
	}

	public readonly InputType type;
	public readonly bool open;

	public readonly char[] invalidCharacters;

	public LevelEditorRulebookOpenInputScreen(bool open, InputType type, char[] invalidCharacters = null)
	{
		this.open = open;
		this.type = type;
		this.invalidCharacters = invalidCharacters;
	}
}
