/*
 * Fruit bowl sub-round phases, from RoundIntermission (0) to LowerSlime (6).
 */
namespace Levels.FruitBowl
{
	public enum FruitBowlSubRound
	{
		RoundIntermission, SpawnFruit, ClimbToTiles, RaiseSlime, QuizPlayers, VanishIncorrectTiles, LowerSlime
	}
}
