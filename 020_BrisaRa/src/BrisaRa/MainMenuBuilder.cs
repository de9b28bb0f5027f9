/*
 * Builds the main menu in Awake by instantiating one prefab per screen under its serialized
 * parent, taking each prefab from the platform screens config or, when that entry is unassigned,
 * from the shared one. Each screen is registered in both the focus handler and the switchable view
 * at the slot matching its position in MainMenuManager.ViewOrder, after both are sized to
 * ViewOrder.Count. The top bar is shown before the screens because the settings, customiser and
 * level editor screens receive its GameObject. OnDestroy tears the screens down in roughly reverse
 * order, releasing the top bar and config references last.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace BrisaRa
{
    public partial class MainMenuBuilder : BrisaRa.UI.Core.ScreenViewModel
    {
        [Header("NAVIGATION REFERENCES")]
        [SerializeField] private Transform _screensParent;
        [SerializeField] private FG.Common.UI.SwitchableView _switchableView;

        [Header("MainMenuScreen")]
        [SerializeField] private BrisaRa.UI.MainMenuLobbyShowSelectorViewModel _mainMenuUIParent;

        [Header("Live Events Screen References")]
        [SerializeField] private Transform _liveEventsUIParent;

        [Header("Customiser Screen References")]
        [SerializeField] private Transform _customiseUIParent;

        [Header("Level Editor Screen References")]
        [SerializeField] private Transform _levelEditorUIParent;

        [Header("Season Screen References")]
        [SerializeField] private Transform _seasonScreenParent;
        /// <summary>
        /// FormerlySerializedAs lets Unity load values saved under the old private field name into
        /// this public field, and HideInInspector hides it from the Inspector while it stays
        /// serialized; it is overwritten in InitSeasonScreen and cleared in DestroySeasonScreen.
        /// </summary>
        [FormerlySerializedAs("_seasonCrownRanksScreenManager")] [HideInInspector] public SeasonCrownRanksScreenManager SeasonCrownRanksScreenManager;
        /// <summary>
        /// Not serialized; it is read from the instantiated SeasonCrownRanksScreenManager, so it
        /// only holds a value between InitSeasonScreen and DestroySeasonScreen.
        /// </summary>
        private SeasonScreenManager _seasonScreenManager;

        [Header("Store Screen References")]
        [SerializeField] private Transform _storeScreenParent;
        [SerializeField] private Transform _symStoreScreenParent;

        [Header("Settings Screen References")]
        [SerializeField] private Transform _settingsUIParent;

        /// <summary>
        /// Resolved from the service locator in Awake, so a MainMenuManager must be registered
        /// before this component awakes; it supplies ViewOrder, the plinth controller and the
        /// season screen data.
        /// </summary>
        private MainMenuManager _mainMenuManager;

        /// <summary>
        /// Filled by FetchScreenPrefabs; every Init method reads the platform config first and the
        /// shared one as fallback, so both must be assigned in _builderConfig.
        /// </summary>
        private MainMenuScreensConfig _platformMainMenuScreensConfig;
        private MainMenuScreensConfig _sharedMainMenuScreensConfig;

        [Header("Focus Handler")]
        [SerializeField] private SwitchableViewFocusHandler _focusHandler;
        
        [Header("MainMenuConfig")] 
        [SerializeField] private MainMenuBuilderConfig _builderConfig;
        
        public FG.Common.UI.SwitchableView SwitchableView => _switchableView;
        public SeasonScreenManager SeasonScreenManager => _seasonScreenManager;

        public TopBarViewModel TopBar { get; private set; }

        public BrisaRa.Customiser.CustomiserScreenViewModel CustomiserMenuViewModel { get; private set; }

        public BrisaRa.UI.MainMenuLobbyShowSelectorViewModel MainMenuLobbyShowSelectorViewModel =>
            _mainMenuUIParent;

        public MainMenuViewModel MainMenuViewModel { get; private set; }

        public LevelEditorMenuViewModel LevelEditorScreen { get; private set; }

        /// <summary>
        /// Order matters: configs are fetched before any prefab lookup, the focus handler and view
        /// arrays are sized before screens fill their slots, and the top bar exists before the
        /// screens that take its GameObject.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            _mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();

            FetchScreenPrefabs();
            
            InitTopBar();
            
            InitMenuViewModelArray();
            InitMenuScreen();
            InitLiveEventsScreen();
            InitCustomiserScreen();
            InitSeasonScreen();
            InitStoreScreen();
            InitSettingsScreen();
            InitNavigationOverlay();
            InitLevelEditorScreen();
        }

        /// <summary>
        /// base.OnDestroy runs first; the screens are then released, the focus handler is shrunk,
        /// and the top bar and config references go last.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            DestroyLevelEditorScreen();
            DestroySettingsScreen();
            DestroyStoreScreen();
            DestroySeasonScreen();
            DestroyCustomiserScreen();
            DestroyLiveEventsScreen();
            DestroyMenuScreen();
            DestroyMenuViewModelArray();
            
            DestroyTopBar();
            DestroyScreenPrefabConfigs();
        }

        private void InitMenuViewModelArray()
        {
            // Slots are positional: a ViewOrder of five entries gives five empty slots, and a
            // screen whose MainMenuViews value is third in ViewOrder fills slot 2 in both the
            // focus handler and the switchable view.
            _focusHandler.SetSize(_mainMenuManager.ViewOrder.Count);
            _switchableView.SetViews(new GameObject[_mainMenuManager.ViewOrder.Count]);
        }
        
        private void FetchScreenPrefabs()
        {
            _platformMainMenuScreensConfig = _builderConfig.GetPlatformSpecificConfig();
            _sharedMainMenuScreensConfig = _builderConfig.GetSharedConfig();
        }

        private void InitMenuScreen()
        {
            // The parent is initialised with the manager before the main, show selector and lobby
            // screens are created under it, and InitSwitchableView runs only after all three
            // exist.
            _mainMenuUIParent.Init(_mainMenuManager);
            // Unity's overloaded != treats an unassigned or destroyed prefab reference as null, so
            // an empty platform entry falls back to the shared prefab; every screen below uses the
            // same pattern.
            MainMenuViewModel prefab = _platformMainMenuScreensConfig.MainMenuPrefab != null
                ? _platformMainMenuScreensConfig.MainMenuPrefab
                : _sharedMainMenuScreensConfig.MainMenuPrefab;
            MainMenuViewModel = _mainMenuUIParent.CreateMainScreen(prefab);
            int index = _mainMenuManager.ViewOrder.IndexOf(MainMenuViews.Lobby);
            // The Lobby slot holds the parent view model, not the created main screen, so focus
            // and switching act on the whole lobby group.
            _focusHandler.SetViewModel(index, _mainMenuUIParent);
            _switchableView.SetViewModel(index, _mainMenuUIParent.gameObject);
            InitShowSelector();
            InitLobbyScreen();
            _mainMenuUIParent.InitSwitchableView();
        }

        private void InitShowSelector()
        {
            BrisaRa.ShowSelector.ShowSelectorViewModel prefab = _platformMainMenuScreensConfig.ShowSelectorPrefab != null
                ? _platformMainMenuScreensConfig.ShowSelectorPrefab
                : _sharedMainMenuScreensConfig.ShowSelectorPrefab;
            _mainMenuUIParent.CreateShowSelectorScreen(prefab);
        }

        private void InitLobbyScreen()
        {
            BrisaRa.UI.Prefab_UI_Lobby prefab = _platformMainMenuScreensConfig.LobbyScreenPrefab != null
                ? _platformMainMenuScreensConfig.LobbyScreenPrefab
                : _sharedMainMenuScreensConfig.LobbyScreenPrefab;
            _mainMenuUIParent.CreateLobbyScreen(prefab);
        }

        private void InitLiveEventsScreen()
        {
            LiveEventsScreenViewModel prefab = _platformMainMenuScreensConfig.LiveEventsScreenPrefab != null
                ? _platformMainMenuScreensConfig.LiveEventsScreenPrefab
                : _sharedMainMenuScreensConfig.LiveEventsScreenPrefab;

            // The instance goes under _liveEventsUIParent, but the switchable view slot gets that
            // parent's GameObject, so switching shows or hides the container rather than the
            // instance; the other screens follow the same split.
            LiveEventsScreenViewModel menu = Instantiate(prefab,_liveEventsUIParent);
            menu.SetPlinthController(_mainMenuManager.PlinthController);
            menu.SetData(null);
            int index =  _mainMenuManager.ViewOrder.IndexOf(MainMenuViews.LiveEvent);
            _focusHandler.SetViewModel(index, menu);
            _switchableView.SetViewModel(index, _liveEventsUIParent.gameObject);
        }

        private void InitSeasonScreen()
        {
            SeasonCrownRanksScreenManager prefab = _platformMainMenuScreensConfig.SeasonCrownRanksScreenPrefab != null
                ? _platformMainMenuScreensConfig.SeasonCrownRanksScreenPrefab
                : _sharedMainMenuScreensConfig.SeasonCrownRanksScreenPrefab;
            
            SeasonCrownRanksScreenManager = Instantiate(prefab,_seasonScreenParent);
            // The season screen manager is taken from a field of the instantiated prefab rather
            // than by a component lookup.
            _seasonScreenManager = SeasonCrownRanksScreenManager._seasonScreenManager;
            // Passing true includes inactive children, so these view models are found even when
            // disabled in the prefab; each receives its data from MainMenuManager.
            SeasonScreenViewModel seasonScreen = _seasonScreenManager.gameObject.GetComponentInChildren<SeasonScreenViewModel>( true);
            seasonScreen.SetData(_mainMenuManager.SeasonScreenData);
            SeasonRewardScreenViewModel seasonRewardScreen = _seasonScreenManager.gameObject.GetComponentInChildren<SeasonRewardScreenViewModel>( true);
            seasonRewardScreen.SetData(_mainMenuManager.SeasonRewardScreenData);
            int index = _mainMenuManager.ViewOrder.IndexOf(MainMenuViews.Seasons);
            _focusHandler.SetViewModel(index, SeasonCrownRanksScreenManager);
            _switchableView.SetViewModel(index, _seasonScreenParent.gameObject);
        }

        private void InitSettingsScreen()
        {
            SettingsScreenViewModel prefab = _platformMainMenuScreensConfig.SettingsPrefab != null
                ? _platformMainMenuScreensConfig.SettingsPrefab
                : _sharedMainMenuScreensConfig.SettingsPrefab;
            SettingsScreenViewModel settingsMenu = Instantiate(prefab,_settingsUIParent);
            settingsMenu.SetData(new SettingsData(TopBar.gameObject));
            int index = _mainMenuManager.ViewOrder.IndexOf(MainMenuViews.Settings);
            _focusHandler.SetViewModel(index, settingsMenu);
            _switchableView.SetViewModel(index, _settingsUIParent.gameObject);
        }

        private void InitCustomiserScreen()
        {
            BrisaRa.Customiser.CustomiserScreenViewModel prefab = _platformMainMenuScreensConfig.CustomiserPrefab != null
                ? _platformMainMenuScreensConfig.CustomiserPrefab
                : _sharedMainMenuScreensConfig.CustomiserPrefab;
            CustomiserMenuViewModel = Instantiate(prefab,_customiseUIParent);
            CustomiserMenuViewModel.SetData(new BrisaRa.Customiser.CustomiserScreenData(_mainMenuManager.PlinthController, _mainMenuManager.PlayerCharacterFallGuyAnimator, TopBar.gameObject));
            int index =  _mainMenuManager.ViewOrder.IndexOf(MainMenuViews.Customiser);
            _focusHandler.SetViewModel(index, CustomiserMenuViewModel);
            _switchableView.SetViewModel(index, _customiseUIParent.gameObject);
        }

        private void InitStoreScreen()
        {
            BrisaRa.Store.SymphonyStoreManagerViewModel symStorePrefab =
                _platformMainMenuScreensConfig.SymphonyStoreManagerViewModel != null
                    ? _platformMainMenuScreensConfig.SymphonyStoreManagerViewModel
                    : _sharedMainMenuScreensConfig.SymphonyStoreManagerViewModel;
            
            BrisaRa.Store.SymphonyStoreManagerViewModel symphonyStorePrefab = Instantiate(
                symStorePrefab, _symStoreScreenParent);
            // The event is registered right after instantiation; this symphony store instance is
            // the one later given to the focus handler.
            symphonyStorePrefab.RegisterEnableStateEvent();
            
            BrisaRa.Store.StoreManagerViewModel prefab = _platformMainMenuScreensConfig.StoreScreenPrefab != null
                ? _platformMainMenuScreensConfig.StoreScreenPrefab
                : _sharedMainMenuScreensConfig.StoreScreenPrefab;
            
            BrisaRa.Store.StoreManagerViewModel storeMenu = Instantiate(prefab, _storeScreenParent);
            storeMenu.SetCharacterCamera();
            
            int index =  _mainMenuManager.ViewOrder.IndexOf(MainMenuViews.Shop);
            // For the Shop slot, focus goes to the symphony store instance under
            // _symStoreScreenParent, while the switchable view holds _storeScreenParent, so the
            // slot pairs two separate hierarchies.
            _focusHandler.SetViewModel(index, symphonyStorePrefab);
            _switchableView.SetViewModel(index, _storeScreenParent.gameObject);
        }

        private void InitLevelEditorScreen()
        {
            LevelEditorMenuViewModel prefab =  _platformMainMenuScreensConfig.LevelEditorPrefab != null
                ? _platformMainMenuScreensConfig.LevelEditorPrefab
                : _sharedMainMenuScreensConfig.LevelEditorPrefab;
            LevelEditorScreen = Instantiate(prefab, _levelEditorUIParent);
            LevelEditorScreen.SetData(new LevelEditorMenuScreenData(
                _mainMenuManager.PlinthController,
                TopBar.gameObject
            ));
            int index =  _mainMenuManager.ViewOrder.IndexOf(MainMenuViews.LevelEditor);
            _focusHandler.SetViewModel(index, LevelEditorScreen);
            _switchableView.SetViewModel(index, _levelEditorUIParent.gameObject);
        }

        private void InitTopBar()
        {
            // The top bar is requested from UIManager with KeepInStackDuringRemoveAll set, and
            // Setup then hands it the switchable view.
            TopBar = BrisaRa.UI.Core.UIManager.Instance.ShowScreen<TopBarViewModel>(new BrisaRa.UI.Core.ScreenMetaData
            {
                KeepInStackDuringRemoveAll = true
            } );

            TopBar.Setup(_switchableView);
        }

        private void InitNavigationOverlay()
        {
            // When a NavigationOverlayManager service already exists, none is created; otherwise a
            // new overlay is instantiated under _screensParent and initialised.
            if (FG.Common.ServiceLocator.Service<NavigationOverlayManager>.Exists)
            {
                MIVAREX.Utility.GDbg.DebugLog("Not instantiating a new NavigationOverlay as a previous instance already exists!");
                return;
            }

            NavigationOverlayManager prefab = _platformMainMenuScreensConfig.NavigationOverlayPrefab != null
                ? _platformMainMenuScreensConfig.NavigationOverlayPrefab
                : _sharedMainMenuScreensConfig.NavigationOverlayPrefab;
            NavigationOverlayManager NavigationOverlay = Instantiate(prefab, _screensParent);
            NavigationOverlay.Init();
        }

        private void DestroyMenuViewModelArray()
        {
            // Only the focus handler is shrunk to zero; the switchable view keeps the array set in
            // InitMenuViewModelArray.
            _focusHandler.SetSize(0);               
        }
        
        private void DestroyScreenPrefabConfigs()
        {
            // Runs last in OnDestroy, so no teardown step reads the configs after they are
            // dropped.
            _platformMainMenuScreensConfig = null;
            _sharedMainMenuScreensConfig = null;
            _builderConfig = null;
        }

        private void DestroyMenuScreen()
        {
            _mainMenuUIParent.DestroyLobbyScreen();
            MainMenuViewModel.Cleanup();
            MainMenuViewModel = null;
        }
        
        private void DestroyShowSelector()
        {
        }

        private void DestroyLobbyScreen()
        {
        }

        private void DestroyLiveEventsScreen()
        {
        }

        private void DestroySeasonScreen()
        {
            _seasonScreenManager = null;
            
            SeasonCrownRanksScreenManager.Cleanup();
            SeasonCrownRanksScreenManager = null;
        }

        private void DestroySettingsScreen()
        {
        }

        private void DestroyCustomiserScreen()
        {
            CustomiserMenuViewModel.Cleanup();
            CustomiserMenuViewModel = null;
        }

        private void DestroyStoreScreen()
        {
        }
        
        private void DestroyLevelEditorScreen()
        {
            // Null-checked, so this teardown does nothing when no level editor screen exists.
            if (LevelEditorScreen != null)
            {
                LevelEditorScreen.Cleanup();
                LevelEditorScreen = null;
            }
        }
        
        private void DestroyTopBar()
        {
            // Unity's Destroy is deferred until after the current frame's update, so Cleanup still
            // runs on a live top bar object.
            Destroy(TopBar.gameObject);
            TopBar.Cleanup();
            TopBar = null;
        }

        public override void OnGainFocus()
        {
            // Focus changes on this view model are forwarded to the focus handler, which holds the
            // per-slot view models registered during Init.
            _focusHandler.OnParentViewGainedFocus();
        }

        public override void OnLoseFocus()
        {
            _focusHandler.OnParentViewLostFocus();
        }

        public void HideAllScreens()
        {
            // Unity's null check covers a missing or destroyed switchable view, in which case
            // nothing is hidden.
            if (SwitchableView != null)
            {
                SwitchableView.HideAllViews();
            }
        }
    }
}
