/*
 * Connects the Level Editor to its shared UI view models. It listens on the Broadcaster for
 * carousel, parameter menu, rulebook, save, upload, exit and skybox events, and turns editor state
 * into screen shows, hint modes and visibility events for the navigation screen. Start-up runs
 * Awake, which registers events and caches the camera and HUD messages. LoadUIElements then spawns
 * the spectator UI and publish overlay and routes to the how-to screen, the welcome screen or
 * straight into build navigation. The how-to route reaches SetupBuildNavigation when its toggle
 * event fires, and the welcome route reaches it when DisableWelcomeScreen is called.
 * SetupBuildNavigation creates the shared _navScreenData and view model, which the reticle,
 * checklist, play text and advanced-notification methods later rewrite and push back.
 */
using System.Collections.Generic;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Rennelor.Tools;
using MIVAREX.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Albenia.Framework;
using Albenia.Framework.ScriptableObjects.GameEvent;
using static LevelEditorOptionsSingleton;
using static LevelEditorNavScreenUIEvent;
using BrisaRa;
using Events;
using LevelEditor;
using FG.Common.Fraggle;
using static FG.Common.LevelEditorManager.ParamMenuContext;

namespace FG.Common
{
    /// <summary>
    /// All UI management MVVM will utilize this class for injecting custom behaviours required for the Level Editor via the VM's base classes.
    /// Since the viewmodel will not be aware of the Level Editor (as this view model will also be used in other game modes such as TDM), we need to utilize the controller as a way to link it all together.
    /// </summary>
    public class LevelEditorManagerUI : MonoBehaviour
    {
        /// <summary>
        /// Shown only by SetUIModeToBuild; every other mode method, the radial menu and the
        /// rulebook switch it off.
        /// </summary>
        [Header("UI")]
        [SerializeField]
        private GameObject _uiLibraryHint;   // Hints displayed while holding the library tab

        /// <summary>
        /// Receives hint mode changes, HUD messages and screen prompts; its GameObject is switched
        /// off while the welcome or how-to screen is up and back on in SetupBuildNavigation.
        /// </summary>
        [SerializeField]
        private LevelEditorNavigationUIController _navigationUIController;

        /// <summary>
        /// Instantiated once by LoadUIElements under the UI root and kept inactive; its
        /// LevelEditorSpectate component is cached in _spectatorUIController.
        /// </summary>
        [SerializeField]
        private GameObject _spectatorUIPrefab;

        /// <summary>
        /// Instantiated by LoadUIElements; EnablePublishOverlay and DisablePublishOverlay toggle
        /// that instance, not this prefab.
        /// </summary>
        [SerializeField]
        private GameObject _publishOverlayPrefab;

        /// <summary>
        /// Turned into the key lookup in Awake; when unassigned, DisplayHudMessage only logs
        /// errors.
        /// </summary>
        [SerializeField]
        private LevelEditorMessageData _hudMessageData;

        /// <summary>
        /// Passed to the rulebook screen by OpenRulebook; SetRulebookContent replaces it but
        /// ignores null.
        /// </summary>
        [SerializeField]
        private RulebookMenuContentDefinition _rulebookContentDefinition;

        /// <summary>
        /// These prompts are only exposed through the read-only properties below; nothing in this
        /// class changes them.
        /// </summary>
        [SerializeField]
        private LevelEditorPrompt _deletePrompt;

        [SerializeField]
        private LevelEditorPrompt _rollPrompt;

        [SerializeField]
        private LevelEditorPrompt _pitchPrompt;

        [SerializeField]
        private LevelEditorPrompt _yawPrompt;

        [SerializeField]
        private LevelEditorPrompt _selectPrompt;

        /// <summary>
        /// Passed by the save and server-space failure popups; a non-null sprite makes
        /// ShowGenericPopup use the image popup data.
        /// </summary>
        [SerializeField]
        private Sprite _errorSprite;

        [SerializeField]
        private GameObject _howToPrefab;

        /// <summary>
        /// Set to true by EnableMainMenu and read through MainMenuScreensOpen; nothing in this
        /// class clears it.
        /// </summary>
        [SerializeField]
        private bool _mainMenuScreensOpen = false;

        /// <summary>
        /// When false, LoadUIElements still spawns the spectator UI and publish overlay but skips
        /// the how-to, welcome and build navigation routing.
        /// </summary>
        [SerializeField]
        private bool _EnableMainMenu = true;

        /// <summary>
        /// True from EnableWelcomeScreen until SetupBuildNavigation; DisableWelcomeScreen plays its
        /// accept sound only while it is true.
        /// </summary>
        [SerializeField]
        private bool _splashScreenOpen = false;

        /// <summary>
        /// PlayerPrefs key behind IsFTUE; a changed key reads as missing, and a missing key reads
        /// as true, so everyone would see the how-to screen again.
        /// </summary>
        [Header("FirstEntry - FTUE key")]
        [SerializeField]
        private string _firstEditorEntryKey = "EditorFTUE";
        /// <summary>
        /// Lets ShowObjectCarrousel seed its indices from the first object list once; it is cleared
        /// after the first show.
        /// </summary>
        public bool IsFirstCarrouselOpen { get; set; } = true;
        /// <summary>
        /// Set by OpenRulebook; this class never resets it.
        /// </summary>
        public bool _hasSeenSettingsPrompt = false;

        [Header("Tooltips")]
        [SerializeField]
        public LevelEditorContextualPromptList defaultPrompts;

        /// <summary>
        /// Handed to the radial menu view model on both open and update.
        /// </summary>
        [Header("Radial Menu")]
        [SerializeField]
        private LevelEditor_RadialMenuDefinition _radialDefinition;

        /// <summary>
        /// Shared variable holding the carousel's current tree element; it feeds ObjectInfoData and
        /// is written both directly by OnItemSelected and through the CarouselPlaceableObjectData
        /// setter.
        /// </summary>
        [Header("Carousel Model")]
        [SerializeField]
        private global::LevelEditor.Runtime.ScriptableObjects.PlaceableObjectDataVariable _carouselObjDataVar;

        /// <summary>
        /// Raised by the CarouselPlaceableObjectData setter, and only when the stored value
        /// actually changes.
        /// </summary>
        [SerializeField]
        private ScriptableObjectGameEvent _onCarouselObjectChanged;

        /// <summary>
        /// Null until LoadUIElements runs, so PublishOverlayActive reads false before then.
        /// </summary>
        private GameObject _publishOverlay = null;
        private GameObject _spectatorUI = null;
        /// <summary>
        /// Cached from the spawned spectator UI; GetComponent leaves it null if the prefab has no
        /// LevelEditorSpectate.
        /// </summary>
        private LevelEditorSpectate _spectatorUIController = null;

        /// <summary>
        /// Passed into every LevelEditorResourceBarData built by GetResourceBarData, along with
        /// _defaultColor and _previewColor.
        /// </summary>
        [Header("Resource Bar")]
        [SerializeField]
        private Color _overBudgetColor = Color.red;

