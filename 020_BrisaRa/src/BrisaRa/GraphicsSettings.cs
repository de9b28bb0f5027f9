/*
 * Keeps the player's graphics, display, gameplay and language settings and moves them between
 * PlayerPrefs, the UI and Unity. LoadSettings fills private backing fields from
 * PlayerPrefsSerializer. Property setters do not touch those fields: they stage edits in
 * _modifiedValues, and the getters return a staged edit ahead of the loaded value. SaveSettings
 * writes only the staged keys, copies the effective values back into the fields, commits
 * PlayerPrefs and clears the staging dictionary. ApplySettings pushes the effective values into
 * Unity's screen, quality and post-processing state. LoadSettings must run before the properties
 * are read; until then the fields hold C# defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Localisation;
using MIVAREX.Utility;
using FG.Common;
using Catapult.Network.Gateway;
using Events;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

namespace BrisaRa {
    
    /// <summary>
    /// One instance owns a pair of values per setting: the loaded or saved value in a backing
    /// field, and an optional pending edit in _modifiedValues keyed by Keys.Prefs.
    /// </summary>
    public class GraphicsSettings {

        /// <summary>
        /// Fallbacks passed to PlayerPrefsSerializer.Load in LoadSettings when a key has no stored
        /// value. Enum defaults are cast to int there, because the enums are stored by ordinal.
        /// </summary>
        public const bool DefaultWindowed = false;
        public const bool DefaultVSync = true;
        public const TextureQualityLevel DefaultTextureQuality = TextureQualityLevel.Full;
        public const ShadowsQualityLevel DefaultShadowsQuality = ShadowsQualityLevel.Medium;
        public const bool DefaultShadowsEnabled = true;
        public const bool DefaultMotionBlur = false;
        public const bool DefaultBloom = true;
        public const bool DefaultDepthOfField = false;
        public const AmbientOcclusionLevels DefaultAmbientOcclusion = AmbientOcclusionLevels.None;
        public const AntialiasingLevels DefaultAntialiasing = AntialiasingLevels.LowSMAA;
        public const bool DefaultAnisotropicFiltering = true;
        public const ScreenSpaceReflectionsLevels DefaultScreenSpaceReflections = ScreenSpaceReflectionsLevels.None;

        public const bool DefaultFallFeed = true;
        public const FallFeedFontSize DefaultFallFeedFontSize = FallFeedFontSize.Medium;
        /// <summary>
        /// A null region id is what LoadSettings yields for a player who has never stored one.
        /// </summary>
        public const string DefaultServerRegionCmsId = null;
        public const bool DefaultShowSquadLeaderboard = true;
        public const bool DefaultEnable3DMenuBackground = true;
        public const bool DefaultStaticMenuBackground = false;
        public const bool DefaultAutoHang = false;
        public const bool DefaultShowCrownPrompt = true;
        public const bool DefaultSpectatorCountPrompt = true;
        public const bool DefaultLicensedMusic = true;
        public const bool DefaultOnlineNotificationEnabled = false;

        /// <summary>
        /// Custom is ordinal 3 of GraphicPresets. It is stored as an int, so it stays valid only
        /// while the enum keeps that order.
        /// </summary>
        public const GraphicPresets DefaultGraphicPreset = GraphicPresets.Custom;
        public const int DefaultTargetFrameRate = 60;
        public const int ReferenceResolutionH = 1080; // Reference height for choosing the best 16:9 resolution based on height

        // Portrait mode is currently not supported, so set a safe default.
        private const int PortraitModeSafeWidth  = 1024;
        private const int PortraitModeSafeHeight = 768;

        private const int Ps4QualityLevel    = 3;
        private const int Ps4ProQualityLevel = 4;

        private const int Xb1QualityLevel  = 7;
        private const int Xb1XQualityLevel = 8;

        /// <summary>
        /// All enums below that are persisted are saved as (int) casts in SaveSettings and read
        /// back with casts in LoadSettings. Reordering or inserting members changes what existing
        /// saved values mean.
        /// </summary>
        public enum FallFeedFontSize {
            Small,
            Medium,
            Large
        }

        public enum GraphicPresets {
            Low,
            Medium,
            High,
            Custom
        }

        /// <summary>
        /// ApplyQualitySettings depends on this order. masterTextureLimit = (member count - 1) -
        /// ordinal, so Full (1) gives limit 0, full size, and Half (0) gives limit 1, one mip level
        /// down.
        /// </summary>
        public enum TextureQualityLevel {
            Half,
            Full
        }

        public enum ShadowsQualityLevel {
            Low,
            Medium,
            High
        }

        public enum AmbientOcclusionLevels {
            None,
            SAO,
            MSVO
        }

        public enum AntialiasingLevels {
            None,
            FXAA,
            LowSMAA,
            MedSMAA,
            HighSMAA
        }

        /// <summary>
        /// Static, so every GraphicsSettings instance and any reader of this field share one value.
        /// It is only refreshed when ApplyQualitySettings runs, not when the Antialiasing property
        /// is set.
        /// </summary>
        public static AntialiasingLevels AntialiasingSetting = AntialiasingLevels.LowSMAA;

        public enum ScreenSpaceReflectionsLevels {
            None,
            Medium,
            High,
            Ultra
        }

        /// <summary>
        /// Not persisted through PlayerPrefsSerializer. LoadSettings reads it from
        /// LocalisationUtils, and SaveSettings pushes it back through SetLanguageAndLocalePrefs.
        /// </summary>
        public enum Language
        {
            English,
            German,
            Spanish,
            SpanishLATAM,
            French,
            Italian,
            Japanese,
            Korean,
            Polish,
            Portuguese,
            Russian,
            ChineseSM,
            ChineseTR
        }

        /// <summary>
        /// Returns the staged edit if one exists, otherwise the loaded value passed in by the
        /// property getter. The cast unboxes the object stored by ModifySetting, so the key must
        /// only ever be staged through the property of matching type.
        /// </summary>
        private T GetSetting<T>(Keys.Prefs prefKey, T loadedValue)
        {
            return _modifiedValues.ContainsKey(prefKey) ? (T) _modifiedValues[prefKey] : loadedValue;
        }

        /// <summary>
        /// Overwrites any earlier staged edit for the key. Setting a value equal to the loaded one
        /// still counts as modified and will be written on the next SaveSettings.
        /// </summary>
        private void ModifySetting(Keys.Prefs prefKey, object newValue)
        {
            _modifiedValues[prefKey] = newValue;
        }

        /// <summary>
        /// Every staged property below follows the same pattern: the getter is GetSetting over its
        /// backing field, and the setter is ModifySetting. Assigning a property never changes the
        /// backing field or PlayerPrefs until SaveSettings. The pref key name does not always match
        /// the property name; here it is ServerRegionId.
        /// </summary>
        public string ServerRegionCmsId {
            get { return GetSetting(Keys.Prefs.ServerRegionId, _serverRegionCmsId); } 
            set { ModifySetting(Keys.Prefs.ServerRegionId, value); } 
        }

        public bool FallFeed {
            get { return GetSetting(Keys.Prefs.FallFeed, _fallFeed); } 
            set { ModifySetting(Keys.Prefs.FallFeed, value); } 
        }

        public FallFeedFontSize FallFeedFontSizeSetting {
            get { return GetSetting(Keys.Prefs.FallFeedFontSize, _fallFeedFontSizeSetting); } 
            set { ModifySetting(Keys.Prefs.FallFeedFontSize, value); } 
        }
        /// <summary>
        /// Plain field with no staging. An assignment is live immediately and is not undone by
        /// skipping SaveSettings, though the locale override only happens in SaveSettings.
        /// </summary>
        public Language LanguageSetting;
        public bool LicensedMusic {
            get { return GetSetting(Keys.Prefs.LicensedMusic, _licensedMusic); } 
            set { ModifySetting(Keys.Prefs.LicensedMusic, value); }
        }

        public bool OnlineNotificationEnabled {
            get { return GetSetting(Keys.Prefs.OnlineNotificationEnabled, _onlineNotificationEnabled); } 
            set { ModifySetting(Keys.Prefs.OnlineNotificationEnabled, value); } 
        }

        public GraphicPresets GraphicPreset {
            get { return GetSetting(Keys.Prefs.GraphicPreset, _graphicPreset); } 
            set { ModifySetting(Keys.Prefs.GraphicPreset, value); }
        }

        public TextureQualityLevel TextureQuality {
            get { return GetSetting(Keys.Prefs.TextureQuality, _textureQuality); } 
            set { ModifySetting(Keys.Prefs.TextureQuality, value); }
        }

        public AmbientOcclusionLevels AmbientOcclusion {
            get { return GetSetting(Keys.Prefs.AmbientOcclusion, _ambientOcclusion); } 
            set { ModifySetting(Keys.Prefs.AmbientOcclusion, value); }
        }

        public AntialiasingLevels Antialiasing {
            get { return GetSetting(Keys.Prefs.Antialiasing, _antialiasing); } 
            set { ModifySetting(Keys.Prefs.Antialiasing, value); }
        }

        /// <summary>
        /// Width, height and refresh rate are stored as three separate keys. LoadSettings and
        /// ApplyResolutionSettings treat them as one triple that must match an entry of
        /// Screen.resolutions exactly.
        /// </summary>
        public int ResolutionW {
            get { return GetSetting(Keys.Prefs.ResolutionW, _resolutionW); } 
            set { ModifySetting(Keys.Prefs.ResolutionW, value); }
        }

        public int ResolutionH {
            get { return GetSetting(Keys.Prefs.ResolutionH, _resolutionH); } 
            set { ModifySetting(Keys.Prefs.ResolutionH, value); }
        }

        public int ResolutionHz {
            get { return GetSetting(Keys.Prefs.ResolutionHz, _resolutionHz); } 
            set { ModifySetting(Keys.Prefs.ResolutionHz, value); }
        }

        public bool Windowed {
            get { return GetSetting(Keys.Prefs.Windowed, _windowed); } 
            set { ModifySetting(Keys.Prefs.Windowed, value); }
        }

        public bool VSync {
            get { return GetSetting(Keys.Prefs.VSync, _vSync); } 
            set { ModifySetting(Keys.Prefs.VSync, value); }
        }

        /// <summary>
        /// Sent to Application.targetFrameRate in ApplyVSyncAndFrameRateSettings.
        /// </summary>
        public int TargetFrameRate {
            get { return GetSetting(Keys.Prefs.TargetFrameRate, _targetFrameRate); } 
            set { ModifySetting(Keys.Prefs.TargetFrameRate, value); }
        }

        public ShadowsQualityLevel ShadowsQuality {
            get { return GetSetting(Keys.Prefs.ShadowsQuality, _shadowsQuality); } 
            set { ModifySetting(Keys.Prefs.ShadowsQuality, value); }
        }

        /// <summary>
        /// Independent of ShadowsQuality. When false, ApplyQualitySettings disables shadows
        /// whatever quality tier is selected.
        /// </summary>
        public bool ShadowsEnabled {
            get { return GetSetting(Keys.Prefs.ShadowsEnabled, _shadowsEnabled); } 
            set { ModifySetting(Keys.Prefs.ShadowsEnabled, value); }
        }

        public bool MotionBlur {
            get { return GetSetting(Keys.Prefs.MotionBlur, _motionBlur); } 
            set { ModifySetting(Keys.Prefs.MotionBlur, value); }
        }

        public bool Bloom {
            get { return GetSetting(Keys.Prefs.Bloom, _bloom); } 
            set { ModifySetting(Keys.Prefs.Bloom, value); }
        }

        public bool DepthOfField {
            get { return GetSetting(Keys.Prefs.DepthOfField, _depthOfField); } 
            set { ModifySetting(Keys.Prefs.DepthOfField, value); }
        }

        public ScreenSpaceReflectionsLevels ScreenSpaceReflections {
            get { return GetSetting(Keys.Prefs.ScreenSpaceReflections, _screenSpaceReflections); } 
            set { ModifySetting(Keys.Prefs.ScreenSpaceReflections, value); }
        }

        public bool AnisotropicFiltering {
            get { return GetSetting(Keys.Prefs.AnisotropicFiltering, _anisotropicFiltering); } 
            set { ModifySetting(Keys.Prefs.AnisotropicFiltering, value); }
        }

        public bool SquadLeaderboard {
            get { return GetSetting(Keys.Prefs.ShowSquadLeaderboard, _squadLeaderboard); } 
            set { ModifySetting(Keys.Prefs.ShowSquadLeaderboard, value); }
        }

        public bool Enable3DMenuBackground {
            get { return GetSetting(Keys.Prefs.Enable3DMenuBackground, _enable3DMenuBackground); } 
            set { ModifySetting(Keys.Prefs.Enable3DMenuBackground, value); }
        }

        public bool StaticMenuBackground {
            get { return GetSetting(Keys.Prefs.StaticMenuBackground, _staticMenuBackground); } 
            set { ModifySetting(Keys.Prefs.StaticMenuBackground, value); }
        }

        /// <summary>
        /// Besides being stored, this value is copied into a static flag on
        /// FallGuysCharacterControllerInput by ApplyAutoHangSetting, which runs at load, at save
        /// and at account-based initialisation.
        /// </summary>
        public bool AutoHang {
            get { return GetSetting(Keys.Prefs.AutoHang, _autoHang); } 
            set { ModifySetting(Keys.Prefs.AutoHang, value); }
        }

        public bool CrownPrompt {
            get { return GetSetting(Keys.Prefs.CrownPrompt, _crownPrompt); } 
            set { ModifySetting(Keys.Prefs.CrownPrompt, value); }
        }

        public bool SpectatorCount {
            get { return GetSetting(Keys.Prefs.SpectatorCount, _spectatorCount); } 
            set { ModifySetting(Keys.Prefs.SpectatorCount, value); }
        }

        /// <summary>
        /// Evaluated on every access. With no PlatformServices.Current it reports true. Otherwise
        /// it asks the platform for the CrossPlatformFriends permission each time.
        /// </summary>
        public static bool PlatformCrossplayMatchmakingEnabled {
            get {
                if (PlatformServices.Current != null) {
                    return PlatformServices.Current.PlatformInterfaceProvider.CheckUserPermission(PlatformPermissions.CrossPlatformFriends);
                }
                return true;
            }
        }

        /// <summary>
        /// The player's choice only takes effect when the platform also allows it. For example,
        /// stored true with permission denied reads as false.
        /// </summary>
        public bool CrossplayMatchmaking => PlatformCrossplayMatchmakingEnabled && _crossplayMatchmaking;

        /// <summary>
        /// Private staged value behind CrossplayMatchmaking. It can only be changed through
        /// SetCrossplayMatchmaking, so every change is paired with a broadcast event.
        /// </summary>
        private bool _crossplayMatchmaking {
            get { return GetSetting(Keys.Prefs.CrossplayMatchmaking, _crossplayMatchmakingInternal); }
            set { ModifySetting(Keys.Prefs.CrossplayMatchmaking, value); }
        }

        /// <summary>
        /// Used to track the most recently-changed, not-yet-saved setting values that differ from the saved values.
        /// </summary>
        private Dictionary<Keys.Prefs, object> _modifiedValues = new Dictionary<Keys.Prefs, object>();

        /// <summary>
        /// Backing fields hold the last loaded or saved values. LoadSettings fills them,
        /// SaveSettings overwrites them with the effective values, and the getters fall back to
        /// them when no edit is staged.
        /// </summary>
        private string _serverRegionCmsId;
        private bool _fallFeed;
        private FallFeedFontSize _fallFeedFontSizeSetting;
        private bool _licensedMusic;
        private bool _onlineNotificationEnabled;
        private GraphicPresets _graphicPreset;
        private TextureQualityLevel _textureQuality;
        private AmbientOcclusionLevels _ambientOcclusion;
        private AntialiasingLevels _antialiasing;
        private int _resolutionW;
        private int _resolutionH;
        private int _resolutionHz;
        private bool _windowed;
        private bool _vSync;
        private int _targetFrameRate;
        private ShadowsQualityLevel _shadowsQuality;
        private bool _shadowsEnabled;
        private bool _motionBlur;
        private bool _bloom;
        private bool _depthOfField;
        private ScreenSpaceReflectionsLevels _screenSpaceReflections;
        private bool _anisotropicFiltering;
        private bool _squadLeaderboard;
        private bool _enable3DMenuBackground;
        private bool _staticMenuBackground;
        private bool _autoHang;
        private bool _crownPrompt;
        private bool _spectatorCount;
        private bool _crossplayMatchmakingInternal;

        /// <summary>
        /// Supplied by the constructor and may be null. ApplyPostProcessingSettings checks for null
        /// and skips all post-processing changes in that case.
        /// </summary>
        private PostProcessProfile _PCPostProcessProfile = null;

        /// <summary>
        /// Reads nothing from PlayerPrefs. Call LoadSettings before using the properties.
        /// </summary>
        public GraphicsSettings(PostProcessProfile PCProcessProfile) {
            _PCPostProcessProfile = PCProcessProfile;
        }

        /// <summary>
        /// Assigns backing fields directly instead of going through setters, so loading never
        /// stages edits and a later SaveSettings does not rewrite unchanged keys.
        /// </summary>
        public void LoadSettings() {
            _graphicPreset  = (GraphicPresets) PlayerPrefsSerializer.Load<int>(Keys.Prefs.GraphicPreset, (int) DefaultGraphicPreset);
            // 0 is the fallback for all three values, so a first run yields 0x0@0. That never
            // matches a supported mode, so it is replaced by GetDefaultResolution below.
            _resolutionW    = PlayerPrefsSerializer.Load(Keys.Prefs.ResolutionW,  0);
            _resolutionH    = PlayerPrefsSerializer.Load(Keys.Prefs.ResolutionH,  0);
            _resolutionHz   = PlayerPrefsSerializer.Load(Keys.Prefs.ResolutionHz, 0);

            QualitySettings.skinWeights = SkinWeights.FourBones;

            // When the platform reports no modes, the stored triple is kept as read, possibly
            // zeros. GetDefaultResolution cannot be called with an empty array.
            if (Screen.resolutions.Length != 0) {
                Resolution[] resolutions = Screen.resolutions;

                if (FindResolution(resolutions, _resolutionW, _resolutionH, _resolutionHz) < 0) {
                    Resolution resolution = GetDefaultResolution(resolutions);
                    _resolutionW  = resolution.width;
                    _resolutionH  = resolution.height;
                    _resolutionHz = resolution.refreshRate;
                }
            }

            _windowed                    = PlayerPrefsSerializer.Load(Keys.Prefs.Windowed,     DefaultWindowed);
            _vSync                       = PlayerPrefsSerializer.Load(Keys.Prefs.VSync,        DefaultVSync);
            _targetFrameRate             = PlayerPrefsSerializer.Load(Keys.Prefs.TargetFrameRate, DefaultTargetFrameRate);
            _textureQuality              = (TextureQualityLevel)     PlayerPrefsSerializer.Load(Keys.Prefs.TextureQuality,              (int)      DefaultTextureQuality);
            _shadowsQuality              = (ShadowsQualityLevel)     PlayerPrefsSerializer.Load(Keys.Prefs.ShadowsQuality,              (int)      DefaultShadowsQuality);
            _shadowsEnabled              =                           PlayerPrefsSerializer.Load(Keys.Prefs.ShadowsEnabled,                         DefaultShadowsEnabled);
            _motionBlur                  =                           PlayerPrefsSerializer.Load(Keys.Prefs.MotionBlur,                             DefaultMotionBlur);
            _bloom                       =                           PlayerPrefsSerializer.Load(Keys.Prefs.Bloom,                                  DefaultBloom);
            _depthOfField                =                           PlayerPrefsSerializer.Load(Keys.Prefs.DepthOfField,                           DefaultDepthOfField);
            _ambientOcclusion            = (AmbientOcclusionLevels) PlayerPrefsSerializer.Load(Keys.Prefs.AmbientOcclusion,              (int)      DefaultAmbientOcclusion);
            _antialiasing                = (AntialiasingLevels)     PlayerPrefsSerializer.Load(Keys.Prefs.Antialiasing,                  (int)      DefaultAntialiasing);
            _anisotropicFiltering        =                           PlayerPrefsSerializer.Load(Keys.Prefs.AnisotropicFiltering,                  DefaultAnisotropicFiltering);
            _screenSpaceReflections      = (ScreenSpaceReflectionsLevels) PlayerPrefsSerializer.Load(Keys.Prefs.ScreenSpaceReflections,   (int)      DefaultScreenSpaceReflections);
            // Takes the language from LocalisationUtils' current codes, not from a PlayerPrefs
            // key.
            LanguageSetting              = GetSelectedLanguage();
            _licensedMusic               =                           PlayerPrefsSerializer.Load(Keys.Prefs.LicensedMusic,                         DefaultLicensedMusic);
            // The fallback is the property's current value: a staged edit if there is one,
            // otherwise the backing field, which is false before the first load.
            _onlineNotificationEnabled  =                            PlayerPrefsSerializer.Load(Keys.Prefs.OnlineNotificationEnabled,             OnlineNotificationEnabled );
            // When no choice is stored, the fallback is whether the platform currently permits
            // cross-platform friends.
            _crossplayMatchmakingInternal =                          PlayerPrefsSerializer.Load(Keys.Prefs.CrossplayMatchmaking,                  PlatformCrossplayMatchmakingEnabled);
            _fallFeed                    =                           PlayerPrefsSerializer.Load(Keys.Prefs.FallFeed,                              DefaultFallFeed);
            _fallFeedFontSizeSetting     = (FallFeedFontSize)        PlayerPrefsSerializer.Load(Keys.Prefs.FallFeedFontSize,            (int)     DefaultFallFeedFontSize);
            _enable3DMenuBackground      =                           PlayerPrefsSerializer.Load(Keys.Prefs.Enable3DMenuBackground,                DefaultEnable3DMenuBackground);
            _staticMenuBackground        =                           PlayerPrefsSerializer.Load(Keys.Prefs.StaticMenuBackground,                    DefaultStaticMenuBackground);
            _serverRegionCmsId           =                           PlayerPrefsSerializer.Load(Keys.Prefs.ServerRegionId,                          DefaultServerRegionCmsId);
            _squadLeaderboard            =                           PlayerPrefsSerializer.Load(Keys.Prefs.ShowSquadLeaderboard,                   DefaultShowSquadLeaderboard);
            _autoHang                    =                           PlayerPrefsSerializer.Load(Keys.Prefs.AutoHang,                  DefaultAutoHang);
            // Must follow the _autoHang load so the controller flag reflects the stored value. It
            // reads the AutoHang property, so a staged edit would still win here.
            ApplyAutoHangSetting();
            _crownPrompt                 =                           PlayerPrefsSerializer.Load(Keys.Prefs.CrownPrompt,                 DefaultShowCrownPrompt);
            _spectatorCount              =                           PlayerPrefsSerializer.Load(Keys.Prefs.SpectatorCount,  DefaultSpectatorCountPrompt);
        }

        /// <summary>
        /// Each SetSettingPrefIfChanged call writes the key only if it is staged, and returns the
        /// effective value so the backing field catches up in the same statement. Enums go through
        /// int casts to match the Load&lt;int&gt; calls in LoadSettings. Ordering matters only at
        /// the end: every field must be updated before _modifiedValues is cleared.
        /// </summary>
        public void SaveSettings() {

            // Record any unsaved changes.
            _graphicPreset                = SetSettingPrefIfChanged(Keys.Prefs.GraphicPreset,                GraphicPreset);
            _resolutionW                  = SetSettingPrefIfChanged(Keys.Prefs.ResolutionW,                  ResolutionW);
            _resolutionH                  = SetSettingPrefIfChanged(Keys.Prefs.ResolutionH,                  ResolutionH);
            _resolutionHz                 = SetSettingPrefIfChanged(Keys.Prefs.ResolutionHz,                 ResolutionHz);
            _windowed                     = SetSettingPrefIfChanged(Keys.Prefs.Windowed,                     Windowed);
            _vSync                        = SetSettingPrefIfChanged(Keys.Prefs.VSync,                        VSync);
            _targetFrameRate              = SetSettingPrefIfChanged(Keys.Prefs.TargetFrameRate,              TargetFrameRate);
            _textureQuality               = (TextureQualityLevel)     SetSettingPrefIfChanged(Keys.Prefs.TextureQuality,               (int)      TextureQuality);
            _shadowsQuality               = (ShadowsQualityLevel)     SetSettingPrefIfChanged(Keys.Prefs.ShadowsQuality,               (int)      ShadowsQuality);
            _shadowsEnabled               =                           SetSettingPrefIfChanged(Keys.Prefs.ShadowsEnabled,                         ShadowsEnabled);
            _motionBlur                   =                           SetSettingPrefIfChanged(Keys.Prefs.MotionBlur,                             MotionBlur);
            _bloom                        =                           SetSettingPrefIfChanged(Keys.Prefs.Bloom,                                  Bloom);
            _depthOfField                 =                           SetSettingPrefIfChanged(Keys.Prefs.DepthOfField,                           DepthOfField);
            _ambientOcclusion             = (AmbientOcclusionLevels)  SetSettingPrefIfChanged(Keys.Prefs.AmbientOcclusion,               (int)      AmbientOcclusion);
            _antialiasing                 = (AntialiasingLevels)      SetSettingPrefIfChanged(Keys.Prefs.Antialiasing,                   (int)      Antialiasing);
            _anisotropicFiltering         =                           SetSettingPrefIfChanged(Keys.Prefs.AnisotropicFiltering,                   AnisotropicFiltering);
            _screenSpaceReflections       = (ScreenSpaceReflectionsLevels) SetSettingPrefIfChanged(Keys.Prefs.ScreenSpaceReflections,    (int)      ScreenSpaceReflections);
            // Persists the combined value, not the raw player choice. If the key is staged and the
            // platform denies permission at save time, false is what gets stored.
            _crossplayMatchmakingInternal =                           SetSettingPrefIfChanged(Keys.Prefs.CrossplayMatchmaking,                   CrossplayMatchmaking);
            _fallFeed                     =                           SetSettingPrefIfChanged(Keys.Prefs.FallFeed,                               FallFeed);
            _fallFeedFontSizeSetting      = (FallFeedFontSize)        SetSettingPrefIfChanged(Keys.Prefs.FallFeedFontSize,             (int)     FallFeedFontSizeSetting);
            _licensedMusic                =                           SetSettingPrefIfChanged(Keys.Prefs.LicensedMusic,                          LicensedMusic);
            _onlineNotificationEnabled    =                           SetSettingPrefIfChanged(Keys.Prefs.OnlineNotificationEnabled,              OnlineNotificationEnabled);
            _enable3DMenuBackground       =                           SetSettingPrefIfChanged(Keys.Prefs.Enable3DMenuBackground,                 Enable3DMenuBackground);
            _staticMenuBackground         =                           SetSettingPrefIfChanged(Keys.Prefs.StaticMenuBackground,                   StaticMenuBackground);
            _serverRegionCmsId            =                           SetSettingPrefIfChanged(Keys.Prefs.ServerRegionId,                         ServerRegionCmsId);
            _squadLeaderboard             =                           SetSettingPrefIfChanged(Keys.Prefs.ShowSquadLeaderboard,                   SquadLeaderboard);
            _crownPrompt                  =                           SetSettingPrefIfChanged(Keys.Prefs.CrownPrompt,                            CrownPrompt);
            _spectatorCount               =                           SetSettingPrefIfChanged(Keys.Prefs.SpectatorCount,                         SpectatorCount);

            // AutoHang is handled outside the helper because it also has to refresh the controller
            // flag. The property still returns the staged value here, since the dictionary is not
            // cleared until later.
            if (_modifiedValues.ContainsKey(Keys.Prefs.AutoHang))
            {
                PlayerPrefsSerializer.Set(Keys.Prefs.AutoHang, AutoHang, false);
                ApplyAutoHangSetting();
                _autoHang = AutoHang;
            }

            // Runs on every save whether or not LanguageSetting changed, so the locale override is
            // reasserted each time.
            SetLanguageAndLocalePrefs();

            // The Set calls above pass false as their last argument, and PlayerPrefs are committed
            // once here after all keys are written.
            PlayerPrefsWrapper.Save();
            // After clearing, the getters return the freshly updated backing fields, which now
            // equal what was written.
            _modifiedValues.Clear();
        }

        /// <summary>
        /// Presence in _modifiedValues is the only test, so a value staged back to its loaded value
        /// is still written.
        /// </summary>
        private T SetSettingPrefIfChanged<T>(Keys.Prefs prefKey, T value) {
            if (_modifiedValues.ContainsKey(prefKey))
            {
                PlayerPrefsSerializer.Set(prefKey, value, false);
            }
            return value;
        }

        private void SaveSettingIfFeatureEnabled(bool featureEnabled, Keys.Prefs prefKey, object serializableObject, bool save) {
            if (featureEnabled) {
                PlayerPrefsSerializer.Set(prefKey, serializableObject, save);
            }
        }

        /// <summary>
        /// Reads the AutoHang property rather than _autoHang, so it reflects a pending edit if one
        /// exists.
        /// </summary>
        private void ApplyAutoHangSetting() {
            FallGuysCharacterControllerInput.AutoHangEnabled = AutoHang;
        }

        /// <summary>
        /// The event is broadcast right after staging and before any save. Listeners reading
        /// CrossplayMatchmaking see the new choice combined with the platform permission, but it is
        /// lost unless SaveSettings runs.
        /// </summary>
        public void SetCrossplayMatchmaking(bool value, CrossplayMatchmakingSettingChangedEvent.Reasons reason) {
            _crossplayMatchmaking = value;
            Broadcaster.Instance.Broadcast(new CrossplayMatchmakingSettingChangedEvent(reason));
        }

        /// <summary>
        /// Applies resolution first, then frame pacing, quality and post-processing. With
        /// -forceGraphicsSettings present, none of the four steps run, so vsync, quality and
        /// post-processing are left as they are too.
        /// </summary>
        public void ApplySettings() {

            if (CommandLineUtils.HasCommandLineArg("-forceGraphicsSettings")) {
                // Do not attempt to change resolution when forcing graphics settings via command-line
            } else {
                // Some editor configurations have zero supported resolutions, so this shouldn't crash
                if (Screen.resolutions.Length == 0) {
                    return;
                }
                ApplyResolutionSettings();
                ApplyVSyncAndFrameRateSettings();
                ApplyQualitySettings();
                ApplyPostProcessingSettings();
            }
        }

        /// <summary>
        /// Runs only when no AutoHang key has been stored. It stores one itself with true as its
        /// last argument, so it takes effect at most once and never overrides a choice saved
        /// through SaveSettings.
        /// </summary>
        public void InitializeAutoHangSettingBasedOnAccountCreationDate()
        {
            if (PlayerPrefsWrapper.HasKey(Keys.Get(Keys.Prefs.AutoHang))) return;
            
            bool retrievedPropertyValue = CatapultGatewayConnection.Instance.TryGetAdditionalProperty("CreatedDate", out var createDateTimeString);
            if (!retrievedPropertyValue) 
            {
                GDbg.DebugLogWarning("[GraphicsSettings][InitializeAutoHangSettingBasedOnAccountCreationDate] Catapult Property CreatedDate doesn't exist. Cannot initialize AutoHang setting.");
                return; 
            }

            // A new DateTimeFormatInfo is culture-independent. Only the date separator is set, so
            // parsing does not vary with the device culture.
            DateTimeFormatInfo archaicDateCharacters = new DateTimeFormatInfo { DateSeparator = "/" };
            // The return value is ignored. If parsing fails, createDateTimeValue is
            // DateTime.MinValue, the day difference becomes very large, and the player is treated
            // as an existing one.
            DateTime.TryParse(createDateTimeString, archaicDateCharacters, System.Globalization.DateTimeStyles.None, out DateTime createDateTimeValue);

            var time = BrisaRa.CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();
            // TimeSpan.Days truncates toward zero. An account created 10 hours before the server
            // time gives 0 days and counts as new; one created 30 hours before gives 1 and does
            // not.
            var daysSinceCreateDate = (time - createDateTimeValue).Days;
            var isNewPlayer = daysSinceCreateDate == 0;

            // The backing field is written directly rather than staged, so this value is not in
            // _modifiedValues and a later SaveSettings will not rewrite it on its own.
            _autoHang = isNewPlayer ? CMSGlobalSettings.EnableCharacterAutoHangNewPlayers : CMSGlobalSettings.EnableCharacterAutoHangOldPlayers;
            ApplyAutoHangSetting();
            PlayerPrefsSerializer.Set(Keys.Prefs.AutoHang, AutoHang, true);
        }

        /// <summary>
        /// Reports the profile's current active flag, so it reflects the last
        /// ApplyPostProcessingSettings call, not a staged MotionBlur edit. It returns false when
        /// the profile has no motion blur effect.
        /// </summary>
        public bool UsingMotionBlur() {
            return _PCPostProcessProfile.GetSetting<MotionBlur>()?.active ?? false;
        }

        /// <summary>
        /// Same rule as UsingMotionBlur, applied to the depth-of-field effect.
        /// </summary>
        public bool UsingDepthOfField() {
            return _PCPostProcessProfile.GetSetting<DepthOfField>()?.active ?? false;
        }

        /// <summary>
        /// A vSyncCount of 1 waits for every vertical blank. On standalone platforms Unity ignores
        /// targetFrameRate while vSyncCount is non-zero, so the frame rate cap only matters with
        /// VSync off.
        /// </summary>
        private void ApplyVSyncAndFrameRateSettings() {
            QualitySettings.vSyncCount        = VSync ? 1 : 0;
            Application.targetFrameRate = TargetFrameRate;
        }

        /// <summary>
        /// Corrections go through the property setters, so they are staged and will be persisted by
        /// the next SaveSettings, unlike the corrections made in LoadSettings.
        /// </summary>
        private void ApplyResolutionSettings() {
            Resolution[] resolutions = Screen.resolutions;

            if (FindResolution(resolutions, ResolutionW, ResolutionH, ResolutionHz) < 0) {
                Resolution resolution = GetDefaultResolution(resolutions);
                ResolutionW  = resolution.width;
                ResolutionH  = resolution.height;
                ResolutionHz = resolution.refreshRate;
            }

            // Any portrait triple, such as 1080x1920, is replaced by 1024x768 whether or not that
            // mode is in Screen.resolutions. The refresh rate is kept.
            if (ResolutionH > ResolutionW) {
                ResolutionW = PortraitModeSafeWidth;
                ResolutionH = PortraitModeSafeHeight;
            }

            // When not windowed, FullScreenWindow is used rather than exclusive fullscreen.
            Screen.SetResolution(ResolutionW, ResolutionH, Windowed ? FullScreenMode.Windowed : FullScreenMode.FullScreenWindow, ResolutionHz);
        }

        private void ApplyQualitySettings() {

            // Derived from the enum's member count, which is 2 today, so the highest level always
            // maps to masterTextureLimit 0.
            int maxTextureLevel = Enum.GetValues(typeof(TextureQualityLevel)).Length - 1;
            QualitySettings.masterTextureLimit = maxTextureLevel - (int) TextureQuality;

            // Each tier sets mask mode, resolution, distance and cascades. Low sets no cascade
            // split, so the split last set by Medium or High stays in QualitySettings.
            switch (ShadowsQuality) {
                case ShadowsQualityLevel.Low:
                    QualitySettings.shadowmaskMode     = ShadowmaskMode.Shadowmask;
                    QualitySettings.shadowResolution   = ShadowResolution.Medium;
                    QualitySettings.shadowDistance     = 40.0f;
                    QualitySettings.shadowCascades     = 0;
                    break;

                case ShadowsQualityLevel.Medium:
                    QualitySettings.shadowmaskMode     = ShadowmaskMode.Shadowmask;
                    QualitySettings.shadowResolution   = ShadowResolution.High;
                    QualitySettings.shadowDistance     = 60.0f;
                    QualitySettings.shadowCascades     = 2;
                    QualitySettings.shadowCascade2Split = 0.3090f;
                    break;

                case ShadowsQualityLevel.High:
                    QualitySettings.shadowmaskMode     = ShadowmaskMode.DistanceShadowmask;
                    QualitySettings.shadowResolution   = ShadowResolution.VeryHigh;
                    QualitySettings.shadowDistance     = 60.0f;
                    QualitySettings.shadowCascades     = 2;
                    QualitySettings.shadowCascade2Split = 0.3090f;
                    break;
            }

            // Applied after the tier switch, so disabling shadows wins regardless of
            // ShadowsQuality.
            QualitySettings.shadows                = ShadowsEnabled ? ShadowQuality.All : ShadowQuality.Disable;
            QualitySettings.shadowProjection       = ShadowProjection.StableFit;
            QualitySettings.anisotropicFiltering   = AnisotropicFiltering ? UnityEngine.AnisotropicFiltering.Enable : UnityEngine.AnisotropicFiltering.Disable;
            // Anti-aliasing is not sent to Unity here. It is only published through the static
            // AntialiasingSetting field.
            AntialiasingSetting                    = Antialiasing;

        }

        /// <summary>
        /// Effects missing from the profile are skipped without error. Motion blur, bloom and depth
        /// of field are only switched on or off; their parameters are not touched.
        /// </summary>
        private void ApplyPostProcessingSettings() {

            if (_PCPostProcessProfile == null)
                return;

           SetPostProcessEnabled<MotionBlur>(_PCPostProcessProfile, MotionBlur);
           SetPostProcessEnabled<Bloom>     (_PCPostProcessProfile, Bloom);
           SetPostProcessEnabled<DepthOfField>(_PCPostProcessProfile, DepthOfField);

           AmbientOcclusion ambientOcclusion;
            if (_PCPostProcessProfile.TryGetSettings( out ambientOcclusion )) {
                // The mode is written even when the level is None. In that case the effect is
                // inactive and the mode falls to ScalableAmbientObscurance.
                ambientOcclusion.active     = (AmbientOcclusion != AmbientOcclusionLevels.None);
                ambientOcclusion.mode.value = AmbientOcclusion == AmbientOcclusionLevels.MSVO ? AmbientOcclusionMode.MultiScaleVolumetricObscurance : AmbientOcclusionMode.ScalableAmbientObscurance;
            }

            ScreenSpaceReflections screenSpaceReflections;
            if (_PCPostProcessProfile.TryGetSettings(out screenSpaceReflections)) {
                // Only the active flag changes for None. The preset, iteration count and thickness
                // keep whatever values the profile last had.
                screenSpaceReflections.active    = ScreenSpaceReflections != ScreenSpaceReflectionsLevels.None;
                switch (ScreenSpaceReflections) {
                    case ScreenSpaceReflectionsLevels.Medium:
                        // Higher levels use more ray-march iterations and thinner thickness:
                        // 6/12.0, 12/10.0, 15/5.0.
                        screenSpaceReflections.preset.value = ScreenSpaceReflectionPreset.Custom;
                        screenSpaceReflections.maximumIterationCount.value = 6;
                        screenSpaceReflections.thickness.value = 12.0f;
                        break;
                    case ScreenSpaceReflectionsLevels.High:
                        screenSpaceReflections.preset.value = ScreenSpaceReflectionPreset.Custom;
                        screenSpaceReflections.maximumIterationCount.value = 12;
                        screenSpaceReflections.thickness.value = 10.0f;
                        break;
                    case ScreenSpaceReflectionsLevels.Ultra:
                        screenSpaceReflections.preset.value = ScreenSpaceReflectionPreset.Custom;
                        screenSpaceReflections.maximumIterationCount.value = 15;
                        screenSpaceReflections.thickness.value = 5.0f;
                        break;
                }
            }
        }

        private void SetLanguageAndLocalePrefs()
        {
            // Covers all 13 Language members, so the default branch is reached only by a value
            // cast from outside the enum. Both Chinese variants share "zh" and both Spanish
            // variants share "es"; only the locale code tells them apart.
            switch (LanguageSetting) {
                case Language.English:
                    LocalisationUtils.OverrideDeviceLanguage("en", "en-US");
                    break;
                case Language.French:
                    LocalisationUtils.OverrideDeviceLanguage("fr", "fr-FR");
                    break;
                case Language.German:
                    LocalisationUtils.OverrideDeviceLanguage("de", "de-DE");
                    break;
                case Language.Spanish:
                    LocalisationUtils.OverrideDeviceLanguage("es", "es-ES");
                    break;
                case Language.Russian:
                    LocalisationUtils.OverrideDeviceLanguage("ru", "ru-RU");
                    break;
                case Language.Portuguese:
                    LocalisationUtils.OverrideDeviceLanguage("pt", "pt-BR");
                    break;
                case Language.ChineseSM:
                    LocalisationUtils.OverrideDeviceLanguage("zh", "zh-CN");
                    break;
                case Language.ChineseTR:
                    LocalisationUtils.OverrideDeviceLanguage("zh", "zh-TW");
                    break;
                case Language.Japanese:
                    LocalisationUtils.OverrideDeviceLanguage("ja", "ja-JP");
                    break;
                case Language.Korean:
                    LocalisationUtils.OverrideDeviceLanguage("ko", "ko-KR");
                    break;
                case Language.Italian:
                    LocalisationUtils.OverrideDeviceLanguage("it", "it-IT");
                    break;
                case Language.Polish:
                    LocalisationUtils.OverrideDeviceLanguage("pl", "pl-PL");
                    break;
                case Language.SpanishLATAM:
                    LocalisationUtils.OverrideDeviceLanguage("es", "es-AR");
                    break;
                default:
                    Debug.Log("Language:" + LanguageSetting + " not found, set english by default");
                    LocalisationUtils.OverrideDeviceLanguage("en", "en-US");
                    break;
            }
        }

        /// <summary>
        /// Returns the index of the first entry matching width, height and refresh rate exactly, or
        /// -1 when none match or the array is empty. Callers use only the sign of the result.
        /// </summary>
        public static int FindResolution(Resolution[] resolutions, int resW, int resH, int resHz) {
            int index = -1;
            for (int i = 0; i < resolutions.Length; i++) {
                if (resolutions[i].width == resW && resolutions[i].height == resH && resolutions[i].refreshRate == resHz) {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Returns the resolution closest in height to the 16:9 1080 resolution (@refresh rate), else first supported resolution.
        /// If there are two resolutions equal for height, take the one with greater width.
        /// If they are equal for width, take the one with the greater refresh rate (highest one should always be first so the first one should meet the criteria.)
        /// </summary>
        /// <returns>The test 1080 resolution if found, else the first resolution in the array.</returns>
        public static Resolution GetDefaultResolution(Resolution[] resolutions) {
            // Callers in this class check Screen.resolutions.Length before calling. With an empty
            // array the final resolutions[0] would throw.
            GDbg.assert(resolutions.Length > 0, null, null);
            // The zero-height sentinel starts bestDiffH at 1080, so any mode with height from 1 to
            // 2159 beats it outright. A mode of exactly 2160 ties it and wins on width.
            Resolution bestResolution            = new Resolution { width = 0, height = 0, refreshRate = 0 };
            bool       bestResolutionInitialized = false;
            for (int i = 0; i < resolutions.Length; i++) {
                var curRes = resolutions[i];
                int curDiffH  = Mathf.Abs(curRes.height - ReferenceResolutionH);
                int bestDiffH = Mathf.Abs(bestResolution.height - ReferenceResolutionH);
                // For example, with 1280x720@60, 1920x1080@60 and 2560x1440@60, the differences
                // are 360, 0 and 360, so 1920x1080 wins.
                if (curDiffH < bestDiffH) {
                    bestResolution = curRes;
                    bestResolutionInitialized = true;
                }
                else if (curDiffH == bestDiffH) {
                    if (curRes.width > bestResolution.width) {
                        bestResolution = curRes;
                        bestResolutionInitialized = true;
                    }
                    else if (curRes.width == bestResolution.width) {
                        // Only a strictly greater refresh rate replaces the current best. Of
                        // 1920x1080@60 and 1920x1080@144, @144 is chosen in either order, and
                        // among exact duplicates the first is kept.
                        if (curRes.refreshRate > bestResolution.refreshRate) {
                            bestResolution = curRes;
                            bestResolutionInitialized = true;
                        }
                    }
                }
            }
            // If every mode is taller than 2160 pixels, none beats the sentinel and the first
            // array entry is returned.
            return bestResolutionInitialized ? bestResolution : resolutions[0];
        }

        public static Language GetDefaultLanguage() {
            // Uses the device's own language and locale, ignoring any override made through
            // SetLanguageAndLocalePrefs.
            return GetLanguageFromString(LocalisationUtils.GetLanguageCodeFromDevice(), LocalisationUtils.GetLocaleCodeFromDevice());
        }

        public static Language GetSelectedLanguage() {
            // Uses LocalisationUtils' current codes, so it reflects an override applied in an
            // earlier SaveSettings.
            return GetLanguageFromString(LocalisationUtils.LanguageCode, LocalisationUtils.LocaleCode);
        }

        /// <summary>
        /// Inverse of SetLanguageAndLocalePrefs. The locale is consulted only for "es" and "zh",
        /// and any unlisted or null language code maps to English.
        /// </summary>
        private static Language GetLanguageFromString(string language, string locale)
        {
            switch (language) {
                case "en": return Language.English;
                case "fr": return Language.French;
                case "de": return Language.German;
                case "es": {
                    if (LocalisationUtils.IsLocaleSpanishLA(locale))
                        return Language.SpanishLATAM;
                    else
                        return Language.Spanish;
                }
                case "ru": return Language.Russian;
                case "pt": return Language.Portuguese;
                case "zh": {
                    if (LocalisationUtils.IsLocaleChineseTR(locale))
                        return Language.ChineseTR;
                    else
                        return Language.ChineseSM;
                }
                case "ja": return Language.Japanese;
                case "ko": return Language.Korean;
                case "it": return Language.Italian;
                case "pl": return Language.Polish;
                default: return Language.English;
            }   
        }         

        /// <summary>
        /// Only toggles the active flag. A profile without an effect of type T is left unchanged.
        /// </summary>
        private static void SetPostProcessEnabled<T>(PostProcessProfile profile, bool state) where T : PostProcessEffectSettings {
            T effect;
            if (profile.TryGetSettings<T>(out effect)) {
                effect.active = state;
            }
        }
    }
}
