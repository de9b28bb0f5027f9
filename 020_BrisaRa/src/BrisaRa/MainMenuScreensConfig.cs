/*
 * A ScriptableObject asset that holds the prefab references for each main menu screen, such as the
 * main menu, live events, customiser, season, store, settings, lobby, show selector, navigation
 * overlay and level editor. References are assigned in the Inspector into private serialized
 * fields and exposed to code only through read-only getters, so nothing at runtime can swap a
 * prefab on the shared asset. Any reference left unassigned in the asset reads back as null from
 * its getter.
 */
using BrisaRa.Customiser;
using BrisaRa.Store;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Makes the asset creatable from the Create menu under Scriptable Objects, with the default
    /// file name given here.
    /// </summary>
    [CreateAssetMenu(fileName = "MainMenuConfigSO", menuName = "Scriptable Objects/Main Menu Screen Config")]
    public class MainMenuScreensConfig : ScriptableObject
    {
        [SerializeField]
        private MainMenuViewModel _mainMenuPrefab;
        [SerializeField]
        private LiveEventsScreenViewModel _liveEventsScreenPrefab;

        [SerializeField]
        private CustomiserScreenViewModel _customiserPrefab;

        [SerializeField]
        private SeasonCrownRanksScreenManager _seasonCrownRanksScreenPrefab;

        [SerializeField]
        private SeasonScreenManager _seasonScreenPrefab;

        [SerializeField]
        private StoreManagerViewModel _storeScreenPrefab;

        [SerializeField]
        private SymphonyStoreManagerViewModel _symphonyStoreManagerViewModel;
        
        [SerializeField]
        private SettingsScreenViewModel _settingsPrefab;

        [SerializeField]
        private BrisaRa.UI.Prefab_UI_Lobby _lobbyScreenPrefab;

        [SerializeField]
        private BrisaRa.ShowSelector.ShowSelectorViewModel _showSelectorPrefab;

        [SerializeField]
        private NavigationOverlayManager _navigationOverlayPrefab;

        [SerializeField]
        private LevelEditorMenuViewModel _levelEditorPrefab;

        /// <summary>
        /// Each getter returns its field unchanged and has no setter, so changing a prefab means
        /// editing the asset, not the code.
        /// </summary>
        public MainMenuViewModel MainMenuPrefab => _mainMenuPrefab;
        public LiveEventsScreenViewModel LiveEventsScreenPrefab => _liveEventsScreenPrefab;
        public CustomiserScreenViewModel CustomiserPrefab => _customiserPrefab;
        public SeasonScreenManager SeasonScreenPrefab => _seasonScreenPrefab;
        public SeasonCrownRanksScreenManager SeasonCrownRanksScreenPrefab => _seasonCrownRanksScreenPrefab;
        public StoreManagerViewModel StoreScreenPrefab => _storeScreenPrefab;

        /// <summary>
        /// Unlike the others, this getter is named after its type rather than with a Prefab suffix.
        /// </summary>
        public SymphonyStoreManagerViewModel SymphonyStoreManagerViewModel => _symphonyStoreManagerViewModel;

        public SettingsScreenViewModel SettingsPrefab => _settingsPrefab;

        public BrisaRa.UI.Prefab_UI_Lobby LobbyScreenPrefab => _lobbyScreenPrefab;

        public BrisaRa.ShowSelector.ShowSelectorViewModel ShowSelectorPrefab => _showSelectorPrefab;

        public NavigationOverlayManager NavigationOverlayPrefab => _navigationOverlayPrefab;

        public LevelEditorMenuViewModel LevelEditorPrefab => _levelEditorPrefab;
    }
}
