/*
 * Abstract base for scene game systems. Init receives the shared network object manager, group
 * manager, rules and config, stores them for subclasses, creates the optional object pool config
 * prefab, and collects every active team starting position override in the scene, sorted by team
 * ID. TeamSpawnPositions is only filled once Init has run.
 */
using MIVAREX.Utility;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace FG.Common
{
    public abstract class GameSystem : FGBehaviour
    {
        protected MIVAREXNetObjectManager _netObjectManager;
        protected EntityVsGroupManager _entityVsGroupManager;
        protected GameRules _gameRules;
        protected CommonConfig _commonConfig;

        [SerializeField]
        protected GameObject _objectPoolConfigPrefab = null;

        public virtual void Init(
            MIVAREXNetObjectManager netObjectManager, 
            EntityVsGroupManager entityVsGroupManager,
            GameRules gameRules,
            CommonConfig commonConfig
            )
        {
            Debug.Log("[GameSystem] Initialising GameSystem '" + this.name + "'", this);

            GDbg.assert(netObjectManager != null, "NULL netObjectManager", this);
            GDbg.assert(entityVsGroupManager != null, "NULL entityVsGroupManager", this);
            GDbg.assert(gameRules != null, "NULL gameRules", this);
            GDbg.assert(commonConfig != null, "NULL common config", this);

            _netObjectManager = netObjectManager;
            _entityVsGroupManager = entityVsGroupManager;
            _gameRules = gameRules;
            _commonConfig = commonConfig;

            if (_objectPoolConfigPrefab != null)
            {
                // The instance is not kept; only creating it matters here.
                Instantiate(_objectPoolConfigPrefab);
            }

            // FindObjectsOfType skips inactive objects and returns an empty array when it finds
            // none, so the list can end up empty.
            var spawnPoints = FindObjectsOfType<OverrideTeamStartingPosition>();
            if (spawnPoints != null)
            {
                // Example: overrides with team IDs 2, 0 and 1 end up in the order 0, 1, 2.
                TeamSpawnPositions = spawnPoints.OrderBy(o => o.TeamId).ToList(); 
            }
        }

        [HideInInspector]
        public List<OverrideTeamStartingPosition> TeamSpawnPositions;

        public MIVAREXNetObjectManager NetObjectManager => _netObjectManager;
    }
}
