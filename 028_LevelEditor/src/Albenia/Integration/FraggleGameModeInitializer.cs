/*
 * Sets up the game mode of a round built in the level editor, with each subclass choosing the end
 * condition, checkpoint volume, elimination volume and precalculated kill-plane handling through
 * the four abstract steps. The base constructor fixes the kill-plane height once, from the lowest
 * point of the placed objects, so every step can read _killPlaneHeight. Objects placed after
 * construction do not change it.
 */
namespace Albenia.Integration
{
	using FG.Common;
	using FG.Common.CMS;
	using FG.Common.Fraggle;
	using Levels.Progression;
	using MIVAREX.Utility;


	public abstract class FraggleGameModeInitializer
    {
        protected Round _round;
        protected CheckpointManager _checkpointManager;
        protected COMMON_PlayerEliminationVolume _playerEliminationVolume;
        protected float _killPlaneHeight;
        public FraggleGameModeInitializer(Round round, CheckpointManager checkpointManager, COMMON_PlayerEliminationVolume playerEliminationVolume)
        {
            _round = round;
            _checkpointManager = checkpointManager;
            _playerEliminationVolume = playerEliminationVolume;
            _killPlaneHeight = Singleton<FraggleCommonManager>.Instance.CalculateKillPlaneHeight(GetLowestGeometryPos());
        }
        public abstract void InitGameModeData();
        public abstract void InitCheckpointCollisionVolume();
        public abstract void InitEliminationCollisionVolume();
        public abstract void InitPrecalculatedKillPlaneHeight();
        /// <summary>
        /// Writes the end condition and percentage both to the round's game rules and to the static
        /// current game options, so the two hold the same values.
        /// </summary>
        protected void SetGameModeData(RoundEndCondition roundEndCondition, int qualificationPercentage)
        {
            _round.GameRules.SetGameModeValues(roundEndCondition, qualificationPercentage); // transfer properties from cms to fraggle round gamerules
            NetworkGameData.currentGameOptions_.RoundEndCondition = roundEndCondition; // set the current game options
            NetworkGameData.currentGameOptions_.QualificationPercentage = qualificationPercentage; // set the current game options
        }

        private float GetLowestGeometryPos()
        {
            float lowestPointOfObjects = LevelEditorManager.GetLowestPointOfObjects(LevelIO.PlaceableObjects);
            return lowestPointOfObjects;
        }
    }
}
