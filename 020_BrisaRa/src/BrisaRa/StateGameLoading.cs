/*
 * Drives the client from entering a match to the start of play. Initialise creates the
 * ClientGameManager, registers for server and broadcaster events and starts a coroutine that waits
 * for game options, signals readiness, shows a loading screen and loads the level scene (first via
 * a bootstrap scene for UGC rounds). Once the level is loaded the client reports it, requests
 * spawns for its local players on a host, and raises readiness again when queued objects and all
 * participants have spawned. Intro cameras start when the server asks and a camera director
 * exists, and a server start-game message hands the game manager to StateGameInProgress.
 */
#define FMOD_ENABLED
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MIVAREX.Utility;

using static CatapultAnalytics;

using FG.Benchmarking;
using LoadLevel = FG.Benchmarking.LoadLevel;
using static CatapultAnalyticsClient.Performance;
using FG.Common;
using FG.Common.AnalyticsEventTimeTracker;
using FG.Common.CMS;
using FG.Common.Fraggle;
using FG.Common.Loadables;

using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using Rennelor.Tools.Utils;
using UnityEngine.SceneManagement;
using CMS = FG.Common.CMS;
using MIVAREX.Utility;

using UnityEngine.Rendering.PostProcessing;
using LiveOps.Collections;
using LiveOps.TimeAttack;
using Events;
using Object = UnityEngine.Object;
using BrisaRa.UI;
using BrisaRa.UI.Core;

namespace BrisaRa
{
    /// <summary>
    /// State entered when the client is getting the game ready to being playing.
    /// The client is starting the game map and getting the game into the correct state before starting play.
    /// </summary>
    internal class StateGameLoading : ClientGameState
    {
        /// <summary>
        /// Default number of seconds to wait for game options to become initialised before
        /// returning to the main menu; a positive CMS setting replaces it in Initialise.
        /// </summary>
        private const float WaitForLevelDetailsTimeout = 15.0f;
        /// <summary>
        /// Seconds to wait after opening the loading screen before the level load begins, so the
        /// screen's fade-in can finish.
        /// </summary>
        private const float _kLoadingGamePrefabFadeTime = 1.5f;

        private readonly bool _isStressTesting = false;
        private readonly GamePermission _gamePermission;
        private readonly bool _isInServerProcess;
        /// <summary>
        /// Created in Initialise and owned by this state until the start-game message hands it on
        /// and the field is set back to null.
        /// </summary>
        private ClientGameManager _clientGameManager = null;

        /// <summary>
        /// Round looked up by the current round ID; stays null when the ID is not in CMS data,
        /// unless a creator round override supplies one.
        /// </summary>
        private CMS.Round _round;

        /// <summary>
        /// Set when the queued-objects event arrives; together with _participantsAllLoaded it gates
        /// the ALL_OBJECTS_SPAWNED readiness signal.
        /// </summary>
        private bool _queuedObjectsAllSpawned = false;
        /// <summary>
        /// Set when the server reports all players spawned; the two events can arrive in either
        /// order.
        /// </summary>
        private bool _participantsAllLoaded = false;
        /// <summary>
        /// Reset when spawn requests are sent and incremented for each spawn whose network ID
        /// matches the local client.
        /// </summary>
        private int _spawnedLocalPlayerCount;
        /// <summary>
        /// Hash taken from the UGC load-success event and passed to the game manager once the level
        /// is loaded; stays null for non-UGC rounds.
        /// </summary>
        private string _ugcLevelHash;

        /// <summary>
        /// Null-safe: false whenever no round was found.
        /// </summary>
        private bool IsUGC => _round != null && _round.IsUGC();
        /// <summary>
        /// The UGC loading screen needs the round's DLC level data, so a UGC round without it falls
        /// back to the regular loading screen.
        /// </summary>
        private bool UseUGCLoadScreen => IsUGC && _round.SceneData.DlcLevel != null;
        /// <summary>
        /// Raised when a UGC load begins and cleared by the success event; the scene-loading
        /// coroutine spins on it before finishing a UGC load.
        /// </summary>
        private bool _waitForUGCLevelLoaded = false;

        /// <summary>
        /// Start time of the actual level load, used for the load-duration log and analytics.
        /// </summary>
        private DateTime _startLoadingTime;
        /// <summary>
        /// Working timeout; Initialise may replace the default with a CMS value.
        /// </summary>
        private float _waitForLevelDetailsTimeout = WaitForLevelDetailsTimeout;
        /// <summary>
        /// Time Initialise ran; the game-options timeout is measured from this.
        /// </summary>
        private DateTime _startStateGameLoading;
        
        /// <summary>
        /// Broadcaster registration handles kept so Teardown can deregister both UGC listeners.
        /// </summary>
        private EventSystem.Handle? _ugcLevelLoadSuccessHandle;
        private EventSystem.Handle? _ugcLevelLoadFailedHandle;

        /// <summary>
        /// Key of the level requested for the UGC loading screen.
        /// </summary>
        private LevelLookupKey levelLookupKey;

        /// <summary>
        /// Set by the server's intro-camera request and consumed in Update once a camera director
        /// exists, so the request is not lost if it arrives too early.
        /// </summary>
        private bool _needsToStartIntroCameras = false;
        /// <summary>
        /// Lets the start-game handler tell whether the intro cameras were ever started.
        /// </summary>
        private bool _didStartIntroCameras = false;
        
