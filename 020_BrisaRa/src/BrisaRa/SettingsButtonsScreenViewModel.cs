/*
 * Handles the buttons on the settings menu's button list. Every public Button* handler goes
 * through ButtonOpenSettings. It plays the accept sound and passes the chosen action to
 * ExecuteActionAfterToggleTween.DoAction instead of running the action directly. Most actions ask
 * SettingsScreenViewModel to show a sub-screen. Others show the welcome slides, open the support
 * URL or quit. Focus changes set the navigation prompts and the Rewired map, and undo them again.
 */
using System;
using Events;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;
using FG.Common.CMS;
using FG.Common.UI;
using BrisaRa.UI.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BrisaRa
{
    public class SettingsButtonsScreenViewModel : FocusableViewModel
    {
        [SerializeField] private SettingsScreenInputHandler _settingsScreenInputHandler;
        [SerializeField] private SettingsScreenViewModel _settingsScreen;

        /// <summary>
        /// Fetched in Awake and used by OnGainFocus to bind the Back prompts, so focus must not
        /// arrive before Awake runs.
        /// </summary>
        private MainMenuManager _mainMenuManager;

        protected override void Awake()
        {
            base.Awake();
            if (_mainMenuManager == null)
            {
                _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
            }
        }

        /// <summary>
        /// SettingsScreenViewModel.OnDisable calls ExecuteActionAfterToggleTween.CancelAction, so a
        /// deferred action can be dropped if the settings screen is disabled first.
        /// </summary>
        private void ButtonOpenSettings(Action action, BaseEventData eventData)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, default);
            ExecuteActionAfterToggleTween.DoAction(action, eventData);
        }

        public void ButtonOpenAudioSettings(BaseEventData eventData)
        {
            ButtonOpenSettings(() => OpenSettings(SettingsScreens.Audio), eventData);
        }

        public void ButtonOpenGraphicSettings(BaseEventData eventData)
        {
            ButtonOpenSettings(() => OpenSettings(SettingsScreens.Graphic), eventData);
        }

        public void ButtonOpenKeyboardControlsSettings(BaseEventData eventData)
        {
            ButtonOpenSettings(() => OpenSettings(SettingsScreens.Keyboard), eventData);
        }

        public void ButtonOpenJoystickControlsSettings(BaseEventData eventData)
        {
            ButtonOpenSettings(() => OpenSettings(SettingsScreens.Controller), eventData);
        }

        public void ButtonOpenServerSettings(BaseEventData eventData)
        {
            ButtonOpenSettings(() => OpenSettings(SettingsScreens.Server), eventData);
        }

        public void ButtonOpenWelcomeSlides(BaseEventData eventData)
        {
            ButtonOpenSettings(OpenWelcomeSlides, eventData);
        }

        public void ButtonOpenSupport(BaseEventData eventData)
        {
            ButtonOpenSettings(OpenSupport, eventData);
        }

        public void ButtonOpenCreditsScreen(BaseEventData eventData)
        {
            ButtonOpenSettings(() => OpenSettings(SettingsScreens.Credits), eventData);
        }

        public void ButtonOpenAchievementsScreen(BaseEventData eventData)
        {
            ButtonOpenSettings(() => OpenSettings(SettingsScreens.Achievements), eventData);
        }

        public void ButtonQuitGame(BaseEventData eventData)
        {
            ButtonOpenSettings(QuitGame, eventData);
        }

        public void ButtonOpenProfile(BaseEventData eventData)
        {
            ButtonOpenSettings(() => OpenSettings(SettingsScreens.Profile), eventData);
        }

        public void ButtonOpenTouchSettings(BaseEventData eventData)
        {
            ButtonOpenSettings(() => OpenSettings(SettingsScreens.Touch), eventData);
        }

        /// <summary>
        /// The input handler is told to keep the current button selected before the sub-screen
        /// switch, so the selection can be restored when the player comes back to the list.
        /// </summary>
        private void OpenSettings(SettingsScreens option)
        {
            _settingsScreenInputHandler.KeepButtonSelected();
            _settingsScreen.OpenSettingsOption(option);
        }

        private void OpenWelcomeSlides()
        {
            // With no slides to show, nothing opens, but the navigation event below is still
            // tracked.
            if (WelcomeSlideAlbumViewModel.HasSlidesToShow())
            {
                _settingsScreenInputHandler.KeepButtonSelected();
                // The slides open as a popup on the Menu input map; skipping is allowed.
                UIManager.Instance.ShowScreen<WelcomeSlideAlbumViewModel>(new ScreenMetaData
                {
                    ScreenStack = ScreenStackType.Popup,
                    RewiredMap = RewiredConsts.Category.Menu,
                    Transition = ScreenTransitionType.FadeOut,
                    OnClosedAction = () =>
                    {
                        // Closing the slides returns the settings screen to its button list and
                        // reselects the option the player last used.
                        _settingsScreen.ExitSubMenu();
                        _settingsScreenInputHandler.SelectLastSelectedOption();
                    },
                    Data = new WelcomeSlideAlbumViewModel.Data
                    {
                        Skippable = true
                    }
                });
            }
            CatapultAnalytics.NavigationEvent.TrackEvent("settings/how-to-play");
        }

        private void OpenSupport()
        {
            // Each link in the CMS chain is checked, so a missing loader, missing data, no
            // "support_url" entry or an empty URL just skips opening the browser. Analytics is
            // still tracked.
            if (CMSLoader.Instance != null && CMSLoader.Instance.CMSData?.Urls != null &&
                CMSLoader.Instance.CMSData.Urls.TryGetValue("support_url", out UrlSchema urlSchema) &&
                !String.IsNullOrEmpty(urlSchema.Url))
            {
                WebUtils.OpenURL(urlSchema.Url);
            }
            CatapultAnalytics.NavigationEvent.TrackEvent("settings/support");
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            _settingsScreenInputHandler.SelectLastSelectedOption();
            // Select and Confirm get no handler, while both Back and TouchBack return to the
            // previous main-menu view.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new System.Collections.Generic.Dictionary<NavPrompt, Action>
            {
                {NavPrompt.Select, null},
                {NavPrompt.Confirm, null},
                {NavPrompt.Back, _mainMenuManager.SwitchToPreviousView},
                {NavPrompt.TouchBack, _mainMenuManager.SwitchToPreviousView}
            }));
            // OnLoseFocus undoes this. It clears the prompts with an empty NavPromptChanged and
            // calls RestorePreviousMapState, so gain and loss calls should come in pairs.
            RewiredManager.Instance.SetActiveMap(RewiredConsts.Category.Menu);
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
            RewiredManager.Instance.RestorePreviousMapState();
        }

        private void QuitGame()
        {
            ApplicationUtils.Quit();
        }
    }
}
