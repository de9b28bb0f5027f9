/*
 * Describes one level editor theme: menu order, carousel data, audio event and bank names, wall
 * blueprint settings, colour, skybox, scene path and VFX pools. It also holds Addressables
 * references to the theme's object list, colour switcher and fillet material. Load is a coroutine
 * guarded to run once per load and release cycle. It loads the three referenced assets, enqueues
 * VFX pool requests, exposes the results through read-only properties and then runs the object
 * list's own Load. Release frees the object list's assets first, then the VFX references and
 * handles, and clears the guard so the theme can be loaded again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.Loadables;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using LevelEditor;
using LevelEditor.Runtime.ScriptableObjects.ColourSwitcher;

[CreateAssetMenu(fileName = "_ThemeData", menuName = "Albenia/Scriptable Objects/Theme Data", order = 0)]
public class ThemeData : ScriptableObject, IOrderableMenuItem
{
    public string ID => id;
    /// <summary>
    /// Read-only in the inspector; IsDev compares it with a fixed ID.
    /// </summary>
    [SerializeField, ReadOnly] private string id;

    public int MenuPriority => menuPriority;
    [Tooltip("Determines which order to show this theme in the menu")]
    [SerializeField] private int menuPriority;

    public FraggleCommonManager.CarouselItemData CarouselItemData => carouselItemData;
    [SerializeField] private FraggleCommonManager.CarouselItemData carouselItemData;
    public bool IsDev => id == "THEME_DEV";

    public string EditorMusicEvent => editorMusicEvent;
    [SerializeField, AudioEvent] string editorMusicEvent;

    public string EditorAmbience => editorAmbienceEvent;
    [SerializeField, AudioEvent] string editorAmbienceEvent;

    public string EditorMusicBank => editorMusicBank;
    [SerializeField, AudioBank] string editorMusicBank;

    [SerializeField, AudioEvent] string editorPreparationPhaseMusicEvent;
    public string EditorPreparationPhaseMusicEvent => editorPreparationPhaseMusicEvent;

    [SerializeField, AudioBank] string editorPreparationPhaseMusicBank;
    public string EditorPreparationPhaseMusicBank => editorPreparationPhaseMusicBank;

    [SerializeField] private LevelEditorWallControllerSettings.BlueprintData wallBlueprintSettings;
    public LevelEditorWallControllerSettings.BlueprintData WallBlueprintSettings => wallBlueprintSettings;

    [SerializeField] private AssetReference _objectListRef;

    /// <summary>
    /// Null until Load completes and null again after Release, as are ColourSwitcher and
    /// FilletMaterial.
    /// </summary>
    public LevelEditorObjectList ObjectList { get; private set; }
    public AssetReference ObjectListRef => _objectListRef;

    [SerializeField] private Color themeColor;
        
    public Color ThemeColor => themeColor;

    [SerializeField] private AssetReference _filletMaterialRef;

    public Material FilletMaterial { get; private set; }
    public AssetReference FilletMaterialRef => _filletMaterialRef;

    [SerializeField, ScenePicker] private string scene;
    public LevelEditor.Runtime.ScriptableObjects.ColourSwitcher.LevelEditorColourSwitcherTheme ColourSwitcher { get; private set; }

    [SerializeField]
    private AssetReference _colourSwitcherRef;

    [SerializeField] private Texture _colourGradingLut;
    public Texture ColourGradingLut => _colourGradingLut;

    [SerializeField] private List<VfxPoolData> _themeVfxPoolData;
    public List<VfxPoolData> ThemeVfxPoolData => _themeVfxPoolData;

    [SerializeField] private SkyboxDefinition _skybox;
    /// <summary>
    /// Reads through the serialized skybox definition, so _skybox must be assigned.
    /// </summary>
    public string SkyboxId => _skybox.SkyboxId;

    public string ScenePath => scene;

    /// <summary>
    /// Strips the folder and extension from the picked scene path, so Assets/Scenes/Forest.unity
    /// gives Forest; BackgroundSceneName derives the same value.
    /// </summary>
    public string SceneName => Path.GetFileNameWithoutExtension(ScenePath);
    
    public string BackgroundSceneName => Path.GetFileNameWithoutExtension(ScenePath);

    
    /// <summary>
    /// Kept so Release can free what Load acquired; IsValid is false for a handle that was never
    /// set.
    /// </summary>
    private AsyncOperationHandle<LevelEditorObjectList> _objectListOpHandle;
    private AsyncOperationHandle<LevelEditorColourSwitcherTheme> _colourSwitcherOpHandle;
    private AsyncOperationHandle<Material> _filletMaterialOpHandle;
    
    /// <summary>
    /// Excluded from Unity serialization, so it is not saved with the asset; it is set after a full
    /// Load and cleared by Release.
    /// </summary>
    [NonSerialized]
	private bool _isAlreadyLoaded;
	/// <summary>
	/// References registered with the loadable asset manager, kept so UnloadVfxDataPools can remove
	/// them.
	/// </summary>
	private List<LoadableReference> _vfxDataPoolReferences = new List<LoadableReference>();

    public IEnumerator Load(bool loadAllPods)
    {
        if (!_isAlreadyLoaded)
        {
            GDbg.DebugLog($"[ThemeData] Loading theme {name}");

            // All three loads start before any is waited on, so they run concurrently; the yields
            // below then wait on each in turn.
            _objectListOpHandle = _objectListRef.LoadAssetAsync<LevelEditorObjectList>();
            _colourSwitcherOpHandle = _colourSwitcherRef.LoadAssetAsync<LevelEditorColourSwitcherTheme>();
            _filletMaterialOpHandle = _filletMaterialRef.LoadAssetAsync<Material>();

            yield return _objectListOpHandle;
            yield return _colourSwitcherOpHandle;
            yield return _filletMaterialOpHandle;
            // LoadVfxDataPools returns right after enqueuing its requests; the references are
            // recorded later, as each request's callback runs.
            yield return LoadVfxDataPools();

            ObjectList = _objectListOpHandle.Result;
            ColourSwitcher = _colourSwitcherOpHandle.Result;
            FilletMaterial = _filletMaterialOpHandle.Result;

            // The nested object list load must come after the results are assigned, since it runs
            // on ObjectList; the guard is set only once it finishes.
            yield return ObjectList.Load(loadAllPods);
            _isAlreadyLoaded = true;
        }
        else
        {
            GDbg.DebugLog($"[ThemeData] Skipping load for {name} theme, it was already loaded");
        }
    }

    public void Release()
    {
        GDbg.DebugLog($"[ThemeData] Unloading theme {base.name}");

        // The object list releases its own assets first, while its handle below is still valid.
        if (ObjectList != null)
        {
            ObjectList.Release();
        }

        UnloadVfxDataPools();

        ObjectList = null;
        ColourSwitcher = null;
        FilletMaterial = null;

        if (_objectListOpHandle.IsValid())
        {
            Addressables.Release(_objectListOpHandle);
        }

        if (_colourSwitcherOpHandle.IsValid())
        {
            Addressables.Release(_colourSwitcherOpHandle);
        }

        if (_filletMaterialOpHandle.IsValid())
        {
            Addressables.Release(_filletMaterialOpHandle);
        }

        // Clearing the guard lets a later Load run in full again.
        _isAlreadyLoaded = false;
        
    }

    private IEnumerator LoadVfxDataPools()
    {
        int initiatedRequests = 0;
        int completedRequests = 0;

        for (int i = initiatedRequests, count = _themeVfxPoolData.Count; i < count; i++)
        {
            var poolData = _themeVfxPoolData[i];
            // Null entries in the serialized pool list are skipped.
            if (poolData == null)
                continue;
            
            // The callback creates a LoadableReference for this theme and pool, registers it with
            // the manager and records it for unloading.
            var request = new GenericLoadAssetRequest(this, poolData, (x) =>
            {
                var reference = new LoadableReference(this, poolData);
                Singleton<LoadableAssetManager>.Instance.AddLoadableReference(reference);
                _vfxDataPoolReferences.Add(reference);
                completedRequests++;
            });
            
            Singleton<LoadableAssetManager>.Instance.EnqueueRequest(request);
            initiatedRequests++;
        }

        yield break;
    }
    
    private void UnloadVfxDataPools()
    {
        // When there is no manager instance, nothing is removed and the recorded list is left
        // unchanged.
        if (Singleton<LoadableAssetManager>.Instance)
        {
            for (int i = 0, count = _vfxDataPoolReferences.Count; i < count; i++)
            {
                Singleton<LoadableAssetManager>.Instance.RemoveLoadableReference(_vfxDataPoolReferences[i]);
            }

            _vfxDataPoolReferences.Clear();
        }
    }
}
