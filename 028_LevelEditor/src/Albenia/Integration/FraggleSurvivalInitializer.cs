/*
 * Configures a survival round: it ends on an eliminated quota, checkpoints are switched off, and
 * players are eliminated by a volume placed at the kill-plane height that the base class computed.
 */
namespace Albenia.Integration
{
    using FG.Common;
    using FG.Common.CMS;
    using FG.Common.Fraggle;
    using Levels.Progression;
    using MIVAREX.Utility;


    public class FraggleSurvivalInitializer : FraggleGameModeInitializer
    {
        private uint _initialRoundPlayerCount;

        public FraggleSurvivalInitializer(Round round, CheckpointManager checkpointManager, COMMON_PlayerEliminationVolume playerEliminationVolume, uint initialRoundPlayerCount)
            : base(round, checkpointManager, playerEliminationVolume)
        {
            _initialRoundPlayerCount = initialRoundPlayerCount;
        }

        public override void InitGameModeData()
        {
            // Keeps the qualification percentage already set on the round's game rules and changes
            // only the end condition.
            SetGameModeData(RoundEndCondition.EliminatedQuota, _round.GameRules.QualificationPercentage);
        }

        public override void InitCheckpointCollisionVolume()
        {
            _checkpointManager.EnableCollisionVolume(false);
        }

        public override void InitEliminationCollisionVolume()
        {
            // Positions the volume before enabling it, so it is already at the kill-plane height
            // when it becomes active.
            _playerEliminationVolume.SetCollisionVolumeYPosition(_killPlaneHeight);
            _playerEliminationVolume.EnableCollisionVolume(true);
        }

        public override void InitPrecalculatedKillPlaneHeight()
        {
            Singleton<FraggleCommonManager>.Instance.ClearPrecalculatedKillPlaneHeight();
        }
    }
}
