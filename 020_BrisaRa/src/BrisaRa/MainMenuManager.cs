#define FMOD_ENABLED
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Cinemachine;
using DG.Tweening;
using Events;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Definition;
using FG.Common.Loadables;
using static FG.Common.PartyService;
using FG.Common.UI;
using BrisaRa.CatapultServices;
using BrisaRa.CatapultServices.Utils;
using BrisaRa.Challenges;
using BrisaRa.LiveEvents;
using BrisaRa.Qos;
using BrisaRa.UI;
using BrisaRa.Customiser;
using FallGuys.Store.Protocol;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using JetBrains.Annotations;
using FMODUnity;
using FG.Benchmarking;
using FG.Benchmarking.Boot;
using FG.Benchmarking.MainMenuLoad;
using FG.Common.Deeplink;
using BrisaRa.UI.Core;
using BrisaRa.Fraggle;
using BrisaRa.Fraggle.Permissions;
using FGDebug;
using Debug = UnityEngine.Debug;

namespace BrisaRa
{
    public class MainMenuManager : MonoBehaviour
    {
        private readonly List<LoadableReference> _loadableReferences = new List<LoadableReference>();
        public MatchmakingStartPoint MatchmakingStartPointType { get; set; } = MatchmakingStartPoint.None;

        public static bool IsInitialised { get; private set; }
        public Material BackgeoundCirclesMaterial { 
            get => _backgroundCirclesMaterial;
            set => _backgroundCirclesMaterial = value;
        }
        public PlayerProfile PlayerProfile => _playerProfile;
        public MainMenuViewModel.Data MainMenuData => _mainMenuData;
        public SeasonScreenViewModel.Data SeasonScreenData => _seasonScreenData;
        public GameObject LobbyFallGuy => _lobbyFallGuy;
        public Animator PlayerCharacterFallGuyAnimator => _fallGuyAnimator;
        public PlinthController PlinthController => _plinthController;
        public UnityEngine.UI.Image BackgroundCirclesImage => _backgroundCirclesImage;
        public Camera UICamera => _uiCamera;
        public CinemachineVirtualCamera LobbyVirtualCamera => _lobbyVirtualCam;
        public CinemachineVirtualCamera CustomiserVirtualCamera => _customiserVirtualCam;
        public CinemachineVirtualCamera LiveEventsVirtualCamera => _liveEventsVirtualCam;
        public CinemachineVirtualCamera SeasonsVirtualCam => _seasonsVirtualCam;
        public CinemachineVirtualCamera ShopVirtualCam => _shopVirtualCam;
        public CinemachineVirtualCamera SymphonyShopVirtualCam => _symphonyShopVirtualCam;

        public CinemachineVirtualCamera LevelEditorVirtualCam => _levelEditorVirtualCam;
        
        public CinemachineVirtualCamera ChallengeVirtualCam => _challengeVirtualCam;
        public MainMenuBuilder MainMenuBuilder => _mainMenuBuilder;

        [PublicAPI] public bool IsOnMainMenu => _mainMenuBuilder != null && _mainMenuBuilder.MainMenuViewModel != null && _mainMenuBuilder.MainMenuViewModel.gameObject.activeSelf && (_titleScreen == null || !_titleScreen.gameObject.activeSelf);

        [PublicAPI] public bool IsOnMainMenuScreen => IsOnMainMenu && CurrentNavigationView == MainMenuViews.Lobby;
        [PublicAPI] public bool IsOnMainMenuAndTopViewModel => IsOnMainMenu && _mainMenuBuilder.MainMenuViewModel.IsViewOnTop;
        [PublicAPI] public bool IsOnLobbyMatchmakingScreen => _mainMenuBuilder.MainMenuLobbyShowSelectorViewModel.SwitchableView.CurrentViewIndex == 2; // Entries in the switchable view are zero indexed, so matchmaking screen is index 2.

        [PublicAPI] public bool IsOnShopScreen => IsOnMainMenu && CurrentNavigationView == MainMenuViews.Shop;
        [PublicAPI] public bool IsOnBootSplashScreen => _bootSplashScreen != null && _bootSplashScreen.gameObject.activeSelf;
        [PublicAPI] public bool IsOnSplashScreen => _titleScreen != null && _titleScreen.gameObject.activeSelf;
        [PublicAPI] public bool IsOnSplashScreenAndLoginAttemptActive => IsOnSplashScreen && _titleScreen.IsLoginAttemptActive();
        [PublicAPI] public bool IsOnSplashScreenAndLoginAttemptIsNotActive => IsOnSplashScreen && !_titleScreen.IsLoginAttemptActive();

        private string[] _menuMusicSoundbankArray = new string[1];

        private BootSplashScreenViewModel _bootSplashScreen = null;
        private TitleScreenViewModel _titleScreen = null;

        public static bool IsShowSelectorOpening { get; private set; }
        public static bool IsChallengesOpening { get; private set; }

        public static bool IsSwitchableViewBeingAnimated { get; private set; }

        private Material _backgroundCirclesMaterial;

		FMOD.Studio.EventInstance _menuMusic = new FMOD.Studio.EventInstance();

		public SeasonRewardScreenViewModel.Data SeasonRewardScreenData => _seasonRewardScreenData;
        public bool IsStaticMenuBackground => _playerProfile.GraphicsSettings.StaticMenuBackground;
        public MainMenuViews PreviousNavigationView => GetTopBarMainMenuView(_mainMenuBuilder.SwitchableView.PreviousViewIndex);
        public MainMenuViews CurrentNavigationView => GetTopBarMainMenuView(_mainMenuBuilder.SwitchableView.CurrentViewIndex);

        public bool CancelledMatchmaking { get; set; }

        private const float TimeUsingSplashScreenAudioParam = 1.0f;

        private static bool HasBegunSlideShow = false;
        private static bool HasCompletedSlideShow = false;

        // Available main menu view pages
        public List<MainMenuViews> ViewOrder = new List<MainMenuViews> { MainMenuViews.Lobby, MainMenuViews.LiveEvent, MainMenuViews.Customiser, MainMenuViews.LevelEditor, MainMenuViews.Seasons, MainMenuViews.Shop, MainMenuViews.Settings };
        [SerializeField] private GameObject _menuFallGuy;

