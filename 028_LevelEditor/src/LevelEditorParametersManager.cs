/*
 * Scene singleton that supplies level editor objects with parameter data: colour swatches from
 * theme colour switchers, balloon texture patterns, legacy projectile prefabs and size labels.
 * Awake registers the instance and, outside the level editor, falls back to the current theme's
 * colour switcher when none is assigned. Colour lookups use the assigned switcher first, then the
 * current theme, or, under the dev theme, a merged result built from every theme. Texture lookups
 * are driven by the legacy bit flags on each placeable object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LevelEditor.Runtime.ScriptableObjects.ColourSwitcher;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

using Helpers = Albenia.Framework.Helpers;

public class LevelEditorParametersManager : MonoBehaviour
{
    /// <summary>
    /// Read with HasFlag on each object's ParameterTypes. Every named value occupies a distinct bit
    /// except ColourSwap, which has value 1 like VanillaColours, so HasFlag cannot tell those two
    /// apart.
    /// </summary>
    [Flags]
    public enum LegacyParameterTypes
    {
        None = 0,
        VanillaColours = 1 << 0,
        WinterColours = 1 << 1,
        MultipleSizes = 1 << 2,
        ConveyorBeltDirection = 1 << 3,
        ConveyorColours = 1 << 4,
        VanillaBalloonColours = 1 << 5,
        [Obsolete("Please use LevelEditorAmmoTypeParameter")]
        AmmoType = 1 << 6,
        OnOff = 1 << 7,
        WheelMaze = 1 << 8,
        MedievalColours = 1 << 9,
        MedievalBalloonColours = 1 << 10,
        BreakColours = 1 << 11,
        [Obsolete("Please use LevelEditorStyleParameter")]
        BreakTextures = 1 << 12,
        [Obsolete("Please use LevelEditorTriggerableParameter")]
        ActivationMode = 1 << 13,
        [Obsolete("Please use LevelEditorCardinalDirectionParameter")]
        CardinalDirection = 1 << 14,
        [Obsolete("Please use LevelEditorCooldownParameter")]
        Cooldown = 1 << 15,
        CompoundSimpleGroups = 1 << 16,
        CompoundAggregateBehaviour = 1 << 17,
        TurnstileType = 1 << 18,
        [Obsolete("Please use the settings on LevelEditorDrawableData")]
        FloorDepth = 1 << 19,
        [Obsolete] FloorSurfaceType = 1 << 20,
        [Obsolete("Please use LevelEditorTiltParameter")]
        TiltParameter = 1 << 21,
        [Obsolete("Please use LevelEditorScaleParameter")]
        Scale = 1 << 22,
        [Obsolete("Please use LevelEditorRotationDirectionParameter")]
        RotationDirection = 1 << 23,
        [Obsolete("Please use LevelEditorPowerParameter")]
        Power = 1 << 24,
        [Obsolete("Please use LevelEditorRotationSpeedParameter")]
        RotationSpeed = 1 << 25,
        [Obsolete("Please use LevelEditorStartDelayParameter")]
        StartDelay = 1 << 26,
        [Obsolete("Please use LevelEditorStyleParameter")]
        Style = 1 << 27,
        [Obsolete("Please use LevelEditorPrefabVariantParameter")]
        PrefabVariant = 1 << 28,
        [Obsolete("Please use LevelEditorWeightParameter")]
        Weight = 1 << 29,
        [Obsolete("Please use LevelEditorSwapChildrenParameter")]
        SwapChildren = 1 << 30,
        ColourSwap = 1 << 0
    }

    [Serializable]
    public struct ConveyorSpeeds
    {
        public string name;
        public float  speed;
    }

    [Header("Colours")]
    [SerializeField] private LevelEditorColourSwitcherTheme _colourTheme;

    [Serializable]
    public struct TexturePattern
    {
        public Sprite  patternSprite;
        public Texture texture;
    }

    [Header("Hot Air Balloon Textures")] 
    public TexturePattern[] _vanillaBalloonTextures;

    public TexturePattern[] _medievalBalloonTextures;

    /// <summary>
    /// FormerlySerializedAs lets Unity load data stored under the listed field name into this
    /// field.
    /// </summary>
    [Header("Legacy Loading - Do Not Delete")]
    [FormerlySerializedAs("_cannonProjectiles")]
    public GameObject[] _cannonProjectiles;

    [Header("Wheel Maze Textures")]
    public TexturePattern[] _wheelMazeTextures;

    [Header("Size Labels")] 
    public string extraSmallLabel;
    [Space(0.1f)]
    public string smallLabel;
    [Space(0.1f)]
    public string mediumLabel;
    [Space(0.1f)]
    public string largeLabel;
    [Space(0.1f)]
    public string extraLargeLabel;

    [SerializeField]
    private LevelEditorParameterOrderList _defaultOrderList;
    public  LevelEditorParameterOrderList DefaultOrderList => _defaultOrderList;

    #region Singleton

    private static LevelEditorParametersManager _instance;

    /// <summary>
    /// Set in Awake and never cleared here, so it is null before the first instance wakes and
    /// refers to the most recently awakened instance if several exist.
    /// </summary>
    public static LevelEditorParametersManager Instance
    {
        get { return _instance; }
    }

    #endregion
    private void Awake()
    {
        _instance = this;
        // Fetch the value we're targeting.
        bool isTargetNull = Helpers.IsNull(_colourTheme) && !Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor;
        // The theme fallback runs only when no switcher is assigned and the editor is not active.
        // Inside the level editor the field stays null, and GetColourSwatchInfo falls through to
        // GetSwatchInfo.
        if (isTargetNull)
        {
            var theme = ThemeManager.CurrentThemeData;
            if (Helpers.IsNotNull(theme))
            {
                // Target SO
                _colourTheme = theme.ColourSwitcher;
                if (Helpers.IsNull(_colourTheme))
                {
                    // Only logs; _colourTheme stays null and later lookups go through
                    // GetSwatchInfo.
                    GDbg.DebugLogError($"[LevelEditorParametersManager] Colour switcher reference is null on {theme.ID} ThemeData SO.");
                }
            }
        }
    }

    /// <summary>
    /// Uses the switcher fixed in the inspector or in Awake if there is one, otherwise resolves
    /// against whatever theme is current at call time.
    /// </summary>
    public LevelEditorColourSwitcherSwatchInfo GetColourSwatchInfo(LevelEditorPlaceableObject obj)
    {
        if (Helpers.IsNotNull(_colourTheme))
        {
            return _colourTheme.GetSwatchInfo(obj.Renderers);
        }

        return GetSwatchInfo(obj.Renderers); // Fallback to current theme data.
    }
    
    /// <summary>
    /// Returns null when the options singleton is absent or the current non-dev theme has no colour
    /// switcher, so callers must handle null.
    /// </summary>
    public LevelEditorColourSwitcherSwatchInfo GetSwatchInfo(List<Renderer> renderers)
    {
        LevelEditorColourSwitcherSwatchInfo info = null;

        if (Helpers.IsNotNull(LevelEditorOptionsSingleton.Instance))
        {
            if (!ThemeManager.IsDevTheme)
            {
                var targetTheme = ThemeManager.CurrentThemeData.ColourSwitcher;
                if (Helpers.IsNotNull(targetTheme))
                {
                    info = targetTheme.GetSwatchInfo(renderers);
                }
            }
            else
            {
                // Use the DevTheme colour switcher which includes data from all themes
                info = GetAllThemesSwatchInfo(renderers);
            }
        }

        return info;
    }

    private LevelEditorColourSwitcherSwatchInfo _allThemeSwatchInfo = null;
    /// <summary>
    /// Example: with themes A and B, if A yields null and B yields info, B's info becomes the base;
    /// if both yield info, A's object gets B's materials appended to its Materials list. The merged
    /// result is cached on the first non-null build and returned for every later call, whatever
    /// renderers are passed. A null result is not cached, so the merge is retried next time.
    /// </summary>
    private LevelEditorColourSwitcherSwatchInfo GetAllThemesSwatchInfo(List<Renderer> renderers)
    {
        if (_allThemeSwatchInfo != null)
        {
            return _allThemeSwatchInfo;
        }

        // Build list of all colour switchers
        var themes = new List<LevelEditorColourSwitcherTheme>();
        foreach (var pair in ThemeManager.AllThemeDataDictionary)
        {
            var themeData = pair.Value;
            if(Helpers.IsNotNull(themeData) && Helpers.IsNotNull(themeData.ColourSwitcher)) 
                themes.Add(themeData.ColourSwitcher);
        }

        // Go through each theme and extract colour data from the renderers.
        LevelEditorColourSwitcherSwatchInfo allThemesSwatchInfo = null;
        foreach (var theme in themes)
        {
            LevelEditorColourSwitcherSwatchInfo info = theme.GetSwatchInfo(renderers);
            if (allThemesSwatchInfo == null)
            {
                allThemesSwatchInfo = info;
            }
            else if (info != null)
            {
                allThemesSwatchInfo.Materials.AddRange(info.Materials);
            }
        }
        _allThemeSwatchInfo = allThemesSwatchInfo;

        return _allThemeSwatchInfo;
    }

    private Dictionary<string, List<GameObject>> _objectNameToSizesMap = new Dictionary<string, List<GameObject>>();

    private Dictionary<string, List<GameObject>> _turnstileNameToTypeMap = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Also true for BreakTextures, although GetAllowedObjectTextures adds nothing for that flag,
    /// so an object with only that flag gets an empty list.
    /// </summary>
    public bool HasAnyTexturePatternParameter(LevelEditorPlaceableObject obj)
    {
        return (obj.ParameterTypes.HasFlag(LegacyParameterTypes.VanillaBalloonColours) ||
                obj.ParameterTypes.HasFlag(LegacyParameterTypes.MedievalBalloonColours) ||
                obj.ParameterTypes.HasFlag(LegacyParameterTypes.BreakTextures));
    }

    /// <summary>
    /// Concatenates vanilla patterns and then medieval patterns when both flags are set. A new list
    /// is built on each call, so callers may modify it.
    /// </summary>
    public List<TexturePattern> GetAllowedObjectTextures(LevelEditorPlaceableObject obj)
    {
        var textures = new List<TexturePattern>(); 
        if (obj.ParameterTypes.HasFlag(LegacyParameterTypes.VanillaBalloonColours))
        {
            textures.AddRange(_vanillaBalloonTextures);
        }

        if (obj.ParameterTypes.HasFlag(LegacyParameterTypes.MedievalBalloonColours))
        {
            textures.AddRange(_medievalBalloonTextures);
        }
        return textures;
    }
}
