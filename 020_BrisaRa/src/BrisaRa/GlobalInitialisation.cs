/*
 * Boots the client through a Start coroutine that runs three phases in order, each timed by
 * RuntimeProfiler, while a CPU fast-load boost is held. PreLoad puts up a loading screen,
 * instantiates the CMS loader and waits for active localisation before spawning the pre-init
 * assets. Load spawns the init assets and keeps them across scene loads. PostLoad loads the player
 * profile and common configuration, runs IInitializer components, checks the configuration and
 * hands it, with the profile, to GlobalGameStateClient.PreStart. The initialised event fires at
 * the end of PostLoad, before the loading screen is hidden and the boost ends.
 */
using FG.Benchmarking;
using FG.Benchmarking.Boot;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Definition;
using FG.Common.Loadables;
using FG.Common.Logging;
using FG.Common.Serialization;
using FG.Content.Cosmetics;
using Localisation;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace BrisaRa
{
    public class GlobalInitialisation : MonoBehaviour
    {
        [SerializeField]
        AssetLabelReference _menuDisplaySpritesAssetLabel;

        [SerializeField]
        AssetReference _playerProfileAssetRef;

        [SerializeField]
        AssetReferenceGameObject _commonConfigBehaviourAssetRef;

        [SerializeField]
        AssetReferenceGameObject _cmsLoaderAssetRef;

        [SerializeField]
        SimpleErrorCodeMapSO _simpleErrorCodeMapSO;

        GameObject _commonConfig;
        /// <summary>
        /// Set by the first InitCommonConfig callback in PostLoad and read later in PostLoad for
        /// its CommonConfigBehaviour; null until then.
        /// </summary>
        GameObject _commonConfigGO;
        /// <summary>
        /// Filled by the profile load at the top of PostLoad; the log upload, name display logic,
        /// PreStart and LoadSettings all read it after that load.
        /// </summary>
        PlayerProfile _playerProfile;

        /// <summary>
        /// Instantiated one at a time, in list order, at the end of PreLoad and only after
        /// localisation is active.
        /// </summary>
        [SerializeField]
        List<AssetReferenceGameObject> _preInitAssetRefs;

        /// <summary>
        /// Instantiated one at a time in Load; each instance gets a DontDestroyOnLoad component if
        /// it lacks one.
        /// </summary>
        [SerializeField]
        List<AssetReferenceGameObject> _InitAssetRefs;

        /// <summary>
        /// Passed unchanged to GlobalGameStateClient.PreStart.
        /// </summary>
        public MIVAREXNetObjectManager.NetworkMode NetworkMode;

        [SerializeField]
        AssetReference _platformToastPrefabRef;

        [SerializeField]
        AssetReference _loadingScreenPrefabRef;

        [SerializeField]
        Transform _bootLoadingCanvasTrans;

        /// <summary>
        /// Raised when PostLoad completes, before the loading screen is hidden; not raised if
        /// PostLoad stops early on missing configuration.
        /// </summary>
        public event Action initialised;
        public bool IsUsingExistingBuild { get; set; }

        void Awake()
        {
            // Profiling starts with the StartUp phase open; Start closes it with BeginNext when
            // PreLoad begins.
            RuntimeProfiler.Init();
            RuntimeProfiler.StartRecording();
            RuntimeProfiler.Begin<StartUp>();
            // Scene objects read the game's state through GameStateView from their first Start.
            FG.Common.GameStateView.Instance = GlobalGameStateClient.Instance.GameStateView;
        }

        /// <summary>
        /// Each phase is awaited fully before the next starts. PreLoad shows the boot loading
        /// screen itself, because the show event is broadcast only after PreLoad finishes.
        /// </summary>
        IEnumerator Start()
        {
            PlayerPrefsWrapper.Init();
            Singleton<CPUBoost>.Instance.StartFastLoad();

            RuntimeProfiler.BeginNext<StartUp, PreLoad>();
            yield return PreLoad();

            ShowLoadingScreenEvent showEvt = new ShowLoadingScreenEvent();
            Events.Broadcaster.Instance.Broadcast(showEvt);

            RuntimeProfiler.BeginNext<PreLoad, Load>();
            yield return Load();

            RuntimeProfiler.BeginNext<Load, PostLoad>();
            yield return PostLoad();

            // Hide loading screen
            HideLoadingScreenEvent hideEvt = new HideLoadingScreenEvent();
            Events.Broadcaster.Instance.Broadcast(hideEvt);

            // The fast-load boost begun at the top of Start ends only here, after all three phases
            // and the hide event.
            Singleton<CPUBoost>.Instance.EndFastLoad();

            // Leaves the StartTitleScreen profiler phase open; it is not ended here.
            RuntimeProfiler.BeginNext<PostLoad, StartTitleScreen>();
        }

        IEnumerator PreLoad()
        {
            GDbg.DebugLog("[BrisaRa.GlobalInitialisation] PreLoad");

            RuntimeProfiler.Begin<PreLoad.LoadLoadingScreen>();
            yield return LoadLoadingScreen();
            yield return ShowPlatformNameToast();

            RuntimeProfiler.BeginNext<PreLoad.LoadLoadingScreen, PreLoad.PlatformSpecific>();
            yield return PlatformSpecificPreLoad();

            RuntimeProfiler.BeginNext<PreLoad.PlatformSpecific, PreLoad.LoadCMSAsset>();
            // The loaded CMS loader prefab is instantiated in the load callback, and the reference
            // is not released here.
            yield return AddressableAssetManager.Instance.LoadAssetAsync<GameObject>(_cmsLoaderAssetRef, (loadedAsset) => Instantiate(loadedAsset));

            yield return null; // allow the cms loader behaviour to be created and loaded
            // Boot stays on this line until the CMS loader reports active localisation; there is
            // no timeout.
            yield return CoroutineUtils.WaitUntil(() => CMSLoader.Instance.HasActiveLocalisation);

            RuntimeProfiler.BeginNext<PreLoad.LoadCMSAsset, PreLoad.InstantiatePreInitAssets>();
            foreach (var assetRef in _preInitAssetRefs)
            {
                yield return AddressableAssetManager.Instance.InstantiateAsync(assetRef);
            }
            RuntimeProfiler.End<PreLoad.InstantiatePreInitAssets>();
        }

        IEnumerator LoadLoadingScreen()
        {
            GameObject loadingScreenGO = null;
            yield return AddressableAssetManager.Instance.LoadAssetAsync<GameObject>(_loadingScreenPrefabRef, (loadedAsset) =>
            {
                // Parented under the boot loading canvas. If the load callback never runs, the
                // local stays null and nothing is shown.
                loadingScreenGO = Instantiate(loadedAsset, _bootLoadingCanvasTrans);
            });

            if (loadingScreenGO != null)
            {
                var loadingScreenVM = loadingScreenGO.GetComponent<LoadingScreenViewModel>();
                if (loadingScreenVM != null)
                {
                    loadingScreenVM.Show(new ShowLoadingScreenEvent(true, null, true, false, true, true, null,false));
                }
            }

            // The prefab reference is released whether or not instantiation succeeded; the
            // instantiated object stays in the scene.
            AddressableAssetManager.Instance.Release(_loadingScreenPrefabRef);
        }

        /// <summary>
        /// Only waits one frame; PreLoad still awaits it.
        /// </summary>
        IEnumerator ShowPlatformNameToast()
        {
            yield return null;
        }

        /// <summary>
        /// Only waits one frame; PreLoad still awaits it.
        /// </summary>
        IEnumerator PlatformSpecificPreLoad()
        {
            yield return null;
        }

        IEnumerator Load()
        {
            GDbg.DebugLog("[BrisaRa.GlobalInitialisation] Load");

            foreach (var assetRef in _InitAssetRefs)
            {
                yield return AddressableAssetManager.Instance.InstantiateAsync(assetRef, go =>
                {
                    // The null check skips failed instantiations, and the component check keeps an
                    // instance from getting a second DontDestroyOnLoad.
                    if (go != null && !go.GetComponent<DontDestroyOnLoad>())
                    {
                        go.AddComponent(typeof(DontDestroyOnLoad));
                    }
                });
            }
        }

        IEnumerator PostLoad()
        {
            GDbg.DebugLog("[BrisaRa.GlobalInitialisation] PostLoad");

            RuntimeProfiler.Begin<PostLoad.LoadPlayerProfileAsset>();
            yield return AddressableAssetManager.Instance.LoadAssetAsync<PlayerProfile>(_playerProfileAssetRef, (loadedPlayerProfile) => _playerProfile = loadedPlayerProfile);

            // Common Config behaviour. This is effectively the "initialisation" phase of BrisaRa
            RuntimeProfiler.BeginNext<PostLoad.LoadPlayerProfileAsset, PostLoad.InitCommonConfig>();
            CommonConfig commonConfig = null;
            // The first callback stores the instance even when InitCommonConfig then fails its
            // checks. The second runs only on success, so otherwise commonConfig stays null.
            yield return InitCommonConfig(_commonConfigBehaviourAssetRef, (go) => { _commonConfigGO = go; }, (x) =>
            {
                commonConfig = x;
            });

            // Ensure DontDestroyOnLoads have run before we move on to the remaining init stuff, some of which 
            // could depend on things like presence of the MIVAREXNetObjectManager or similar.
            yield return null;

            // Runs the IInitializer components on this same GameObject, one after another.
            yield return ProcessIInitializers(gameObject);

            RuntimeProfiler.BeginNext<PostLoad.InitCommonConfig, PostLoad.LoadPlayerProfileAsset>();

            // Clearing prefs here also removes the NotUploadedLogFileYet key, so the crash-log
            // upload below is skipped for this run.
            if (CommandLineUtils.HasCommandLineArg("-forceClearPrefs"))
            {
                PlayerPrefsWrapper.DeleteAll();
                PlayerPrefsWrapper.Save();
            }

            // Upload previous log file if it's not been done yet for example being uploaded after a crash
            if (PlayerPrefsWrapper.HasKey("NotUploadedLogFileYet"))
            {
                LogTags tags = new LogTags();
                tags.AddTag(LogTags.TagType.Intent, "Unity Log");
                tags.AddTag(LogTags.TagType.ErrorCrash, "Crash");
                tags.AddFormattedDateTag();
                tags.AddTag(LogTags.TagType.OS, ClientBuildDetails.Platform);
                // Reads the account name from _playerProfile, so the profile load above must have
                // completed.
                AzureLoggingServices.UploadLogToAzure(FG.Common.Logging.ProcessRole.Client, _playerProfile.PlatformAccountName, tags, "");
            }
            // The flag is set on every boot after the check, so the next boot uploads a log unless
            // the key is removed before then.
            PlayerPrefsWrapper.SetString("NotUploadedLogFileYet", "True");

            RuntimeProfiler.BeginNext<PostLoad.LoadPlayerProfileAsset, PostLoad.InitConfiguration>();

            Scene scene = SceneManager.GetActiveScene();
            Debug.Log($"[BrisaRa.GlobalInitialisation] Active Scene is '{scene.name}'.");

            // Runs on the instance stored by the first InitCommonConfig callback; the
            // null-conditional reads below only guard against a missing component.
            CommonConfigBehaviour commonConfigManager = _commonConfigGO.GetComponent<CommonConfigBehaviour>();
            CommonConfig configuration = commonConfigManager?.CommonConfig;
            EpisodesSO episodesSO = commonConfigManager?.EpisodesSO;
            ShowsSO showsSO = commonConfigManager?.ShowsSO;
            RoundsSO roundsSO = commonConfigManager?.RoundsSO;
            RewardsSO rewardsSO = commonConfigManager?.RewardsSO;
            MatchmakingBucketsSO matchmakingBucketsSO = commonConfigManager?.MatchmakingBucketsSO;
            // roundsSO and rewardsSO are not part of this check and can reach PreStart as null.
            if (configuration == null || episodesSO == null || showsSO == null || matchmakingBucketsSO == null)
            {
                Debug.LogError($"[BrisaRa.GlobalInitialisation] Failed to find configuration in the scene! Aborting");
                ApplicationUtils.Quit();
                yield break;
            }

            // An incomplete configuration is only logged; boot continues.
            if (!((CMSDatabaseSO)configuration).AllDataPresent())
            {
                Debug.LogError($"[BrisaRa.GlobalInitialisation] Configuration wasn't set up fully!");
            }

            // The characters' common effects (their pools, and prefabs such as the tracker their effects follow) load
            // for the life of the game, before its states start, so a character's effects are ready when it spawns;
            // GlobalGameStateClient unloads them.
            yield return configuration.VFXPrefabs.LoadCommonVfxPools();

            // Falls back to "unknown" when no build info is set.
            string buildInfo = configuration.buildInfo != null ? configuration.buildInfo.GetFullString() : "unknown";
            Debug.Log($"[BrisaRa.GlobalInitialisation] Build info:\n{buildInfo}");

            JsonSetup.ConfigureDefaultSettings();

            GlobalGameStateClient.Instance.ToString();

            BacktraceClientSetup.ConfigureBacktraceExceptionAndErrorBlacklists();

            // Set before PreStart, so requests go to the same GlobalGameStateClient instance that
            // is started below.
            ClientGameStateRequests.Instance = GlobalGameStateClient.Instance;

            // Uses _playerProfile, so it must run after the profile load at the top of PostLoad.
            InitPlayerNameManager();
            DlcUtils.ConstructDlcImageCatalog();

            RuntimeProfiler.BeginNext<PostLoad.InitConfiguration, PostLoad.InitGameState>();
            GlobalGameStateClient.Instance.PreStart(configuration, _playerProfile, episodesSO, showsSO, roundsSO, rewardsSO, matchmakingBucketsSO, _simpleErrorCodeMapSO, NetworkMode);

            RuntimeProfiler.BeginNext<PostLoad.InitGameState, PostLoad.LoadPlayerSettings>();
            // Settings load after PreStart, which has already received the same profile object.
            _playerProfile.LoadSettings();

            RuntimeProfiler.BeginNext<PostLoad.LoadPlayerSettings, PostLoad.InitAddressables>();
            // commonConfigManager is known to be non-null here, because the configuration read
            // through it passed the null check above.
            InitAddressables(commonConfigManager.CommonConfig);

            UpdateCulture();

            // Releases the config prefab reference; the instance held in _commonConfigGO is kept.
            AddressableAssetManager.Instance.Release(_commonConfigBehaviourAssetRef);

            RuntimeProfiler.BeginNext<PostLoad.InitAddressables, PostLoad.InitDLCCache>();
            DlcCacheUtils.Init();
            RuntimeProfiler.End<PostLoad.InitDLCCache>();

            initialised?.Invoke();
        }

        /// <summary>
        /// Queues loads of the default upper costume and the default skin pattern. It does nothing
        /// when there is no LoadableAssetManager, and it logs and stops when cosmetics are not
        /// initialised. InitCommonConfig loads cosmetics earlier in PostLoad when they are not yet
        /// initialised, so the check normally passes.
        /// </summary>
        private void InitAddressables(CommonConfig commonConfig)
        {
            if (Singleton<LoadableAssetManager>.Instance == null)
            {
                //if we are not using Asset Bundles this might be null
                return;
            }

            if (!CosmeticsConfig.AreCosmeticsInitialised)
            {
                Debug.LogError("GlobalInitialisation: Could not init addressables fast enough to reduce load times (especially on PS4).");
                return;
            }

            GenericLoadAssetRequest upperReq = new GenericLoadAssetRequest(this, CMSDatabaseSO.GetDefaultItemForGroup<CostumeOption>("costumes_upper"), null);
            GenericLoadAssetRequest patternReq = new GenericLoadAssetRequest(this, CMSDatabaseSO.GetDefaultItemForGroup<SkinPatternOption>("costumes_patterns"), null);

            Singleton<LoadableAssetManager>.Instance.EnqueueRequest(upperReq);
            Singleton<LoadableAssetManager>.Instance.EnqueueRequest(patternReq);
        }

        private void InitPlayerNameManager()
        {
            var unityPlayerNameDisplayLogic = new DesktopPlayerNameDisplayLogic(_playerProfile);
            ClientPartyMemberNameCache clientPartyMemberNameCache = new ClientPartyMemberNameCache();

            Singleton<PlayerNameManager>.Instance.Init(unityPlayerNameDisplayLogic, clientPartyMemberNameCache);
        }

        /// <summary>
        /// Makes the device language the default culture and UI culture for threads that set none
        /// themselves. If building the CultureInfo throws, for example on a code the runtime does
        /// not recognise, English is used instead.
        /// </summary>
        private void UpdateCulture()
        {
            CultureInfo currentCulture;
            try
            {
                currentCulture = new CultureInfo(LocalisationUtils.GetLanguageCodeFromDevice());
            }
            catch (Exception e)
            {
                Debug.LogError($"GlobalInitialisation: Could not acquire language code from device, using English instead. Exception = {e}.");
                currentCulture = new CultureInfo("en");
            }
            CultureInfo.DefaultThreadCurrentCulture = currentCulture;
            CultureInfo.DefaultThreadCurrentUICulture = currentCulture;
        }

        /// <summary>
        /// Instantiates the config prefab and passes the instance, possibly null, to the first
        /// callback. It then checks that the instance carries a CommonConfigBehaviour with a
        /// CommonConfig; if not, it logs, quits and stops. On success it passes the CommonConfig to
        /// the optional second callback and loads all cosmetics items only when they are not yet
        /// initialised, so later calls skip that load.
        /// </summary>
        public static IEnumerator InitCommonConfig(AssetReferenceGameObject commonConfigBehaviourAssetRef, Action<GameObject> commonConfigGOAssignment, Action<CommonConfig> commonConfigAssignment = null)
        {
            GDbg.DebugLog($"[GlobalInitialisation] Initialising CommonConfig.");

            // Create GameObject that will hold the CommonConfig.
            GameObject commonConfigGO = null;
            yield return AddressableAssetManager.Instance.InstantiateAsync(commonConfigBehaviourAssetRef, (x) => { commonConfigGO = x; });

            commonConfigGOAssignment?.Invoke(commonConfigGO);

            if (commonConfigGO == null || !commonConfigGO.TryGetComponent<CommonConfigBehaviour>(out var commonConfigBehaviour) || commonConfigBehaviour.CommonConfig == null)
            {
                Debug.LogError($"[BrisaRa.GlobalInitialisation] Failed to load common config. Aborting!");
                ApplicationUtils.Quit();
                yield break;
            }

            commonConfigAssignment?.Invoke(commonConfigBehaviour.CommonConfig);

            if (!CosmeticsConfig.AreCosmeticsInitialised)
            {
                RuntimeProfiler.Begin<PostLoad.InitCommonConfig.InitCosmetics>();
                yield return CosmeticsConfig.LoadAllCosmeticsItems();
                RuntimeProfiler.End<PostLoad.InitCommonConfig.InitCosmetics>();
            }
        }

        /// <summary>
        /// Awaits each IInitializer component's DoInitialization in turn, so each finishes before
        /// the next starts, then waits one more frame; with no initializers it only waits that
        /// frame.
        /// </summary>
        public static IEnumerator ProcessIInitializers(GameObject targetGameObject)
        {
            IInitializer[] initializers = targetGameObject.GetComponents<IInitializer>();

            if (initializers != null)
            {
                foreach (IInitializer initializer in initializers)
                {
                    yield return initializer.DoInitialization();
                }
            }

            yield return null;
        }
    }
}
