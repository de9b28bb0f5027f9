/*
 * Scene-wide singleton that holds the level editor's shared state: the editor flags, the
 * Explore/Build mode, the current theme, the injected level repository, collider-to-player lookups
 * and the kill plane height. OnEnable registers broadcaster handlers, and OnDisable removes the
 * same handlers. Those handlers switch the mode when the editor enters Explore or returns to
 * Build, and reset the theme and kill plane whenever any game level unloads. Other helpers read
 * the current or previous round id from NetworkGameData and look it up in the CMS round table to
 * decide whether a round is user-generated.
 */
using System.Collections.Generic;
using FG.Common.CMS;
using static FGDebug.GlobalDebug;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

namespace FG.Common.Fraggle
{
public class FraggleCommonManager : Singleton<FraggleCommonManager>
{
    /// <summary>
    /// Set once through InjectFraggleLevelDataRepository. It stays null until then, and the
    /// FraggleLevelRepository getter logs an error while it is null.
    /// </summary>
    private FraggleLevelDataRepository _levelDataRepository = null;

    [System.Serializable]
    public class CarouselItemData
    {
        [FormerlySerializedAs("title")] public string titleKey;
        [FormerlySerializedAs("description")] public string descriptionKey;
        public string Title { get; set; }
        public string Description { get; set; }
        public string ID { get; set; }

        public Sprite sprite;
    }

    public enum ExecutionMode { Explore, Build }

    /// <summary>
    /// Starts in Build. Only the two mode-change events move it afterwards.
    /// </summary>
    private ExecutionMode _currentMode = ExecutionMode.Build;

    [FormerlySerializedAs("SceneToLoad")]
    public string BackgroundSceneToLoad;

    public bool IsBootstrapSceneInitialized = false;
    public bool IsInLevelEditor { get; set; } = false;
    public bool IsInIntroCam { get; set; } = false;
    public bool IsInPublishFlow { get; set; } = false;
    public int MaxLevelsCapacity => CMSGlobalSettings.MaxUgcLevelsAmount;

    /// <summary>
    /// Both mode checks need IsInLevelEditor, so outside the editor both return false whatever
    /// _currentMode holds.
    /// </summary>
    public bool IsInBuildMode => IsInLevelEditor && _currentMode == ExecutionMode.Build;

    public bool IsInExploreMode => IsInLevelEditor && _currentMode == ExecutionMode.Explore;

    public bool IsLoginlessFlow { get; set; } = false;

    public object LevelLoader = null;
    public string NextRoundName;
    private FraggleLevelsCache _levelsCache = new FraggleLevelsCache();

    [System.Obsolete("Use FraggleLevelsCache from FraggleLevelRepository instead")]
    public FraggleLevelsCache FraggleLevelsCache => _levelsCache;

    public FraggleLevelDataRepository FraggleLevelRepository
    {
        get
        {
            // Reading the repository before injection still returns null. It only logs an error,
            // so callers must handle null themselves.
            if (_levelDataRepository == null)
            {
                GDbg.DebugLogError(RepositoryNotInjectedMessage);
            }

            return _levelDataRepository;
        }
    }

    public LevelAnalyticsData levelAnalyticsData = new LevelAnalyticsData();

    public const string BootstrapSceneName = "FallGuy_FraggleBootstrap";
    public const string CommonSceneName = "FallGuy_FraggleCommon";

    private const string RepositoryNotInjectedMessage = "[FraggleCommonManager] FraggleLevelRepository wasn't injected on time. Will return null";
    private const string RepositoryAlreadyInjectedMessage = "[FraggleCommonManager] FraggleLevelRepository Is already injected";

    public LevelThemeInfo LevelTheme { get; private set; }

    public CarouselItemData[] Themes { get; set; } = null;

    public CarouselItemData[] GameModes { get; set; } = null;

    public List<string> ThemeScenePaths { get; set; } = null;

    public struct LevelThemeInfo
    {
        public string ThemeTypeID;
    }

    public class LevelAnalyticsData
    {
        public ulong CreatedAt;

        public ulong SavedAt;

        public ulong LastModifiedAt;

        public ulong PublishedAt;

        public string ShareCode;

        public int Version;

        public string SkyboxId;
    }

