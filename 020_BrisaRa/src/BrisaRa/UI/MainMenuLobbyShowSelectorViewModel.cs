/*
 * Keeps the main menu, show selector and lobby screens as three slots of one switchable view and
 * passes focus changes to a focus handler. Init must run first, to store the manager and allocate
 * the slot array. Each Create method then instantiates a screen, stores its GameObject in the slot
 * for its MenuScreens value and registers it with the focus handler under the same index.
 * InitSwitchableView then hands the filled array to the view and shows the main menu.
 */
using FG.Common.UI;
using BrisaRa.ShowSelector;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace BrisaRa.UI
{
    public class MainMenuLobbyShowSelectorViewModel : FocusableViewModel
    {
        /// <summary>
        /// These values are used as indices into _menuViews, the switchable view and the focus
        /// handler. They must stay 0 to 2 to fit the three-slot array made in Init.
        /// </summary>
        public enum MenuScreens
        {
            Main = 0,
            ShowSelector = 1,
            Lobby = 2,
        }

        public SwitchableView SwitchableView
        {
            get { return _switchableView; }
        }

        [SerializeField]
        private SwitchableView _switchableView;

#pragma warning disable 0649
        [SerializeField]
        private SwitchableViewFocusHandler _focusHandler;
#pragma warning restore 0649

        private MainMenuManager _mainMenuManager;
        private GameObject[] _menuViews;
        private Prefab_UI_Lobby _spawnedLobbyScreen;

        public void Init(MainMenuManager mainMenuManager)
        {
            _mainMenuManager = mainMenuManager;
            // One slot per MenuScreens value.
            _menuViews = new GameObject[3];
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Only the references are dropped here; the screen objects are not destroyed.
            System.Array.Clear(_menuViews, 0, _menuViews.Length); 
            Destroy(_focusHandler); 
        }

        public MainMenuViewModel CreateMainScreen(MainMenuViewModel menuPrefab)
        {
            MainMenuViewModel mainMenu = Instantiate(menuPrefab, transform);
            // The main menu reads its data from the manager, so Init must have run before this
            // call.
            mainMenu.SetData(_mainMenuManager.MainMenuData);
            _menuViews[(int)MenuScreens.Main] = mainMenu.gameObject;
            _focusHandler.SetViewModel((int)MenuScreens.Main, mainMenu); 
            return mainMenu;
        }

        public void CreateShowSelectorScreen(ShowSelectorViewModel showSelectorPrefab)
        {
            ShowSelectorViewModel showSelector = Instantiate(showSelectorPrefab, transform);
            _menuViews[(int)MenuScreens.ShowSelector] = showSelector.gameObject;
            _focusHandler.SetViewModel((int)MenuScreens.ShowSelector, showSelector);
        }

        public void CreateLobbyScreen(Prefab_UI_Lobby lobbyPrefab)
        {
            // Unlike the other two screens, the lobby is created without a parent and kept across
            // scene loads. It therefore has to be removed explicitly through DestroyLobbyScreen.
            Prefab_UI_Lobby lobbyInstance = Instantiate(lobbyPrefab);
            lobbyInstance.Setup(_mainMenuManager.LobbyFallGuy);
            _menuViews[(int) MenuScreens.Lobby] = lobbyInstance.gameObject;
            _focusHandler.SetViewModel((int)MenuScreens.Lobby, lobbyInstance); 

            DontDestroyOnLoad(lobbyInstance.gameObject);

            _spawnedLobbyScreen = lobbyInstance;
        }

        public void DestroyLobbyScreen()
        {
            // Unity's object truth test also treats a lobby that was already destroyed elsewhere
            // as absent.
            if (_spawnedLobbyScreen)
            {
                Destroy(_spawnedLobbyScreen.gameObject);
                
                _spawnedLobbyScreen = null;
            }
        }

        public void InitSwitchableView()
        {
            // The array must already hold the screens, since the main menu is shown straight
            // after.
            _switchableView.SetViews(_menuViews);
            ShowMainMenu();
        }

        public void ShowMainMenu()
        {
            _switchableView.SetView((int)MenuScreens.Main, false, false, false);
        }

        public void ShowShowSelector()
        {
            // SkipSFX is true only while SetView runs and is reset right after, so it affects only
            // what happens during this one switch.
            ShowSelectorShowsTabViewModel.SkipSFX = true;
            _switchableView.SetView((int)MenuScreens.ShowSelector, false, false, false);
            ShowSelectorShowsTabViewModel.SkipSFX = false;
        }
        
        public void ShowLobby()
        {
            _switchableView.SetView((int)MenuScreens.Lobby, false, false, false);
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            _focusHandler.OnParentViewGainedFocus();
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            _focusHandler.OnParentViewLostFocus(); 
        }
}
}
