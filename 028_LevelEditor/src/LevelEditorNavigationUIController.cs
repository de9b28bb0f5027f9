/*
 * Turns the editor's current interaction mode into what the HUD shows: contextual tooltip prompts,
 * screen-level navigation prompts sent out as an event, the reticle type, and several show/hide
 * toggles on the manager UI. UpdateHints is the entry point. It records the mode and target
 * object, copies the mode into a shared scriptable variable, and uses a switch to call
 * ShowContextualPrompts, ShowScreenPrompts and the manager UI. Update polls Rewired for the last
 * active controller and forces a refresh when input moves to or from a gamepad. Hold-to-confirm
 * prompts get fill progress through UpdateInputTimerForAction, and every UpdateHints call first
 * clears them via ResetObjectTimers. The HUD message methods forward to the message manager.
 */
using System.Collections.Generic;
using FG.Common;
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using Rewired;
using TMPro;
using UnityEngine;
using Events;
using LevelEditor.Runtime.ScriptableObjects;
using ScriptableObjects;
using Albenia.Framework;
using Action = System.Action;

/// <summary>
/// Awake publishes this component as the static Instance and OnDestroy clears it, so other code
/// reaches it through Instance.
/// </summary>
public class LevelEditorNavigationUIController : MonoBehaviour {
    /// <summary>
    /// Values from None to FloorPaintConsecutivePlacement are numbered 0 to 25 implicitly. The
    /// multi-select group restarts at 100, so MultiSelectPlacement is 101 and MultiSelectAtCapacity
    /// is 111. Inserting a value inside either group renumbers every later value in that group.
    /// </summary>
    public enum Mode {
        None,
        EmptySpace,
        MainMenu,
        MainMenuSub,
        ObjectMenu,
        LoadScreen,
        Hovering,
        ObjectSelected,
        AdvancedRotate,
        Explore,
        Parameter,
        Test,
        OptionsMenu,
        OptionsLoadMenu,
        OptionsBuildSettings,
        OptionsCreatorMenu,
        FloorPaintPlacement,
        WallPlacement,
        WallDragging,
        FloorPaintDragging,
        Linking,
        Advanced,
        Undo,
        WorldSpaceUI,
        Radial,
        FloorPaintConsecutivePlacement,
        /// <summary>
        /// The explicit 100 keeps the multi-select values fixed even when values are added to the
        /// first group, as long as that group stays under 100 entries.
        /// </summary>
        MultiSelectHasSelection = 100,
        MultiSelectPlacement,
        MultiSelectAdvancedRotate,
        MultiSelectEmptySelection,
        MultiSelectPainting,
        MultiSelectHoveringSelected,
        MultiSelectHoveringUnselected,
        MultiSelectHoveringUnselectedEmptySelection,
        MultiSelectWallDeletionHoveringSelected,
        MultiSelectWallDeletionHoveringUnselected,
        MultiSelectWallDeletionHasSelection,
        MultiSelectAtCapacity,
    }

    /// <summary>
    /// Type of the public platform field, which sits next to ForceDebugSymbols.
    /// </summary>
    public enum DebugPlatform {
        Xbox,
        PS4,
        Switch,
        PC,
        Default,
    }

    [System.Serializable]
    public class Item {
        /// <summary>
        /// Only englishDescription is set here; timedInput, inputTime and actionForPrompt keep
        /// their declared defaults of false, 0 and 0.
        /// </summary>
        public Item(string desk, Sprite spr) {
            englishDescription = desk;
        }

        [SerializeField]
        public string englishDescription;
        [SerializeField]
        public string localisationKey;
        [SerializeField]
        public LevelEditorPlaceableObject.Action promptSemantic;
        [SerializeField]
        public bool timedInput = false;
        [SerializeField]
        public float inputTime = 0.0f;
        [SerializeField]
        public int actionForPrompt = 0;
    }

    public Sprite[] m_ps4Sprites;

    [System.Serializable]
    public struct ActionInputSprites {
       /// <summary>
       /// An explicit struct constructor has to assign every field, so the sprites start at null
       /// and rewiredAction starts at -1 rather than being left out.
       /// </summary>
       public ActionInputSprites(int action, string description) {
           inputAction = action;
           englishDescription = description;
           rewiredAction = -1;
           xboxSprite = null;
           ps4Sprite = null;
           pcSprite = null;
       }
       public string englishDescription;
       public int inputAction;
       public int rewiredAction;
       public Sprite xboxSprite;
       public Sprite ps4Sprite;
       public Sprite pcSprite;
    }