    /// <summary>
    /// Maps each player's main collider and rolling-ball collider to that player.
    /// </summary>
    private Dictionary<Collider, FallGuysCharacterController> _levelEditorPlayerColliders = new Dictionary<Collider, FallGuysCharacterController>();
    /// <summary>
    /// Holds the same entries as the map above, plus each player's AdditionalBodyColliders, so it
    /// answers the wider player-or-ragdoll question.
    /// </summary>
    private Dictionary<Collider, FallGuysCharacterController> _levelEditorPlayerAndRagdollColliders = new Dictionary<Collider, FallGuysCharacterController>();

    private const float KillPlaneOffset = 2f;
    private const float DefaultKillPlaneHeight = -75f;
    /// <summary>
    /// Stays at -75 until SetPrecalculatedKillPlaneHeight is called, and goes back to -75 whenever
    /// a level unloads.
    /// </summary>
    public float PrecalculatedKillPlaneHeight { get; private set; } = DefaultKillPlaneHeight;

    /// <summary>
    /// Registers a player in both lookup maps. Dictionary.Add throws on a key that is already
    /// present, so adding the same player twice without ClearPlayerColliderMaps in between throws.
    /// </summary>
    public void AddPlayerColliders(FallGuysCharacterController fgcc)
    {
        _levelEditorPlayerColliders.Add(fgcc.Collider, fgcc);
        _levelEditorPlayerColliders.Add(fgcc.RollingBallCollider, fgcc);
        _levelEditorPlayerAndRagdollColliders.Add(fgcc.Collider, fgcc);
        _levelEditorPlayerAndRagdollColliders.Add(fgcc.RollingBallCollider, fgcc);
        for (int i = 0; i < fgcc.AdditionalBodyColliders.Length; i++)
        {
            _levelEditorPlayerAndRagdollColliders.Add(fgcc.AdditionalBodyColliders[i], fgcc);
        }
    }

    public void ClearPlayerColliderMaps()
    {
        _levelEditorPlayerColliders.Clear();
        _levelEditorPlayerAndRagdollColliders.Clear();
    }

    public bool IsPlayerCollider(Collider potentialCollider)
    {
        return _levelEditorPlayerColliders.ContainsKey(potentialCollider);
    }

    /// <summary>
    /// Returns false with fgcc null for colliders that were never registered, including
    /// ragdoll-only body colliders.
    /// </summary>
    public bool IsPlayerCollider(Collider potentialCollider, out FallGuysCharacterController fgcc)
    {
        return _levelEditorPlayerColliders.TryGetValue(potentialCollider, out fgcc);
    }

    public bool IsPlayerOrRagdollCollider(Collider potentialCollider)
    {
        return _levelEditorPlayerAndRagdollColliders.ContainsKey(potentialCollider);
    }

    public bool IsPlayerOrRagdollCollider(Collider potentialCollider, out FallGuysCharacterController fgcc)
    {
        return _levelEditorPlayerAndRagdollColliders.TryGetValue(potentialCollider, out fgcc);
    }