        /// <summary>
        /// These two dispatcher handlers are added at construction, the start-game handler only in
        /// Initialise; Teardown removes all three.
        /// </summary>
        public StateGameLoading(GameStateMachine gsm, ClientGameStateData gameStateData, GamePermission gamePermission, bool isStressTesting, bool isInServerProcess) : base(gsm, gameStateData)
        {
#pragma warning disable CS0618
            // Clears the matchmaking flag because the client is now loading a game rather than
            // trying to join one.
            GlobalGameStateClient.Instance.AttemptingToMatchMakeIntoEpisode = false;
#pragma warning restore
            _gamePermission = gamePermission;
            _isStressTesting = isStressTesting;
            _isInServerProcess = isInServerProcess;
            CGMDespatcher.OnAllPlayersSpawned += OnAllParticipantsSpawned;
            CGMDespatcher.OnStartIntroCameras += OnServerRequestStartIntroCameras;
        }

        #region Controls

        /// <summary>
        /// Input is ignored while the game loads.
        /// </summary>
        public override void ProcessDebugInput() { }

        public override void ProcessInput() { }

        #endregion

        #region State loop

        /// <summary>
        /// Order matters here: the game manager and the round must exist before the coroutine
        /// starts, since the coroutine reads _round and calls SetReady on the manager.
        /// </summary>
        public override void Initialise()
        {
            _startStateGameLoading = DateTime.UtcNow;
            // A CMS value of zero or less keeps the 15 second default; for example 20 makes the
            // wait 20 seconds.
            if (CMSGlobalSettings.WaitingForLevelDetailsTimeout > 0f)
            {
                _waitForLevelDetailsTimeout = CMSGlobalSettings.WaitingForLevelDetailsTimeout;
                GDbg.DebugLog($"[StateGameLoading] Wait for level details timeout - overridden from CMS to {_waitForLevelDetailsTimeout} secs");
            }

            // should be set active by now if it wasn't already set active in network initialisation
            MIVAREXNetObjectPool.SetActive(active: true);

            // enabled unloading of unused assets
            if (LoadableAssetManager.HasInstance)
            {
                // Switches the loadable asset manager to the lifetime it uses while playing, so
                // unused assets are unloaded on that schedule.
                LoadableAssetManager.Instance.SetUnusedAssetsMaxLifetime(LoadableAssetManager.TimeToUnloadPlaying);
            }

            // Register to receive events that will now be sent by the host about when to load the game scene

            CGMDespatcher.m_onGameServerStartGame += HandleGameServerStartGame;
            // The manager is built from the shared state data's player manager, VFX prefabs and
            // net object manager, and is also given to the game state view below.
            _clientGameManager = new ClientGameManager(_gamePermission, _gameStateData.clientPlayerManager,
                _gameStateData.configuration.VFXPrefabs, _gameStateData.netObjectManager, _isInServerProcess);
            
            GlobalGameStateClient.Instance.GameStateView.SetClientGameManager(_clientGameManager);

            _clientGameManager.IsStressTesting = _isStressTesting;
            
            // TryGetValue leaves _round null when the round ID is missing; later steps check for
            // that.
            CMS.CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out _round);
            // Sets the end-of-round flow to go back to the menu when the round ends.
            _gameStateData.endOfRoundFlowOrchestrator.ReturnToMenuAtRoundEnd();
            
            // Turns the AFK tool off for the loading period.
            Broadcaster.Instance.RaiseEvent(new SetAFKToolActiveEvent(false));
            
            // Registered before the load starts so a quick UGC success or failure is not missed.
            _ugcLevelLoadSuccessHandle = Broadcaster.Instance.Register<UGCLevelLoadSuccessEvent>(OnUGCLevelLoadedEvent);
            _ugcLevelLoadFailedHandle = Broadcaster.Instance.Register<UGCLevelLoadFailedEvent>(OnUGCLevelLoadFailed);
            
            // The load sequence runs as a coroutine on the global client object, spreading its
            // waits over frames.
            GlobalGameStateClient.Instance.StartCoroutine(WaitAndLoadLevel());

            // Closes any open popup so it does not stay over the loading screen.
            PopupManager.Instance.HideActivePopup();

            // Stops the periodic unused-DLC check and unloads loaded DLC images while a match
            // loads.
            CMS.CMSLoader.Instance.Dlc.StopPeriodicUnusedDlcCheck();
            CMS.CMSLoader.Instance.Dlc.UnloadLoadedImages();
        }

        /// <summary>
        /// Clearing the flag lets the scene-loading coroutine leave its wait loop; the hash is kept
        /// for GameLevelLoaded.
        /// </summary>
        private void OnUGCLevelLoadedEvent(UGCLevelLoadSuccessEvent evt)
        {
            _waitForUGCLevelLoaded = false;
            _ugcLevelHash = evt.levelHash;
        }

        private void OnUGCLevelLoadFailed(UGCLevelLoadFailedEvent evt)
        {
            // Any UGC level failure abandons the load and returns to the main menu with a
            // UGC-specific disconnect reason.
            ReturnToMainMenu(EnumDisconnectReasonGraceful.UGC_LEVEL_LOAD_FAILED);
        }

