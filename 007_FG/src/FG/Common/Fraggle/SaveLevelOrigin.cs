namespace FG.Common.Fraggle
{
	public enum SaveLevelOrigin
	{
		PartyMode,
		LevelEditor
	}
}
