/// <summary>
/// Placement kinds for navigation prompts, with None as the last member.
/// </summary>
public enum NavPromptType
{
	BottomRight,
	Emote,
	TopLeft,
	None
}
