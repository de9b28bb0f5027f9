/*
 * Holds the lists of cosmetic options for one config asset and turns them into named item
 * databases. LoadAllCosmeticsItems (a coroutine) and LoadAllCosmeticsItemsBlocking share the same
 * steps. They clear every group database, load all assets tagged CosmeticsConfig through
 * Addressables and build the databases from the result. Then they release the load handle. The
 * static AreCosmeticsInitialised flag is set to true only after a successful build.
 * AllDataPresentStatic then checks the built groups, and UnloadCachedSprites frees the sprites
 * cached on each option.
 */
using FG.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using MIVAREX.Utility;
using FG.Benchmarking;

namespace FG.Content.Cosmetics
{
    /// <summary>
    /// This ScriptableObject acts as the cosmetic manifest for the game. It consumes a list of cosmetic items that the
    /// game has access to and will make them available to look up via a major/minor ID. It also deals with fetching
    /// our cosmetics items from asset bundles.
    /// </summary>
    [CreateAssetMenu(fileName = "CosmeticsConfig", menuName = "Fall Guys/Content/CosmeticsConfig", order = -100)]
    public class CosmeticsConfig : CMSDatabaseSO
    {
        /// <summary>
        /// The Addressables key used by both loaders to find every CosmeticsConfig asset.
        /// </summary>
        private const string CosmeticsConfigTag = nameof(CosmeticsConfig);

        /// <summary>
        /// Static, so it is shared by all config assets. It is set only at the end of a successful
        /// BuildDatabaseFromAssetLoadRequest. ClearAllItemDatabaseUsingId does not set it back to
        /// false.
        /// </summary>
        [NonSerialized]
        private static bool _areCosmeticsInitialised;
        public static bool AreCosmeticsInitialised { get => _areCosmeticsInitialised; }

        /// <summary>
        /// Loaded configs are built in ascending order of this value.
        /// </summary>
        [Header("Metadata")] public CosmeticsVersion version = new CosmeticsVersion();

        /// <summary>
        /// Each list feeds its own group id in BuildItemDatabaseUsingId; an empty list still
        /// creates or updates its group.
        /// </summary>
        [Header("Content")]
        public List<CostumeOption> topCostumes = new List<CostumeOption>();
        public List<CostumeOption> bottomCostumes = new List<CostumeOption>();
        public List<CostumeOption> fullCostumes = new List<CostumeOption>();
        public List<ColourOption> colourOptions = new List<ColourOption>();
        public List<SkinPatternOption> patternOptions = new List<SkinPatternOption>();
        public List<EmotesOption> emoteOptions = new List<EmotesOption>();
        public List<FaceplateOption> faceplateOptions = new List<FaceplateOption>();
        public List<VictoryOption> victoryOptions = new List<VictoryOption>();
        public List<NameplateOption> nameplateOptions = new List<NameplateOption>();

#region CustomMethods
        public override bool AllDataPresent()
        {
            return AllDataPresentStatic();
        }