    [System.Serializable]
    public struct ButtonToActionIds {
        public ScriptableObjects.LevelEditorNavigationUIOrder.OrderItem button;
        public List<int> actions;
    }

    /// <summary>
    /// Start deactivates all four templates so the template objects themselves never appear on
    /// screen; GetTimedPrefabForInput picks among the three timed variants.
    /// </summary>
    public GameObject m_buttonTemplate;
    public GameObject m_timedButtonTemplate;
    public GameObject m_timedButtonRoundTemplate;
    public GameObject m_timedButtonSpaceTemplate;
    public TextMeshProUGUI m_toggleText;

    [Header("Contextual Prompts")]
    private LevelEditorPromptData _promptData;

    [Header("Message System")]
    [SerializeField]
    public LevelEditorHUDMessageManager m_messageManager;
    public Color m_undoUnavailColor = Color.grey;

    [Header("Tooltips")]
    public GameObject _navigationOverlayPrefab;

    /// <summary>
    /// Event payload pairing a prompt list with a flag. The list is passed by reference, so
    /// receivers see the same list instance the sender built.
    /// </summary>
    public struct OnSendCurrentLevelEditorScreenPromptsEvent : IEvent {
        public bool IsAlreadyBeenPopulated;
        public List<LevelEditorScreenPrompts> CurrentScreenPrompts;

        public OnSendCurrentLevelEditorScreenPromptsEvent(bool isAlreadyBeenPopulated, List<LevelEditorScreenPrompts> currentScreenPrompts) {
            IsAlreadyBeenPopulated = isAlreadyBeenPopulated;
            CurrentScreenPrompts = currentScreenPrompts;
        }
    }
    
    // Screen Prompts
    public LevelEditorScreenPromptList defaultScreenPrompts;

    /// <summary>
    /// Update compares the controller from the previous frame against this one to spot a change of
    /// input device.
    /// </summary>
    private Controller m_lastUsedController;

    // Cached camera
    private LevelEditorCameraController m_cameraController;

    // In the prompt system, we reference this object to determine prompts whose appearance might depends on the object we hover over
    // (i.e, move prompts are valid but rotate is invalid when hovering over object that can't have rotation, etc)
    private LevelEditorPlaceableObject m_promptTargetObject;
    
    // Instance member
    private static LevelEditorNavigationUIController _instance;

    /// <summary>
    /// Key that ShowScreenPrompts uses to skip re-broadcasting the prompts for a mode already
    /// shown; it is only assigned once the loading-screen check has passed.
    /// </summary>
    private LE_ScreenMode _currentScreenMode;
    
    // Semantic->Mapping data
    [Header("Action Sprite Mapping")]
    public ActionInputSprites[] m_actionInputSprites;
    [SerializeField]
    private ScriptableObjects.LevelEditorNavigationUIOrder _defaultUIOrder;

    /// <summary>
    /// Starts at None; UpdateHints compares against it to decide whether a call can be skipped.
    /// </summary>
    [Space(10f)] [Header("ObjectDescription")]
    private Mode m_mode = Mode.None;
    
    /// <summary>
    /// Shared variable asset that mirrors m_mode so other objects can read the current mode without
    /// a reference to this controller; it is written only when its value differs.
    /// </summary>
    [SerializeField]
    private LevelEditor.Runtime.ScriptableObjects.NavigationUIControllerModeVariable _navigationUIControllerMode;
    
    public NavigationUIControllerModeVariable NavigationUIControllerMode => _navigationUIControllerMode;
    public static LevelEditorNavigationUIController Instance => _instance;
    /// <summary>
    /// Tooltip screen, null until the first non-empty prompt set. It is created with
    /// CacheDontDestroyOnPop, so later calls refresh it with SetData and re-show it from the cache
    /// instead of creating a new screen.
    /// </summary>
    private LevelEditorContextTooltipContainerScreenViewModel _levelEditorPrompts = null;

