/*
 * Runs the pause and options menu state of the level editor. Initialise, which EnableState reruns,
 * hides the HUD, registers five broadcaster listeners and opens the options overlay. If the
 * previous state was not play, it also blanks the editor camera by setting its culling mask to
 * zero. DisableState undoes the camera change and the listeners. Broadcast events drive the
 * sub-screens (publish, rulebook, how-to, client settings, exit), while the back action returns to
 * the previous state. The flags for publishing, rulebook, how-to and exiting are shared between
 * the event handlers and ProcessBackClick, and decide what the back action may do.
 */
using UnityEngine;
using Albenia.Framework;
using MIVAREX.Utility;
using DG.Tweening;
using BrisaRa.UI.Core;
using BrisaRa.UI;
using Events;
using FG.Common;


namespace BrisaRa
{
    public class LevelEditorStateMenus : ILevelEditorState
    {
        private Rewired.Player _rewiredPlayer;
        /// <summary>
        /// These handles are registered only while the exit confirmation popup is shown, and are
        /// released in CloseExitPopup.
        /// </summary>
        private EventSystem.Handle _levelEditorExitConfirmedEventHandle;
        private EventSystem.Handle _levelEditorExitCancelledEventHandle;

        /// <summary>
        /// The editor camera and its original culling mask are saved only when the previous state
        /// was not play, so DisableState can restore the mask.
        /// </summary>
        private UnityEngine.Camera _currentCamera;
        private int _currentCullingMask;


        /// <summary>
        /// Set from the constructor. ExploreModeValid can later force the explore flag to true.
        /// </summary>
        private bool _canEnterExplore = false;
        private bool _canEnterTest = false;
        private bool _rulebookOpen = false;
        private bool _howToOpen = false;
        private bool _publishing = false;
        /// <summary>
        /// Null means the listener is not registered. DeregisterListeners clears each one, so a
        /// second call does nothing.
        /// </summary>
        private EventSystem.Handle? _levelEditorPublishEventHandle = null;
        private EventSystem.Handle? _levelEditorRulebookEventHandle = null;
        private EventSystem.Handle? _levelEditorSettingsEventHandle = null;
        private EventSystem.Handle? _levelEditorHowToEventHandle = null;
        private EventSystem.Handle? _levelEditorExitEventHandle = null;
        /// <summary>
        /// Set once the exit is confirmed. It blocks the back action and makes ExploreModeValid
        /// return false.
        /// </summary>
        private bool _exiting = false;
        public LevelEditorStateMenus(bool canExplore, bool canTest)
        {
            _canEnterExplore = canExplore;
            _canEnterTest = canTest;
        }


        /// <summary>
        /// EnableState also calls this, so every enable registers the listeners again. The matching
        /// DeregisterListeners call in DisableState keeps them from piling up.
        /// </summary>
        public void Initialise()
        {
            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
            levelEditorManager.UI.HideHudMessages();
            levelEditorManager.UI.ShowPlayPrompt(false);
            levelEditorManager.UI.ShowCheckList(false);
            levelEditorManager.UI.ShowEscapePrompt(false);
            levelEditorManager.UI.ShowLibraryPrompt(false);
            levelEditorManager.UI.ShowResourceBar(false);
            levelEditorManager.UI.ShowPowerupsUI(false);
            // The menu reads the back button from Rewired player 0.
            _rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);

            _levelEditorPublishEventHandle = Events.Broadcaster.Instance.Register<LevelEditorPublishedPressedEvent>((LevelEditorPublishedPressedEvent evt) => OnPublish());
            _levelEditorRulebookEventHandle = Events.Broadcaster.Instance.Register<LevelEditorOpenRulebookEvent>((LevelEditorOpenRulebookEvent evt) => OnRulebook());
            _levelEditorHowToEventHandle = Events.Broadcaster.Instance.Register<LevelEditorToggleHowToScreenEvent>((LevelEditorToggleHowToScreenEvent evt) => OnHowTo());
            _levelEditorExitEventHandle = Events.Broadcaster.Instance.Register<LevelEditorExitEditorEvent>((LevelEditorExitEditorEvent evt) => OnExitEditor(evt));
            _levelEditorSettingsEventHandle = Events.Broadcaster.Instance.Register<LevelEditorClientSettingsEvent>((LevelEditorClientSettingsEvent evt) => OnClientSettings());
 
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModePauseOpen, Vector3.zero);