    /// <summary>
    /// Walks every loaded scene and returns true as soon as one is named FallGuy_FraggleCommon. It
    /// matches by name only, not by which scene is active.
    /// </summary>
    public bool IsUGCSceneActive()
    {
        int sceneCount = SceneManager.sceneCount;
        for (int i = 0; i < sceneCount; i++)
        {
            Scene sceneAt = SceneManager.GetSceneAt(i);
            if (sceneAt.name == CommonSceneName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only if the kill switch flag is on, a round id exists, the CMS knows the round,
    /// the round is UGC and it has a DlcLevel. roundData can come back non-null even when the
    /// result is false, for example for a known round that is not UGC.
    /// </summary>
    public bool TryGetCreatorIdData(out FG.Common.CMS.Round roundData, bool creatorIdKillSwitchEnabled, bool previousGame = false)
    {
        roundData = null;

        string roundId;
        // With previousGame false, the current round id is used only once currentGameOptions_ is
        // initialised, and otherwise it falls back to the previous game's id.
        if (previousGame)
        {
            roundId = NetworkGameData.previousGameOptions_._roundID;
        }
        else
        {
            roundId = NetworkGameData.currentGameOptions_.IsInitialised ? NetworkGameData.currentGameOptions_._roundID : NetworkGameData.previousGameOptions_._roundID;
        }

        return creatorIdKillSwitchEnabled
               && roundId != null
               && CMSLoader.Instance.CMSData.Rounds.TryGetValue(roundId, out roundData)
               && roundData.IsUGC()
               && roundData.SceneData.DlcLevel != null;
    }

    /// <summary>
    /// Returns null when there is no current round id or the CMS has no round under it.
    /// </summary>
    public FG.Common.CMS.Round TryGetCurrentRound()
    {
        FG.Common.CMS.Round round = null;
        
        if (NetworkGameData.currentGameOptions_._roundID != null)
        {
            CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out round);
        }

        return round;
    }

    /// <summary>
    /// Each Register here has a matching Deregister in OnDisable. Adding a handler in one method
    /// without the other leaves a callback pointing at a disabled manager.
    /// </summary>
    private void OnEnable()
    {
        Events.Broadcaster.Instance.Register<DebugIsUGCRoundEvent>(DebugRoundIsUGC);
        Events.Broadcaster.Instance.Register<LevelLoadEvents.GameLevelUnloadedEvent>(OnAnyLevelUnloaded);
        Events.Broadcaster.Instance.Register<LevelEditorEnteredExploreModeEvent>(SetModeToExplore);
        Events.Broadcaster.Instance.Register<LevelEditorEnteredBuildModeFromExploreModeEvent>(SetModeToBuild);
    }

    private void OnDisable()
    {
        Events.Broadcaster.Instance.Deregister<DebugIsUGCRoundEvent>(DebugRoundIsUGC);
        Events.Broadcaster.Instance.Deregister<LevelLoadEvents.GameLevelUnloadedEvent>(OnAnyLevelUnloaded);
        Events.Broadcaster.Instance.Deregister<LevelEditorEnteredExploreModeEvent>(SetModeToExplore);
        Events.Broadcaster.Instance.Deregister<LevelEditorEnteredBuildModeFromExploreModeEvent>(SetModeToBuild);
    }

    /// <summary>
    /// Debug handler that logs the current round's scene name and whether it counts as UGC,
    /// printing "null" when the round is unknown.
    /// </summary>
    private void DebugRoundIsUGC(DebugIsUGCRoundEvent ev)
    {
        CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out Round round);
        string debugText = string.Format("<color=red> [FraggleDataHolder] </color> Round: {0} is ugc: {1}", (round == null) ? "null" : round.GetSceneName(), round != null && round.IsUGC());
        GDbg.DebugLog(debugText);
    }

    /// <summary>
    /// Stores the theme and then broadcasts LevelThemeChangedEvent, so listeners are told even when
    /// the new theme is the default empty one.
    /// </summary>
    public void SetCurrentThemeInfo(LevelThemeInfo levelThemeInfo)
    {
        LevelTheme = levelThemeInfo;
        Events.Broadcaster.Instance.Broadcast(new LevelThemeChangedEvent(levelThemeInfo));
    }

    /// <summary>
    /// Any level unload clears the theme to a default LevelThemeInfo, whose ThemeTypeID is null,
    /// and puts the kill plane back at -75.
    /// </summary>
    private void OnAnyLevelUnloaded(LevelLoadEvents.GameLevelUnloadedEvent evt)
    {
        SetCurrentThemeInfo(new LevelThemeInfo());
        ClearPrecalculatedKillPlaneHeight();
    }

    private void SetModeToExplore(LevelEditorEnteredExploreModeEvent evt)
    {
        _currentMode = ExecutionMode.Explore;
    }

    private void SetModeToBuild(LevelEditorEnteredBuildModeFromExploreModeEvent evt)
    {
        _currentMode = ExecutionMode.Build;
    }

    /// <summary>
    /// Only the first injection takes effect. Later calls log a warning and leave the existing
    /// repository in place.
    /// </summary>
    public void InjectFraggleLevelDataRepository(FraggleLevelDataRepository levelRepository)
    {
        if (_levelDataRepository == null)
        {
            _levelDataRepository = levelRepository;
        }
        else
        {
            GDbg.DebugLogWarning(RepositoryAlreadyInjectedMessage);
        }
    }

    /// <summary>
    /// Puts the kill plane 2 units below the lowest geometry, but never below -75. For example,
    /// lowest geometry at -10 gives -12, while -100 gives -102, which clamps to -75. It does not
    /// store the result; the caller passes it to SetPrecalculatedKillPlaneHeight.
    /// </summary>
    public float CalculateKillPlaneHeight(float lowestGeometryHeight)
    {
        return Mathf.Max(lowestGeometryHeight - KillPlaneOffset, DefaultKillPlaneHeight);
    }

    public void SetPrecalculatedKillPlaneHeight(float killPlaneHeight)
    {
        PrecalculatedKillPlaneHeight = killPlaneHeight;
    }
    public void ClearPrecalculatedKillPlaneHeight()
    {
        PrecalculatedKillPlaneHeight = DefaultKillPlaneHeight;
    }
}
}