    public ScriptableObjects.LevelEditorNavigationUIOrder OverrideUIOrder = null;

    [SerializeField]
    public List<ButtonToActionIds> _buttonToActionMap = new List<ButtonToActionIds>();

    public bool ForceDebugSymbols = false;
    public DebugPlatform platform = DebugPlatform.Default;
    
    private Coroutine hideRoutine = null;
    
    [Header("Object Description Timeout")]
    [SerializeField]
    private float hideRoutineTimeout = 0.5f;

    private void Awake()
    {
        // Whichever instance wakes last becomes Instance.
        _instance = this;
    }
    private void OnDestroy() {
        // Clears the static reference without checking that it still points at this object.
        _instance = null;
    }
    void Start() {
        m_buttonTemplate.SetActive(false);
        m_timedButtonTemplate.SetActive(false);
        m_timedButtonRoundTemplate.SetActive(false);
        m_timedButtonSpaceTemplate.SetActive(false);

        // The root is found by exact name, dashes included; if no object has that name the
        // navigation overlay is never created.
        var uiRoot = GameObject.Find("----------------UI");
        if(uiRoot != null)
        {
            // Init is called right after instantiation, before any other use of the overlay's
            // manager.
            var go = Instantiate(_navigationOverlayPrefab, uiRoot.transform);
            var navigationManager = go.GetComponent<NavigationOverlayManager>();
            navigationManager.Init();
        }
    }

    /// <summary>
    /// Refreshes prompts once whenever the last active controller changes, so button icons follow
    /// the device in use. For example, mouse to keyboard only records the new controller, while
    /// keyboard to gamepad calls UpdateHints. If either controller is null the refresh also
    /// happens.
    /// </summary>
    void Update() {
        var controller = GetLastActiveController();
        if(controller != m_lastUsedController) {
            if(Helpers.IsNotNull(controller) && Helpers.IsNotNull(m_lastUsedController)) {
                if(controller.type != ControllerType.Joystick && m_lastUsedController.type != ControllerType.Joystick) {
                    // Neither controller is a gamepad - keyboard and mouse share prompts, so switching between them
                    // must not refresh the UI, otherwise it can flip-flop between states
                    m_lastUsedController = controller;
                    return;
                }
            }
            
            // Passing controllerChange as true gets past UpdateHints' early exit even though mode
            // and target are unchanged.
            UpdateHints(m_mode, m_promptTargetObject, true);
        }
        
        // Not reached on the keyboard/mouse-only path, which records the controller itself before
        // returning.
        m_lastUsedController = controller;
    }

         
    
    // 2D Reticle needs to occupy the whole screen - stop any 2D rendering where possible
    public void Clear2DReticle()
    {
        // Most full-screen and drag modes in UpdateHints call this so that no 2D reticle is drawn
        // over them.
        LevelEditorManager.Instance.UI.ShowReticle(ReticleType.NONE);
    }

    public Mode GetMode() {
        return m_mode;
    }

    // By default, we show the hints normally
    public void UpdateHints(Mode mode, bool forceUpdate)
    {
        UpdateHints(mode, null, false, forceUpdate);
    }