        [DefaultToFirstInstance(typeof(PlayerProfile))]
        [SerializeField] private PlayerProfile _playerProfile;
        [SerializeField] private Animator _fallGuyAnimator;
        [SerializeField] private PlinthController _plinthController;
        [SerializeField] private UnityEngine.UI.Image _backgroundCirclesImage;
        [SerializeField] private List<UnityEngine.AddressableAssets.AssetReference> _menuUIAssetReferences;

        [Header("Cameras")]
        [SerializeField] Camera _uiCamera;
        [SerializeField] private CinemachineVirtualCamera _lobbyVirtualCam;
        [SerializeField] private CinemachineVirtualCamera _liveEventsVirtualCam;
        [SerializeField] private CinemachineVirtualCamera _customiserVirtualCam;
        [SerializeField] private CinemachineVirtualCamera _seasonsVirtualCam;
        [SerializeField] private CinemachineVirtualCamera _shopVirtualCam;
        [SerializeField] private CinemachineVirtualCamera _symphonyShopVirtualCam;
        [SerializeField] private CinemachineVirtualCamera _levelEditorVirtualCam;
        [SerializeField] private CinemachineVirtualCamera _challengeVirtualCam;

        [Header("Screen References")]
        [SerializeField] private MainMenuViewModel.Data _mainMenuData;
        [SerializeField] private SeasonScreenViewModel.Data _seasonScreenData;
        
        [Header("Season Reward Screen References")]
        [SerializeField] private SeasonRewardScreenViewModel.Data _seasonRewardScreenData;
        
        [SerializeField] private GameObject _lobbyFallGuy;
        [SerializeField] private GameObject _characterVfxLines;
        [SerializeField] private MainMenuBackgroundViewModel _mainMenuBackgroundViewModel;

        private EventSystem.Handle _displayLobbyHandle;
        private EventSystem.Handle _displaySplashScreenHandle;
        private EventSystem.Handle _displayMainMenuHandle;
        private EventSystem.Handle _displayRewardsSequenceHandle;
        private EventSystem.Handle _displayTierSkipHandle;
        private EventSystem.Handle _addPlayerName;
        [CanBeNull] private EventSystem.Handle? _setTopBarVisibilityEventHandler;
        private EventSystem.Handle _setMusicHandle;
        private EventSystem.Handle _deeplinkRaisedEventHandler;

        private EventSystem.Handle debug_displayVictoryScreenHandle;
        private EventSystem.Handle debug_displayRewardScreenHandle;

        private MainMenuBuilder _mainMenuBuilder;

        private int previousMusicPosition = 0;
        public int GetMusicPlaybackPos()
        {
            int _position;
            FMOD.RESULT _result = _menuMusic.getTimelinePosition(out _position);

            if(_result == FMOD.RESULT.OK)
            {
                return _position;
            }

            return -1;
        }

        public void SetMusic(SetMenuMusicState setMenuMusicState)
        {
            switch (setMenuMusicState.Set)
            {
                case SetMenuMusicState.SetState.Pause:
                    PauseMusic(false);
				break;

                case SetMenuMusicState.SetState.Resume:
                    ResumeMusic();
				break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void Awake()
        {
            ServiceLocator.Service<MainMenuManager>.Register(this, false);
            
            PopupManager.Instance?.DestroyActivePopup();

            if (MIVAREX.Utility.Singleton<UIManager>.HasInstance)
            {
                UICanvas uiCanvas;
                if (MIVAREX.Utility.Singleton<UIManager>.Instance.GetCanvas("Client", out uiCanvas))
                {
                    uiCanvas.RemoveAllScreens();
                }
            }

            _mainMenuBuilder = UIManager.Instance.ShowScreen<MainMenuBuilder>(new ScreenMetaData 
            { 
                KeepInStackDuringRemoveAll = true, 
                RewiredMap = 1
            });
            
            _mainMenuBuilder.SwitchableView.onSwitchedView += OnSwitchedViews;
            _mainMenuBuilder.SwitchableView.onBeingAnimatedChanged += OnBeingAnimatedChanged;
            _displayTierSkipHandle = Broadcaster.Instance.Register<OnDisplayTierSkip>(ShowTierSkip);

            _setMusicHandle = Broadcaster.Instance.Register<SetMenuMusicState>(SetMusic);
            _setTopBarVisibilityEventHandler = Broadcaster.Instance.Register<SetTopBarVisibilityEvent>(evt =>
            {
                this.SetTopBarVisibility(evt.ShouldBeVisible);
                evt.OnOperationFinished.NullSafeInvoke();
            });

            LoadUIAssets();

            IsInitialised = true;
        }       

        private void OnDestroy()
        {
            RemoteImagesManager.Instance.PurgeUnusedTextures();
            if (MIVAREX.Utility.Singleton<LoadableAssetManager>.Instance)
            {
                foreach (var loadableReference in _loadableReferences)
                {
                    MIVAREX.Utility.Singleton<LoadableAssetManager>.Instance.RemoveLoadableReference(loadableReference);
                }
            }

            ServiceLocator.Service<MainMenuManager>.Unregister(this, false);

            _mainMenuBuilder.SwitchableView.onSwitchedView -= OnSwitchedViews;
            _mainMenuBuilder.SwitchableView.onBeingAnimatedChanged -= OnBeingAnimatedChanged;

            Broadcaster.Instance.Deregister(_displayTierSkipHandle);
            if (_setTopBarVisibilityEventHandler.HasValue)
            {
                Broadcaster.Instance.Deregister(_setTopBarVisibilityEventHandler);
                _setTopBarVisibilityEventHandler = null;
            }

            CleanupReferences();

        }

        private void Start()
        {
            MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.CurrentMenuFallGuy = _menuFallGuy;
            MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.MatchmakingEnv = _playerProfile.serverSettings.MatchmakingEnv;
            FGReporting.SetMatchmakingEnvironment(_playerProfile.serverSettings.MatchmakingEnv);

            ShowBootSplashScreen();

            if (MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsAutomatedClient)
            {
                SetGeneratedClientName();
            }

            Broadcaster.Instance.Broadcast(new ApplyInitialAudioSettings());
            
            SetupSplashScreen();
        }

        private void HandleSlideShowComplete()
        {
            if (TitleScreenViewModel.CameFromSplashScreen)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.SplashScreenEvent, Vector3.zero);
            }
            
            HasCompletedSlideShow = true;

            ShowTitleScreen();
            _titleScreen.ResetState();
            _titleScreen.DisableStartButton = false;
        }