        /// <summary>
        /// Category the player is browsing, updated on every category selection event; it is
        /// committed to _selectedCarrouselCategoryIndex only when an item or folder is chosen.
        /// </summary>
        int _currentCarrouselCategoryIndex = 0;
        /// <summary>
        /// Category and object indices that ShowObjectCarrousel reopens at, so the carousel returns
        /// to the last choice; on the first open they come from the first object list instead.
        /// </summary>
        int _selectedCarrouselCategoryIndex = 0;
        int _selectedCarrouselObjectIndex = 0;
        /// <summary>
        /// Last index reported by a ParameterMenuUIEvent of type UpdateIndex.
        /// </summary>
        int _selectedParametersIndex      = 0;
        /// <summary>
        /// Target of the parameters menu; ShowParametersMenu sets it for every context except
        /// Close.
        /// </summary>
        LevelEditorPlaceableObject _selectedParamObject = null;
        /// <summary>
        /// Created fresh by LoadUIElements, and only when the UI root object is found.
        /// </summary>
        public AdvancedOptionsMenuConfig AdvancedConfig { get; private set;  } = null;

        public ScriptableObjects.PlaceableVariant_Base CarouselVariant => _carrouselVariant;
        /// <summary>
        /// Variant of the highlighted carousel entry, written by OnItemHighlighted.
        /// </summary>
        ScriptableObjects.PlaceableVariant_Base _carrouselVariant;

        [Header("How to Model")]
        [SerializeField]
        private LevelEditorHowToMenuData _howToMenuData;
        public LevelEditorHowToMenuData HowToMenuData => _howToMenuData;
        /// <summary>
        /// Registration made in EnableFTUE for the how-to toggle event; DisableFTUE deregisters it
        /// after the first toggle.
        /// </summary>
        private EventSystem.Handle _FTUEPopupToggleHandle;

        /// <summary>
        /// Returned by SetupBuildNavigation; while it is null, the update methods skip SetData and
        /// their change events.
        /// </summary>
        private LevelEditorNavigationScreenViewModel _navScreenViewModel;
        /// <summary>
        /// Built in SetupBuildNavigation, then rewritten by the reticle, checklist, play text and
        /// advanced notification methods before each SetData.
        /// </summary>
        private LevelEditorNavScreenData _navScreenData;

        /// <summary>
        /// Built once in Awake from _hudMessageData; it stays null when that asset is missing.
        /// </summary>
        Dictionary<string, LevelEditorMessageData.HudMessageData> _messageDataDictionary = null;
        /// <summary>
        /// Persisted flag; GetBool defaults to true, so a player with no saved key counts as
        /// first-time and LoadUIElements opens the how-to screen.
        /// </summary>
        public bool IsFTUE
        {
            get
            {
                return PlayerPrefsWrapper.GetBool(_firstEditorEntryKey, true);
            }
            set
            {
                PlayerPrefsWrapper.SetBool(_firstEditorEntryKey, value); 
            }
        }
        public LevelEditorPrompt DeletePrompt => _deletePrompt; 
        public LevelEditorPrompt RollPrompt   => _rollPrompt;
        public LevelEditorPrompt PitchPrompt  => _pitchPrompt; 
        public LevelEditorPrompt YawPrompt    => _yawPrompt;
        public LevelEditorPrompt SelectPrompt => _selectPrompt;
        public bool SplashScreenOpen => _splashScreenOpen;

        /// <summary>
        /// False both before LoadUIElements creates the overlay and while the instance is inactive.
        /// </summary>
        public bool PublishOverlayActive => _publishOverlay != null && _publishOverlay.activeSelf;
        public bool MainMenuScreensOpen => _mainMenuScreensOpen;
        public GameObject PublishOverlay => _publishOverlay;
        
        public LevelEditorNavigationUIController NavigationUIController => _navigationUIController;

        public int SelectedParametersIndex => _selectedParametersIndex;

        public LevelEditorPlaceableObject SelectedParamObject
        {
            get
            {
                return _selectedParamObject;
            }
            set
            {
                _selectedParamObject = value;
            }
        }

        /// <summary>
        /// Setup our dependencies and register to the relevant events using the generic Broadcaster implementation the VM's already use for inter-VM communication.
        /// </summary>
        void Awake()
        {
            // Both are asserted because the mode methods use them without null checks.
            GDbg.assert(_uiLibraryHint != null, "UI library hint dependency is missing!", this);
            GDbg.assert(_navigationUIController != null, "Navigation UI controller dependency is missing!", this);
            // Every handler registered here is removed in OnDestroy with the same method group.
            Broadcaster.Instance.Register<CarrouselItemSelectedEvent>(OnItemSelected);
            Broadcaster.Instance.Register<CarrouselFolderEvent>(OnFolderEvent);
            Broadcaster.Instance.Register<CarrouselItemHighlightedEvent>(OnItemHighlighted);
            Broadcaster.Instance.Register<CarrouselCategorySelectedEvent>(OnCategorySelected);
            Broadcaster.Instance.Register<ParameterMenuUIEvent>(OnParamUIEvent);
            Broadcaster.Instance.Register<RulebookMenuUIEvent>(OnRulebookUIEvent);
            Broadcaster.Instance.Register<UGCExitLevelEditorEvent>(OnExitLevelEditorEvent);
            Broadcaster.Instance.Register<LevelEditorUploadResultEvent>(OnUploadResultEvent);
            Broadcaster.Instance.Register<LevelEditorLevelSavedEvent>(OnSavedLevelEvent);
            Broadcaster.Instance.Register<SkyboxSwapEvent>(OnSkyboxSwapEvent);

            // Requires a LevelEditorManager on the same GameObject; its camera is cached for the
            // welcome, how-to, build and radial paths that toggle or stop the camera controller.
            LevelEditorManager lemgr = GetComponent<LevelEditorManager>();
            _editorManagerCamera = lemgr.Camera;

            // Without message data the dictionary stays null, and DisplayHudMessage reports every
            // key as an error.
            if (Helpers.IsNotNull(_hudMessageData))
            {
                _messageDataDictionary = _hudMessageData.IntializeDictionary();
            }
        }

        /// <summary>
        /// Does not touch _FTUEPopupToggleHandle; only DisableFTUE removes that registration.
        /// </summary>
        private void OnDestroy()
        {
            Broadcaster.Instance.Deregister<CarrouselItemSelectedEvent>(OnItemSelected);
            Broadcaster.Instance.Deregister<CarrouselItemHighlightedEvent>(OnItemHighlighted);
            Broadcaster.Instance.Deregister<CarrouselFolderEvent>(OnFolderEvent);
            Broadcaster.Instance.Deregister<CarrouselCategorySelectedEvent>(OnCategorySelected);
            Broadcaster.Instance.Deregister<ParameterMenuUIEvent>(OnParamUIEvent);
            Broadcaster.Instance.Deregister<RulebookMenuUIEvent>(OnRulebookUIEvent);
            Broadcaster.Instance.Deregister<UGCExitLevelEditorEvent>(OnExitLevelEditorEvent);
            Broadcaster.Instance.Deregister<LevelEditorUploadResultEvent>(OnUploadResultEvent);
            Broadcaster.Instance.Deregister<LevelEditorLevelSavedEvent>(OnSavedLevelEvent);
            Broadcaster.Instance.Deregister<SkyboxSwapEvent>(OnSkyboxSwapEvent);
        }