    public void UpdateHints(Mode mode, LevelEditorPlaceableObject placeableObject = null, bool controllerChange = false, bool forceUpdate = true) {
        // Runs before the early exit, so even a skipped refresh clears the hold progress of action
        // 133.
        ResetObjectTimers();

        // Skipped only when all four hold: same mode, same target, no controller change and
        // forceUpdate false. Because forceUpdate defaults to true, most callers redraw on every
        // call.
        if (m_mode == mode && !controllerChange && placeableObject == m_promptTargetObject && !forceUpdate)
            return;
        
        // The mode is stored before the manager checks below. If those checks return early, the
        // mode is still recorded but nothing is drawn and the old target stays cached.
        m_mode = mode;

        // Set Global Mode Variable if needed
        if (Helpers.IsNotNull(_navigationUIControllerMode) && _navigationUIControllerMode.RuntimeValue != m_mode)
        {
            _navigationUIControllerMode.RuntimeValue = m_mode;
        }
        
        // Cache all fetches since hints can update every frame
        var levelEditorManager = LevelEditorManager.Instance;
        // A missing manager just skips this refresh; the next UpdateHints call tries again.
        if (Helpers.IsNull(levelEditorManager))
        {
            // Safe to return here because the function executes in Update - we're only skipping frames
            return;
        }

        LevelEditorManagerUI levelEditorUI = levelEditorManager.UI;

        if (Helpers.IsNull(levelEditorUI)) {
            return; // not enough to render UI
        }

        // Each case changes only the UI elements it names, and everything else keeps its previous
        // state. For example, Advanced only changes the reticle, and MainMenu leaves whatever
        // screen prompts the previous mode broadcast.
        switch (mode) {
            // Hides the contextual tooltips only; the reticle and screen prompts are left as they
            // were.
            case Mode.None:
                ShowContextualPrompts(LE_PromptMode.Empty, placeableObject);
                break;
            
            case Mode.EmptySpace:
                ShowContextualPrompts(LE_PromptMode.Empty, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.Empty);
                
                levelEditorUI.ShowReticle(ReticleType.Empty);
                levelEditorUI.ShowLibraryPrompt(true);
                levelEditorUI.ShowEscapePrompt(true);
                break;

            case Mode.MainMenu:
                ShowContextualPrompts(LE_PromptMode.Empty, placeableObject);
                Clear2DReticle();
                break;

            case Mode.MainMenuSub:
                ShowContextualPrompts(LE_PromptMode.Empty, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.Submenu);
                break;

            case Mode.LoadScreen:
                ShowContextualPrompts(LE_PromptMode.Empty, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.SubMenuLoad);
                break;

            case Mode.ObjectMenu:
                ShowContextualPrompts(LE_PromptMode.Empty, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.Submenu);
                levelEditorUI.ShowLibraryPrompt(false);
                Clear2DReticle();
                break;
            
            // While the options menu is open, nothing in this case is drawn, but the target object
            // is still cached after the switch.
            case Mode.Hovering:
                // State change when showing options menu - do not show any libraries/prompts - all information should be hidden behind this menu
                if (LevelEditorOptionsViewModel.IsShowing()) break;
                
                ShowContextualPrompts(LE_PromptMode.Hovering, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.Empty);
                
                levelEditorUI.ShowLibraryPrompt(true);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                levelEditorUI.ShowEscapePrompt(true);
                break;

            case Mode.ObjectSelected:
                // Selecting uses the no-rotation prompt variant; tilt prompts appear only in
                // AdvancedRotate.
                ShowContextualPrompts(LE_PromptMode.Selected_NoRotation, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.Editor_Selected);
                
                levelEditorUI.ShowLibraryPrompt(false);
                levelEditorUI.ShowEscapePrompt(false);
                
                Clear2DReticle();
                break;
            
            case Mode.AdvancedRotate:
                ShowContextualPrompts(LE_PromptMode.Tilt, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.None);
                
                levelEditorUI.ShowLibraryPrompt(false);
                levelEditorUI.ShowEscapePrompt(false);
                Clear2DReticle();
                break;

            case Mode.Explore:
                ShowContextualPrompts(LE_PromptMode.Empty, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.None);
                levelEditorUI.ShowLibraryPrompt(false);
                
                Clear2DReticle();
                break;

            case Mode.Parameter:      
                ShowContextualPrompts(LE_PromptMode.Empty, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.Parameters);
                
                levelEditorUI.ShowLibraryPrompt(false);
                Clear2DReticle();
                break;

            case Mode.Test:     
                ShowContextualPrompts(LE_PromptMode.Empty, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.None);
                levelEditorUI.ShowLibraryPrompt(false);
                
                Clear2DReticle();
                break;

            case Mode.OptionsMenu:
                // During the first-time user experience the submenu prompts are not broadcast, but
                // the library prompt and reticle are still cleared.
                if (!levelEditorUI.IsFTUE) {
                    ShowScreenPrompts(LE_ScreenMode.Submenu);
                }
                levelEditorUI.ShowLibraryPrompt(false);
                Clear2DReticle();
                break;

            // The load and creator option menus share one body; OptionsBuildSettings below does
            // the same work in its own case.
            case Mode.OptionsLoadMenu:
            case Mode.OptionsCreatorMenu:
                ShowScreenPrompts(LE_ScreenMode.Submenu);
                Clear2DReticle();
                break;
            
            case Mode.OptionsBuildSettings:
                ShowScreenPrompts(LE_ScreenMode.Submenu);
                Clear2DReticle();
                break;
            
            case Mode.FloorPaintDragging:
                ShowContextualPrompts(LE_PromptMode.FloorPaintDragging, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.SubMode);
                levelEditorUI.ShowLibraryPrompt(false);
                levelEditorUI.ShowEscapePrompt(false);
                
                Clear2DReticle();
                break;
            
            case Mode.FloorPaintPlacement: {
                 // The prompts come from the object's drawable data, so this mode needs a non-null
                 // object with drawable data, unlike the other cases, which accept a null object.
                 ShowContextualPrompts(
                     placeableObject.DrawableData.GetDrawablePrompts(),
                     placeableObject
                 );

                 ShowScreenPrompts(LE_ScreenMode.SubMode_Drawables);
                 levelEditorUI.ShowLibraryPrompt(false);
                 levelEditorUI.ShowEscapePrompt(false);

                 Clear2DReticle();
                 break;
             }

            case Mode.FloorPaintConsecutivePlacement:
                ShowContextualPrompts(LE_PromptMode.FloorPaintConsecutivePlacement, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.SubMode);
                levelEditorUI.ShowLibraryPrompt(false);
                levelEditorUI.ShowEscapePrompt(false);
                
                Clear2DReticle();
                break;

            case Mode.WallPlacement:
                ShowContextualPrompts(LE_PromptMode.WallPlacement, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.SubMode);
                levelEditorUI.ShowLibraryPrompt(false);
                levelEditorUI.ShowEscapePrompt(false);
                
                Clear2DReticle();
                break;

            case Mode.WallDragging:
                ShowContextualPrompts(LE_PromptMode.WallDragging, placeableObject);
                
                ShowScreenPrompts(LE_ScreenMode.SubMode);
                levelEditorUI.ShowLibraryPrompt(false);
                levelEditorUI.ShowEscapePrompt(false);
                
                Clear2DReticle();
                break;
            
            case Mode.Linking:
                // The linking prompts count as invalid when there is no target or the target has
                // zero active objects; for example, a target whose AllActiveObjects is empty gets
                // LinkingInvalid.
                if (Helpers.IsNull(placeableObject) || placeableObject.AllActiveObjects.Length == 0) {
                    ShowContextualPrompts(LE_PromptMode.LinkingInvalid, placeableObject);
                }
                else {
                    ShowContextualPrompts(LE_PromptMode.Linking, placeableObject);
                }
                ShowScreenPrompts(LE_ScreenMode.Linking);
                levelEditorUI.ShowLibraryPrompt(false);
                levelEditorUI.ShowEscapePrompt(false);
                
                levelEditorUI.ShowReticle(ReticleType.Linking);
                break;

            case Mode.Advanced:
                // Changes only the reticle; contextual and screen prompts from the previous mode
                // stay visible.
                levelEditorUI.ShowReticle(ReticleType.Empty);
                break;

            case Mode.Undo:
                ShowContextualPrompts(LE_PromptMode.Empty, placeableObject);
                levelEditorUI.ShowReticle(ReticleType.Undo);
                
                ShowScreenPrompts(LE_ScreenMode.Undo);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.WorldSpaceUI:
                ShowContextualPrompts(LE_PromptMode.WorldSpaceUI, placeableObject);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                break;
            
            case Mode.Radial:
                // Hides almost every HUD element, including HUD messages. No case in this switch
                // calls ShowHudMessages, so they stay hidden until something else does.
                ShowScreenPrompts(LE_ScreenMode.Submenu);
                Clear2DReticle();
                levelEditorUI.ShowCheckList(false);
                levelEditorUI.ShowEscapePrompt(false);
                levelEditorUI.ShowLibraryPrompt(false);
                HideHudMessages();
                levelEditorUI.ShowPlayPrompt(false);
                break;

            case Mode.MultiSelectHasSelection:
                // Several multi-select modes turn the play prompt back on after Radial, placement
                // or rotation turned it off; the two wall-deletion hovering modes leave it
                // untouched.
                ShowContextualPrompts(LE_PromptMode.MultiSelectHasSelection, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Empty);
                levelEditorUI.ShowLibraryPrompt(false);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                levelEditorUI.ShowPlayPrompt(true);
                break;

            case Mode.MultiSelectPlacement:
                // Multi-select placement also uses the no-rotation prompt variant, as
                // single-object selection does.
                ShowContextualPrompts(LE_PromptMode.MultiSelectPlacement_NoRotation, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Editor_Selected);
                Clear2DReticle();
                levelEditorUI.ShowPlayPrompt(false);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.MultiSelectAdvancedRotate:
                ShowContextualPrompts(LE_PromptMode.Tilt, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Empty);
                Clear2DReticle();
                levelEditorUI.ShowPlayPrompt(false);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.MultiSelectEmptySelection:
                ShowContextualPrompts(LE_PromptMode.MultiSelectEmptySelection, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Empty);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                levelEditorUI.ShowPlayPrompt(true);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.MultiSelectPainting:
                // No contextual prompt call here, so tooltips from the previous mode remain while
                // painting.
                ShowScreenPrompts(LE_ScreenMode.Empty);
                levelEditorUI.ShowReticle(ReticleType.MultiSelect);
                levelEditorUI.ShowPlayPrompt(false);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.MultiSelectHoveringSelected:
                ShowContextualPrompts(LE_PromptMode.MultiSelectHoveringSelected, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Empty);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                levelEditorUI.ShowPlayPrompt(true);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.MultiSelectHoveringUnselected:
                ShowContextualPrompts(LE_PromptMode.MultiSelectHoveringUnselected, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Empty);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                levelEditorUI.ShowPlayPrompt(true);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.MultiSelectHoveringUnselectedEmptySelection:
                ShowContextualPrompts(LE_PromptMode.MultiSelectHoveringUnselectedEmptySelection, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Empty);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                levelEditorUI.ShowPlayPrompt(true);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.MultiSelectWallDeletionHoveringSelected:
                ShowContextualPrompts(LE_PromptMode.MultiSelectWallDeletionHoveringSelected, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Empty);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.MultiSelectWallDeletionHoveringUnselected:
                ShowContextualPrompts(LE_PromptMode.MultiSelectWallDeletionHoveringUnselected, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Empty);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.MultiSelectWallDeletionHasSelection:
                ShowContextualPrompts(LE_PromptMode.MultiSelectWallDeletionHasSelection, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Empty);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                levelEditorUI.ShowPlayPrompt(true);
                levelEditorUI.ShowLibraryPrompt(false);
                break;

            case Mode.MultiSelectAtCapacity:
                ShowContextualPrompts(LE_PromptMode.MultiSelectAtCapacity, placeableObject);
                ShowScreenPrompts(LE_ScreenMode.Empty);
                levelEditorUI.ShowReticle(ReticleType.Hover);
                levelEditorUI.ShowPlayPrompt(true);
                levelEditorUI.ShowLibraryPrompt(false);
                break;
        }

        // Cache placeable response
        m_promptTargetObject = placeableObject;
    }

