/*
 * Button helper that opens a configured main-menu view or screen through the MainMenuManager
 * service. Both entry points do nothing while the splash screen's login attempt is active.
 */
using FG.Common.UI;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BrisaRa
{
    [RequireComponent(typeof(IPointerClickHandler))]
    public class NavigateToScreenButton : MonoBehaviour
    {
        [SerializeField]
        MenuScreens _screenToOpen;

        [SerializeField] 
        MainMenuViews _viewToOpen;

        MainMenuManager _mainMenuManager;

        /// <summary>
        /// The service must already be registered when this wakes. Otherwise the reference stays
        /// null and both navigation methods remain no-ops for this object's lifetime.
        /// </summary>
        public void Awake()
        {
            if (FG.Common.ServiceLocator.Service<MainMenuManager>.Exists)
            {
                _mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();
            }
            else
            {
                Debug.LogError("Main menu manager has not been set in NavigateToScreenButton");
            }
        }

        public void NavigateToView()
        {
            if (_mainMenuManager && !_mainMenuManager.IsOnSplashScreenAndLoginAttemptActive)
            {           
                _mainMenuManager.NavigateToView(_viewToOpen);
            }
        }

        public void NavigateToScreen()
        {
            if (_mainMenuManager && !_mainMenuManager.IsOnSplashScreenAndLoginAttemptActive)
            {
                _mainMenuManager.NavigateToScreen(_screenToOpen, string.Empty);
            }
        }
    }
}
