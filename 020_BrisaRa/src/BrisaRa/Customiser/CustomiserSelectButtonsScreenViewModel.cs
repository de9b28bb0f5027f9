/*
 * Drives the customiser's top-level button screen: each button opens one submenu through the
 * parent screen view model, and while focused, Back leaves for the main menu.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.UI;
using UnityEngine;

namespace BrisaRa.Customiser
{
    public class CustomiserSelectButtonsScreenViewModel : FocusableViewModel
    {
        [SerializeField] private CustomiserScreenViewModel _customiserScreenViewModel;
        
        /// <summary>
        /// Fetched from the service locator in Awake, which must run before the first focus because
        /// OnGainFocus binds its method.
        /// </summary>
        private MainMenuManager _mainMenuManager;

        protected override void Awake()
        {
            base.Awake();
            _mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();
        }
        
        /// <summary>
        /// Select and Confirm appear with no action bound. Back and TouchBack both return to the
        /// main menu. Losing focus raises an empty prompt set to clear them.
        /// </summary>
        public override void OnGainFocus()
        {
            base.OnGainFocus();
            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, System.Action>()
            {
                { NavPrompt.Select, null},
                { NavPrompt.Confirm, null},
                { NavPrompt.Back, _mainMenuManager.SwitchToMainMenuScreen },
                { NavPrompt.TouchBack, _mainMenuManager.SwitchToMainMenuScreen }
            }));
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        /// <summary>
        /// Each button passes its submenu's enum value, which the parent also uses as the view
        /// index.
        /// </summary>
        public void ShowOutfitsSubScreen()
        {
            _customiserScreenViewModel.OpenCustomiserOption(CustomiserScreens.Outfits);
        }
        
        public void ShowTheatricsSubScreen()
        {
            _customiserScreenViewModel.OpenCustomiserOption(CustomiserScreens.Theatrics);
        }

        public void ShowInterfaceSubScreen()
        {
            _customiserScreenViewModel.OpenCustomiserOption(CustomiserScreens.Interface);
        }
    }
}
