/*
 * A single Init call that hands a trigger its ScoreZone.
 */
namespace Levels.ScoreZone
{
	public interface IScoreZoneTrigger
	{
		void Init(ScoreZone scoreZone);
	}
}
