/*
 * On the server only, passes the game rules' score target for index 0 to
 * SetIterationsToTargetScale on every COMMON_Scaleable found in the scene.
 */
using FG.Common;
using Levels.Obstacles;
using UnityEngine;

namespace Levels.SnowyScrap
{
    public class SnowyScrapManager : GameSystem
    {
        public override void Init(MIVAREXNetObjectManager netObjectManager, EntityVsGroupManager entityVsGroupManager, GameRules gameRules, CommonConfig commonConfig)
        {
            // Clients return before base.Init, so they also skip the base setup.
            if (!GameState.IsGameServer)
            {
                return;
            }

            base.Init(netObjectManager, entityVsGroupManager, gameRules, commonConfig);

            // FindObjectsOfType returns only active objects, so inactive scaleables are not
            // configured.
            var allSnowyScrapScaleables = Object.FindObjectsOfType<COMMON_Scaleable>();
            foreach (var scaleable in allSnowyScrapScaleables)
            {
                scaleable.SetIterationsToTargetScale(_gameRules.GetScoreTarget(0));
            }
        }
    }
}