        #region Menu Music
        [Conditional("FMOD_ENABLED")]
		public void StopMusic(bool immediate = false)
        {
            AudioManager.StopAudioEvent(ref _menuMusic, immediate);
        }

        [Conditional("FMOD_ENABLED")]
        public void PauseMusic(bool immediate = false)
        {
            previousMusicPosition = GetMusicPlaybackPos();

            AudioManager.StopAudioEvent(ref _menuMusic, immediate);
        }
		
        [Conditional("FMOD_ENABLED")]
		public void ResumeMusic()
		{
			PlayMenuMusic(previousMusicPosition);
		}
        #endregion
		
        private void OnEnable()
        {
            _displayLobbyHandle = Broadcaster.Instance.Register<OnDisplayLobby>(ShowLobbyScreen);
            _displaySplashScreenHandle = Broadcaster.Instance.Register<OnDisplaySplashScreen>(ShowSplashScreen);
            _displayMainMenuHandle = Broadcaster.Instance.Register<OnDisplayMainMenu>(ShowMainMenu);
            _displayRewardsSequenceHandle = Broadcaster.Instance.Register<OnRewardsSequence>(ShowSeasonRewardSequence);
            _addPlayerName = Broadcaster.Instance.Register<LoginSuccessfulEvent>(RegisterName);
            _deeplinkRaisedEventHandler = Broadcaster.Instance.Register<DeeplinkRaisedEvent>(OnDeeplinkRaisedEvent);

            debug_displayVictoryScreenHandle = Broadcaster.Instance.Register<GlobalDebug.DebugShowVictoryScreen>(ShowVictoryScreen);
            debug_displayRewardScreenHandle = Broadcaster.Instance.Register<GlobalDebug.DebugShowRewardScreen>(ShowRewardScreen);
        }

        private void OnDisable()
        {
            ExecuteActionAfterToggleTween.CancelAction();
            Broadcaster.Instance.Deregister(_displayLobbyHandle);
            Broadcaster.Instance.Deregister(_displaySplashScreenHandle);
            Broadcaster.Instance.Deregister(_displayMainMenuHandle);
            Broadcaster.Instance.Deregister(_displayRewardsSequenceHandle);
            Broadcaster.Instance.Deregister(_addPlayerName);
            Broadcaster.Instance.Deregister(_deeplinkRaisedEventHandler);
            Broadcaster.Instance.Deregister(_setMusicHandle);

            Broadcaster.Instance.Deregister(debug_displayVictoryScreenHandle);
            Broadcaster.Instance.Deregister(debug_displayRewardScreenHandle);
            if (AudioManager.HasInstance)
            {
				StopMusic(immediate: true);
				
				// We have to unload with the same arguments on the event that we load the sound bank with.
                Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(_menuMusicSoundbankArray));
            }
        }

        public void OnReloadGame()
        {
            HideChallenges();
            _mainMenuBuilder.HideAllScreens();
        }

        private void ShowSplashScreen(OnDisplaySplashScreen eventData)
        {
            _mainMenuBuilder.HideAllScreens();

            if (HasCompletedSlideShow)
            {
                SetupSplashScreen();
                ShowTitleScreen();
                _titleScreen.TitleScreenInTransition();
            }
        }

        private void SetupSplashScreen()
        {
            if (_mainMenuBuilder.TopBar != null)
            {
                _mainMenuBuilder.TopBar.Hide();
            }

            ShowTitleScreen();

            if (_titleScreen != null)
            {
                _titleScreen.ResetState(); //Ensure panels are hidden on showing title screen
            }
            
            bool shouldHideTitleScreenOnExit = true;

            // Skip straight to login when the terms of service are accepted and the splash screen should be skipped.
            if (TermsOfService.Accepted && MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.SkipSplashScreen && _titleScreen != null)
            {
                TitleScreenViewModel.CameFromSplashScreen = false;
                SkipSplashScreen();
                shouldHideTitleScreenOnExit = false;
            }
            else
            {
                TitleScreenViewModel.CameFromSplashScreen = true;
                if (HasBegunSlideShow)
                {
                    if (_bootSplashScreen != null)
                    {
                        UIManager.Instance.HideScreen(_bootSplashScreen);
                        _bootSplashScreen = null;
                    }

                    ShowTitleScreen();

                    shouldHideTitleScreenOnExit = false;
                    _titleScreen.splashScreenContainer.SetActive(true);
                }
                else
                {
                    ShowBootSplashScreen();
                    _bootSplashScreen.Begin();
                    HasBegunSlideShow = true;
                }

                ShowTitleScreen();
                _titleScreen.DisableStartButton = false;
            }

            if (shouldHideTitleScreenOnExit && _titleScreen != null)
            {
                UIManager.Instance.HideScreen(_titleScreen);
                _titleScreen = null;
            }
        }

        private void ShowBootSplashScreen()
        {
            if (_bootSplashScreen == null)
            {
                _bootSplashScreen = UIManager.Instance.ShowScreen<BootSplashScreenViewModel>(new ScreenMetaData
                {
                    OnClosedAction = HandleSlideShowComplete,
                    RewiredMap = 1
                });
            }
        }

        private void ShowTitleScreen()
        {
            if (_titleScreen == null)
            {
                _titleScreen = UIManager.Instance.ShowScreen<TitleScreenViewModel>(new ScreenMetaData
                {
                    Data = this,
                    KeepInStackDuringRemoveAll = true,
                    RewiredMap = 1
                });
            }
        }

        public void SkipSplashScreen()
        {
            if (_bootSplashScreen != null)
            {
                UIManager.Instance.HideScreen(_bootSplashScreen);
                _bootSplashScreen = null;
            }

            ShowTitleScreen();
            _titleScreen.DisableStartButton = true;
            _titleScreen.BeginLogin(MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.SkipSplashScreen);
        }

        public void OnSplashScreenComplete()
        {
            StopMusic();
            ApplyOutfit();
            ShowMainMenu(fromSplashScreen: true);
            SetDebugDefaultMatchmakingEnvironment();
        }