            OpenSettingsScreen();
            // After a play state the game cameras are switched off. Otherwise the editor camera's
            // mask is saved and set to 0, and Unity then renders no layers through it.
            if(levelEditorManager.WasInPlayState())
            {
                levelEditorManager.GameMode.EnableGameCameras(false);
            }
            else
            {
                _currentCamera = levelEditorManager.Camera.Controller._camera;
                _currentCullingMask = _currentCamera.cullingMask;
                _currentCamera.cullingMask = 0;
            }

            // Each entry clears the publishing flag, so the back action works again after a
            // publish attempt that did not leave this state.
            _publishing = false;




            levelEditorManager.Audio.PauseBuildMusic();
        }

        public void EnableState()
        {
            Initialise();
        }

        /// <summary>
        /// Reverses Initialise: restores whichever camera path was used, shows the checklist and
        /// drops the broadcaster listeners.
        /// </summary>
        public void DisableState(ILevelEditorState nextState)
        {
            if (LevelEditorManager.Instance.WasInPlayState())
            {
                LevelEditorManager.Instance.GameMode.EnableGameCameras(true);
            }
            else
            {
                // The camera is only stored on the non-play path, so it can be null when the
                // restore runs.
                if (_currentCamera.IsNotNull())
                {
                    _currentCamera.cullingMask = _currentCullingMask;
                }
            }

            LevelEditorManager.Instance.UI.ShowCheckList(true);

            DeregisterListeners();


        }

        /// <summary>
        /// Builds the options page from the manager's current level data and shows it as an
        /// overlay. It is used on entry and when the rulebook closes.
        /// </summary>
        private void OpenSettingsScreen()
        {
            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
            levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.OptionsCreatorMenu);

            // "Saved" is the inverse of the SceneIsDirty completion criterion. A dirty scene
            // counts as unsaved.
            bool levelSaved = !levelEditorManager.GetCompletionCriteriaStatus(LevelEditorManager.LevelEditorProgressionCriteria.SceneIsDirty);
            bool canPublish = levelEditorManager.CanPublish(false);


            // Slime movement stays paused while the menu is open.
            levelEditorManager.GameMode.PauseSlimeMovement(true);

            levelEditorManager.NavigationUIController.ShowContextualPrompts(LE_PromptMode.Empty, null);
            levelEditorManager.NavigationUIController.ShowScreenPrompts(LE_ScreenMode.Submenu, false);

            LevelEditorSettingPageData levelEditorSettingPageData = new LevelEditorSettingPageData
            {
                LevelName = levelEditorManager.LevelName,
                LevelDescription = levelEditorManager.LevelDescription,
                LevelImage = levelEditorManager.IO.LevelThumbnail,
                LevelSaved = levelSaved,
                CanPublish = canPublish,
                TileTags = levelEditorManager.GameMode.GetGameModeOptionTags(),
                SeenSettingsPrompt = levelEditorManager.UI._hasSeenSettingsPrompt
            };
            UIManager.Instance.ShowScreen<LevelEditorOptionsViewModel>(new ScreenMetaData()
            {
                ScreenStack = ScreenStackType.Overlay,
                Data = levelEditorSettingPageData,
                RewiredMap = 20,
            });
        }

        /// <summary>
        /// Does nothing unless the options overlay is present. It closes the publish-error and
        /// how-to popups before hiding the overlay. Callers that move on to another screen or state
        /// pass false, which skips both the cancel sound and the resume of build music.
        /// </summary>
        private void CloseSettingsScreen(bool playCloseSFX = true)
        {
            if (UIManager.Instance.GetScreen<LevelEditorOptionsViewModel>(ScreenStackType.Overlay))
            {
                if (playCloseSFX)
                {
                    AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorCancel, Vector3.zero);
                    LevelEditorManager.Instance.Audio.UnpauseBuildMusic();
                }

                if (UIManager.Instance.GetScreen<LevelEditorCannotPublishErrorPopupViewModel>(ScreenStackType.Popup))
                {
                    UIManager.Instance.GetScreen<LevelEditorCannotPublishErrorPopupViewModel>(ScreenStackType.Popup).CloseMenu();
                }

                if (UIManager.Instance.GetScreen<LevelEditorHowToScreenViewModel>(ScreenStackType.Popup))
                {
                    UIManager.Instance.HideScreen<LevelEditorHowToScreenViewModel>(ScreenStackType.Popup);
                }


                UIManager.Instance.HideScreen<LevelEditorOptionsViewModel>(ScreenStackType.Overlay);

            }
        }

        /// <summary>
        /// Releases only the five menu listeners. The exit popup handles are released in
        /// CloseExitPopup.
        /// </summary>
        private void DeregisterListeners()
        {
            if (_levelEditorPublishEventHandle.HasValue)
            {
                Events.Broadcaster.Instance.Deregister(_levelEditorPublishEventHandle);
                _levelEditorPublishEventHandle = null;
            }

            if (_levelEditorRulebookEventHandle.HasValue)
            {
                Events.Broadcaster.Instance.Deregister(_levelEditorRulebookEventHandle);
                _levelEditorRulebookEventHandle = null;
            }

            if (_levelEditorHowToEventHandle.HasValue)
            {
                Events.Broadcaster.Instance.Deregister(_levelEditorHowToEventHandle);
                _levelEditorHowToEventHandle = null;
            }

            if (_levelEditorExitEventHandle.HasValue)
            {
                Events.Broadcaster.Instance.Deregister(_levelEditorExitEventHandle);
                _levelEditorExitEventHandle = null;
            }

            if (_levelEditorSettingsEventHandle.HasValue)
            {
                Events.Broadcaster.Instance.Deregister(_levelEditorSettingsEventHandle);
                _levelEditorSettingsEventHandle = null;
            }
        }

        #region Events

        /// <summary>
        /// A publish attempt goes ahead only if the manager allows publishing and test mode is
        /// valid. It then closes the menu and replaces this state with a new test state. If
        /// publishing is not allowed, a failed attempt event is broadcast and the cannot-publish
        /// popup is shown.
        /// </summary>
        private void OnPublish()
        {
            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
            if (levelEditorManager.CanPublish(false))
            {
                // Test mode is checked on the manager's current state rather than on this
                // instance. If the current state is not a menus state, nothing happens.
                var currentState = FG.Common.LevelEditorManager.Instance.CurrentState as LevelEditorStateMenus;
                
                if(currentState != null)
                {
                    if (currentState.TestModeValid())
                    {
                        // Blocks the back action from this point on.
                        _publishing = true;
                        // Coming from explore, objects are told to stop their active behaviour and
                        // physics is disabled before the test starts.
                        if (levelEditorManager.IsPreviousLevelEditorState<LevelEditorStateExplore>())
                        {
                            foreach (LevelEditorPlaceableObject placeableObject in LevelIO.PlaceableObjects)
                            {
                                // With DontRequireReceiver, objects that have no EndActiveObject
                                // method are skipped without an error.
                                placeableObject.BroadcastMessage("EndActiveObject", SendMessageOptions.DontRequireReceiver);
                            }

                            levelEditorManager.DisablePlaceableObjectsPhysics();
                        }

                        //hide the settings 
                        CloseSettingsScreen(false);

                        //set editor mode to test
                        LevelEditorEventController.Instance.ChangeMode(LevelEditorEventController.EditorModes.Test);

                        // The test state is created before the broadcast, so its publish attempt
                        // id can go into the event before the state swap.
                        LevelEditorStateTest levelEditorStateTest = new LevelEditorStateTest();
                        Events.Broadcaster.Instance.Broadcast(new LevelEditorPublishAttemptEvent(levelEditorStateTest.GetPublishAttemptId().ToString(), true));

                        // push to the test state
                        FG.Common.LevelEditorManager.Instance.ReplaceCurrentLevelEditorState(levelEditorStateTest, true);
                    }
                }
                
            }
            else
            {
                // A failed attempt is reported with a null id and false.
                Events.Broadcaster.Instance.Broadcast(new LevelEditorPublishAttemptEvent(null, false));
                LevelEditorCannotPublishErrorPopupViewModel.ShowMenu();
            }
        }

        /// <summary>
        /// Toggles between the rulebook and the options screen, so only one is open at a time.
        /// While the rulebook is open, the back action does nothing.
        /// </summary>
        private void OnRulebook()
        {
            if (_rulebookOpen == true)
            {
                LevelEditorManager.Instance.UI.CloseRulebook();
                OpenSettingsScreen();

                _rulebookOpen = false;
            }
            else
            {
                CloseSettingsScreen(false);
                LevelEditorManager.Instance.UI.OpenRulebook();

                _rulebookOpen = true;
            }

        }

        /// <summary>
        /// Opens the general client settings as a faded, scrimmed popup on input map 7. The submenu
        /// prompts come back only through the close callback.
        /// </summary>
        private void OnClientSettings()
        {
            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorPopUp, Vector3.zero);

            InGameMenuSettingsData menuData = new InGameMenuSettingsData
            {
                SettingsOption = SettingsScreens.Generic
            };
            ScreenMetaData settingsScreenData = new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup,
                Transition = ScreenTransitionType.FadeInAndOut,
                TransitionTime = 0.3f,
                UseScrim = true,
                Data = menuData,
                RewiredMap = 7,
                OnClosedAction = () => OnClientSettingsClosed()
            };

            UIManager.Instance.ShowScreen<InGameMenuSettingsViewModel>(settingsScreenData);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);
        }

        private void OnClientSettingsClosed()
        {
            LevelEditorManager.Instance.NavigationUIController.ShowScreenPrompts(LE_ScreenMode.Submenu, true);
        }

        /// <summary>
        /// Toggles the how-to popup. While it is open, the screen prompts are hidden; closing it
        /// plays the cancel sound and restores the options menu hints.
        /// </summary>
        private void OnHowTo()
        {
            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
            if (_howToOpen == true)
            {
                AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorCancel, Vector3.zero);

                UIManager.Instance.HideScreen<LevelEditorHowToScreenViewModel>(ScreenStackType.Popup);

                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.OptionsCreatorMenu);

                _howToOpen = false;
            }
            else
            {
                // The data is localised before it is shown each time.
                levelEditorManager.UI.HowToMenuData.LocaliseData();
                UIManager.Instance.ShowScreen<LevelEditorHowToScreenViewModel>(new ScreenMetaData()
                {
                    ScreenStack = ScreenStackType.Popup,
                    RewiredMap = 20,
                    Data = LevelEditorManager.Instance.UI.HowToMenuData
                });

                levelEditorManager.NavigationUIController.ShowScreenPrompts(LE_ScreenMode.None, false);

                _howToOpen = true;
            }
        }

        /// <summary>
        /// An enforced exit skips the confirmation popup and exits at once.
        /// </summary>
        private void OnExitEditor(LevelEditorExitEditorEvent evt)
        {
            if(evt.EnforcedExit)
            {
                OnExitConfirmed();
            }
            else
            {
                OpenExitPopup();
            }
        }

        #endregion

        #region Show confirm exit popup

        /// <summary>
        /// Registers the confirm and cancel listeners just before showing the popup. The popup's
        /// title and description are given as the key strings below.
        /// </summary>
        private void OpenExitPopup()
        {
            LevelEditorExitPopupData data = new LevelEditorExitPopupData
            {
                PopUpTitle = "wle_quit_prompt_1",
                PopUpDescription = "wle_quit_prompt_2",
                ExitToMainMenu = true
            };

            _levelEditorExitConfirmedEventHandle = Events.Broadcaster.Instance.Register<LevelEditorExitPopupConfirmed>((LevelEditorExitPopupConfirmed evt) => OnExitConfirmed());
            _levelEditorExitCancelledEventHandle = Events.Broadcaster.Instance.Register<LevelEditorExitPopupCancelled>((LevelEditorExitPopupCancelled evt) => OnExitCancelled());

            UIManager.Instance.ShowScreen<LevelEditorExitPopupViewModel>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup,
                UseScrim = true,
                TransitionTime = 0.0f,
                RewiredMap = 5,
                Data = data,
                AudioOnShow = AudioConsts.LevelEditorEvents.LevelEditorPopUp
            });
        }

        private void CloseExitPopup()
        {
            // Deregisters only while the popup is present, so an enforced exit, which never opened
            // one, touches no handles here.
            if (UIManager.Instance.GetScreen<LevelEditorExitPopupViewModel>(ScreenStackType.Popup))
            {
                Events.Broadcaster.Instance.Deregister(_levelEditorExitConfirmedEventHandle);
                Events.Broadcaster.Instance.Deregister(_levelEditorExitCancelledEventHandle);
                UIManager.Instance.HideScreen<LevelEditorExitPopupViewModel>(ScreenStackType.Popup);
            }
        }

        #endregion

        #region Editor Exit

        /// <summary>
        /// Exit sequence: mark exiting so the back action stops, close the popups and the options
        /// screen silently, restart build music, clear the objects, generate level data, reset the
        /// theme, remove the world-space UI and gizmos, then go to the main menu.
        /// </summary>
        private void OnExitConfirmed()
        {
            TweenOnToggleSubMenu.CurrentlyPlayingSFX = false;
            _exiting = true;
            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept, Vector3.zero);
            CloseExitPopup();
            CloseSettingsScreen(false);

            LevelEditorManager.Instance.Audio.StartBuildMusic();
            LevelEditorManager.Instance.ClearObjects();

            LevelEditorManager.Instance.IO.GenerateLevelData();

            ThemeManager.ResetTheme();

            LevelEditorWorldSpaceUIManager.Instance.RemoveAllObjectWorldSpaceUI();
            LevelEditorGizmoManager.Instance.ReturnAllGizmos();

            LevelEditorManager.Instance.UI.ExitToMainMenu(true);
        }

        private void OnExitCancelled()
        {
           // Cancelling closes only the popup. The options screen and the menu state stay active.
           AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorCancel, Vector3.zero);

            CloseExitPopup();
        }

        #endregion

        public void ProcessDebugInput()
        {

        }

        public void ProcessInput()
        {
            ProcessBackClick();
        }

        /// <summary>
        /// Back is ignored while publishing. With nothing open, not exiting and no save in
        /// progress, back closes the options screen with its sound and loads the previous state.
        /// With how-to open, back closes how-to. In any other case it does nothing.
        /// </summary>
        public void ProcessBackClick()
        {
            if (_publishing) { }
            else if (_rewiredPlayer.GetButtonDown(124))
            {
                if (_rulebookOpen == false && _howToOpen == false && _exiting == false && LevelEditorManager.Instance.IO.LevelSaving == false)
                {
                    CloseSettingsScreen();
                    LevelEditorManager.Instance.LoadPreviousLevelEditorState();
                }
                else if (_howToOpen == true)
                {
                    OnHowTo();
                }


            }
        }

        public void Update(float deltaTime) { }

        public void FixedUpdate(float fixedDeltaTime) { }

        /// <summary>
        /// Restores the build prompts. The powerups UI stays hidden.
        /// </summary>
        public void Teardown(ILevelEditorState nextState)
        {
            LevelEditorManager.Instance.UI.ShowPlayPrompt(true);
            LevelEditorManager.Instance.UI.ShowCheckList(true);
            LevelEditorManager.Instance.UI.ShowEscapePrompt(true);
            LevelEditorManager.Instance.UI.ShowLibraryPrompt(true);
            LevelEditorManager.Instance.UI.ShowPowerupsUI(false);
        }

        /// <summary>
        /// This has a side effect. If the previous state was test, explore is enabled for good on
        /// this instance. The result is false once the exit has begun.
        /// </summary>
        public bool ExploreModeValid()
        {
            if (LevelEditorManager.Instance)
            {
                if (LevelEditorManager.Instance.IsPreviousLevelEditorState<LevelEditorStateTest>())
                {
                    _canEnterExplore = true;
                }
            }

            return _canEnterExplore && _exiting == false;
        }
        public bool TestModeValid()
        {
            return _canEnterTest;
        }

        /// <summary>
        /// The menu is not an edit-gameplay state, unlike the object menu.
        /// </summary>
        public bool IsEditGameplayState() => false;

    }

}