    /// <summary>
    /// Empty hides the cached tooltip screen if it exists and returns at once. Any other mode
    /// builds the prompt set from the manager's default prompts, passing the target's invalid
    /// prompts along with the mode; an empty result also hides the screen. When the manager is
    /// missing, nothing is shown or hidden and only the timers reset.
    /// </summary>
    public void ShowContextualPrompts(LE_PromptMode mode, LevelEditorPlaceableObject placeableObject, bool shouldOffset = true)
    {
        if (mode == LE_PromptMode.Empty)
        {
            if (_levelEditorPrompts) {
                MIVAREX.Utility.Singleton<BrisaRa.UI.Core.UIManager>.Instance.HideScreen<LevelEditorContextTooltipContainerScreenViewModel>(_levelEditorPrompts);
            }
            
            return;
        }

        var lem = LevelEditorManager.Instance;
        if (Helpers.IsNotNull(lem))
        {
            // A null target gives a null invalid list, so GetPrompts gets no object-specific
            // exclusions.
            _promptData.data = lem.UI.defaultPrompts.GetPrompts(GetInvalidPromptsForPlaceable(placeableObject), mode);

            if (_promptData.data.IsNullOrEmpty())
            {
                if (_levelEditorPrompts) {
                    MIVAREX.Utility.Singleton<BrisaRa.UI.Core.UIManager>.Instance.HideScreen<LevelEditorContextTooltipContainerScreenViewModel>(_levelEditorPrompts);
                }

                return;
            }

            // After the first creation the cached screen is reused, since CacheDontDestroyOnPop
            // keeps it alive after it is popped.
            if (_levelEditorPrompts != null)
            {
                _levelEditorPrompts.SetData(_promptData);
                UIManager.Instance.ShowCachedScreen<LevelEditorContextTooltipContainerScreenViewModel>(ScreenStackType.Default);
            }
            else
            {
                _levelEditorPrompts = UIManager.Instance.ShowScreen<LevelEditorContextTooltipContainerScreenViewModel>(new ScreenMetaData {
                    Data = _promptData, ScreenStack = ScreenStackType.Default, CacheDontDestroyOnPop = true});
            }

            // Set after either branch so both a new screen and a reused one get the current offset
            // choice.
            _levelEditorPrompts.ShouldOffset = shouldOffset;
        }
        
        // Covers callers that use this method directly instead of through UpdateHints; the Empty
        // path returns before reaching it.
        ResetObjectTimers();
    }