        /// <summary>
        /// The game manager is ticked every frame; the intro cameras start on the first frame after
        /// the server's request where a camera director is present.
        /// </summary>
        public override void Update(float deltaTime)
        {
            if (_clientGameManager != null)
            {
                _clientGameManager.Update(deltaTime);

                if (_needsToStartIntroCameras && _clientGameManager.CameraDirector != null)
                {
                    StartIntroCameras();
                    // Cleared so the intro cameras are started only once per request.
                    _needsToStartIntroCameras = false;
                }
            }
            else
            {
                // Without a game manager the load cannot go on, so the error is recorded, the
                // client disconnects and a critical error popup is shown.
                ErrorEvent.TrackEvent("critical_error_restart_required");
                AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "critical_error_restart_required", null, isFinal: true, 
                    FinalState.GAME_CLIENT_RESTART_REQUIRED, errorReason: "no_game_manager_during_loading");
                // This is bad, the client is going to hang around until the heat death of the universe waiting for this flag to be false
                Debug.LogError("[StateGameLoading] THIS SHOULD _NEVER_ HAPPEN! An irreparable error has occured, the client will disconnect and the application neeed to be restarted for it to work properly again.");
                GlobalGameStateClient.Instance.SwitchToDisconnectingState(EnumDisconnectReasonGraceful.START_LOADING_NO_CLIENT_GAME_MANAGER);
                ShowCriticalErrorUI();
            }
        }

        /// <summary>
        /// The message and button text keys depend on whether the platform allows quitting: an exit
        /// button when it can, a plain OK otherwise.
        /// </summary>
        private void ShowCriticalErrorUI()
        {
            PopupManager.Instance.Show(PopupInteractionType.Error, new ModalMessageData
            {
                Title = "critical_error_title",
                Message = ApplicationUtils.CanQuitGame ? "restart_game_message" : "restart_game_request_message",
                OkTextOverrideId = ApplicationUtils.CanQuitGame ? "exit" : "ok",
                ModalType = UIModalMessage.ModalType.MT_OK,
                Priority = PopupMessagePriority.ExitGameOrReturnToSplash,
                OnCloseButtonPressed = HandleCriticalError
            });
        }

        /// <summary>
        /// The popup's result is not checked; closing it always calls ApplicationUtils.Quit.
        /// </summary>
        private void HandleCriticalError(bool isOk)
        {
            ApplicationUtils.Quit();
        }


        public override void FixedUpdate(float fixedDeltaTime)
        {
            // Null-conditional, since the manager may already have been handed to the next state.
            _clientGameManager?.FixedUpdate(fixedDeltaTime);
        }

        /// <summary>
        /// Removes every handler added in the constructor, Initialise and the host spawn path, then
        /// forces any running intro cameras to stop before shutting down the manager.
        /// </summary>
        public override void Teardown()
        {
            _gameStateData.netObjectManager.OnPlayerSpawned -= OnPlayerSpawned;
            CGMDespatcher.m_onGameServerStartGame -= HandleGameServerStartGame;
            CGMDespatcher.OnAllPlayersSpawned -= OnAllParticipantsSpawned;
            CGMDespatcher.OnStartIntroCameras -= OnServerRequestStartIntroCameras;
            Broadcaster.Instance.Deregister(_ugcLevelLoadSuccessHandle);
            Broadcaster.Instance.Deregister(_ugcLevelLoadFailedHandle);

            StopIntroCameras();

            // After a start-game hand-over the field is null, so the manager now used by
            // StateGameInProgress is not shut down here.
            _clientGameManager?.Shutdown();
        }

        public override void OnDisconnect()
        {
#pragma warning disable CS0618
            // A disconnect during loading goes through the unexpected-disconnection path, then
            // platform scene settings are reset if the platform manager exists.
            GlobalGameStateClient.Instance.HandleUnexpectedDisconnection();
#pragma warning restore
            if (PlatformManager.HasInstance)
            {
                PlatformManager.Instance.ResetSettingsOnScene();
            }
        }

        #endregion
        #region Pre-Load

        /// <summary>
        /// Waits for game options, signals LOADING_GAME to the server, lets the round-reveal
        /// carousel finish, then shows the loading screen and loads the level.
        /// </summary>
        IEnumerator WaitAndLoadLevel()
        {
            Debug.LogFormat($"[StateGameLoading] WaitAndLoadLevel on frame {Time.frameCount}");
            // The creator override is only used when no round was found by ID and the override
            // string is not empty; the callback fills in _round.
            var creatorRoundOverride = NetworkGameData.currentGameOptions_._debugCreatorRoundOverride;
            if (_round == null && !creatorRoundOverride.IsNullOrEmpty())
            {
                Debug.Log("[StateGameLoading] Creator round override exists, attempting preload and round instance generation");
                yield return Singleton<FraggleCommonManager>.Instance.FraggleLevelRepository.DebugOnly_PreloadCreatorRoundOverride(creatorRoundOverride, round =>
                {
                    _round = round;
                });
            }

            // Polled once per frame; if the options are still not initialised after the timeout
            // (15 seconds by default), the client returns to the main menu and the coroutine ends.
            while (!NetworkGameData.currentGameOptions_.IsInitialised)
            {
                var levelDetailsWaitTime = (float)(DateTime.UtcNow - _startStateGameLoading).TotalSeconds;
                if (levelDetailsWaitTime > _waitForLevelDetailsTimeout)
                {
                    ReturnToMainMenu(EnumDisconnectReasonGraceful.AWAIT_LEVEL_INFO_FAILED);
                    yield break;
                }
                yield return null;
            }

            // Signal to the server that we are ready to load the game.
            _clientGameManager.SetReady(PlayerReadinessState.LOADING_GAME);

            // When the round-reveal carousel is on screen, its finish animation plays and the
            // coroutine waits its reported length before hiding it; otherwise a nav prompt change
            // event is raised instead.
            var roundRevealCarousel = Singleton<GlobalGameStateClient>.Instance.GetRoundRevealFromExistingScreen();
            if (roundRevealCarousel)
            {
                float roundRevealCarouselDelay = roundRevealCarousel.PlayFinishAnimation();
                Debug.LogFormat($"[StateGameLoading] Waiting {roundRevealCarouselDelay:###.00}s for round reveal carousel to finish animating");
                // The delay comes from PlayFinishAnimation, so the wait matches that animation's
                // length.
                yield return CoroutineUtils.WaitForSeconds.Get(roundRevealCarouselDelay);
                UIManager.Instance.HideScreen(roundRevealCarousel);
            }
            else
            {
                Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
            }

            // With no carousel, or no main menu manager, the load always starts; when both exist
            // it starts here only if the menu's switchable view index is not 0.
            var mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();
            if (mainMenuManager != null && roundRevealCarousel != null)
            {
                if (mainMenuManager.MainMenuBuilder.SwitchableView.CurrentViewIndex != 0)
                {
                    yield return ShowLoadingGameScreenAndLoadLevel();
                }
            }
            else
            {
                yield return ShowLoadingGameScreenAndLoadLevel();
            }

        }

        /// <summary>
        /// Opens the UGC or regular loading screen, waits the 1.5 second fade time, then starts the
        /// level load.
        /// </summary>
        IEnumerator ShowLoadingGameScreenAndLoadLevel()
        {
            if (UseUGCLoadScreen)
            {
                BeginShowUGCLoadingGameScreenViewModel();
            }
            else
            {
                ShowLoadingGameScreenViewModel();
            }
            yield return CoroutineUtils.WaitForSeconds.Get(_kLoadingGamePrefabFadeTime);
            TryLoadLevel();
        }

        /// <summary>
        /// The UGC screen needs level data, so this only requests it; the screen opens in the
        /// callback once the repository answers.
        /// </summary>
        void BeginShowUGCLoadingGameScreenViewModel()
        {
            levelLookupKey = new LevelLookupKey(_round.SceneData.DlcLevel.ShareCode, _round.SceneData.DlcLevel.Version);
            Singleton<FraggleCommonManager>.Instance.FraggleLevelRepository.RequestFraggleLevelData(
                levelLookupKey, FinalizeShowUGCLoadingGameScreenViewModel, null);
        }

        /// <summary>
        /// A null result still opens the screen, using placeholder level info so loading can go on.
        /// </summary>
        void FinalizeShowUGCLoadingGameScreenViewModel(FraggleLevelData levelData)
        {
            if (levelData == null)
            {
                GDbg.DebugLogError(
                    $"[StateGameLoading] Level data for loading screen was null (level could not be retrieved or a debug tool was used). Using dummy data.");
            }
            
            UGCLoadingGameScreenDto dataForDto = new UGCLoadingGameScreenDto()
            {
                Round = _round,
                levelInfoDto = levelData != null
                    ? levelData.LevelInfoDto
                    : LevelInfoDto.CreatePlaceholderData()
            };
            
            // Once the screen has opened, the main menu builder is removed while the menu scene
            // itself stays loaded.
            ScreenMetaData metaData = new ScreenMetaData
            {
                Transition = ScreenTransitionType.FadeInAndOut,
                ScreenStack = ScreenStackType.LoadingScreen,
                RewiredMap = 17,
                Data = dataForDto,
                OnOpenedAction = () =>
                {
                    MainMenuManager mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();
                    //we keep the scene loaded
                    if (mainMenuManager != null)
                    {
                        mainMenuManager.RemoveMainMenuBuilder();
                    }
                }
            };
            UIManager.Instance.ShowScreen<LoadingUGCGameScreenViewModel>(metaData);
        }
        
        /// <summary>
        /// The regular loading screen takes the round itself as its data.
        /// </summary>
        void ShowLoadingGameScreenViewModel()
        {
            var loadingScreenData = _round;
            
            ScreenMetaData metaData = new ScreenMetaData
            {
                Transition = ScreenTransitionType.FadeInAndOut,
                ScreenStack = ScreenStackType.LoadingScreen,
                RewiredMap = 17,
                Data = loadingScreenData,
                OnOpenedAction = () =>
                {
                    MainMenuManager mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();
                    //we keep the scene loaded
                    if (mainMenuManager != null)
                    {
                        mainMenuManager.RemoveMainMenuBuilder();
                    }
                }
            };
            UIManager.Instance.ShowScreen<LoadingGameScreenViewModel>(metaData);
        }

        /// <summary>
        /// Uses the same UseUGCLoadScreen test as when the screen was opened, so the screen hidden
        /// matches the one shown.
        /// </summary>
        void CleanupLoadingScreens()
        {
            if (UseUGCLoadScreen)
            {
                UIManager.Instance.HideScreen<LoadingUGCGameScreenViewModel>(ScreenStackType.LoadingScreen);
            }
            else
            {
                UIManager.Instance.HideScreen<LoadingGameScreenViewModel>(ScreenStackType.LoadingScreen);
            }
        }

        /// <summary>
        /// Inside the server process no scene is loaded here and the level is treated as already
        /// loaded.
        /// </summary>
        void TryLoadLevel()
        {
#pragma warning disable CS0618
            if (GlobalGameStateClient.Instance.IsInServerProcess)
            {
                OnLoadedGameLevel();
            }
            else
            {
                LoadCurrentlySelectedGameLevel();
            }
#pragma warning restore
        }

        #endregion

        #region Level Loading

        /// <summary>
        /// Game room is where a player can play the game, effectively a game map. (Note: Mini games are considered game levels)
        /// </summary>
        void LoadCurrentlySelectedGameLevel()
        {
            // Picks a load path from the round: UGC rounds load by share code or DLC level path
            // and then a bootstrap scene, other rounds load their scene by name.
            Debug.LogFormat($"[StateGameLoading] LoadCurrentlySelectedGameLevel on frame {Time.frameCount}");
#pragma warning disable CS0618
            GlobalGameStateClient.Instance.GameStateView.CurrentGameLevelName = NetworkGameData.currentGameOptions_._roundID;
#pragma warning restore
            
            _startLoadingTime = DateTime.UtcNow;

            if (_round != null)
            {
                if (_round.IsUGC())
                {
                    // Set before any UGC request starts so the scene coroutine waits for the
                    // success event.
                    _waitForUGCLevelLoaded = true;
                    if (_round.LoadUGCViaShareCode())
                    {
                        LoadViaShareCodeAndVersion(_round);
                    }
                    else
                    {
                        LoadViaDlcLevelPath(_round);
                    }
                }
                else
                {
                    var gameLevelToLoad = _round.GetSceneName();
                    // If the target scene is already the active one it is not reloaded and the
                    // loaded step runs straight away.
                    if (SceneManager.GetActiveScene().name != gameLevelToLoad)
                    {
                        LoadCurrentlySelectedGameScene(gameLevelToLoad);
                    }
                    else
                    {
                        Debug.Log($"[StateGameLoading] NOT loading game scene {gameLevelToLoad} as it is already loaded and active");
                        OnLoadedGameLevel();
                    }
                }
            }
            else
            {
                // With no round nothing is loaded and the state goes no further along the load
                // path.
                Debug.LogError("Trying to load game level failed : Could not find round with ID '" + NetworkGameData.currentGameOptions_._roundID + "'");
            }
        }

        /// <summary>
        /// Fetches the level JSON by share code and version before loading the bootstrap scene;
        /// with no share code the bootstrap scene loads straight away.
        /// </summary>
        void LoadViaShareCodeAndVersion(CMS.Round round)
        {
            var dlcSchema = round.SceneData.DlcLevel;
            if (dlcSchema != null && dlcSchema.ShareCode != null)
            {
                Singleton<FraggleCommonManager>.Instance.FraggleLevelRepository.RequestFraggleLevelJSON(new LevelLookupKey(dlcSchema.ShareCode, dlcSchema.Version), levelJSON =>
                {
                    GlobalGameStateClient.Instance.StartCoroutine(LoadUGCBootstrapScene());
                }, result =>
                {
                    // A failed JSON request records a network error and shows a download-failed
                    // popup, and the bootstrap scene is not loaded.
                    AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "level_loading_error", null, isFinal: true, FinalState.NETWORK_ERROR, "ugc_json_request_error");
                    FragglePopupUtil.ShowPopup(FragglePopupUtil.PopupType.FailedToDownloadLevel);
                }, true);
            }
            else
            {
                GlobalGameStateClient.Instance.StartCoroutine(LoadUGCBootstrapScene());
            }
        }

        /// <summary>
        /// Downloads the DLC level only when its JSON is not already cached under its ID with a
        /// null version; otherwise the bootstrap scene loads directly.
        /// </summary>
        void LoadViaDlcLevelPath(CMS.Round round)
        {
            GDbg.DebugLog($"[StateGameLoading] Loading JSON via DlcLevelsCache");

            var dlcSchema = round?.SceneData?.DlcLevelJSON;
            if (dlcSchema != null && dlcSchema.DlcLevel != null && !Singleton<FraggleCommonManager>.Instance.FraggleLevelRepository.HasLevelJSONInCache(new LevelLookupKey(dlcSchema.Id, null)))
            {
                GlobalGameStateClient.Instance.StartCoroutine(Singleton<FraggleCommonManager>.Instance.FraggleLevelRepository.DownloadDlcItem(dlcSchema, () =>
                {
                    GlobalGameStateClient.Instance.StartCoroutine(LoadUGCBootstrapScene());
                }));
            }
            else
            {

                GlobalGameStateClient.Instance.StartCoroutine(LoadUGCBootstrapScene());
            }
        }

        /// <summary>
        /// Loads the UGC bootstrap scene in Single mode, replacing loaded scenes, then waits until
        /// the common manager reports it initialised, because that manager supplies the background
        /// scene loaded next.
        /// </summary>
        IEnumerator LoadUGCBootstrapScene()
        {
            RuntimeProfiler.Begin<LoadLevel.UGCBootstrapSceneLoad>();

            AsyncOperationHandle<SceneInstance> asyncHandle = Addressables.LoadSceneAsync("FallGuy_FraggleBootstrap", LoadSceneMode.Single);
            yield return asyncHandle;
            // Extra per-frame check so the code below only runs once the handle reports done.
            while (!asyncHandle.IsDone)
            {
                yield return null;
            }
            
            while (!Singleton<FraggleCommonManager>.Instance.IsBootstrapSceneInitialized)
            {
                yield return null;
            }
            
            RuntimeProfiler.End<LoadLevel.UGCBootstrapSceneLoad>();
            LoadCurrentlySelectedGameScene(Singleton<FraggleCommonManager>.Instance.BackgroundSceneToLoad);
        }

        /// <summary>
        /// Starts the scene-load coroutine on the global client object.
        /// </summary>
        void LoadCurrentlySelectedGameScene(string gameLevelToLoad)
        {
#pragma warning disable CS0618
            GlobalGameStateClient.Instance.StartCoroutine(LoadGameLevelSceneASync(gameLevelToLoad));
#pragma warning restore
        }


        /// <summary>
        /// Runs the full level-load sequence in order: fast CPU mode, emote and scene cleanup, VFX
        /// preload, scene load, network prefab refresh, the UGC common scene, asset unload and one
        /// frame for object init, ending with the loaded step.
        /// </summary>
        IEnumerator LoadGameLevelSceneASync(string gameLevelSceneName)
        {
            RuntimeProfiler.Begin<LoadLevel.LoadGameLevelScene>();

#pragma warning disable CS0618
            if (CPUBoost.Instance != null)
            {
#pragma warning disable CS0618
                CPUBoost.Instance.StartFastLoad();
#pragma warning restore
            }
            
            // Loaded emotes are cleared before the transition cleanup and the scene change.
            FallGuyAnimationHandler.Instance.ClearLoadedEmotes();

            RuntimeProfiler.Begin<LoadLevel.LoadScene>("Transition");
            yield return GlobalGameStateClient.Instance.TransitionSceneCleanupRoutine();
            RuntimeProfiler.End<LoadLevel.LoadScene>("Transition");

            // Preloaded VFX pools are cleaned before the VFX for the new scene are loaded.
            Singleton<ObjectPoolManager>.Instance.CleanPreloadedVfxPools();

            RuntimeProfiler.Begin<LoadLevel.LoadVFX>();
            // VFX assets for the scene are loaded before the scene itself, so they are ready when
            // the scene starts.
            yield return GlobalGameStateClient.Instance.CommonConfig.VFXPrefabs.LoadVfxAssetForScene(gameLevelSceneName);
            RuntimeProfiler.End<LoadLevel.LoadVFX>();

            AnalyticsUtilsClient.SetupUGCLevelDataCallbacks();


            Debug.Log($"[StateGameLoading] Loading game level scene {gameLevelSceneName} - frame {Time.frameCount}");

            RuntimeProfiler.Begin<LoadLevel.LoadScene>(gameLevelSceneName);
            // Single mode, so the game scene replaces the scenes currently loaded.
            AsyncOperationHandle<SceneInstance> asyncHandle =
                Addressables.LoadSceneAsync(gameLevelSceneName, LoadSceneMode.Single);

            // Network prefabs for the scene are refreshed while the scene load goes on.
            yield return SceneUtils.RefreshNetworkPrefabs(gameLevelSceneName,
                GlobalGameStateClient.Instance.CommonConfig, GlobalGameStateClient.Instance.NetObjectManager);
            
            Debug.Log($"[StateGameLoading] Loaded game level scene at path {asyncHandle.Result.Scene.path} - frame {Time.frameCount}");
            RuntimeProfiler.End<LoadLevel.LoadScene>(gameLevelSceneName);

            RuntimeProfiler.Begin<LoadLevel.ActivateScene>(gameLevelSceneName);

            // Profiled separately as scene activation; waits per frame until the load handle is
            // done.
            while (!asyncHandle.IsDone)
            {
                yield return null;
            }

            RuntimeProfiler.End<LoadLevel.ActivateScene>(gameLevelSceneName);

            if (_round.IsUGC())
            {
                RuntimeProfiler.Begin<LoadLevel.LoadScene>("FallGuy_FraggleCommon");
                // UGC rounds also load the common UGC scene additively, then wait for the UGC
                // level success event before going on.
                asyncHandle = Addressables.LoadSceneAsync("FallGuy_FraggleCommon", LoadSceneMode.Additive);

                yield return asyncHandle;
                RuntimeProfiler.End<LoadLevel.LoadScene>("FallGuy_FraggleCommon");
                RuntimeProfiler.Begin<LoadLevel.ActivateScene>("FallGuy_FraggleCommon");

                while(_waitForUGCLevelLoaded)
                {
                    yield return null;
                }
                RuntimeProfiler.End<LoadLevel.ActivateScene>("FallGuy_FraggleCommon");
            }



            // Frees assets left over from the previous scenes now that the new level is in place.
            Resources.UnloadUnusedAssets();
            Debug.LogFormat($"[StateGameLoading] LoadGameLevelSceneASync COMPLETE for scene {gameLevelSceneName} on frame {Time.frameCount}");

            RuntimeProfiler.Begin<LoadLevel.WaitGameObjectsInit>();
            // One frame is yielded so objects in the new scene can run their start-up before the
            // loaded step.
            yield return null;
            RuntimeProfiler.End<LoadLevel.WaitGameObjectsInit>();

#pragma warning disable CS0618
            if (CPUBoost.Instance != null)
            {
#pragma warning disable CS0618
                // Fast CPU mode, started at the beginning of the load, ends here.
                CPUBoost.Instance.EndFastLoad();
#pragma warning restore
            }
            
            PlatformManager.Instance?.ApplyPlatformSettingsOnScene();

            RuntimeProfiler.Begin<LoadLevel.OnLoadedEvent>();
            OnLoadedGameLevel();
            RuntimeProfiler.End<LoadLevel.OnLoadedEvent>();
            RuntimeProfiler.End<LoadLevel.LoadGameLevelScene>();
        }

        /// <summary>
        /// Logs and records the load time, tells the game manager the level is loaded, and has a
        /// host request spawns for its local players.
        /// </summary>
        void OnLoadedGameLevel()
        {
            // Measured from _startLoadingTime; for example a start 12.5 seconds earlier gives
            // 12.50 in the log and analytics.
            float loadTime = (float)(DateTime.UtcNow - _startLoadingTime).TotalSeconds;
            Debug.LogFormat($"[StateGameLoading] Finished loading game level, assumed to be {NetworkGameData.currentGameOptions_._roundID}. Duration: {loadTime:###.00}s");

            // Subscribed before notifying the game manager, so a raise that happens during that
            // call is not missed.
            CGMDespatcher.OnQueuedObjectsSpawned += OnQueuedObjectsSpawned;

#pragma warning disable CS0618
            _clientGameManager.GameLevelLoaded(_ugcLevelHash);
#pragma warning restore
            
            // Only a game-controller host sends spawn requests for its local players.
            if (_gamePermission == GamePermission.GAME_CONTROLLER_HOST)
            {
                RequestToSpawnLocallyControlledPlayers();
            }

            GameLoadingTimeEvent.TrackEvent(loadTime, NetworkGameData.currentGameOptions_._roundID);
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "first_level_loaded", "loading_screen", isFinal: false);
        }
        #endregion

        #region Scene Initialization

        /// <summary>
        /// The handler removes itself so it runs once per subscription, then checks whether both
        /// spawn conditions are now met.
        /// </summary>
        void OnQueuedObjectsSpawned()
        {
            CGMDespatcher.OnQueuedObjectsSpawned -= OnQueuedObjectsSpawned;

            _queuedObjectsAllSpawned = true;
            CheckLoadingReadiness();
        }

        // the server spawns all players after receiving requests from clients that their NetworkObjects are ready to be sent to the server
        void OnAllParticipantsSpawned()
        {
            _participantsAllLoaded = true;
            CheckLoadingReadiness();
        }

        /// <summary>
        /// Needs both flags, whichever event arrives last; the manager is only moved up to
        /// ALL_OBJECTS_SPAWNED when its readiness state is still below it, so it is never moved
        /// backwards.
        /// </summary>
        void CheckLoadingReadiness()
        {
            if (_queuedObjectsAllSpawned && _participantsAllLoaded)
            {
                if (_clientGameManager.GetPlayerReadinessState() < PlayerReadinessState.ALL_OBJECTS_SPAWNED)
                {
                    // tell the server that we are ready to play the game!
                    _clientGameManager.SetReady(PlayerReadinessState.ALL_OBJECTS_SPAWNED);
                }
            }
        }

        /// <summary>
        /// Only sets a flag; Update starts the cameras once a camera director exists.
        /// </summary>
        private void OnServerRequestStartIntroCameras()
        {
            _needsToStartIntroCameras = true;
        }

        /// <summary>
        /// Order: intro cameras start with OnIntroCamerasComplete as their callback, the
        /// preparation phase begins, the loading screens are hidden and other systems are told the
        /// sequence has started.
        /// </summary>
        void StartIntroCameras()
        {
            GDbg.assert(_clientGameManager != null, "Null _clientGameManager!");
            GDbg.assert(_clientGameManager.CameraDirector != null, "Null _clientGameManager.CameraDirector!");

            _clientGameManager.CameraDirector.UseIntroCameras(OnIntroCamerasComplete);
            _clientGameManager.StartPreparationPhase();

            CleanupLoadingScreens();

            // Inform other systems that we're showing the intro cameras
            Events.Broadcaster.Instance.Broadcast(new GameStateEvents.IntroCameraSequenceStartedEvent());
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "intro_cams_started", "in_game_intro_cameras", isFinal: false);

            // An eliminated player gets hide events for collectables and time-attack items.
            if (_clientGameManager.PlayerEliminated)
            {
                Events.Broadcaster.Instance.Broadcast(new CollectablesHideEvent());
                Events.Broadcaster.Instance.Broadcast(new TimeAttackItemsHideEvent());
            }

            _didStartIntroCameras = true;
        }

        /// <summary>
        /// Acts only while intro shots are in use: forces them to stop and ends the preparation
        /// phase so play can begin.
        /// </summary>
        void StopIntroCameras()
        {
            if (_clientGameManager != null &&
                _clientGameManager.CameraDirector != null &&
                _clientGameManager.CameraDirector.IsUsingIntroShots)
            {
                Debug.Log("[StateGameLoading].StopIntroCameras, forcing the intro cameras to stop so gameplay can start");
                _clientGameManager.CameraDirector.StopIntroCameras();
                _clientGameManager.FinishPreparationPhase();
            }
        }

        /// <summary>
        /// Stops the runtime profiler report for the current round (a null ID if the round is not
        /// found), sets readiness, switches to a close shot if intro shots are still running, and
        /// ends the preparation phase.
        /// </summary>
        void OnIntroCamerasComplete()
        {
            CMS.CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out var round);
            FG.Benchmarking.RuntimeProfiler.StopRecordingAndProcessReport(round?.Id);
            
            GDbg.assert(_clientGameManager != null, "[StateGameLoading].OnIntroCamerasComplete called with null _clientGameManager");

            Debug.Log("[StateGameLoading].OnIntroCamerasComplete, spawning players post intro camera");

            //This function is here instead of in strategynetworkplay to ensure readiness is set after we verify we can roll and won't straight eliminate the player
            if (_clientGameManager != null)
            {
                // MP-3795 don't do this when we're rejoining an in-progress game.
                // SetPlayerReadyIfnecessary checks this
                SetPlayerReadyIfNecessary();

                if (_clientGameManager.CameraDirector != null)
                {
                    if (_clientGameManager.CameraDirector.IsUsingIntroShots)
                    {
                        _clientGameManager.CameraDirector.UseCloseShot();
                    }
                }
                else
                {
                    Debug.LogError("[StateGameLoading].OnIntroCamerasComplete called with null Camera Director");
                }
                _clientGameManager.FinishPreparationPhase();
            }
            else
            {
                Debug.LogError("[StateGameLoading].OnIntroCamerasComplete called with null _clientGameManager");
            }

            // Inform other systems that we're done with the intro cameras
            Events.Broadcaster.Instance.Broadcast(new GameStateEvents.IntroCameraSequenceEndedEvent());
        }

        /// <summary>
        /// Skips the call when the state is already WAITING_FOR_LEVEL_TO_END, so readiness is sent
        /// once; the active scene's name is passed as the second argument.
        /// </summary>
        private void SetPlayerReadyIfNecessary()
        {
            if (_clientGameManager.GetPlayerReadinessState() != PlayerReadinessState.WAITING_FOR_LEVEL_TO_END)
            {
                var localPlayerName = SceneManager.GetActiveScene().name;
                _clientGameManager.SetReady(PlayerReadinessState.WAITING_FOR_LEVEL_TO_END, localPlayerName);
            }
        }

        #endregion

        #region Player Spawning

        /// <summary>
        /// Sends one spawn request per local player and counts their spawns through
        /// OnPlayerSpawned.
        /// </summary>
        void RequestToSpawnLocallyControlledPlayers()
        {
            _gameStateData.netObjectManager.OnPlayerSpawned += OnPlayerSpawned;
            _spawnedLocalPlayerCount = 0;
            // Seat numbers rise only for local players, so two local players get seats 0 and 1
            // whatever their place in AllPlayers.
            uint playerSeatNumber = 0;

            var allPlayers = _gameStateData.clientPlayerManager.AllPlayers;
            foreach (var player in allPlayers)
            {
                if(!player.isLocalPlayer) continue;
                
                Debug.LogFormat("Requesting spawn of local player, ID=" + player.remotePlayerID);

                GameMessageClientRequestSpawnPlayer gameMessage = GameMessageFactory.AllocateMessage<GameMessageClientRequestSpawnPlayer>();
                var accountId = player.playerKey;
                // Player keys longer than 32 characters are cut to their first 32; for example a
                // 40-character key sends its first 32 characters.
                if (accountId.Length > 32)
                {
                    accountId = accountId.Substring(0, 32);
                }

#pragma warning disable CS0618
                // The seat number is cast to a byte, so the message carries it as a single byte.
                gameMessage.Init(GlobalGameStateClient.Instance.GetLocalClientNetworkID(), player.remotePlayerID,
#pragma warning restore
                    accountId, (byte)playerSeatNumber);

#pragma warning disable CS0618
                GlobalGameStateClient.Instance.NetworkManager.SendMessageToServer(gameMessage);
#pragma warning restore
                playerSeatNumber++;
            }

        }

        // OnPlayerSpawned is called whenever any player's NetworkObject is spawned on this client - it could be a remote player or the local player
        void OnPlayerSpawned(MIVAREXNetObject pNetObject, uint playerID, FG_NetworkID playerNetworkID, string accountId, string platformId, string playerName, string playerGeneratedName, uint squadId, int teamId, string partyId, int vsGroupId, bool tailEnabled, CustomisationSelections customisationSelections)
        {
            Debug.Log($"[StateGameLoading] OnPlayerSpawned - NetID={pNetObject.NetID} ID={playerID} was spawned");

            // A spawn counts as local when its network ID equals this client's network ID.
            var isThisPlayerLocal = playerNetworkID == GlobalGameStateClient.Instance.GetLocalClientNetworkID();
            if (isThisPlayerLocal)
            {
                _spawnedLocalPlayerCount++;
            }
        }

        #endregion

        #region Game Start

        // the CGM only receives this message when all clients are ready to start the game (i.e. all clients have all players spawned)
        void HandleGameServerStartGame(GameMessageServerStartGame startGameMessage)
        {
            // Before handing over, readiness is set if needed and the intro cameras are started
            // when they never ran, then stopped, so the new state does not start mid-intro.
            Debug.Log($"[StateGameLoading] Starting the game.");
            SetPlayerReadyIfNecessary();
            if (!_didStartIntroCameras)
            {
                Debug.LogWarning($"[StateGameLoading] ServerStartGame received but we never played the intro cameras. Playing them quickly to prevent softlock.");
                StartIntroCameras();
            }

            StopIntroCameras();

            // hand over control of the game to a new CGM
            var oldClientGameManager = _clientGameManager;
            // Cleared before the hand-over so this state no longer updates or shuts down the
            // manager the next state owns.
            _clientGameManager = null;


            // Teams are built, filled and scored only when the message reports at least one team.
            if (startGameMessage.NumTeams > 0)
            {
                oldClientGameManager.CreateTeams(startGameMessage.NumTeams);
                foreach (var teamAssignment in startGameMessage.TeamAssignments)
                {
                    oldClientGameManager.AssignPlayerToTeam(teamAssignment.Key, teamAssignment.Value);
                }

                oldClientGameManager.SetTeamScores(startGameMessage.InitialTeamScores);
            }

            // Vs modes get groups and entity assignments; solo modes only map entity IDs to
            // players; other modes get neither.
            if (oldClientGameManager.GameRules.IsVsGameMode)
            {
                oldClientGameManager.CreateVsGroups(startGameMessage.NumVsGroups);
                oldClientGameManager.AssignEntitiesToVsGroups(startGameMessage.VsGroupAssignments, startGameMessage.EntityAssignments);
            }
            else if(oldClientGameManager.GameRules.IsSoloGameMode)
            {
                oldClientGameManager.AssignEntityIdsToPlayers(startGameMessage.EntityAssignments);
            }

            if (oldClientGameManager.IsSquadShow)
            {
                ClientSquadManager.Instance.SetupSquadsForThisRound(oldClientGameManager.AllPlayers);
            }

            // #MP-1768 - NetworkLevelTimer and NetworkCheckpointTimer count from 3 not 4 on the initial spawn, this is why we wait for StartGame Here!
            Events.Broadcaster.Instance.Broadcast(new GameStateEvents.GameStartedEvent(_gamePermission));
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "intro_cams_finished", "in_game_countdown", isFinal: false);
            // The in-progress state takes the same state data, the handed-over manager and the
            // server's round start and end times.
            _gsm.ReplaceCurrentState(new StateGameInProgress(_gsm, _gameStateData, oldClientGameManager, startGameMessage.StartRoundTime, startGameMessage.EndRoundTime));
        }

        #endregion

        /// <summary>
        /// A player eliminated in the episode goes on to wait for rewards after a disconnect;
        /// otherwise null leaves the next state unchanged.
        /// </summary>
        public override PostDisconnectState? TryToOverrideNextState()
        {
            if (IsPlayerEligibleForRewards())
            {
                return PostDisconnectState.WaitingForRewards;
            }

            return null;
        }

        private bool IsPlayerEligibleForRewards()
        {
            // Returns false when there is no player manager.
            var clientPlayerManager = _gameStateData.clientPlayerManager;
            if (clientPlayerManager == null)
            {
                return false;
            }

            return clientPlayerManager.IsPlayerEliminatedInEpisode;
        }
    }
}
