/*
 * Three lap states, in order: not started, in progress and finished.
 */
namespace FG.Common
{
	public enum TimeAttackLapState
	{
		NotStarted,
		InProgress,
		Finished
	}
}