        /// <summary>
        /// Checks only four of the nine groups: colour schemes, patterns, lower and upper costumes.
        /// An empty emote, faceplate, punchline or nameplate group still counts as present. The
        /// method returns false at the first required group found empty.
        /// </summary>
        public static bool AllDataPresentStatic()
        {
            var colourOptions = GetAssetsWithGroupNullSafe<ColourOption>("costumes_colour_schemes");
            var patternOptions = GetAssetsWithGroupNullSafe<SkinPatternOption>("costumes_patterns");

            var bottomCostumes = GetAssetsWithGroupNullSafe<CostumeOption>("costumes_lower");
            var topCostumes = GetAssetsWithGroupNullSafe<CostumeOption>("costumes_upper");

            if (colourOptions.Count == 0)
                return false;
            if (patternOptions.Count == 0)
                return false;
            if (bottomCostumes.Count == 0)
                return false;
            if (topCostumes.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// These nine group ids must match the ones in BuildItemDatabaseUsingId, or stale entries
        /// from a previous load would survive a reload.
        /// </summary>
        public static void ClearAllItemDatabaseUsingId()
        {
            ClearItemDatabase("costumes_lower");
            ClearItemDatabase("costumes_upper");
            ClearItemDatabase("costumes_monolithic");
            ClearItemDatabase("costumes_colour_schemes");
            ClearItemDatabase("costumes_patterns");
            ClearItemDatabase("cosmetics_emotes");
            ClearItemDatabase("costumes_faceplates");
            ClearItemDatabase("cosmetics_punchlines");
            ClearItemDatabase("cosmetics_nameplates");
        }

        /// <summary>
        /// Called once per loaded config, in version order. Each call adds to the same shared group
        /// ids, so several configs contribute to one database per group. victoryOptions go to the
        /// group "cosmetics_punchlines".
        /// </summary>
        public override void BuildItemDatabaseUsingId()
        {
            CreateOrUpdateItemDatabase("costumes_lower", bottomCostumes, name, nameof(bottomCostumes));
            CreateOrUpdateItemDatabase("costumes_upper", topCostumes, name, nameof(topCostumes));
            CreateOrUpdateItemDatabase("costumes_monolithic", fullCostumes, name, nameof(fullCostumes));
            CreateOrUpdateItemDatabase("costumes_colour_schemes", colourOptions, name, nameof(colourOptions));
            CreateOrUpdateItemDatabase("costumes_patterns", patternOptions, name, nameof(patternOptions));
            CreateOrUpdateItemDatabase("cosmetics_emotes", emoteOptions, name, nameof(emoteOptions));
            CreateOrUpdateItemDatabase("costumes_faceplates", faceplateOptions, name, nameof(faceplateOptions));
            CreateOrUpdateItemDatabase("cosmetics_punchlines", victoryOptions, name, nameof(victoryOptions));
            CreateOrUpdateItemDatabase("cosmetics_nameplates", nameplateOptions, name, nameof(nameplateOptions));
        }

        /// <summary>
        /// Runs as a coroutine. The databases are cleared before the asset load is awaited, so
        /// lookups made while it runs see empty groups. The profiler's End still runs after a
        /// failed load, because BuildDatabaseFromAssetLoadRequest returns after calling Quit.
        /// </summary>
        public static IEnumerator LoadAllCosmeticsItems()
        {
            RuntimeProfiler.Begin<LoadCosmetics>();

            ClearAllItemDatabaseUsingId();

            AsyncOperationHandle<IList<CosmeticsConfig>> request = Addressables.LoadAssetsAsync<CosmeticsConfig>(CosmeticsConfigTag, null);
            yield return request;

            BuildDatabaseFromAssetLoadRequest(request);
            // The handle is released only after BuildItemDatabaseUsingId has run on every config
            // from its result.
            Addressables.Release(request);
            RuntimeProfiler.End<LoadCosmetics>();
        }

        /// <summary>
        /// Same steps as LoadAllCosmeticsItems, but WaitForCompletion blocks the caller until the
        /// load ends, and no profiler samples are taken.
        /// </summary>
        public static void LoadAllCosmeticsItemsBlocking()
        {
            ClearAllItemDatabaseUsingId();

            AsyncOperationHandle<IList<CosmeticsConfig>> request = Addressables.LoadAssetsAsync<CosmeticsConfig>(CosmeticsConfigTag, null);
            request.WaitForCompletion();

            BuildDatabaseFromAssetLoadRequest(request);
            Addressables.Release(request);
        }

        /// <summary>
        /// Visits every option in all nine content lists of this config only; other loaded configs
        /// are not touched.
        /// </summary>
        public void UnloadCachedSprites()
        {
            GDbg.DebugLog($"[{nameof(CosmeticsConfig)}.{nameof(UnloadCachedSprites)}]");

            topCostumes.ForEach(option => option.UnloadCachedSprite());
            bottomCostumes.ForEach(option => option.UnloadCachedSprite());
            fullCostumes.ForEach(option => option.UnloadCachedSprite());
            colourOptions.ForEach(option => option.UnloadCachedSprite());
            patternOptions.ForEach(option => option.UnloadCachedSprite());
            emoteOptions.ForEach(option => option.UnloadCachedSprite());
            faceplateOptions.ForEach(option => option.UnloadCachedSprite());
            victoryOptions.ForEach(option => option.UnloadCachedSprite());
            nameplateOptions.ForEach(option => option.UnloadCachedSprite());
        }
#endregion //CustomMethods

#region Helpers
        /// <summary>
        /// On a failed load this logs, calls ApplicationUtils.Quit and returns, leaving the flag
        /// false and the databases cleared.
        /// </summary>
        private static void BuildDatabaseFromAssetLoadRequest(AsyncOperationHandle<IList<CosmeticsConfig>> request)
        {
            if (request.Status != AsyncOperationStatus.Succeeded)
            {
                GDbg.DebugLogError("[FG.Content.Cosmetics.BrisaRa.CosmeticsConfig] Failed to load the CosmeticConfigs from Addressables. Aborting!");
                ApplicationUtils.Quit();
                return;
            }

            // OrderBy compares versions with the default comparer and is stable, so configs with
            // equal versions keep the order Addressables returned them in.
            var sortedConfigs = request.Result.OrderBy(x => x.version);

            foreach (var eachCosmeticsConfig in sortedConfigs)
            {
                // Each config gets its own profiler sample, labelled with the asset's name.
                RuntimeProfiler.Begin<LoadCosmetics.IndexCosmetic>(eachCosmeticsConfig.name);
                eachCosmeticsConfig.BuildItemDatabaseUsingId();
                RuntimeProfiler.End<LoadCosmetics.IndexCosmetic>(eachCosmeticsConfig.name);
            }

            _areCosmeticsInitialised = true;

            GDbg.DebugLog("[FG.Content.Cosmetics.BrisaRa.CosmeticsConfig] CosmeticsConfigs are ready");
        }

        #endregion //Helpers
    }
}