        private void SetDebugDefaultMatchmakingEnvironment()
        {
            if (CMSUtils.TryGetEnvironmentByClientName(MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.MatchmakingEnv.ToString(), out var selectedEnvironment))
            {
                if (string.IsNullOrEmpty(MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile))
                {
                    SetMatchmakingEnvironmentProfileToDefault(selectedEnvironment); 
                }
                else
                {
                    bool found = false;
                    foreach (var profile in selectedEnvironment.Profiles)
                    {
                        if (profile.ProfileId == MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        SetMatchmakingEnvironmentProfileToDefault(selectedEnvironment);
                    }
                }
            }
        }

        private void SetMatchmakingEnvironmentProfileToDefault(SettingsEnvironment environment)
        {
            MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile = environment.Profiles[0].ProfileId;
        }

        /// <summary>
        /// Loads the menu UI sprite atlases and keeps references to them.
        /// </summary>
        private void LoadUIAssets()
        {
            int pendingAssets = _menuUIAssetReferences.Count;
            RuntimeProfiler.Begin<LoadMenuUIAssets>();
            foreach (var assetReference in _menuUIAssetReferences)
            {
                MIVAREX.Utility.Singleton<LoadableAssetManager>.Instance.EnqueueRequest(new GenericLoadAssetRequest(owner: this, loadableAsset: new SpriteAtlasLoadableAsset(assetReference), onComplete: loadableAsset =>
                {
                    
                    if (loadableAsset.IsLoaded == false)
                    {
                        Debug.LogError("Failed to request menu display sprite");
                        return;
                    }
                    
                    LoadableReference loadableRef = new LoadableReference(gameObject, loadableAsset);
                    _loadableReferences.Add(loadableRef);
                    MIVAREX.Utility.Singleton<LoadableAssetManager>.Instance.AddLoadableReference(loadableRef);
                    if (--pendingAssets <= 0)
                    {
                        RuntimeProfiler.End<LoadMenuUIAssets>();
                    }
                }));
            }
        }

        public void HideLobbyScreen()
        {
            _mainMenuBuilder.MainMenuLobbyShowSelectorViewModel.ShowMainMenu();
        }

        public void CleanupReferences()
        {
            MIVAREX.Utility.GDbg.DebugLog("[MainMenuManager.CleanupReferences]");
            _playerProfile.CustomisationSelections.UnloadCachedSprites();
        }

        public void RemoveMainMenuBuilder()
        {
            if (MIVAREX.Utility.Singleton<GlobalGameStateClient>.HasInstance)
            {
                MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.ForceMainMenuSceneReload = true;
            }
            if (_mainMenuBuilder && UIManager.HasInstance)
            {
                UIManager.Instance.HideScreenImmediate(_mainMenuBuilder);
            }
        }
        
        public MainMenuViews GetViewType(int index)
        {
            if (_mainMenuBuilder == null || index < 0 || index >= ViewOrder.Count) return MainMenuViews.Lobby;            
            return ViewOrder[index];
        }

        public int GetPageIndex(MainMenuViews view)
        {
            for (int i = 0; i < ViewOrder.Count; i++)
            {
                if (ViewOrder[i] == view)
                {
                    return i;
                }
            }
            return -1;
        }
		
        #region Menu Audio
        public void LoadMenuMusicSoundBank()
        {
			// Because not all instances of this class are proper singletons we check for singleton status here, otherwise loading music at the sign in screen in dev won't work.
			if (AudioManager.HasInstance)
            {
#if FMOD_ENABLED
                RuntimeProfiler.Begin<LoadSoundBanks>();
                // Then query CMS for Soundbank Parameter.
                string eventStr = CMSAudioSettingsUtils.GetValue(CMSAudioSettingsConstants.MainMenuMusicSoundbank);
				if(string.IsNullOrEmpty(eventStr))
					eventStr = AudioManager.EventMasterData.MainMenuMusicFallbackSoundbank;

				_menuMusicSoundbankArray[0] = eventStr;
                Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(_menuMusicSoundbankArray, preloadSamples: true));
                RuntimeProfiler.End<LoadSoundBanks>();
#endif
			}
        }

        public void PlayMenuMusic(int playbackPosition = -1)
        {
            // Because not all instances of this class are proper singletons we check for singleton status here, otherwise playing music at the sign in screen in dev breaks.
            if (AudioManager.HasInstance)
            {
                // Make sure we have no instances before we create that event.
                StopMusic(immediate: true);

                // Then query CMS for proper menu music to play.
                string eventStr = CMSAudioSettingsUtils.GetValue(CMSAudioSettingsConstants.MainMenuMusicEvent);

                FMOD.Studio.EventInstance? instance;
                if (string.IsNullOrEmpty(eventStr))
                {
                    eventStr = AudioManager.EventMasterData.MainMenuFallbackMusic;
                    instance = AudioManager.CreateAudioEvent(eventStr, Vector3.zero);
                }
                else
                    instance = AudioManager.CreateAudioEvent(eventStr, Vector3.zero);

                // If instance somehow came up empty (probably due to a problem in CMS, let's fallback to out default event again.
                if (!instance.HasValue)
                {
                    eventStr = AudioManager.EventMasterData.MainMenuFallbackMusic;
                    instance = AudioManager.CreateAudioEvent(eventStr, Vector3.zero);
                }

                if ( instance.HasValue)
                {
                    _menuMusic = instance.Value;
                    _menuMusic.start();
                    
                    if(playbackPosition > 0)
                    {
                        _menuMusic.setTimelinePosition(playbackPosition);
                    }
                }
            }
        }
		#endregion

		#region ShowSelector/Challenges
		// Main Menu rather than current show
		private void ShowMainMenu(bool fromSplashScreen = false)
        {
            MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.SkipSplashScreen = false;

            _mainMenuBuilder.MainMenuLobbyShowSelectorViewModel.ShowMainMenu();
            _mainMenuBuilder.SwitchableView.SetView(0, !fromSplashScreen, false, false);

            _mainMenuBuilder.TopBar.Show();

            if (fromSplashScreen)
            {
                _plinthController.SetState(PlinthController.State.Character);
            }

            _mainMenuBuilder.MainMenuViewModel.MainMenuPartyDisplay.RefreshPartyMainMenuDisplay();
            _mainMenuBuilder.MainMenuViewModel.UpdateNicknameDisplay();
            
            MIVAREX.Utility.Singleton<ShowsManager>.Instance.SetShouldUpdate(true);
            MIVAREX.Utility.Singleton<ChallengesManager>.Instance.SetShouldUpdate(true);
            MIVAREX.Utility.Singleton<LiveEventsManager>.Instance.SetShouldUpdate(true);
            
            LoadMenuMusicSoundBank();
            PlayMenuMusic();
            
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.MainMenuMusicParam, 0f);

