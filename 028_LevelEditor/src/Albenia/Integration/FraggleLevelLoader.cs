/*
 * Turns a downloaded user-made level into a playable round once the scene starts. Start is a
 * coroutine that caches the UGC singletons and waits for the LevelLoader held by
 * FraggleCommonManager to load the level. It then swaps level-editor pieces for game ones (bounds,
 * checkpoints, end zones, network IDs, obstacle conversion, game mode, skybox), triggers
 * destroyables, runs a cleanup and broadcasts success. Each failing stage broadcasts
 * UGCLevelLoadFailedEvent. The preparation steps find placed objects through
 * FindInPlaceablesAllObjectsOfType, which keeps one cached list per type, and draw network IDs
 * from FraggleUniqueGUIDProvider, whose issued-ID set is cleared once obstacle conversion ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Events;
using FG.Benchmarking;
using FG.Benchmarking.LoadLevel.UGC;
using FG.Common;
using FG.Common.Audio;
using FG.Common.CMS;
using FG.Common.Fraggle;
using FG.Common.Network;
using FG.Common.Utils;
using BrisaRa;
using Levels.Progression;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;
using LevelLoaderProfiler = FG.Benchmarking.LoadLevel.UGC.LevelLoaderProfiler;

namespace Albenia.Integration
{
    public class FraggleLevelLoader : Singleton<FraggleLevelLoader>
    {
        /// <summary>
        /// CreateCheckpoints fills this manager's CheckpointZones before InitGameMode hands it to
        /// the Gauntlet or Survival initializer.
        /// </summary>
        [SerializeField] private CheckpointManager _checkpointManager;
        [SerializeField] private COMMON_PlayerEliminationVolume _playerEliminationVolume;
        [Header("Level Bounds (Needs to match level editor config)")]
        [SerializeField] private GameObject _editorBoundsPrefab;
        
        /// <summary>
        /// Set only when _editorBoundsPrefab is assigned; otherwise CreateBoundsWalls passes null
        /// for it.
        /// </summary>
        private MeshRenderer _editorBoundsMeshRenderer;
        
        /// <summary>
        /// Taken from FraggleCommonManager in InitialiseMap; its LevelHash goes into the success
        /// event at the end of Start.
        /// </summary>
        private LevelLoader _levelLoader;

        private IEnumerator Start()
        {
            GDbg.GSTrace($"[{nameof(FraggleLevelLoader)}].{nameof(Start)}");
            
            // The outer profiler section spans every stage and is closed only after the success
            // event, one frame later.
            RuntimeProfiler.Begin<LevelLoaderProfiler>();
            RuntimeProfiler.Begin<LevelLoaderProfiler.CacheInstances>();
            yield return Framework.UGCSingletonScriptableObject.CacheInstances();
            yield return null; // Wait one frame for all singletons to setup
            RuntimeProfiler.End<LevelLoaderProfiler.CacheInstances>();

            // InitialiseMap writes its outcome into this object, and Success and the error fields
            // are read right after it finishes.
            var loadLevelResult = new LevelLoader.LoadLevelResult();

            RuntimeProfiler.Begin<LevelLoaderProfiler.InitialiseMap>();
            yield return InitialiseMap(loadLevelResult);
            RuntimeProfiler.End<LevelLoaderProfiler.InitialiseMap>();

            // A load failure ends the coroutine here, so no level-editor object is converted.
            if (!loadLevelResult.Success)
            {
                Broadcaster.Instance.Broadcast(new UGCLevelLoadFailedEvent
                {
                    ErrorInfo = loadLevelResult.ErrorInfo,
                    Exception = loadLevelResult.Exception
                });
                yield break;
            }

            // Order matters: checkpoints must exist before InitGameMode passes _checkpointManager
            // on. Network IDs are assigned before CopyObjectsBehaviour, so both passes draw from
            // the same issued-ID set before it is cleared.
            try
            {
                RuntimeProfiler.Begin<LevelLoaderProfiler.LevelPreparation>();
                CreateBoundsWalls();
                CreateCheckpoints();
                CreateEndZone();
                InitializeNetworkedObjectIDs();

                LevelEditorGeometryHashUtils.GenerateUniqueHashesForGeometries(true);

                CopyObjectsBehaviour();
                InitGameMode(GameModeManager.CurrentGameModeData);
                ApplySkyboxOverride();
            }
            catch (Exception e)
            {
                string message = $"[{nameof(FraggleLevelLoader)}] Issue when preparing UGC level: {e}";

                Broadcaster.Instance.Broadcast(new UGCLevelLoadFailedEvent
                {
                    ErrorInfo = message,
                    Exception = e
                });

                // The rethrow ends the coroutine after listeners have been told, and the finally
                // block still closes the preparation profiler section.
                throw;
            }
            finally
            {
                RuntimeProfiler.End<LevelLoaderProfiler.LevelPreparation>();
            }


            // Components removed with Object.Destroy during preparation are actually gone by the
            // end of the frame, before destroyables are triggered.
            yield return Framework.Helpers.SafeWaitForEndOfFrame();

            try
            {
                RuntimeProfiler.Begin<LevelLoaderProfiler.Destroyables>();
                ComponentDestroyer.Instance.TriggerDestroyables();
            }
            catch (Exception e)
            {
                string message = $"[{nameof(FraggleLevelLoader)}] Exception thrown when handling destroyables: {e}";

                Broadcaster.Instance.Broadcast(new UGCLevelLoadFailedEvent
                {
                    ErrorInfo = message,
                    Exception = e
                });
                throw;
            }
            finally
            {
                RuntimeProfiler.End<LevelLoaderProfiler.Destroyables>();
            }

            RuntimeProfiler.Begin<LevelLoaderProfiler.Cleanup>();
            yield return GCUtils.CleanUpRoutine();
            RuntimeProfiler.End<LevelLoaderProfiler.Cleanup>();


            // Reached only when every stage above completed without a load failure or exception.
            Broadcaster.Instance.Broadcast(new UGCLevelLoadSuccessEvent
            {
                levelHash = _levelLoader.LevelHash
            });
            yield return null; // Let UI read loaded data
            
            RuntimeProfiler.End<LevelLoaderProfiler>();
        }
        
        

        private void InitGameMode(GameModeData gameMode)
        {
            FraggleGameModeInitializer fraggleGameModeInitializer = null;

            // TryGetValue leaves round null when the current round ID has no CMS entry, and that
            // null is passed to the initializer as it is.
            CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out var round);

            // Only Gauntlet and Survival have initializers. Any other mode throws, which the
            // preparation catch in Start broadcasts as a load failure and rethrows.
            if (GameModeManager.IsGameModeType(gameMode, typeof(GameModeDataGauntlet)))
            {
                fraggleGameModeInitializer = new FraggleGauntletInitializer(round, _checkpointManager, _playerEliminationVolume);
            }
            else if (GameModeManager.IsGameModeType(gameMode, typeof(GameModeDataSurvival)))
            {
                // Survival also takes the player count the round started with.
                fraggleGameModeInitializer = new FraggleSurvivalInitializer(round, _checkpointManager, _playerEliminationVolume, NetworkGameData.currentGameOptions_.InitialRoundPlayerCount);
            }

            if (fraggleGameModeInitializer != null)
            {
                fraggleGameModeInitializer.InitGameModeData();
                fraggleGameModeInitializer.InitCheckpointCollisionVolume();
                fraggleGameModeInitializer.InitEliminationCollisionVolume();
                fraggleGameModeInitializer.InitPrecalculatedKillPlaneHeight();
            }
            else
            {
                throw new Exception($"[{nameof(FraggleLevelLoader)}] - No FraggleGameModeInitializer exists for game mode {gameMode}");
            }
        }

        /// <summary>
        /// Releases what the theme and ApplySkyboxOverride set up: theme assets, the ambience and
        /// the skybox override.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            ThemeManager.ReleaseAssets();
            _ambienceHandler.UnloadAmbience();
            _ugcSkyboxOverrideHandler.UnloadSkybox();
        }

        /// <summary>
        /// Converts every placed active object unless it sets SkipObstacleConversion. It then
        /// empties the provider's issued-ID set, so later calls start probing against an empty set.
        /// </summary>
        private void CopyObjectsBehaviour()
        {
            var allMovables = FindInPlaceablesAllObjectsOfType<LevelEditorActiveObjectCommonBase>();

            for (int i = 0, count = allMovables.Count; i < count; i++)
            {
                LevelEditorActiveObjectCommonBase levelEditorObject = allMovables[i];
                if (!levelEditorObject.SkipObstacleConversion)
                {
                    FraggleToGameObstacleConvertor.ConvertObject(levelEditorObject);
                }
            }

            FraggleUniqueGUIDProvider.ClearCachedHashes();
        }

        /// <summary>
        /// Set in ApplySkyboxOverride and unloaded in OnDestroy.
        /// </summary>
        private UGCSkyboxOverrideHandler _ugcSkyboxOverrideHandler = new UGCSkyboxOverrideHandler();

        /// <summary>
        /// Loaded and started in ApplySkyboxOverride and unloaded in OnDestroy.
        /// </summary>
        private AmbienceHandler _ambienceHandler = new GameplayAmbienceHandler();
        
        /// <summary>
        /// Applies theme lighting only when settings is not null.
        /// </summary>
        private void ApplySkyboxAndLightColours(LevelEditorThemeLighting settings)
        {
            if (Framework.Helpers.IsNotNull(settings))
            {
                settings.Apply();
            }
        }

        /// <summary>
        /// The bounds are sized from the current game mode's MapSize, and the renderer is read from
        /// the prefab itself when one is assigned.
        /// </summary>
        private void CreateBoundsWalls()
        {
            if (_editorBoundsPrefab != null)
            {
                _editorBoundsMeshRenderer = _editorBoundsPrefab.GetComponent<MeshRenderer>();
            }
            
            FraggleCommonUtils.SetupMapBoundsAndVisuals(_editorBoundsPrefab, _editorBoundsMeshRenderer, new MaterialPropertyBlock(), GameModeManager.CurrentGameModeData.MapSize);
        }

        /// <summary>
        /// Each placed LevelEditorEndZone is swapped for a COMMON_ObjectiveReachEndZone on the same
        /// GameObject, set to unspawn players who reach it. Destroy is deferred, so the cached list
        /// still holds the removed components afterwards.
        /// </summary>
        private void CreateEndZone()
        {
            var endZones = FindInPlaceablesAllObjectsOfType<LevelEditorEndZone>();
            for (int i = 0, count = endZones.Count; i < count; i++)
            {
                var levelEditorEndZone = endZones[i];

                var levelEditorEndZoneComponent = levelEditorEndZone.GetComponent<LevelEditorEndZone>();

                Object.Destroy(levelEditorEndZoneComponent);

                var gameEndZoneComponent = levelEditorEndZone.gameObject.AddComponent<COMMON_ObjectiveReachEndZone>();
                gameEndZoneComponent.SetUnspawnSuccessfulPlayers(true);
            }
        }
        
        /// <summary>
        /// Initialises the asset registry, then runs the LevelLoader that FraggleSceneLoader stored
        /// on FraggleCommonManager. When that loader is missing or of another type, the as-cast
        /// yields null and the error is written into the result that Start checks.
        /// </summary>
        private IEnumerator InitialiseMap(LevelLoader.LoadLevelResult loadLevelResult = null)
        {
            AssetRegistry.Instance.Initialise(false);

            _levelLoader = FraggleCommonManager.Instance.LevelLoader as LevelLoader;
            if (_levelLoader == null)
            {
                LevelLoader.LoadLevelResult.TryWriteErrorResult(loadLevelResult, "Level Loader is null.", null);
                yield break;
            }

            yield return _levelLoader.LoadLevel(loadLevelResult);
        }

        /// <summary>
        /// Reads the skybox ID from the level editor options, then loads and starts the gameplay
        /// ambience.
        /// </summary>
        public void ApplySkyboxOverride()
        {
            var skyboxID = LevelEditorOptionsSingleton.Instance.CurrentSkyboxOption.SkyboxID;

            _ugcSkyboxOverrideHandler.SetSkybox(skyboxID);
            _ambienceHandler.LoadAmbience();
            _ambienceHandler.StartAmbience();
        }

        /// <summary>
        /// Replaces each editor checkpoint zone with a CheckpointZonePositions on the same
        /// GameObject and keeps list order, so index i of the manager's array is the i-th placed
        /// zone.
        /// </summary>
        private void CreateCheckpoints()
        {
            _checkpointManager.LinearProgression = false;

            var checkpointZones = FindInPlaceablesAllObjectsOfType<LevelEditorCheckpointZone>();

            CheckpointZone[] checkpointZonesInGame = new CheckpointZone[checkpointZones.Count];
            for (int i = 0; i < checkpointZonesInGame.Length; i++)
            {
                var levelEditorCheckpointZone = checkpointZones[i];

                // A zone with no collider of any kind first gets one built from the editor zone's
                // _boxCollider.
                if (!levelEditorCheckpointZone.GetComponent<Collider>())
                {
                    levelEditorCheckpointZone.gameObject.AddComponent(levelEditorCheckpointZone._boxCollider);
                }

                var checkpointZoneComponent = levelEditorCheckpointZone.gameObject.AddComponent<CheckpointZonePositions>();
                checkpointZoneComponent.CheckpointManager = _checkpointManager;
                checkpointZoneComponent.Locators = levelEditorCheckpointZone.GetLocators();

                checkpointZonesInGame[i] = checkpointZoneComponent;

                // The editor component is removed only after its locators have been copied to the
                // new component.
                Destroy(levelEditorCheckpointZone);
            }

            _checkpointManager.CheckpointZones = checkpointZonesInGame;
        }

        /// <summary>
        /// Runs in two passes. First, any UniqueSceneIdFGBehaviour whose UniqueId is still 0 gets a
        /// fresh ID. Second, every IUniqueSceneIdComponent under each active object gets an ID
        /// probed from the active object's root GameObject, not from the child.
        /// </summary>
        private void InitializeNetworkedObjectIDs()
        {
            RuntimeProfiler.Begin<SynchronizeNetworkObjects>();
            var uniqueSceneIdComponents = FindInPlaceablesAllObjectsOfType<UniqueSceneIdFGBehaviour>();
            for (int i = 0, count = uniqueSceneIdComponents.Count; i < count; i++)
            {
                var uniqueSceneIdComponent = uniqueSceneIdComponents[i];
                if (uniqueSceneIdComponent.UniqueId == 0)
                {
                    uniqueSceneIdComponent.UniqueId = FraggleUniqueGUIDProvider.GetNewUniqueID(uniqueSceneIdComponent.gameObject);
                }
            }

            var allObjectsWithActiveBase = FindInPlaceablesAllObjectsOfType<LevelEditorActiveObjectBase>();
            for (int i = 0, count = allObjectsWithActiveBase.Count; i < count; i++)
            {
                var activeObject = allObjectsWithActiveBase[i];

                var childSceneIdComponents = activeObject.gameObject.GetComponentsInChildren<IUniqueSceneIdComponent>();

                for (int j = 0; j < childSceneIdComponents.Length; j++)
                {
                    var uniqueSceneIdComponent = childSceneIdComponents[j];

                    // Unregistered RMIBehaviours are registered with a new ID. Other components
                    // are overwritten, even when the first pass already gave them one.
                    if (uniqueSceneIdComponent is RMIBehaviour rmiBehaviour)
                    {
                        if (!rmiBehaviour.Registered)
                        {
                            // Children of one object all start probing from the same hash. If it
                            // maps to 500, the first gets 500, the next 501, and so on.
                            RMIBehaviourManager.RegisterRMIBehaviour(rmiBehaviour, new RMIIdentifier(FraggleUniqueGUIDProvider.GetNewUniqueID(activeObject.gameObject)));
                        }
                    }
                    else
                    {
                        uniqueSceneIdComponent.UniqueId = FraggleUniqueGUIDProvider.GetNewUniqueID(activeObject.gameObject);
                    }
                }
            }

            RuntimeProfiler.End<SynchronizeNetworkObjects>();
        }

        /// <summary>
        /// Holds one list per requested type, filled on the first request, so placeables added
        /// later are not picked up.
        /// </summary>
        private Dictionary<Type, object> _allPlaceablesByType = new Dictionary<Type, object>();

        private List<T> FindInPlaceablesAllObjectsOfType<T>()
        {
            if (_allPlaceablesByType.ContainsKey(typeof(T)))
            {
                return (List<T>)_allPlaceablesByType[typeof(T)];
            }

            List<T> allComponentsByType = new List<T>();

            // GetComponentsInChildren without arguments includes each placeable's root and skips
            // inactive GameObjects.
            foreach (var levelEditorObject in LevelIO.PlaceableObjects)
            {
                allComponentsByType.AddRange(levelEditorObject.GetComponentsInChildren<T>());
            }

            _allPlaceablesByType.Add(typeof(T), allComponentsByType);

            return allComponentsByType;
        }
    }
}