        private LevelEditorManagerCamera _editorManagerCamera;

        /// <summary>
        /// Needs the scene object named exactly as searched below; if it is missing, nothing is
        /// spawned, AdvancedConfig is not created and no start-up screen is chosen, though the
        /// overlay manager check still runs.
        /// </summary>
        public void LoadUIElements()
        {
            // Need to have a collection of things packed somewhere so I can just enable it and disable it easily.
            GameObject LevelEditorUI = GameObject.Find("----------------UI");   // UI Root
            if (LevelEditorUI != null)
            {
                // Parented to the UI root, then deactivated; the mode methods keep it hidden.
                _spectatorUI = Instantiate(_spectatorUIPrefab);
                if (_spectatorUI != null)
                {
                    _spectatorUI.transform.SetParent(LevelEditorUI.transform);
                    _spectatorUI.SetActive(false);
                    _spectatorUIController = _spectatorUI.GetComponent<LevelEditorSpectate>();
                }

                //Load in Config variables.
                AdvancedConfig = new AdvancedOptionsMenuConfig();

                _publishOverlay = Instantiate(_publishOverlayPrefab);
                if (_publishOverlay)
                {
                    _publishOverlay.transform.SetParent(LevelEditorUI.transform);
                    _publishOverlay.SetActive(false);
                }

                // Start-up routing: the first-time flag wins, then a ReturnSuccess launch context
                // goes straight to build navigation, and anything else shows the welcome screen.
                // Example: IsFTUE true with ReturnSuccess still shows the how-to screen.
                if(_EnableMainMenu)
                {
                    // Get Current Game Data and Setup FTUE view
                    if(IsFTUE)
                    {
                        EnableFTUE();
                    }
                    else if (MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.ReturnSuccess)
                    {
                        SetupBuildNavigation();
                    }
                    else
                    {
                        // Get Current Game Data
                        EnableWelcomeScreen();
                    }
                }
            }

            // Only logs when a NavigationOverlayManager service already exists; nothing is created
            // here either way.
            if (ServiceLocator.Service<NavigationOverlayManager>.Exists)
            {
                GDbg.DebugLog("Not instantiating a new NavigationOverlay as a previous instance already exists!");
            }
        }

        /// <summary>
        /// Explore hides the library hint, resource bar, spectator UI, checklist, escape prompt and
        /// advanced notifications, and switches to Explore hints.
        /// </summary>
        public void SetUIModeToExplore()
        {
            _uiLibraryHint.SetActive(false);
            ShowResourceBar(false);

            if (_spectatorUI != null)
            {
                _spectatorUI.SetActive(false);
            }

            ShowCheckList(false);
            ShowEscapePrompt(false);
            ShowAdvancedNotifications(false);
            _navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Explore);
        }

