/*
 * Event carrying two lines of description text; element view models raise it when their toggle
 * turns on.
 */
using Events;

public class LevelEditorMenuUpdateDescriptionTextEvent : IEvent
{
	public string DescriptionTopRowText { get; }

	public string DescriptionBotRowText { get; }

	public LevelEditorMenuUpdateDescriptionTextEvent(string topRowText, string botRowText)
	{
		DescriptionTopRowText = topRowText;
		DescriptionBotRowText = botRowText;
	}
}
