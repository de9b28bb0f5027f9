/*
 * Static registry and switcher for level themes. InitializeThemeData fills a dictionary keyed by
 * theme ID and, in play mode, publishes carousel data and scene paths to FraggleCommonManager.
 * SetLevelTheme then records the chosen theme here, in FraggleCommonManager and in the editor
 * options singleton. LoadPreSceneAssets and ReleaseAssets act on the current theme, or on every
 * registered theme when the current one is the dev theme, and loading also caches the start and
 * finish gantries. ResetTheme clears those gantries, the scene background object and the render
 * settings.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Fraggle;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Rendering;
using ScriptableObjects;
using MIVAREX.Utility;
using Albenia.Framework;
using static FG.Common.Fraggle.FraggleCommonManager;

public static class ThemeManager
{
    // Can be used by LevelEditorOptionsMenu or default to first visual tileset in map data
    public const string DevThemeID = "THEME_DEV";
    public const string DefaultThemeID = "THEME_VANILLA";

    /// <summary>
    /// This is shared by every static member, and it is only filled by InitializeThemeData, which
    /// replaces its contents.
    /// </summary>
    private static readonly Dictionary<string, ThemeData> _themeDataDictionary = new();

    [System.NonSerialized]
    private static GameObject _sceneBackgroundAndLighting;
    /// <summary>
    /// Reads the field directly, so it returns false when no theme is set instead of going through
    /// the asserting getter.
    /// </summary>
    public static bool IsDevTheme => _currentTheme != null && _currentTheme.IsDev;
    public static IReadOnlyDictionary<string, ThemeData> AllThemeDataDictionary => _themeDataDictionary;
    /// <summary>
    /// Goes through CurrentThemeData, so the same assertion applies when no theme is set yet.
    /// </summary>
    public static Color CurrentThemeColor() => CurrentThemeData.ThemeColor;
    [System.NonSerialized]
    private static ScriptableObjects.PlaceableObjectData _currentStartGantry;
    public static ScriptableObjects.PlaceableObjectData CurrentStartGantry { get => _currentStartGantry; set => _currentStartGantry = value; }

    [System.NonSerialized]
    private static ScriptableObjects.PlaceableObjectData _currentFinishGantry;
    public static ScriptableObjects.PlaceableObjectData CurrentFinishGantry { get => _currentFinishGantry; set => _currentFinishGantry = value; }

    [System.NonSerialized]

    private static ThemeData _currentTheme;
    public static ThemeData CurrentThemeData
    {
        get
        {
            // Fires when the getter is used before any SetLevelTheme call.
            GDbg.assert(_currentTheme != null, "CurrentTheme is null, this should never happen at this point");
            return _currentTheme;
        }
        private set
        {
            _currentTheme = value;
            // The new theme's ID is pushed on every set. A null theme is stored first and then
            // dereferenced here, so it throws.
            Singleton<FraggleCommonManager>.Instance.SetCurrentThemeInfo(new LevelThemeInfo()
            {
                ThemeTypeID = _currentTheme.ID
            });
        }
    }

    [CanBeNull]
    public static ThemeData GetAvailableThemeData(string themeId)
    {

        // The dictionary throws on a null key, so themeId must be non-null even though this method
        // is not annotated.
        if ( _themeDataDictionary.TryGetValue(themeId, out ThemeData data))
        {
            return data;
        }

        // Cant change the theme id anymore (front end saved data will refer to the old id)
        GDbg.assert(false, "Can not find theme for ID: " + themeId);
        // An unknown ID asserts and then yields null, which IsThemeAvailable turns into false and
        // GetObjectLists into a null list.
        return null;
    }

    public static bool IsThemeAvailable([NotNull] string themeId)
    {
        // An unknown ID still triggers the assertion in GetAvailableThemeData before false comes
        // back.
        return GetAvailableThemeData(themeId) != null;
    }

    /// <summary>
    /// Get the object list for a theme
    /// </summary>
    [CanBeNull]
    public static LevelEditorObjectList GetObjectLists(string themeId)
    {
        var theme = GetAvailableThemeData(themeId);
        return theme != null ? theme.ObjectList : null;
    }

    private static void ClearSkyboxAndLightColours()
    {
        // Clear the lighting colours
        LevelEditorThemeLighting.Clear();

        // Clear skybox settings
        RenderSettings.skybox = null;
        RenderSettings.sun = null;
        // With trilight ambient and all three colours white, ambient light becomes flat white, and
        // fog is switched off.
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
        RenderSettings.ambientSkyColor = Color.white;
        RenderSettings.ambientEquatorColor = Color.white;
        RenderSettings.ambientGroundColor = Color.white;
        RenderSettings.fog = false;
    }

    public static void SetLevelTheme([NotNull] ThemeData theme)
    {
   
        CurrentThemeData = theme;

        // The order matters: the setter above updates FraggleCommonManager before the options
        // singleton gets the ID.
        Singleton<LevelEditorOptionsSingleton>.Instance.ThemeID = theme.ID;

    }

    public static void SetLevelTheme(string themeID)
    {        
        // An unknown ID passes null on to the overload above, which then throws in the property
        // setter.
        SetLevelTheme(GetAvailableThemeData(themeID));
    }

    public static void ResetTheme()
    {     
        // The gantries are cleared so the previous theme's objects are not reused;
        // LoadPreSceneAssets fills them again.
        CurrentStartGantry = null;
        CurrentFinishGantry = null;

        // Destroy any Asset instances
        Helpers.SafeDestroy(_sceneBackgroundAndLighting);

        ClearSkyboxAndLightColours();
    }
  
    public static bool DisableSceneBackgroundAndLighting()
    {
        // Returns whether there was an object to hide; the object stays alive for ResetTheme to
        // destroy.
        if (_sceneBackgroundAndLighting != null)
        {
            _sceneBackgroundAndLighting.SetActive(false);
            return true;
        }

        return false;
    }

    // Return the list for all available themes if devtheme, otherwise selected theme list
    public static LevelEditorObjectList[] GetCurrentThemeObjectLists()
    {
        // In dev mode, lists are gathered from every registered theme, including the dev theme
        // itself, in dictionary enumeration order, skipping themes whose list is null.
        if (IsDevTheme)
        {
            List<LevelEditorObjectList> lists = new List<LevelEditorObjectList>(_themeDataDictionary.Count);
            foreach (var kvp in _themeDataDictionary)
            {
                ThemeData theme = kvp.Value;
                LevelEditorObjectList list = theme.ObjectList;
                if (Helpers.IsNull(list))
                    continue;

                lists.Add(list);
            }
            return lists.ToArray();
        }
        else
        {
            // This uses the field without the assertion; with no theme set, IsDevTheme is false
            // and this dereferences null.
            return new LevelEditorObjectList[] { _currentTheme.ObjectList };
        }
    }

    public static string GetMusicForTheme(string theme)
    {
        string musicName;
        string bankName;

        AudioManager audioMgr = Singleton<AudioManager>.Instance;
        // Success needs both a true lookup result and a non-empty music name; otherwise an error
        // is logged and the fallback is returned.
        if (audioMgr.GetDefaultGameplayMusicAndBankForTheme(theme, out musicName, out bankName) && !string.IsNullOrEmpty(musicName))
        {
            return musicName;
        }

        GDbg.DebugLogError("Unable to find music for " + theme + " check if its added to the ThemeManager singleton");

        // This fallback track is returned for any theme whose lookup fails or yields an empty
        // name.
        return "MUS_InGame_Fall_N_Roll";
    }

 
    /// <summary>
    /// Loads theme assets before level load, can only be awaited as we use Addressables
    /// </summary>
    public static IEnumerator LoadPreSceneAssets(bool loadAllPods = true)
    {
        // In dev mode every registered theme's Load is yielded in turn, so each one finishes
        // before the next starts.
        if (CurrentThemeData.IsDev)
        {
            var themeDataList = _themeDataDictionary.GetEnumerator();
            while(themeDataList.MoveNext())
            {
                yield return themeDataList.Current.Value.Load(loadAllPods);
            }
            // Dispose is called by hand because the enumerator is walked without foreach.
            themeDataList.Dispose();
        }
        else
        {
            yield return CurrentThemeData.Load(loadAllPods);
        }

        // The gantries come from the current theme's object list after all loads have finished,
        // even in dev mode, where every theme was loaded.
        CurrentStartGantry = CurrentThemeData.ObjectList.GetStartGantry();
        CurrentFinishGantry = CurrentThemeData.ObjectList.GetFinishGantry();
    }

    /// <summary>
    /// For stuff that should happen after the map is built
    /// </summary>
    public static IEnumerator LoadPostSceneAssets()
    {      
        // Yields a single null, so a caller waiting on it resumes after one step and nothing is
        // loaded.
        yield return null;
    }

    public static void ReleaseAssets()
    {
        // The null check uses the field, not the asserting getter, so calling this before a theme
        // is set simply does nothing.
        if (Helpers.IsNotNull(_currentTheme))
        {
            // This mirrors LoadPreSceneAssets: a dev theme releases every registered theme, and
            // any other theme releases only itself.
            if (CurrentThemeData.IsDev)
            {
                var themeDataEnum = _themeDataDictionary.GetEnumerator();
                while(themeDataEnum.MoveNext())
                {
                    themeDataEnum.Current.Value.Release();
                }
                themeDataEnum.Dispose();
                
            }
            else
            {
                CurrentThemeData.Release();
            }
        }
    }

    public static void InitializeThemeData(ThemeData[] orderedThemes)
    {
        // Re-initialising replaces the registry. A duplicate ID in the array makes Add throw,
        // leaving the dictionary partly filled.
        _themeDataDictionary.Clear();

        for (int i = 0; i < orderedThemes.Length; ++i)
        {
            var theme = orderedThemes[i];
            _themeDataDictionary.Add(theme.ID, theme);            
        }

        // Initialize the visual data for the front-end
        if (Application.isPlaying)
        {
            
            // Front-end data is only published in play mode. The ThemeData array is passed as
            // IOrderableMenuItem[] through array covariance.
            Singleton<FraggleCommonManager>.Instance.Themes = ProcessMenuData(orderedThemes);

            // Scene paths are built in the same order as the array, so index i matches carousel
            // item i.
            List<string> themeSceneNames = new(orderedThemes.Length);
            for (int i = 0; i < orderedThemes.Length; i++)
            {
                themeSceneNames.Add(orderedThemes[i].ScenePath);
            }

            Singleton<FraggleCommonManager>.Instance.ThemeScenePaths = themeSceneNames;
        }
    }

    public static CarouselItemData[] ProcessMenuData(IOrderableMenuItem[] orderedItems)
    {
        var carouselItemData = new CarouselItemData[orderedItems.Length];

        for (int i = 0; i < carouselItemData.Length; ++i)
        {
            var item = orderedItems[i];          
            // Each entry takes its ID from the item itself, so carousel data always carries the
            // matching theme ID.
            carouselItemData[i] = item.CarouselItemData;
            carouselItemData[i].ID = item.ID;           
        }

        return carouselItemData;
    }

    public static ThemeData GetDevTheme()
    {
        // This uses the indexer, so it throws KeyNotFoundException when no dev theme is
        // registered, unlike GetAvailableThemeData, which returns null.
        return _themeDataDictionary[DevThemeID];
    }
}