            bool voicePromptSuccessful = false;
            if (CatapultServicesManager.Instance != null)
            {
                CatapultServicesManager.Instance.HandleEnteredMainMenu(out voicePromptSuccessful);
            }

            Broadcaster.Instance.Broadcast(new TogglePeriodicQosChecks(enabled: true));
            Broadcaster.Instance.Broadcast<OnMainMenuDisplayed>(new OnMainMenuDisplayed());
            
            Broadcaster.Instance.RaiseEvent(new SetAFKToolActiveEvent(isActive: true));

            if (PartyStateManager.Instance.IsInParty())
            {
                if (!PartyStateManager.Instance.IsLocalPlayerPartyLeader())
                {
                    PartyStateManager.Instance.TryApplyPartyLeaderShow();
                    _mainMenuBuilder.MainMenuViewModel.MainMenuPartyDisplay.OnPartyDataUpdated();
                }
            }
            
            var canAttemptLaunchInvite = false;
            
            if (!voicePromptSuccessful)
            {
                if (ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby)
                {
                    if (PartyStateManager.Instance.IsInParty())
                    {
                        ShowsManager.Instance.SetSelectedGameModeToPublic();

                        var leaveLobbySilentlyIfNecessaryEvent = new LeaveLobbySilentlyIfNecessaryEvent("MainMenuManager_ShowMainMenu", LeaveLobbyReason.DisconnectFromMatch);
                        Broadcaster.Instance.Broadcast(leaveLobbySilentlyIfNecessaryEvent);
                    }
                    else if (CatapultServices.CatapultServices.Instance.LobbyService.IsInLobby)
                    {
                        // Player has been kicked from the hosts party but has stayed in their lobby
                        _mainMenuBuilder.MainMenuViewModel.TryConnect(true, MatchmakingStartPoint.MainMenu);
                        canAttemptLaunchInvite = true;
                    }
                    else
                    {
                        // If a party leaves, and the player who left was vacating a lobby and returning to the main menu,
                        // we can get here because the player is not in a party, and not in a private lobby, without having
                        // chosen any show yet.
                        ShowsManager.Instance.SetSelectedGameModeToPublic();

                        CheckToShowLobbyLeftPopup();
                    }
                }
            }

            if (!canAttemptLaunchInvite)
            {
                var leaveLobbySilentlyIfNecessaryEvent = new LeaveLobbySilentlyIfNecessaryEvent("MainMenuManager_ShowMainMenu", LeaveLobbyReason.UnknownError);
                Broadcaster.Instance.Broadcast(leaveLobbySilentlyIfNecessaryEvent);
            }

            if (PlatformServices.Current != null && PlatformServices.Current.PlayerDetailsService != null)
            {
                PlatformServices.Current.PlayerDetailsService.ClearEntries(PlayerDetailsService.NameSource.Party);
                if(!canAttemptLaunchInvite)
                    PlatformServices.Current.PlayerDetailsService.ClearEntries(PlayerDetailsService.NameSource.PrivateLobby);
            }

            if (fromSplashScreen)
            {
                VoiceChatPermissionsHandler.CheckVoiceChatPermissionsAsync();
                UGCPlatformPermissionsHandler.CheckPermissionAsync();
            }  
            if(!voicePromptSuccessful)
                StartCoroutine(CheckPartyLaunchInviteRoutine());

