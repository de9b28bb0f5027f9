/*
 * Builds the LevelLoader for the current round's user-made level and hands it to
 * FraggleCommonManager. Start marks the bootstrap scene as not ready, then DownloadMap creates the
 * loader from cached level JSON and checks the schema and theme. Only after every check passes
 * does it set the loader, the background scene and the level analytics on the manager. Any failure
 * broadcasts UGCLevelLoadFailedEvent and returns, which leaves IsBootstrapSceneInitialized false.
 */
using Events;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Fraggle;
using FG.Common.Utils;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;

namespace Albenia.Integration
{
    public class FraggleSceneLoader : MonoBehaviour
    {
        private LevelLoader _levelLoader;

        private void Start()
        {
            var fraggleCommonManager = FraggleCommonManager.Instance;

            // Ensure the "BackgroundSceneToLoad" is load only exactly when the LevelLoader is initialized, as that's the first scene in the defaultBuildScene list.
            fraggleCommonManager.IsBootstrapSceneInitialized = false;

            DownloadMap();
        }

        private void DownloadMap()
        {
            GDbg.GSTrace($"[{nameof(FraggleLevelLoader)}] {nameof(DownloadMap)}");
            
            AssetRegistry.Instance.Initialise(false);

            // CreateLevelLoader reports missing level data by throwing, so this catch is where a
            // missing round or missing cached JSON becomes a load failure.
            try
            {
                _levelLoader = CreateLevelLoader();
            }
            catch (System.Exception e)
            {
                Broadcaster.Instance.Broadcast(new UGCLevelLoadFailedEvent
                {
                    ErrorInfo = $"Exception trying to create Level Loader\n{e}",
                    Exception = e
                });
                return;
            }
            

            if (_levelLoader == null)
            {
                Broadcaster.Instance.Broadcast(new UGCLevelLoadFailedEvent
                {
                    ErrorInfo = $"Level Loader Is Null"
                });
                return;
            }

            if (_levelLoader.LevelSchema == null)
            {
                Broadcaster.Instance.Broadcast(new UGCLevelLoadFailedEvent
                {
                    ErrorInfo = $"Level Schema Is Null"
                });
                return;
            }

            // The validation's errorMessage becomes the text of the failure event.
            if (!LevelLoader.ValidateUGCSchema(_levelLoader.LevelSchema, out var errorMessage))
            {
                Broadcaster.Instance.Broadcast(new UGCLevelLoadFailedEvent
                {
                    ErrorInfo = errorMessage
                });
                return;
            }

            var themeData = _levelLoader.GetTheme();

            if (themeData == null)
            {
                Broadcaster.Instance.Broadcast(new UGCLevelLoadFailedEvent
                {
                    ErrorInfo = $"Theme is null",
                });
                return;
            }

            // The theme is set before the manager is configured, and only once the schema has
            // passed validation.
            ThemeManager.SetLevelTheme(themeData);

            var fraggleCommonManager = FraggleCommonManager.Instance;

            // Configure before initializing FraggleCommonManager as it immediately jumps to BackgroundSceneToLoad on the main thread
            fraggleCommonManager.LevelLoader = _levelLoader;
            fraggleCommonManager.BackgroundSceneToLoad = GetBackgroundSceneToLoad(themeData);

            fraggleCommonManager.IsBootstrapSceneInitialized = true;
            // A missing timestamp is recorded as 0 rather than being left unset.
            fraggleCommonManager.levelAnalyticsData.CreatedAt = (ulong)(_levelLoader.LevelSchema.LevelCreationTimestamp ?? 0L);
            fraggleCommonManager.levelAnalyticsData.SavedAt = (ulong)(_levelLoader.LevelSchema.LevelSavedAtTimestamp ?? 0L);
            fraggleCommonManager.levelAnalyticsData.LastModifiedAt = (ulong)(_levelLoader.LevelSchema.LevelLastModifiedAtTimestamp ?? 0L);
            fraggleCommonManager.levelAnalyticsData.PublishedAt = (ulong)(_levelLoader.LevelSchema.LevelPublishedAtTimestamp ?? 0L);
            fraggleCommonManager.levelAnalyticsData.SkyboxId = _levelLoader.LevelSchema.SkyboxID;
        }

        /// <summary>
        /// A null theme gives a null scene name.
        /// </summary>
        private string GetBackgroundSceneToLoad(ThemeData themeData)
        {
            return themeData == null ? null : themeData.BackgroundSceneName;
        }

        /// <summary>
        /// Clears LevelIO's objects first, then finds the round's level. Share-code rounds use the
        /// DlcLevel share code and version. JSON rounds use DlcLevelJSON's Id with no version,
        /// which analytics records as -1. The JSON and level info come from the local levels cache.
        /// </summary>
        private LevelLoader CreateLevelLoader()
        {
            LevelIO.ResetObjects();

            CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out var round);
            if (round?.SceneData?.DlcLevel != null || round?.SceneData?.DlcLevelJSON != null)
            {
                var fraggleLevelsCache = FraggleCommonManager.Instance.FraggleLevelRepository.FraggleLevelsCache;

                string shareCode= string.Empty;
                int? version = null;

                string levelJSONString = string.Empty;
                
                if (round.LoadUGCViaShareCode())
                {
                    var levelData = round.SceneData.DlcLevel;
                    shareCode = levelData.ShareCode;
                    version = levelData.Version;                    
                }
                else
                {
                    var levelData = round.SceneData.DlcLevelJSON;
                    shareCode = levelData.Id;
                    version = null;
                }

                FraggleCommonManager.Instance.levelAnalyticsData.ShareCode = shareCode;
                FraggleCommonManager.Instance.levelAnalyticsData.Version = version ?? -1;


                // An empty code, a round with neither level field, or an unknown round ID all
                // reach the throw at the end.
                if (!string.IsNullOrEmpty(shareCode))
                {
                    Debug.Log($"[{nameof(FraggleSceneLoader)}] Loading level using share code. Code: {shareCode} | Version: {version}");
                    levelJSONString = fraggleLevelsCache.GetLevelJSONFromCache(shareCode, version);

                    if (!string.IsNullOrEmpty(levelJSONString))
                    {
                        var levelInfoDto = fraggleLevelsCache.GetLevelInfoDtoFromCache(shareCode, version);
                        return LevelLoader.CreateLevelLoaderFromDownloadedJSON(levelJSONString, new LevelAggregateDto(levelInfoDto));
                    }
                    else
                    {
                        // Both error reports are logged, then control falls through to the throw
                        // below.
                        GDbg.DebugLogErrorWithBacktraceReporting($"[{nameof(FraggleSceneLoader)}] Unable to find Level JSON");
                        GDbg.DebugLogErrorWithSentryReporting($"[{nameof(FraggleSceneLoader)}] Unable to find Level JSON");
                    }
                }
            }

            throw new System.Exception("Level Loader was not initialized, this is not expected to happen.");
        }
    }
}