    /// <summary>
    /// Returns null, not an empty list, for a null object. Otherwise it copies the object's own
    /// invalidActionsContext so the additions never change the object's list. Example: an object
    /// that can't be deleted and has its Y axis locked yields its defaults plus DeletePrompt and
    /// YawPrompt.
    /// </summary>
    private List<LevelEditorPrompt> GetInvalidPromptsForPlaceable(LevelEditorPlaceableObject placeableObject) {
        if (Helpers.IsNull(placeableObject)) {
            return null;
        }

        // Copy default invalid prompts
        List<LevelEditorPrompt> invalidPrompts = new List<LevelEditorPrompt>(placeableObject.invalidActionsContext);
        // There is no check on LevelEditorManager.Instance here; its callers have already made
        // sure the manager exists.
        LevelEditorManagerUI levelEditorUI = LevelEditorManager.Instance.UI;

        if (Helpers.IsNotNull(levelEditorUI)) {
            if (!placeableObject.CanBeDeleted()) {
                invalidPrompts.Add(levelEditorUI.DeletePrompt);
            }

            if (!placeableObject.CanBeSelected()) {
                invalidPrompts.Add(levelEditorUI.SelectPrompt);
            }

            PlaceableObjectRotationHandler rotationHandler = placeableObject.RotationHandler;
            if (Helpers.IsNotNull(rotationHandler)) {
                if (rotationHandler.XAxisLocked) {
                    invalidPrompts.Add(levelEditorUI.PitchPrompt);
                }

                if (rotationHandler.YAxisLocked) {
                    invalidPrompts.Add(levelEditorUI.YawPrompt);
                }

                if (rotationHandler.ZAxisLocked) {
                    invalidPrompts.Add(levelEditorUI.RollPrompt);
                }
            }
        }

        return invalidPrompts;
    }
    
