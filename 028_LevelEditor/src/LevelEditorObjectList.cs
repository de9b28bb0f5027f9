/*
 * Holds the level editor's catalogue of placeable objects for one theme: serialized carousel tree
 * elements, start and finish gantry references with per-game-mode overrides, and wall references.
 * Load is a coroutine that uses the current theme and game mode IDs to start Addressables loads in
 * parallel, then yields once per frame until all of them finish. The gantry and wall getters read
 * AssetReference.Asset, so they return loaded assets only after Load. When requested, Load stores
 * the objects labelled with both IDs in the static CurrentObjects and matches them onto the tree
 * elements by Guid. Release empties that shared list, frees the handle and calls ReleaseAsset on
 * every gantry and wall reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using FG.Common;
using MIVAREX.Utility;
using TreeView;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "Placeable Object List", menuName = "Albenia/Scriptable Objects/Placeable Object List")]
public class LevelEditorObjectList : ScriptableObject
{
    [SerializeField] private int firstObjectIndex = 0;
    [SerializeField] private int firstCategoryIndex = 0;
    
    [SerializeField] private CarrouselTabModel _carrouselTabsModel;
    public CarrouselTabModel CarrouselTabsModel => _carrouselTabsModel;
    /// <summary>
    /// Built anew from the flat m_TreeElements list on each access; nothing is cached.
    /// </summary>
    public VariantTreeElement CarouselItems => TreeElementUtility.ListToTree(m_TreeElements);
    
    /// <summary>
    /// Static, so every instance shares this handle; a later Load with loadAllPods overwrites it,
    /// and Release frees whichever handle is current.
    /// </summary>
    private static AsyncOperationHandle<IList<ScriptableObjects.PlaceableObjectData>> _handle;
    /// <summary>
    /// Serialized carousel entries; when all placeable objects are loaded, Load fills each entry's
    /// Variant by matching Guid.
    /// </summary>
    [SerializeField] private List<VariantTreeElement> m_TreeElements = new();

    /// <summary>
    /// Pairs a game mode with the gantry object used in that mode instead of the default.
    /// </summary>
    [Serializable]
    private class GantryData
    {
        [FormerlySerializedAs("gameModeConfig")]
        public GameModeData gameModeData;
        public AssetReference PODAssetReference;
        /// <summary>
        /// Casts the reference's loaded asset, which stays null until Load has loaded this entry.
        /// </summary>
        public ScriptableObjects.PlaceableObjectData POD => (ScriptableObjects.PlaceableObjectData)PODAssetReference.Asset;
    }
    
    [SerializeField] private AssetReference DefaultStartGantryData;
    [FormerlySerializedAs("StartGantryDatas")] [SerializeField] private GantryData[] OverrideStartGantryDatas;
    
    [SerializeField] private AssetReference DefaultFinishGantryDatas;
    [FormerlySerializedAs("FinishGantryDatas")] [SerializeField] private GantryData[] OverrideFinishGantryDatas;

    [SerializeField] private AssetReference BETA_startGantryAssetRef;
    public ScriptableObjects.PlaceableObjectData BetaStartGantry => (ScriptableObjects.PlaceableObjectData)BETA_startGantryAssetRef.Asset;

    [SerializeField] private AssetReference wallPODAssetRef;
    [SerializeField] private AssetReference BETA_wallAssetRef;
    public ScriptableObjects.PlaceableObjectData Walls => (ScriptableObjects.PlaceableObjectData)wallPODAssetRef.Asset;
    public ScriptableObjects.PlaceableObjectData BETAWalls => (ScriptableObjects.PlaceableObjectData)BETA_wallAssetRef.Asset;

    /// <summary>
    /// Shared by all instances; Load replaces it with the Addressables result list, and Release
    /// clears it.
    /// </summary>
    public static IList<ScriptableObjects.PlaceableObjectData> CurrentObjects = new List<ScriptableObjects.PlaceableObjectData>();
    public int FirstObjectIndex => firstObjectIndex;
    public int FirstCategoryIndex => firstCategoryIndex;

    public ScriptableObjects.PlaceableObjectData GetStartGantry()
    {
        // An override matching the current game mode wins; when none matches, the default gantry
        // asset is returned.
        var gantry = GetGantryForGameMode(OverrideStartGantryDatas, GameModeManager.CurrentGameModeData);

        return gantry ?? (ScriptableObjects.PlaceableObjectData)DefaultStartGantryData.Asset;
    }
    
    public ScriptableObjects.PlaceableObjectData GetFinishGantry()
    {
        var gantry = GetGantryForGameMode(OverrideFinishGantryDatas, GameModeManager.CurrentGameModeData);

        return gantry ?? (ScriptableObjects.PlaceableObjectData)DefaultFinishGantryDatas.Asset;
    }

    /// <summary>
    /// Linear scan that returns the first entry whose gameModeData equals gm, or null when none
    /// match so the callers fall back to their default.
    /// </summary>
    private ScriptableObjects.PlaceableObjectData GetGantryForGameMode(GantryData[] gantryDatas, GameModeData gm)
    {
        for (int i = 0; i < gantryDatas.Length; i++)
        {
            var sgd = gantryDatas[i];

            if (sgd.gameModeData == gm)
                return sgd.POD;
        }

        return null;
    }

    public IEnumerator Load(bool loadAllPods)
    {
        // Both IDs are read up front; they become the label keys for the placeable-object query
        // and the filter for override gantries.
        var currentThemeDataKey = ThemeManager.CurrentThemeData.ID;
        var currentGameModeDataKey = GameModeManager.CurrentGameModeData.ID;
        
        var keys = new List<string> { currentThemeDataKey, currentGameModeDataKey };

        // Local async function that starts running as soon as the task list initializer calls it;
        // when loadAllPods is false it returns an already completed task.
        async Task LoadPODs()
        {
            if (!loadAllPods) return;

            // MergeMode.Intersection keeps only assets carrying both keys: an object labelled with
            // the current theme and the current game mode is returned, one with just the theme
            // label is not.
            _handle = Addressables.LoadAssetsAsync<ScriptableObjects.PlaceableObjectData>(keys, null, Addressables.MergeMode.Intersection);
                    
            await _handle.Task;

            CurrentObjects = _handle.Result;

            // For each tree element, every variant of every loaded object is checked for a
            // matching Guid; the first match is assigned and both inner loops stop. An element
            // with no match keeps its previous Variant.
            var treeCount = m_TreeElements.Count;
            for (int i = 0; i < treeCount; i++)
            {
                var tree = m_TreeElements[i];
                var found = false;
                
                var objectCount = CurrentObjects.Count;
                for (int j = 0; j < objectCount; j++)
                {
                    var variants = CurrentObjects[j].GetVariants<ScriptableObjects.PlaceableVariant_Base>();

                    var variantsCount = variants.Count;
                    for (int k = 0; k < variantsCount; k++)
                    {
                        var variant = variants[k];

                        if (tree.Guid == variant.Guid)
                        {
                            tree.Variant = variant;
                            found = true;
                            break;
                        }
                    }

                    if (found)
                        break;
                }
            }
        }

        // The capacity of 6 is only an initial size; the override and beta loads below may add
        // more tasks.
        List<Task> tasks = new(6)
        {
            LoadPODs(),
            //Load Object List Base
            DefaultStartGantryData.LoadAssetAsync<ScriptableObjects.PlaceableObjectData>().Task,
            DefaultFinishGantryDatas.LoadAssetAsync<ScriptableObjects.PlaceableObjectData>().Task,
            wallPODAssetRef.LoadAssetAsync<ScriptableObjects.PlaceableObjectData>().Task,
        };

        for (int i = 0; i < OverrideStartGantryDatas.Length; i++)
        {
            var sgd = OverrideStartGantryDatas[i];

            // Only overrides for the current game mode, matched by ID, are loaded; entries with no
            // game mode are skipped, and the assets of other entries stay unloaded.
            if (sgd.gameModeData == null || sgd.gameModeData.ID != currentGameModeDataKey)
                continue;

            tasks.Add(sgd.PODAssetReference.LoadAssetAsync<ScriptableObjects.PlaceableObjectData>().Task);
        }

        for (int i = 0; i < OverrideFinishGantryDatas.Length; i++)
        {
            var fgd = OverrideFinishGantryDatas[i];

            if (fgd.gameModeData == null || fgd.gameModeData.ID != currentGameModeDataKey)
                continue;

            tasks.Add(fgd.PODAssetReference.LoadAssetAsync<ScriptableObjects.PlaceableObjectData>().Task);
        }

        // The beta references are optional; each is loaded only when its runtime key is a
        // non-empty string.
        if(!string.IsNullOrEmpty((string)BETA_startGantryAssetRef.RuntimeKey))
        {
            tasks.Add(BETA_startGantryAssetRef.LoadAssetAsync<ScriptableObjects.PlaceableObjectData>().Task);
        }

        if (!string.IsNullOrEmpty((string)BETA_wallAssetRef.RuntimeKey))
        {
            tasks.Add(BETA_wallAssetRef.LoadAssetAsync<ScriptableObjects.PlaceableObjectData>().Task);
        }

        // IsCompleted is also true when a task faults or is cancelled, so the coroutine ends in
        // those cases too, without rethrowing.
        var task = Task.WhenAll(tasks);

        while (!task.IsCompleted)
        {
            yield return null;
        }
    }

    public void Release()
    {
        // The shared list is emptied before the handle that owns its objects is released.
        CurrentObjects.Clear();
        if (_handle.IsValid())
        {
                Addressables.Release(_handle);
            
        }

        // ReleaseAsset is called on every reference, including overrides and beta references that
        // Load skipped.
        DefaultStartGantryData.ReleaseAsset();
        for (int i = 0; i < OverrideStartGantryDatas.Length; i++)
        {
            OverrideStartGantryDatas[i].PODAssetReference.ReleaseAsset();
        }

        DefaultFinishGantryDatas.ReleaseAsset();
        for (int i = 0; i < OverrideFinishGantryDatas.Length; i++)
        {
            OverrideFinishGantryDatas[i].PODAssetReference.ReleaseAsset();
        }

        BETA_startGantryAssetRef.ReleaseAsset();
     
        wallPODAssetRef.ReleaseAsset();
        BETA_wallAssetRef.ReleaseAsset();
    }
}
