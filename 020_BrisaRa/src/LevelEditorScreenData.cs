/// <summary>
/// Screen request data: whether a level is being created, and whether the Mode or the Theme screen
/// is shown.
/// </summary>
public struct LevelEditorScreenData
{
	public enum ScreenType
	{
		Mode,
		Theme
	}

	public bool createLevel;

	public ScreenType screenType;
}