            if (fromSplashScreen)
                StartCoroutine(ProfilingWaitForMenu());
        }

        IEnumerator ProfilingWaitForMenu()
        {
            yield return new WaitForSeconds(1f);

            RuntimeProfiler.StopRecordingAndProcessReport("MainMenu");
        }

        private IEnumerator CheckPartyLaunchInviteRoutine()
        {
            RuntimeProfiler.Begin<CheckForPartyInvites>();
            yield return null;

            bool shouldAttemptLaunchInvite = PlayerTargetSettings.PartiesEnabled &&
                !PartyStateManager.Instance.IsInParty() &&
                PartyStateManager.Instance.WasLaunchedWithInvite();

            if (shouldAttemptLaunchInvite)
            {
                PartyStateManager.Instance.TryToJoinLaunchInvite();
            }
            // When we rejoin a lobby after joining one to play, we are unready when we get to the main menu
            else if (!PartyStateManager.Instance.IsLocalPlayerJoining())
            {
                Debug.Log("Setting party state to not ready");
                PartyStateManager.Instance.SetLocalMemberGameState(MemberGameState.Idle);
            }

            PartyStateManager.Instance.OnEnterMainMenu();
            RuntimeProfiler.End<CheckForPartyInvites>();
        }

        private void ShowLobbyScreen(OnDisplayLobby eventData)
        {
            _mainMenuBuilder.SwitchableView.HideAllViews();

            //ensure all non-interactable UI from switchableview has ended
            CoroutineUtils.ExecuteOnTheNextFrame(this, () =>
            {
                _mainMenuBuilder.MainMenuLobbyShowSelectorViewModel.ShowLobby();
                if (_characterVfxLines != null)
                {
                    _characterVfxLines.SetActive(true);
                }

                _mainMenuBuilder.TopBar.Hide();
                Newsfeed.Instance.HidePopup(); //Always hide newsfeed on arriving in show selector (play game)
                
                ShowsManager.Instance.SetShouldUpdate(false);
                ChallengesManager.Instance.SetShouldUpdate(false);
                LiveEventsManager.Instance.SetShouldUpdate(false);
            });
        }

        private void ShowMainMenu(OnDisplayMainMenu eventData)
        {
            bool keepShowSelector = MatchmakingStartPointType == MatchmakingStartPoint.ShowSelector && CancelledMatchmaking && !PartyStateManager.Instance.IsInPartyWithOthers(); //Keep show selector open after backing out of matchmaking (single player only)
            if (keepShowSelector)
            {
                _mainMenuBuilder.SwitchableView.SetView(0, false, false, false);
                
                ShowsManager.Instance.SetShouldUpdate(true);
                ChallengesManager.Instance.SetShouldUpdate(true);
                LiveEventsManager.Instance.SetShouldUpdate(true);
                
                _mainMenuBuilder.MainMenuLobbyShowSelectorViewModel.SwitchableView.HideAllViews();
                DisplayShowSelector();
                CancelledMatchmaking = false;
            }
            else
            {
                ShowMainMenu();
            }
            
            MatchmakingStartPointType = MatchmakingStartPoint.None;
        }

        private void ShowVictoryScreen(GlobalDebug.DebugShowVictoryScreen eventData)
        {
            StartCoroutine(ShowVictoryScreen());
        }

        IEnumerator ShowVictoryScreen()
        {
            yield return MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.CommonConfig.LoadNetworkPrefabs("FallGuy_Shared");
            RemoveMainMenuBuilder();
            MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.SwitchToVictoryScreen(0, null);
        }

        private void ShowRewardScreen(GlobalDebug.DebugShowRewardScreen eventData)
        {
            RemoveMainMenuBuilder();
            MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.SwitchToRewardScreen(eventData.CompletedEpisodeDto, true);
        }
        #endregion

        private void ApplyOutfit()
        {
            if (_playerProfile.CustomisationSelections == null)
            {
                _playerProfile.CustomisationSelections = new CustomisationSelections();
            }

            var customSelections = _playerProfile.CustomisationSelections;

            Broadcaster.Instance.Broadcast(new OnColourOptionSelected(customSelections?.ColourOption));
            Broadcaster.Instance.Broadcast(new OnPatternOptionSelected(customSelections?.PatternOption));
            Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(customSelections?.CostumeTopOption));
            Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(customSelections?.CostumeBottomOption));
            Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(customSelections?.CostumeFullOption));
            Broadcaster.Instance.Broadcast(new OnFaceplateOptionSelected(customSelections?.FaceplateOption));
        }
        
        private void SetGeneratedClientName()
        {
            var cmndClientNumber = "0";
            var args = Environment.GetCommandLineArgs();
            
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-fakeclientnumber" && i + 1 < args.Length)
                {
                    cmndClientNumber = args[i + 1].ToString();
                }
            }

            _playerProfile.DebugOverridePlatformAccountName("GeneratedClient_" + cmndClientNumber);
        }

        private void CheckToShowLobbyLeftPopup()
        {
            var lobbyService = CatapultServices.CatapultServices.Instance.LobbyService;

            if (lobbyService.HandledReasonLeftLastLobby)
                return;

            var leaveLobbyReasonMaybe = lobbyService.ReasonLeftLastLobby;
            if (!leaveLobbyReasonMaybe.HasValue) return;
            
            lobbyService.MarkReasonLeftLastLobbyHandled();

            var leaveLobbyReason = leaveLobbyReasonMaybe.Value;
            var showPopup = true;
            string title = "lobby_left_title";
            string message = "lobby_left_unknown_reason_message";
            ErrorPopupInfo unknownErrInfo = null;
            
            if (LobbyUtils.LeftLobbyDueToDisconnect(leaveLobbyReason))
            {
                message = "lobby_left_disconnected_message";
            }
            
            switch (leaveLobbyReason)
            {
				case LeaveLobbyReason.HostIsClosing:
                    title = "lobby_left_closed_title";
					message = "lobby_left_closed_message";
                    break;
                
                case LeaveLobbyReason.KickedFromLobby:
                case LeaveLobbyReason.KickedFromParty:
                    title = "lobby_left_kicked_from_lobby_title";
                    message = "lobby_left_kicked_from_lobby_message";
                    break;
				case LeaveLobbyReason.UserInitiated:
                    title = "lobby_left_removed_from_lobby_title";
					message = "lobby_left_removed_from_lobby_message";
					break;
                // No significance or should be handled elsewhere.
                case LeaveLobbyReason.LocalPartyChanged:
                case LeaveLobbyReason.HostOffline:
                case LeaveLobbyReason.Unspecified:
                case LeaveLobbyReason.EnterMatchSuccess:
                case LeaveLobbyReason.SynchronisedLeaveLobby:
                case LeaveLobbyReason.DisconnectFromMatch:
                {
                    showPopup = false;
                    break;
                }
                case LeaveLobbyReason.RepeatedPollFailures:
                    message = "lobby_left_repeated_poll_failures";
                    break;
#pragma warning disable CS0612
                case LeaveLobbyReason.OldLobbyClosedWhilstInIt:
#pragma warning restore CS0612
                case LeaveLobbyReason.HostOfflineMigrating:
                {
                    showPopup = false;
                    break;
                }
                default:
                    Debug.LogWarning("[MainMenuManager] Unhandled LeaveLobbyReason, showing unknown reason popup: " + leaveLobbyReason);
                    unknownErrInfo = new ErrorPopupInfo(leaveLobbyReason);
                    break;
            }
            
            if (showPopup)
            {
                PopupManager.Instance.Show(PopupInteractionType.Error, new ModalMessageData
                {
                    Title = title,
                    Message = message,
                    ModalType = UIModalMessage.ModalType.MT_OK,
                    ErrorInfo = unknownErrInfo
                });
            }
        }

        public void SetTopBarVisibility(bool visibility)
        {
            if (_mainMenuBuilder.TopBar.isActiveAndEnabled && (visibility == false))
            {
                _mainMenuBuilder.TopBar.Hide();
            }
            else if ((_mainMenuBuilder.TopBar.isActiveAndEnabled == false) && visibility)
            {
                _mainMenuBuilder.TopBar.Show();
            }
        }

        public void InternetDisconnectionPopUp()
        {
            PopupManager.Instance.Show(PopupInteractionType.Error, new ModalMessageData
            {
                Title = "connection_error",
                Message = "catapult_connection_error_description",
                ModalType = UIModalMessage.ModalType.MT_OK,
                Priority = PopupMessagePriority.ReturnToMainMenu,
            });
        }

        #region View Control

        public void NavigateToScreen(MenuScreens screen, string deeplinkData)
        {
            switch (screen)
            {
                case MenuScreens.ShowSelector:
                {
                    DisplayShowSelector();
                }
                break;

                case MenuScreens.CustomiserNamePlateEdit:
                {
                    SwitchToCustomiserAndOpenInterfaceScreen();
                }
                break;

                case MenuScreens.Seasons:
                {
                    SwitchToSeasonScreen();
                }
                break;

                case MenuScreens.Challenges:
                {
                    DisplayChallenges(deeplinkData);
                }
                break;

                case MenuScreens.LevelEditor:
                {
                    SwitchToLevelEditorScreen();
                }
                break;
            }
        }

        /// <summary> Main interface for external systems to move between views in the main menu </summary>
        public void NavigateToView(MainMenuViews view)
        {
            if (MainMenuViewModel.IsInBlockingTransition())
            {
                return;
            }

            for (int i = 0; i < ViewOrder.Count; i++)
            {
                if (ViewOrder[i] == view)
                {
                    _mainMenuBuilder.SwitchableView.SetView(i, true, false, false);
                }
            }
        }

        public void SwitchToPreviousView()
        {
            NavigateToView(PreviousNavigationView);
        }

        public void SwitchToMainMenuScreen()
        {
            NavigateToView(MainMenuViews.Lobby);
        }

        public void SwitchToCustomiserAndOpenInterfaceScreen()
        {
            NavigateToView(MainMenuViews.Customiser);

            _mainMenuBuilder.TopBar.Hide();
            _mainMenuBuilder.CustomiserMenuViewModel.OpenCustomiserOption(CustomiserScreens.Interface);
        }

        public void SwitchToSeasonScreen()
        {
            NavigateToView(MainMenuViews.Seasons);
        }

        public void SwitchToLevelEditorScreen()
        {
            NavigateToView(MainMenuViews.LevelEditor);
        }

        private void OnSwitchedViews(int index)
        {
            UnreadyLocalPlayerInParty();
            
            CatapultAnalytics.NavigationEvent.TrackEvent("main-menu/" + GetMenuTitle(index), CatapultAnalyticsService.EventPriority.High);
            Broadcaster.Instance.Broadcast(new TopBarMenuChangedEvent
            {
                Screen = ViewOrder[index]
            });
        }

        private string GetMenuTitle(int viewIndex)
        {
            var viewType = ViewOrder[viewIndex];

            switch (viewType)
            {
                case MainMenuViews.Lobby:
                    return "lobby";
                case MainMenuViews.Customiser:
                    return "customiser";
                case MainMenuViews.Settings:
                    return "settings";
                case MainMenuViews.Seasons:
                    return "seasons";
                case MainMenuViews.Shop:
                    return "shop";
                case MainMenuViews.LiveEvent:
                    return "live_events";
                case MainMenuViews.LevelEditor:
                    return "level_editor";
                default:
                    return "lobby";
            }
        }

        private void UnreadyLocalPlayerInParty()
        {
            //Ready but not matching - set to unready
            if (PartyStateManager.Instance.IsInPartyWithOthers() &&
                PartyStateManager.Instance.PartyLocalPlayer.GameState == MemberGameState.Ready)
            {
                PartyStateManager.Instance.SetLocalMemberGameState(MemberGameState.Idle);
            }
        }
		
        private void OnBeingAnimatedChanged(bool beingAnimated)
        {
            IsSwitchableViewBeingAnimated = beingAnimated;
        }
        #endregion
        
        #region ShowSelector
        public void DisplayShowSelector()
        {
            //prevent transitioning if the level editor or customiser are actively transitioning
            if (MainMenuViewModel.IsInBlockingTransition()) return;

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);

            UnreadyLocalPlayerInParty();

            _mainMenuBuilder.TopBar.Hide();
            _mainMenuBuilder.MainMenuLobbyShowSelectorViewModel.ShowShowSelector();
            
            Broadcaster.Instance.Broadcast(new MainMenuPlinthRigSetStateEvent(false, false, true));
            StartCoroutine(HideShowSelectorRoutine());
        }

        public void HideShowSelector(bool pressPlay = false)
        {
            if (!pressPlay) 
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericBack, Vector3.zero);
            }
            
            Broadcaster.Instance.Broadcast(new MainMenuPlinthRigSetStateEvent(true, true, true));
            
            _mainMenuBuilder.TopBar.Show();
            _mainMenuBuilder.MainMenuLobbyShowSelectorViewModel.ShowMainMenu();

            if (pressPlay)
            {
                _mainMenuBuilder.MainMenuViewModel.TryConnect(true, MatchmakingStartPoint.MainMenu);
            }

        }

        private static IEnumerator HideShowSelectorRoutine()
        {
            IsShowSelectorOpening = true;
            yield return null;
            IsShowSelectorOpening = false;
        }

        #endregion

        #region Challenges
        
        public void DisplayChallenges(string deeplinkData)
        {
            var activeChallenges = MIVAREX.Utility.Singleton<ChallengesManager>.Instance.ActiveChallenges;

            if (IsChallengesOpening || activeChallenges.GetAllChallenges().Count == 0) return;
            //prevent transitioning if the level editor or customiser are actively transitioning or if we're in a party and trying to enter
            if (MainMenuViewModel.IsInBlockingTransition() || (PartyStateManager.Instance.IsInPartyWithOthers() && PartyStateManager.Instance.AreAllMembersReady())) return;

            AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserEnter, Vector3.zero);

            UnreadyLocalPlayerInParty();

            _mainMenuBuilder.MainMenuViewModel.gameObject.SetActive(false);
            _mainMenuBackgroundViewModel.Hide3dBackground();

            var challengesScreenViewModel = UIManager.Instance.ShowScreen<ChallengesScreenViewModel>(new ScreenMetaData 
            { 
                Data = new ChallengesScreenData 
                { 
                    ChallengesData = activeChallenges, 
                    DeeplinkData = deeplinkData 
                },
                OnClosedAction = () => _mainMenuBackgroundViewModel.Display3DBackground()
            });
            
            challengesScreenViewModel.SetPlinthController(_plinthController);

            Broadcaster.Instance.Broadcast(new MainMenuPlinthRigSetStateEvent(true, false, true));
            StartCoroutine(ShowChallengesRoutine());
        }
        
        public void HideChallenges()
        {
            Broadcaster.Instance.Broadcast(new MainMenuPlinthRigSetStateEvent(true, true, true));
            
            UIManager.Instance.HideScreen<ChallengesScreenViewModel>(ScreenStackType.Default);
            _mainMenuBuilder.TopBar.Show();
            
            _mainMenuBuilder.MainMenuViewModel.gameObject.SetActive(true);
        }

        private static IEnumerator ShowChallengesRoutine()
        {
            IsChallengesOpening = true;
            yield return null;
            IsChallengesOpening = false;
        }
        #endregion
        
        #region Season Rewards
        public void ShowSeasonRewardSequence(OnRewardsSequence onRewardsSequenceData)
        {
            _mainMenuBuilder.SeasonScreenManager.SetHasRewards(true);
            _mainMenuBuilder.SeasonScreenManager.ShowRewardSequence(onRewardsSequenceData.ShowAllPremiumRewards);
        }
        
        private void ShowTierSkip(OnDisplayTierSkip onDisplayTierSkip)
        {
            _mainMenuBuilder.SeasonScreenManager.ShowTierSkip();
        }
        
        #endregion
        
        #region Deeplinks
        private void OnDeeplinkRaisedEvent(DeeplinkRaisedEvent evt)
        {
            if (evt.Deeplink.IsLocal())
            {
                OnDeeplinkSegment(evt.Deeplink.StrippedSegments());
            }
        }
        
        private void OnDeeplinkSegment(string[] segments)
        {
            if (segments.IsNullOrEmpty()) return;

            switch (segments[0])
            {
                case "mainmenu":
                    if (segments.Length > 1)
                    {
                        var subPath = segments.SubArray(1, segments.Length - 1);
                        OnDeeplinkSegment(subPath);
                    }
                    else
                    {
                        DeeplinkNavigateView(MainMenuViews.Lobby);
                    }
                    break;
                case "lobby":
                    DeeplinkNavigateView(MainMenuViews.Lobby);
                    break;
                case "customiser":
                    DeeplinkNavigateView(MainMenuViews.Customiser);
                    break;
                case "settings":
                    DeeplinkNavigateView(MainMenuViews.Settings);
                    break;
                case "store":
                    DeeplinkNavigateView(MainMenuViews.Shop, () =>
                    {
                        if (segments.Length > 1)
                        {
                            PopupManager.Instance.Show(PopupInteractionType.Error, new ModalMessageData
                            {
                                Title = "deeplink_error_title",
                                Message = "deeplink_no_store_message",
                                ModalType = UIModalMessage.ModalType.MT_OK,
                                LocaliseTitle = UIModalMessage.LocaliseOption.Localised,
                                LocaliseMessage = UIModalMessage.LocaliseOption.Localised
                            });
                        }
                    });
                    break;
                case "symphonystore":
                    DeeplinkNavigateView(MainMenuViews.Shop, () =>
                    {
                        if (segments.Length > 1)
                        {
                        }
                    });
                    break;
                case "liveevents":
                    var activeLiveEvent = MIVAREX.Utility.Singleton<LiveEventsManager>.Instance.GetActiveLiveEvent();
                    bool shouldSkipLivePopup = PlayerTargetSettings.LiveEventsEnabled && activeLiveEvent != null;
                    if (shouldSkipLivePopup)
                    {
                        DeeplinkNavigateView(MainMenuViews.LiveEvent);
                    }
                    else
                    {
                        PopupManager.Instance.Show(PopupInteractionType.Error, new ModalMessageData
                        {
                            Title = "deeplink_error_title",
                            Message = "deeplink_no_liveevent_message",
                            ModalType = UIModalMessage.ModalType.MT_OK,
                            LocaliseTitle = UIModalMessage.LocaliseOption.Localised,
                            LocaliseMessage = UIModalMessage.LocaliseOption.Localised
                        });
                    }
                    break;
                case "shows":
                    DeeplinkNavigateView(MainMenuViews.Lobby, () =>
                    {
                        if (segments.Length > 1)
                        {
                            if (!MIVAREX.Utility.Singleton<ShowsManager>.Instance.TrySelectShowId(segments[1]))
                            {
                                PopupManager.Instance.Show(PopupInteractionType.Error, new ModalMessageData
                                {
                                    Title = "deeplink_error_title",
                                    Message = "deeplink_no_show_message",
                                    ModalType = UIModalMessage.ModalType.MT_OK,
                                    LocaliseTitle = UIModalMessage.LocaliseOption.Localised,
                                    LocaliseMessage = UIModalMessage.LocaliseOption.Localised
                                });
                            }
                        }
                    });
                    break;
                case "challenges":
                    var deepLinkData = segments.Length > 1 ? segments[1] : string.Empty;
                    DeeplinkNavigateScreen(MenuScreens.Challenges, deepLinkData);
                    break;
                case "leveleditor":
                    DeeplinkNavigateScreen(MenuScreens.LevelEditor, string.Empty);
                    break;
                default:
                    break;
            }
        }

        public void DeeplinkNavigateView(MainMenuViews view, Action action = null)
        {
            StartCoroutine(DeeplinkNavigateViewCoroutine(view, action));
        }
        
        private IEnumerator DeeplinkNavigateViewCoroutine(MainMenuViews view, Action action = null)
        {
            while (MainMenuViewModel.IsInBlockingTransition())
            {
                yield return null;
            }
            
            if (MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsInMainMenu)
            {
                NavigateToView(view);
                action?.Invoke();
            }
        }

        public void DeeplinkNavigateScreen(MenuScreens screen, string deeplinkData, Action action = null)
        {
            StartCoroutine(DeeplinkNavigateScreenCoroutine(screen, deeplinkData, action));
        }

        private IEnumerator DeeplinkNavigateScreenCoroutine(MenuScreens screen, string deeplinkData, Action action = null)
        {
            while (MainMenuViewModel.IsInBlockingTransition())
            {
                yield return null;
            }

            NavigateToScreen(screen, deeplinkData);
            action?.Invoke();
        }
        #endregion

        private void RegisterName(LoginSuccessfulEvent obj)
        {
            if (PlatformServices.Current != null && 
                PlatformServices.Current.PlayerDetailsService != null &&
                PlatformServices.Current.PlayerDetailsService != null)
            {
                PlatformServices.Current.PlayerDetailsService.AddOrUpdatePlayer(
                    PlayerDetailsService.NameSource.LocalPlayer,
                    ClientBuildDetails.Platform,
                    MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.GetLocalPlayerName(),
                    MIVAREX.Utility.Singleton<PlayerGeneratedNameManager>.Instance.GeneratedName, true); 
            }
        }

        private MainMenuViews GetTopBarMainMenuView(int index)
        {
            if (index < ViewOrder.Count && index >= 0)
            {
                return ViewOrder[index];
            }
            else
            {
                GDbg.DebugLogError($"[MainMenuManager] GetTopBarMainMenuView index {index} out of range of menu view array, returning Lobby view as default.");
                return MainMenuViews.Lobby;
            }
        }
    }
}
