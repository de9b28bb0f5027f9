/*
 * Origins of a level save, from PartyMode (0) to WriteAModal (6).
 */
namespace FG.Common.Fraggle
{
	public enum SaveLevelOrigin
	{
		PartyMode,
		LevelEditor,
		Manual,
		ManualSave,
		LevelShutDown,
		PublishFlow,
		WriteAModal
	}
}