        /// <summary>
        /// Test mode moves the camera to its intro setup and uses the same Explore hints; unlike
        /// Explore, it leaves the checklist and escape prompt as they are.
        /// </summary>
        public void SetUIModeToTest()
        {
            _uiLibraryHint.SetActive(false);
            ShowResourceBar(false);
            if (_spectatorUI != null)
            {
                _uiLibraryHint.SetActive(false);
            }

            LevelEditorManager.Instance.Camera.SetupIntroCamera();
            ShowAdvancedNotifications(false);
            _navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Explore); 
        }

        /// <summary>
        /// Build is the only mode that turns on the library hint, resource bar, checklist, escape
        /// prompt and advanced notifications; turning notifications on also refreshes their data
        /// once the nav screen exists.
        /// </summary>
        public void SetUIModeToBuild()
        {
            _uiLibraryHint.SetActive(true);
            ShowResourceBar(true);
            if (_spectatorUI != null)
            {
                _spectatorUI.SetActive(false);
            }
            ShowCheckList(true);
            ShowEscapePrompt(true);
            ShowAdvancedNotifications(true);
            _navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.EmptySpace);
        }
        /// <summary>
        /// Library mode leaves the resource bar, checklist and escape prompt as they were and only
        /// swaps the hints to the object menu.
        /// </summary>
        public void SetUIModeToLibrary()
        {
            _uiLibraryHint.SetActive(false);

            if (_spectatorUI != null)
            {
                _spectatorUI.SetActive(false);
            }
            ShowAdvancedNotifications(false);
            _navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.ObjectMenu);
        }

        /// <summary>
        /// Options menu hides the resource bar and notifications but leaves the checklist and
        /// escape prompt unchanged.
        /// </summary>
        public void SetUIModeToOptionsMenu()
        {
            _uiLibraryHint.SetActive(false);
            _navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.OptionsMenu);
            ShowAdvancedNotifications(false);
            ShowResourceBar(false);
            if (_spectatorUI != null)
            {
                _spectatorUI.SetActive(false);
            }
        }

        public void HideHudMessages()
        {
            _navigationUIController.HideHudMessages();
        }


        public void ShowHudMessages()
        {
            _navigationUIController.ShowHudMessages();
        }

        public void ClearHudMessages()
        {
            _navigationUIController.ClearHudMessages();
        }

        public void RemoveHudMessage(string key, bool shouldAnimate)
        {
            _navigationUIController.RemoveHudMessage(key, shouldAnimate);
        }
        /// <summary>
        /// Looks up the key in the dictionary built in Awake; a missing dictionary, a missing key
        /// or a null entry logs an error and shows nothing.
        /// </summary>
        public void DisplayHudMessage(string key, bool shouldAnimateEnter = true, bool shouldAnimateLeave = true)
        {
            if (_messageDataDictionary != null)
            {
                if (_messageDataDictionary.TryGetValue(key, out LevelEditorMessageData.HudMessageData data) && data != null)
                {
                    _navigationUIController.DisplayHudMessage(data, shouldAnimateEnter, shouldAnimateLeave);
                }
                else
                {
                    GDbg.DebugLogError("LevelEditorManagerUI.DisplayHudMessage: Error, no HudMessageData found for \"" + key + "\"");
                }
            }
            else
            {
                GDbg.DebugLogError("LevelEditorManagerUI.DisplayHudMessage: Error, no message data dictionary exists!");
            }
        }

        /// <summary>
        /// Returns silently when there is no LevelEditorManager or no current game mode data,
        /// leaving the navigation UI and camera untouched.
        /// </summary>
        void EnableWelcomeScreen()
        {
            LevelEditorManager lemgr = LevelEditorManager.Instance;


            if (Helpers.IsNull(lemgr))
            {
                return;
            }
            GameModeData data = GameModeManager.CurrentGameModeData;
            if (Helpers.IsNull(data))
            {
                return;
            }
            // The welcome text comes from the current game mode's title, description and
            // completion criteria.
            LevelEditorWelcomeScreenData screenData = new LevelEditorWelcomeScreenData();
            screenData.GameModeTitle       = data.GameModeTitleLocKey;
            screenData.GameModeDescription = data.GameModeDescLocKey;
            screenData.CompletionCriteria  = data.GameModeCompletionCriteria;

            Singleton<UIManager>.Instance.ShowScreen<LevelEditorWelcomeScreenViewModel>(new ScreenMetaData
            {
                ScreenStack    = ScreenStackType.Default,
                RewiredMap     = 20,
                Data           = screenData,
            });

            // Prompts are cleared before the navigation controller object is deactivated; the
            // controller and camera come back on in SetupBuildNavigation.
            _navigationUIController.ShowScreenPrompts(LE_ScreenMode.None);

            // Disable the navigation UI inputs
            _navigationUIController.gameObject.SetActive(false);
            // Hide other UI elements
            ShowResourceBar(false);

            //Disabling Camera
            if(Helpers.IsNotNull(_editorManagerCamera.Controller))
            {
                _editorManagerCamera.Controller.gameObject.SetActive(false);
            }
            
            // Marks the splash as open so DisableWelcomeScreen plays the accept sound;
            // SetupBuildNavigation clears it.
            _splashScreenOpen = true;
        }

        /// <summary>
        /// Public exit from the welcome screen: hides it and enters build navigation even if the
        /// splash flag was already false.
        /// </summary>
        public void DisableWelcomeScreen()
        {
            if (_splashScreenOpen)
            {
                AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept);
            }
            Singleton<UIManager>.Instance.HideScreen<LevelEditorWelcomeScreenViewModel>(ScreenStackType.Default);
            SetupBuildNavigation();
        }

        /// <summary>
        /// Common end point of every start-up route. It builds the shared nav data from the object
        /// info, resource bar, checklist and advanced config sources and shows the navigation
        /// screen. It then turns the camera controller back on without a null check, so a
        /// controller must exist, and sets hints and prompts for empty space before raising the two
        /// completion events.
        /// </summary>
        void SetupBuildNavigation()
        {
            _navigationUIController.gameObject.SetActive(true);

            // The initial reticle is Empty and white; the advanced config is null when no
            // LevelEditorManager exists.
            _navScreenData    = new LevelEditorNavScreenData("wle_play", GetObjectInfoData(), GetResourceBarData(), GetCheckListData(), Helpers.IsNotNull(LevelEditorManager.Instance) ? LevelEditorManager.Instance.GetAdvancedConfig() : null, ReticleType.Empty, Color.white);
            _navScreenViewModel = Singleton<UIManager>.Instance.ShowScreen<LevelEditorNavigationScreenViewModel>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Default,
                Data = _navScreenData
            });

            //enabling Camera
             _editorManagerCamera.Controller.gameObject.SetActive(true);

            Singleton<RewiredManager>.Instance.SetActiveMap(18, 0);
            _splashScreenOpen = false;

            _navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.EmptySpace);
           _navigationUIController.ShowScreenPrompts(LE_ScreenMode.Empty); 

            //Send event so Client can Spawn Into Their Platform
            Broadcaster.Instance.RaiseEvent<OnBuildNavigationSetupComplete>();
            // Raised last, after the screen, camera, hints and prompts are in place.
            Broadcaster.Instance.RaiseEvent<LevelEditorBuildNavigationSetupComplete>();
        }

        void EnableFTUE()
        {
            // Localises the how-to data before the screen is shown, then hides the navigation UI,
            // resource bar and camera controller as the welcome screen does.
            HowToMenuData.LocaliseData();

            // Any LevelEditorToggleHowToScreenEvent ends the first-time flow; the event payload is
            // ignored.
            _FTUEPopupToggleHandle = Broadcaster.Instance.Register<LevelEditorToggleHowToScreenEvent>((evt) => DisableFTUE());
                
            _navigationUIController.ShowScreenPrompts(LE_ScreenMode.None);
            _navigationUIController.gameObject.SetActive(false);

            ShowResourceBar(false);

            if (Helpers.IsNotNull(_editorManagerCamera.Controller))
            {
                _editorManagerCamera.Controller.gameObject.SetActive(false);
            }

            Singleton<UIManager>.Instance.ShowScreen<LevelEditorHowToScreenViewModel>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Overlay,
                RewiredMap = 20,
                Data = _howToMenuData,
            });
        }


        /// <summary>
        /// Clears the persisted first-time flag so later launches skip the how-to screen, then
        /// hides the overlay and enters build navigation.
        /// </summary>
        void DisableFTUE()
        {
            if (Helpers.IsNotNull(_FTUEPopupToggleHandle))
            {
                Broadcaster.Instance.Deregister(_FTUEPopupToggleHandle);
            }
            IsFTUE = false;
            Singleton<UIManager>.Instance.HideScreen<LevelEditorHowToScreenViewModel>(ScreenStackType.Overlay);
            SetupBuildNavigation();
        }

        /// <summary>
        /// Callback for the Back/Exit button, will determine the contextual escape we require from the current state of the Level Editor.
        /// </summary>
        public void BackButtonCallback()
        {
            // Null-conditional call: with no current state, a back press does nothing.
            LevelEditorManager.Instance.CurrentState?.ProcessBackClick();
        }

        public void UpdateRadialMenu()
        {
            LevelEditor_RadialMenuViewModel.UpdateRadialMenu(_radialDefinition);
        }

        /// <summary>
        /// Hides the build elements as Explore mode does and stops any camera lerp; the hint mode
        /// ends as Radial, replacing the EmptySpace set first.
        /// </summary>
        public void OpenRadialMenu()
        {
            NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.EmptySpace);

            LevelEditor_RadialMenuViewModel.ShowRadialMenu(_radialDefinition);
            _uiLibraryHint.SetActive(false);
            ShowResourceBar(false);

            if (_spectatorUI != null)
            {
                _spectatorUI.SetActive(false);
            }

            _editorManagerCamera.Controller.StopLerp();

            ShowCheckList(false);
            ShowEscapePrompt(false);
            ShowAdvancedNotifications(false);
            _navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Radial);
        }


        /// <summary>
        /// Always returns to the build layout, which turns back on the elements that OpenRadialMenu
        /// hid.
        /// </summary>
        public void CloseRadialMenu()
        {
            LevelEditor_RadialMenuViewModel.CloseRadialMenu();
            SetUIModeToBuild();
        }


        /// <summary>
        /// Hide all ui elements and load into TF_Menu, we need scene context to allow continouu, quit should also be called on main menu
        /// </summary>
        public void ExitToMainMenu(bool restoreTweenOnToggleSFX = false)
        {
            // Keep it clean on back to main menu.
            LevelEditorManager.Instance.Audio.StopBuildMusic();
            LevelEditorManager.Instance.Audio.UnloadBuildMusicAndAmbience(); 
            LevelEditorManager.Instance.Audio.StopPreparationMusic();
            LevelEditorManager.Instance.Audio.StopGameplayMusic();
            LevelEditorManager.Instance.Audio.StopAllAmbiences();
            LevelEditorManager.Instance.Audio.UnloadGameplayMusicAmbienceAndPreparationPhaseMusic(); 

            LevelEditorManager.Instance.IO.ClearThumbnail();

            // TryGetScreen guards the hide, so exiting also works when build navigation was never
            // set up.
            if (Singleton<UIManager>.Instance.TryGetScreen(out LevelEditorNavigationScreenViewModel vm))
            {
                Singleton<UIManager>.Instance.HideScreen(vm);
            }

            // Optional flag; the path from OnExitLevelEditorEvent uses the default and leaves the
            // toggle sound state untouched.
            if (restoreTweenOnToggleSFX)
            {
                TweenOnToggleSubMenu.CurrentlyPlayingSFX = true;
            }

            //We're getting off level editor data so we don't want to auto-upload any changes we were editing in-game.
            Singleton<FraggleCommonManager>.Instance.IsInLevelEditor = false;

            EnableMainMenu();
        }

        /// <summary>
        /// Hides the nav-screen elements, tears down game mode elements and HUD messages and
        /// notifies the wall settings if present. It then marks the main menu as open and asks the
        /// proxy to load the menu scene as the last step.
        /// </summary>
        public void EnableMainMenu()
        {
            _navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.MainMenu);
            ShowPlayPrompt(false);
            ShowCheckList(false);
            ShowEscapePrompt(false);
            ShowAdvancedNotifications(false);
            ShowResourceBar(false);
            LevelEditorManager.Instance.GameMode.TearDownGameModeElements();
            LevelEditorManager.Instance.UI.ClearHudMessages();

            var settings = UGCSingletonScriptableObject<LevelEditorWallControllerSettings>.Instance;
            if (Helpers.IsNotNull(settings))
            {
                settings.OnReturnToLevelEditorMainMenu();
            }

            _mainMenuScreensOpen = true;

            Singleton<LevelEditorManagerProxy>.Instance.LoadMenuScene();
        }

        /// <summary>
        /// A null content leaves the previous definition in place.
        /// </summary>
        public void SetRulebookContent(RulebookMenuContentDefinition content)
        {
            if (Helpers.IsNotNull(content))
            {
                _rulebookContentDefinition = content;
            }
        }

        /// <summary>
        /// Marks the settings prompt as seen, hides the build elements and opens the rulebook with
        /// the stored content and the current skybox ID.
        /// </summary>
        public void OpenRulebook()
        {
            _uiLibraryHint.SetActive(false);
            _navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.None);

            _hasSeenSettingsPrompt = true;

            ShowAdvancedNotifications(false);
            ShowResourceBar(false);
            if (_spectatorUI != null)
            {
                _spectatorUI.SetActive(false);
            }

            LevelEditorRulebookViewModel.ShowScreen(new RulebookScreenData(_rulebookContentDefinition, LevelEditorOptionsSingleton.Instance.CurrentSkyboxOption.SkyboxID));
        }
        
        /// <summary>
        /// The close event is raised before the open check, so listeners receive it even when no
        /// rulebook screen was open and only an error is logged.
        /// </summary>
        public void CloseRulebook()
        {
            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorCancel);
            Broadcaster.Instance.RaiseEvent(new OnRuleBookClose());

            if (LevelEditorRulebookViewModel.IsScreenOpen())
            {
                LevelEditorRulebookViewModel.CloseScreen();
            }
            else
            {
                GDbg.DebugLogError("Tried to close the Rulebook, but couldn't verify either version was open. Did you change the \"Show new Rulebook\" option while the Rulebook was open?");
            }
        }

        /// <summary>
        /// Bundles the manager's shared selection, highlight, reticle and parameter variables with
        /// the carousel variable and the controller's mode; returns the type's default when the
        /// manager or the controller is missing.
        /// </summary>
        ObjectInfoData GetObjectInfoData()
        {
            LevelEditorManager lemgr = LevelEditorManager.Instance;
            if (Helpers.IsNotNull(lemgr) && Helpers.IsNotNull(_navigationUIController))
            {
                return new ObjectInfoData(lemgr.SelectedObjectVar, 
                                          lemgr.HighlightedObjectVar,
                                          _carouselObjDataVar,   
                                          lemgr.SelectedObjectsArrVar,
                                          lemgr.WorldSpaceUIVar,
                                          _navigationUIController.NavigationUIControllerMode, 
                                          lemgr.ReticleModeVar, 
                                          lemgr.ReticleSubModeVar, 
                                          lemgr.ParamContextVar, 
                                          lemgr.ShowObjectInfoVariable
                                          );
            }
            return default;
        }

        //For all these calls we're referring to the Build Mode's navigation Screen, which displays things like AddBlock,Library,Camera modes, etc.
        public void ShowResourceBar(bool show)
        {
            Broadcaster.Instance.RaiseEvent(new LevelEditorNavScreenUIEvent(show, NavScreenUIType.RESOURCEBAR));
        }
        public void ShowEscapePrompt(bool show)
        {
            Broadcaster.Instance.RaiseEvent(new LevelEditorNavScreenUIEvent(show, NavScreenUIType.ESCAPEBUTTON));
        }
        public void ShowCheckList(bool show)
        {
            Broadcaster.Instance.RaiseEvent(new LevelEditorNavScreenUIEvent(show, NavScreenUIType.CHECKLIST));
        }
        public void ShowLibraryPrompt(bool show)
        {
            Broadcaster.Instance.RaiseEvent(new LevelEditorNavScreenUIEvent(show, NavScreenUIType.LIBRARY));
        }
        public void ShowPowerupsUI(bool show)
        {
            Broadcaster.Instance.RaiseEvent(new LevelEditorNavScreenUIEvent(show, NavScreenUIType.POWERUPS));
        }

        /// <summary>
        /// Rebuilds the checklist from the current criteria status; SetData and the change event
        /// only happen once the navigation screen exists.
        /// </summary>
        public void UpdateCheckListData()
        {
            _navScreenData.CheckListData = GetCheckListData();
            if(Helpers.IsNotNull(_navScreenViewModel))
            {
                _navScreenViewModel.SetData(_navScreenData);
                Broadcaster.Instance.RaiseEvent(new OnCheckListDataChanged());
            }
        }

        /// <summary>
        /// One item per completion criterion, in the singleton's order, each paired with the
        /// manager's current status; with no criteria the array is empty.
        /// </summary>
        LevelEditorCheckListData GetCheckListData()
        {
            LevelEditorCheckListData data = new LevelEditorCheckListData();
            data.CompletionCriteria = new LevelEditorCheckListItemData[Singleton<LevelEditorOptionsSingleton>.Instance.CompletionCriteria.Length];
            int i = 0;
            foreach (Criteria criteria in Singleton<LevelEditorOptionsSingleton>.Instance.CompletionCriteria)
            {
                data.CompletionCriteria[i] = new LevelEditorCheckListItemData( criteria, LevelEditorManager.Instance.GetObjectiveCompletionCriteriaStatus(criteria));
                ++i;
            }

            return data;
        }

        /// <summary>
        /// Every context except Close records targetObj as the selected parameter object; Cancel
        /// and Accept do nothing more here.
        /// </summary>
        public void ShowParametersMenu(LevelEditorManager.ParamMenuContext context, LevelEditorPlaceableObject targetObj)
        {
            LevelEditorManager lemgr = LevelEditorManager.Instance;
            if(context != Close) {
                _selectedParamObject     = targetObj;
            }
            

            switch(context) {
            case Cancel:
                break;
            case Accept:
                break;

            case Close:
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemParamsExit);
                LevelEditorParameterMenuViewModel.CloseParametersScreen();
                break;
            case Show:
                // Selection targets the parent when one exists, while the settings backup and the
                // parameter screen still use targetObj itself.
                LevelEditorPlaceableObject SelectionObj = Helpers.IsNotNull(targetObj.ParentObject) ? targetObj.ParentObject : targetObj;
                // If an object is already selected, it is unset first; then the target is selected
                // with the EditedParameters record type.
                if (lemgr.GetReticleBase().CurrentReticleMode == BrisaRa.LevelEditorStateReticleBase.ReticleMode.ObjectSelected)
                    lemgr.ObjectChange(SelectionObj, ChangeType.Unset, RecordType.Unset);
                lemgr.ObjectChange(SelectionObj, ChangeType.Selected, RecordType.EditedParameters);

                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemParamsEnter);

                //if this object has a component with the IParameterizedObject Interface, it means it handles its backup with a broadcast,
                //Otherwise all its children will handle it themselves.
                targetObj.BroadcastMessage("BackupSettings", SendMessageOptions.DontRequireReceiver);
                // Settings are backed up before the screen opens, so the backup holds the values
                // from before any edit.
                LevelEditorParameterMenuViewModel.OpenParametersScreen(targetObj);
                break;
            }
        }

        /// <summary>
        /// Needs the overlay created by LoadUIElements; showing it hides the play prompt, checklist
        /// and escape prompt, and DisablePublishOverlay does not restore them.
        /// </summary>
        public void EnablePublishOverlay()
        {
            _publishOverlay.SetActive(true);
            ShowPlayPrompt(false);
            ShowCheckList(false);
            ShowEscapePrompt(false);
        }

        public void DisablePublishOverlay()
        {
            _publishOverlay.SetActive(false);
        }

        public bool IsShowingObjectCarrousel()
        {
            return LevelEditorCarrouselViewModel.IsShowing();
        }

        /// <summary>
        /// When showing, picks the tab model of the object list with the most category tabs; ties
        /// keep the earlier list, and lists with zero tabs never win. Example: tab counts 3, 5, 5
        /// select the second list.
        /// </summary>
        public void ShowObjectCarrousel(bool show)
        {
            if (show)
            {
                LevelEditorObjectList[] objLists = ThemeManager.GetCurrentThemeObjectLists();
                CarrouselTabModel CarrouselTabMod = null;
                if (objLists != null && objLists.Length != 0)
                {
                    int max = 0;
                    foreach (LevelEditorObjectList objList in objLists)
                    {
                        if (objList != null && objList.CarrouselTabsModel.CategoryTabData.Length > max)
                        {
                            CarrouselTabMod = objList.CarrouselTabsModel;
                            max = objList.CarrouselTabsModel.CategoryTabData.Length;
                        }
                    }

                    
                }
                // Only the first show seeds indices from the first list; later shows reopen at the
                // indices saved by the carousel event handlers.
                if (IsFirstCarrouselOpen && objLists != null && objLists.Length != 0)
                {
                    _selectedCarrouselObjectIndex = objLists[0].FirstObjectIndex;
                    _selectedCarrouselCategoryIndex = objLists[0].FirstCategoryIndex;
                }
                LevelEditorCarrouselViewModel.ShowCarrousel(objLists, GameModeManager.CurrentGameModeData, CarrouselTabMod, _selectedCarrouselCategoryIndex, _selectedCarrouselObjectIndex);
                IsFirstCarrouselOpen = false;
            }
            else
            {
                LevelEditorCarrouselViewModel.HideCarrousel();
            }
        }

        /// <summary>
        /// Returns null when nothing is stored; otherwise reads LevelEditorPlaceableObject from the
        /// selected variant's prefab.
        /// </summary>
        public LevelEditorPlaceableObject GetCurrentCarrouselDefaultObject()
        {
            return _carouselObjDataVar.RuntimeValue == null ? null : _carouselObjDataVar.RuntimeValue.Selected.Variant.Prefab.GetComponent<LevelEditorPlaceableObject>();
        }

        /// <summary>
        /// Opening a folder stores its index as the object index without changing the committed
        /// category.
        /// </summary>
        void OnFolderEvent(CarrouselFolderEvent evt)
        {
            _selectedCarrouselObjectIndex = evt.Index;
        }

        /// <summary>
        /// Commits the browsed category for both items and folders, plus the object index for
        /// items. It stores the tree element directly, skipping the setter's change event and cost
        /// preview, then tells the manager a placement item was chosen.
        /// </summary>
        void OnItemSelected(CarrouselItemSelectedEvent evt)
        {
            if(evt.ItemType == CarrouselItemType.CarrouselItem)
            {
                _selectedCarrouselObjectIndex = evt.Index;
                _selectedCarrouselCategoryIndex = _currentCarrouselCategoryIndex;
            }
            else if(evt.ItemType == CarrouselItemType.FolderItem)
            {
                _selectedCarrouselCategoryIndex = _currentCarrouselCategoryIndex;
			}
            _carouselObjDataVar.RuntimeValue = evt.treeElement;
            LevelEditorManager.Instance.OnObjectPlacementMenuItemSelected(true);
        }

        /// <summary>
        /// Goes through CarouselPlaceableObjectData, so the cost preview and change events fire on
        /// highlight rather than on selection.
        /// </summary>
        void OnItemHighlighted(CarrouselItemHighlightedEvent evt)
        {
            _carrouselVariant = evt.Variant;
            CarouselPlaceableObjectData = evt.POD;
        }

        void OnCategorySelected(CarrouselCategorySelectedEvent evt)
        {
            _currentCarrouselCategoryIndex = evt.CategoryIndex;
        }

        void OnParamUIEvent(ParameterMenuUIEvent e)
        {
            switch (e.EventType)
            {
                case ParameterMenuUIEvent.UIEventType.UpdateIndex:
                    _selectedParametersIndex = e.Index;
                    break;
            }
        }

        void OnRulebookUIEvent(RulebookMenuUIEvent e)
        {
            switch(e.EventType)
            {
                case RulebookMenuUIEvent.UIEventType.Close:
                    CloseRulebook();
                break;
            }
        }

        void OnExitLevelEditorEvent(UGCExitLevelEditorEvent evt)
        {
            ExitToMainMenu();
        }

        /// <summary>
        /// The setter acts only when the variable exists and the value differs, so highlighting the
        /// same entry again raises nothing.
        /// </summary>
        public TreeView.VariantTreeElement CarouselPlaceableObjectData
        {
            get => Helpers.IsNotNull(_carouselObjDataVar) ? _carouselObjDataVar.RuntimeValue : null;
            set
            {
                if (Helpers.IsNotNull(_carouselObjDataVar) && _carouselObjDataVar.RuntimeValue != value)
                {
                    _carouselObjDataVar.RuntimeValue = value;
                    if (Helpers.IsNotNull(_onCarouselObjectChanged))
                    {
                        _onCarouselObjectChanged.Raise();
                    }
                    ScriptableObjects.PlaceableVariant_Base variant = Helpers.IsNull(value?.Selected?.Variant) ? null : value.Selected.Variant;
                    // Preview cost is 0 when nothing or no variant is highlighted; otherwise it is
                    // the cost of the default object of the variant's owner.
                    LevelEditorManager.Instance.CostManager.PreviewBuildPoints = Helpers.IsNull(variant) ? 0 : variant.Owner.GetDefaultObject().GetComponent<LevelEditorPlaceableObject>().GetCost();
                    Broadcaster.Instance.RaiseEvent<OnCarouselObjectChanged>();
                }
            }
        }

        #region Reticle Updates
        /// <summary>
        /// Stores the reticle type in the shared nav data; the view model update and event only
        /// happen after SetupBuildNavigation has created the view model.
        /// </summary>
        public void ShowReticle(ReticleType mode)
        {
            _navScreenData.RetType = mode;
            if (Helpers.IsNotNull(_navScreenViewModel))
            {
                _navScreenViewModel.SetData(_navScreenData);
                Broadcaster.Instance.RaiseEvent<OnReticleVisualTypeChanged>();
            }
        }

        public void SetReticleColor(Color color)
        {
            _navScreenData.RetColor = color;
            if (Helpers.IsNotNull(_navScreenViewModel))
            {
                _navScreenViewModel.SetData(_navScreenData);
                Broadcaster.Instance.RaiseEvent<OnReticleVisualColorChanged>();
            }
        }
        #endregion

        #region ResourceBar
        /// <summary>
        /// With no manager, the bar gets infinity display off, zero total points and null
        /// variables, but keeps the configured colours.
        /// </summary>
        LevelEditorResourceBarData GetResourceBarData()
        {
            LevelEditorManager lemgr = LevelEditorManager.Instance;
            if (Helpers.IsNotNull(lemgr))
            {
                return new LevelEditorResourceBarData(lemgr.CostManager.DisplayBuildPointsAsInfinity, lemgr.CostManager.TotalBuildPoints, lemgr.CostManager.UsedBuildPointsVariable, lemgr.CostManager.PreviewBuildPointsVariabe, lemgr.CostManager.HighlightBuildPointsVariable, _overBudgetColor, _defaultColor, _previewColor);
            }
            return new LevelEditorResourceBarData(false, 0, null, null, null, _overBudgetColor, _defaultColor, _previewColor);
        }

        [SerializeField]
        private Color _defaultColor;

        [SerializeField]
        private Color _previewColor;

        #endregion


        #region Advanced Notifications
        /// <summary>
        /// The visibility event always goes out; the data refresh happens only when showing and
        /// once the navigation screen exists.
        /// </summary>
        void ShowAdvancedNotifications(bool show)
        {
            Broadcaster.Instance.RaiseEvent(new LevelEditorNavScreenUIEvent(show, NavScreenUIType.ADVANCED_NOTIFICATIONS));
            if(Helpers.IsNotNull(_navScreenViewModel))
            {
                if(show)
                {
                    UpdateAdvancedNotifications();
                }
            }
        }

        /// <summary>
        /// Pulls the current advanced config into the shared nav data; it is pushed only if the
        /// navigation screen exists and the config is not null.
        /// </summary>
        public void UpdateAdvancedNotifications()
        {
            LevelEditorManager lemgr = LevelEditorManager.Instance;
            if (Helpers.IsNotNull(lemgr))
            {
                _navScreenData.AdvancedOptionsData = lemgr.GetAdvancedConfig();
                if(Helpers.IsNotNull(_navScreenViewModel) && Helpers.IsNotNull(_navScreenData.AdvancedOptionsData))
                {
                    _navScreenViewModel.SetData(_navScreenData);
                    Broadcaster.Instance.RaiseEvent<OnAdvancedNotifDataChanged>();
                }
            }
        }
        #endregion

        #region PlayMode
        public void ShowPlayPrompt(bool show)
        {
            Broadcaster.Instance.RaiseEvent(new LevelEditorNavScreenUIEvent(show, NavScreenUIType.PLAYBUTTON));
        }

        /// <summary>
        /// Same pattern as the reticle setters: store the value, then push it and signal only when
        /// the view model exists.
        /// </summary>
        public void SetPlayPromptString(string text)
        {
            _navScreenData.PlayModeText = text;
            if (Helpers.IsNotNull(_navScreenViewModel))
            {
                _navScreenViewModel.SetData(_navScreenData);
                Broadcaster.Instance.RaiseEvent<OnPlayModeTextChanged>();
            }
        }
        #endregion

        #region Popup Events

        /// <summary>
        /// Ignored while a publish coroutine runs. No_Error shows nothing, no slots shows the
        /// server space popup, and a duplicate name shows a single-button popup; every other result
        /// falls through to the generic save failure popup.
        /// </summary>
        void OnUploadResultEvent(LevelEditorUploadResultEvent evt)
        {
            if (LevelEditorManager.Instance.__PublishCoroutine != null)
            {
                return;
            }

            switch (evt.Results)
            {
                case LevelEditorUploadResultEvent.Result.No_Error:
                    return;
                case LevelEditorUploadResultEvent.Result.No_Slots_Remaining_Error:
                    ShowServerSpaceFailedPopup();
                    return;
                case LevelEditorUploadResultEvent.Result.Duplicate_Name_Error:
                    {
                        LevelValidationErrorType errorType = LevelValidationErrorType.DuplicateName;
                        // The close callback ignores its argument, so any way of closing raises
                        // LevelEditorOpenRulebookEvent.
                        ShowGenericPopup("wle_generic_save_fail_popup_title", LevelEditorManagerIO.DefaultErrorStringForSaveErrorType(errorType), "ok", _errorSprite, UIModalMessage.OKButtonType.RetryBack, _ => Broadcaster.Instance.RaiseEvent(new LevelEditorOpenRulebookEvent()), UIModalMessage.ModalType.Single);
                    }
                    return;
            }

            ShowGenericSaveFailedPopup(OnSaveRetry, SAVE_SUBTITLE);
        }
        public const string SAVE_SUBTITLE = "wle_generic_save_fail_popup_subtitle";
        /// <summary>
        /// Reacts only outside publishing and only to saves with the LevelShutDown origin; a data
        /// mismatch forces an exit popup, and unlisted results get the generic retry popup.
        /// </summary>
        void OnSavedLevelEvent(LevelEditorLevelSavedEvent saveLevelEvent)
        {
            if (LevelEditorManager.Instance.__PublishCoroutine != null)
            {
                return;
            }

            if (saveLevelEvent.origin != SaveLevelOrigin.LevelShutDown)
            {
                return;
            }

            switch (saveLevelEvent.Results)
            {
                case LevelEditorLevelSavedEvent.Result.No_Error:
                    return;
                case LevelEditorLevelSavedEvent.Result.Duplicate_Name_Error:
                    // We're not going to alert the user of this - if the local level doesn't exist, it will be overwritten and we don't suspect users care to know
                    return;
                case LevelEditorLevelSavedEvent.Result.No_Slots_Remaining_Error:
                    ShowServerSpaceFailedPopup();
                    return;
                case LevelEditorLevelSavedEvent.Result.ClientServerDataMismatch:
                    ShowExitLevelEditorPopup("wle_forced_exit_creative_mode_title", "wle_forced_exit_creative_data_mismatch", "wle_forced_exit_creative_mode_ok_button", true);
                    return;
            }

            ShowGenericSaveFailedPopup(OnSaveRetry, SAVE_SUBTITLE);
        }

        /// <summary>
        /// Reloads only when the current skybox ID differs from the event's original ID; CompareTo
        /// returning 0 means they match.
        /// </summary>
        void OnSkyboxSwapEvent(SkyboxSwapEvent evt)
        {
            if(LevelEditorOptionsSingleton.Instance.CurrentSkyboxOption.SkyboxID.CompareTo(evt.OriginalSkyboxID) == 0)
            {
                return;
            }
            LevelEditorManager.Instance.ReloadSkybox();
        }

        /// <summary>
        /// Both failure popups set OnSaveRetry as the close callback and pass the error sprite,
        /// which picks the image popup data.
        /// </summary>
        public void ShowGenericSaveFailedPopup(System.Action<bool> callback, string overrideSubtitle = SAVE_SUBTITLE)
        {
            ShowGenericPopup("wle_generic_save_fail_popup_title", overrideSubtitle, "wle_generic_save_fail_button", _errorSprite, callback: OnSaveRetry, okButtonType: UIModalMessage.OKButtonType.RetryBack);
        }

        public void ShowServerSpaceFailedPopup()
        {
            ShowGenericPopup("wle_server_space_popup_title", "wle_server_space_popup_subtitle", "wle_server_space_ok_button", _errorSprite, callback: OnSaveRetry, okButtonType: UIModalMessage.OKButtonType.RetryBack);
        }

        /// <summary>
        /// Retry raises a new save with the LevelShutDown origin, so its result comes back through
        /// OnSavedLevelEvent and can show a failure popup again; back does nothing.
        /// </summary>
        static void OnSaveRetry(bool isRetry)
        {
            if (!isRetry)
            {
                return;
            }

            Broadcaster.Instance.RaiseEvent(new LevelEditorSaveLevelEvent(SaveLevelOrigin.LevelShutDown));
        }

        /// <summary>
        /// The sprite is never copied into the popup data; it only chooses between plain and image
        /// data, and the image data always carries the same fixed ImageType.
        /// </summary>
        public static void ShowGenericPopup(string title, string message, string okButtonText, Sprite cornerImage = null, UIModalMessage.OKButtonType okButtonType = UIModalMessage.OKButtonType.RetryBack, System.Action<bool> callback = null, UIModalMessage.ModalType modelType = UIModalMessage.ModalType.Double, PopupInteractionType type = PopupInteractionType.Priority_Short)
        {
            if (cornerImage == null)
            {
                Singleton<PopupManager>.Instance.Show(type, new ModalMessageData
                {
                    Title = title,
                    Message = message,
                    LocaliseTitle = UIModalMessage.LocaliseOption.Localised,
                    LocaliseMessage = UIModalMessage.LocaliseOption.Localised,
                    ModalType = modelType,
                    OnCloseButtonPressed = callback,
                    OkButtonType = okButtonType,
                    OkTextOverrideId = okButtonText,
                    Priority = PopupMessagePriority.Default
                });
            }
            else
            {
                Singleton<PopupManager>.Instance.Show(type, new ModalMessageImageData
                {
                    Title = title,
                    Message = message,
                    LocaliseTitle = UIModalMessage.LocaliseOption.Localised,
                    LocaliseMessage = UIModalMessage.LocaliseOption.Localised,
                    ModalType = modelType,
                    OnCloseButtonPressed = callback,
                    OkButtonType = okButtonType,
                    OkTextOverrideId = okButtonText,
                    Priority = PopupMessagePriority.Default,
                    ImageType = ModalMessageImagePopupViewModel.ImageType.LevelEditorFallGuy
                });
            }
        }

        /// <summary>
        /// The close callback ignores which button was pressed and always raises an exit event with
        /// true; when localiseStrings is false, the title and message are marked NotLocalised,
        /// otherwise the data's own defaults apply.
        /// </summary>
        public static void ShowExitLevelEditorPopup(string title, string message, string okButtonText, bool localiseStrings)
        {
            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorPopUp);
            var data = new ModalMessageData
            {
                Title = title,
                Message = message,
                ModalType = UIModalMessage.ModalType.Single,
                OnCloseButtonPressed = value =>
                {
                    AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept);
                    Broadcaster.Instance.RaiseEvent(new LevelEditorExitEditorEvent(true));
                },
                OkButtonType = UIModalMessage.OKButtonType.Default,
                OkTextOverrideId = okButtonText,
                Priority = PopupMessagePriority.Default
            };
            if (!localiseStrings)
            {
                data.LocaliseTitle = UIModalMessage.LocaliseOption.NotLocalised;
                data.LocaliseMessage = UIModalMessage.LocaliseOption.NotLocalised;
            }
            
            Singleton<PopupManager>.Instance.Show(PopupInteractionType.Priority_Short, data);
        }

        /// <summary>
        /// DuplicateName is the value this class passes to the save error string lookup for
        /// duplicate-name upload failures.
        /// </summary>
        public enum LevelValidationErrorType
        {
            Generic,
            DuplicateName,
            ToxicName,
            ToxicDescription
        }
        #endregion
    }
}