    /// <summary>
    /// The same mode is sent once until a different mode or force is passed. UpdateHints never
    /// passes force, so a forced hint refresh does not re-broadcast screen prompts for an unchanged
    /// screen mode. While loading, nothing is recorded, so the same mode is retried and broadcast
    /// after loading ends.
    /// </summary>
    public void ShowScreenPrompts(LE_ScreenMode mode, bool force = false)
    {
        if (_currentScreenMode == mode && !force)
            return;
        
        // Loading
        if (MIVAREX.Utility.Singleton<LevelEditorManagerProxy>.Instance.LoadingScreenActive)
            return;
        
        _currentScreenMode = mode;

        if (mode == LE_ScreenMode.None)
        {
            // None broadcasts a null prompt list instead of looking one up.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(null));
            return;
        }
        
        Broadcaster.Instance.RaiseEvent(new NavPromptChanged(defaultScreenPrompts.GetPrompts(mode)));
    }

    /// <summary>
    /// Finds the first active hold prompt for the action that has a timer with nonzero length, and
    /// advances its fill by fillAmount divided by timerLength. Example: with timerLength 0.5 and
    /// additive calls passing 0.1, the fill rises by 0.2 per call and reaches 1 after about five
    /// calls, which resets it and returns true. Returns false when no such prompt exists or the
    /// fill is below 1.
    /// </summary>
    public bool UpdateInputTimerForAction(int action, float fillAmount, bool additive) {
        var contextPrompts = _levelEditorPrompts;
        if (Helpers.IsNotNull(contextPrompts)) {
            var prompts = contextPrompts.GetActivePrompts();
            foreach(var prompt in prompts) {
                if(Helpers.IsNotNull(prompt) && prompt.IsHold) {
                    if(prompt.GetAction() == action) {
                        var inputTimer = prompt.InputTimer;
                        // The nonzero check prevents division by zero; matching prompts without a
                        // usable timer are skipped and the search continues.
                        if(Helpers.IsNotNull(inputTimer) && Mathf.Abs(inputTimer.timerLength) > 0) {
                            var targetVal = 1f / inputTimer.timerLength;
                            if (additive) {
                                inputTimer.inputTimerImage.fillAmount += fillAmount * targetVal;    
                            }
                            else {
                                // In non-additive mode fillAmount is the total elapsed hold time,
                                // so the fill becomes elapsed time divided by timer length.
                                inputTimer.inputTimerImage.fillAmount = fillAmount * targetVal;
                            }

                            var bComplete = inputTimer.inputTimerImage.fillAmount >= 1;
                            if(bComplete) {
                                // Completion resets the fill to zero so the next hold starts
                                // empty, while the true result reports that this hold finished.
                                inputTimer.inputTimerImage.fillAmount = 0;
                            }
                            return bComplete;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike UpdateInputTimerForAction, this clears every matching hold prompt, not just the first
    /// one.
    /// </summary>
    public void ResetInputTimerForAction(int action) {
        var contextPrompts = _levelEditorPrompts;
        if (contextPrompts) {
            var prompts = contextPrompts.GetActivePrompts();
            foreach (var prompt in prompts) {
                if (Helpers.IsNotNull(prompt) && prompt.IsHold) {
                    if (prompt.GetAction() == action) {
                        var inputTimer = prompt.InputTimer;
                        if (Helpers.IsNotNull(inputTimer)) {
                            inputTimer.inputTimerImage.fillAmount = 0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns null when Rewired's controller helper isn't available; Update treats that as a
    /// controller change against a non-null previous one.
    /// </summary>
    private Controller GetLastActiveController() {
        var controllersRewired = ReInput.controllers;
        if(Helpers.IsNotNull(controllersRewired)) {
            return controllersRewired.GetLastActiveController();
        }

        else return null;
    }


    /// <summary>
    /// This and the HUD message methods below only forward to m_messageManager and do not check it
    /// first.
    /// </summary>
    public void DisplayHudMessage(LevelEditorMessageData.HudMessageData message, bool shouldAnimateEnter = true, bool shouldAnimateLeave = true) {
        m_messageManager.DisplayHudMessage(message, shouldAnimateEnter, shouldAnimateLeave);
    }

    public void HideHudMessages() {
        m_messageManager.HideHudMessages();
    }

    public void ShowHudMessages() {
        m_messageManager.ShowHudMessages();
    }

    public void RemoveHudMessage(string key, bool shouldAnimate = true) {
        m_messageManager.RemoveMessage(key, shouldAnimate);
    }

    public void ClearHudMessages() {
        m_messageManager.ClearAll();
    }

    public void RemoveTopHudMessage(bool shouldAnimate = true) {
        m_messageManager.RemoveTopMessage(shouldAnimate);
    }
    
    // Get timed input button prefab for platform+controller type
    private GameObject GetTimedPrefabForInput(int action) {
        var controller = GetLastActiveController();
        if (Helpers.IsNotNull(controller) && controller.type == ControllerType.Joystick) {
            return m_timedButtonRoundTemplate;
        }

        if (action == 28) {
            return m_timedButtonSpaceTemplate;
        }

        return m_timedButtonTemplate;
    }

    /// <summary>
    /// Resets only action 133's hold progress; UpdateHints and ShowContextualPrompts both call it,
    /// so each prompt refresh restarts that hold.
    /// </summary>
    public void ResetObjectTimers() {
        ResetInputTimerForAction(133);
    }
}
