/*
 * Sets up a gauntlet round: success-quota ending from the round's qualification percentage,
 * checkpoint volume enabled at kill-plane height, elimination volume disabled.
 */
using Levels.Progression;
using FG.Common.CMS;

using MIVAREX.Utility;

namespace Albenia.Integration
{
    /// <summary>
    /// Initializes Level managers based on a Fraggle gauntlet.
    /// </summary>
    public class FraggleGauntletInitializer : FraggleGameModeInitializer
    {
        public FraggleGauntletInitializer(Round round, CheckpointManager checkpointManager, COMMON_PlayerEliminationVolume playerEliminationVolume)
            : base(round, checkpointManager, playerEliminationVolume)
        {
        }

        public override void InitGameModeData()
        {
            SetGameModeData(RoundEndCondition.SuccessQuota, _round.GameRules.QualificationPercentage);
        }

        public override void InitCheckpointCollisionVolume()
        {
            // The volume is positioned before it is enabled, so it becomes active already at the
            // kill-plane height.
            _checkpointManager.SetCollisionVolumeYPosition(_killPlaneHeight);
            _checkpointManager.EnableCollisionVolume(true);
        }

        public override void InitEliminationCollisionVolume()
        {
            // With this disabled, the checkpoint volume is the only one of the two left enabled.
            _playerEliminationVolume.EnableCollisionVolume(false);
        }

        public override void InitPrecalculatedKillPlaneHeight()
        {
            // The same kill-plane height given to the checkpoint volume is passed to the shared
            // singleton manager.
            Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.SetPrecalculatedKillPlaneHeight(_killPlaneHeight);
        }
    }
}
