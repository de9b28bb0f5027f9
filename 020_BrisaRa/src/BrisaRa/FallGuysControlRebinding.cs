/*
 * Builds and runs a rebinding screen for Rewired player 0, editing either the keyboard with the
 * mouse alongside it or the current joystick, as _keyboardMode selects. On enable it saves the
 * current maps as JSON and hooks controller, broadcaster and InputMapper events. It then builds
 * one row per user-assignable action in category 0 and draws each row's glyph and key. Clicking a
 * row starts InputMapper listening after a short delay. A mapped input is copied into matching
 * element maps, conflicts are settled through popups and ResolveConflict, and the rows are
 * redrawn. Leaving the screen either saves and reports changed rows to analytics, or asks for
 * confirmation and reloads stored settings when an action is unbound; OnDisable restores the saved
 * JSON in that case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rennelor.Tools.ControllerGlyphs;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using Rewired;
using Rewired.InputMapper;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace BrisaRa
{
    /// <summary>
    /// All rebinding state lives in instance fields shared by the Rewired and broadcaster
    /// callbacks, which are attached only between OnEnable and OnDisable.
    /// </summary>
    public class FallGuysControlRebinding : MonoBehaviour
    {
        /// <summary>
        /// SaveSettings and LoadSettings use it so that ExtraControlsSettings are persisted
        /// together with the Rewired user data store.
        /// </summary>
        [DefaultToFirstInstance(typeof(PlayerProfile))] [SerializeField]
        private PlayerProfile _playerProfile;

        /// <summary>
        /// Row labels are translated with it on creation and again in RefreshLocalizedStrings after
        /// a language reload.
        /// </summary>
        [DefaultToFirstInstance(typeof(LocalisedStrings))] [SerializeField]
        protected LocalisedStrings _localisedStrings;

        /// <summary>
        /// True edits the keyboard with the mouse as a fallback map and creates a second
        /// InputMapper. False edits the current joystick in the layout RewiredManager reports.
        /// </summary>
        [SerializeField] private bool _keyboardMode;
        /// <summary>
        /// Instantiated once per row. It must contain a TextMeshProUGUI label and a
        /// ControlRebindingButton, and RedrawUI also calls into its SettingConfigurationViewModel.
        /// </summary>
        [SerializeField] private GameObject _actionRowPrefab;
        /// <summary>
        /// InitializeUI destroys every child of this transform before building rows, so it should
        /// hold nothing else.
        /// </summary>
        [SerializeField] private RectTransform _actionRowParent;
        /// <summary>
        /// Optional and null-checked at each use: row view models are registered with it, it
        /// selects index 0 when no joystick is connected, and it is re-enabled after the conflict
        /// and confirmation popups.
        /// </summary>
        [SerializeField] private SettingsInputHandler _settingsInputHandler;
        /// <summary>
        /// Fires on leaving the screen, either after saving in CheckUnassignedActions or after OK
        /// on the unassigned-actions confirmation.
        /// </summary>
        [SerializeField] private UnityEvent _exitSubMenuEvent;
        
        private SpriteManager _spriteManager;
        
        /// <summary>
        /// Rows in creation order. Click listeners capture indices into this list, and
        /// _trackedOriginalRowInputs uses the same indices.
        /// </summary>
        private List<Row> _rows = new List<Row>();

        /// <summary>
        /// Set when the mappers start and cleared by the first OnStopped. OnActiveControllerChanged
        /// ignores controller switches while it is true.
        /// </summary>
        private bool _isBinding = false;
        /// <summary>
        /// RedrawUI sets this when any row has no glyph or text, on the controller or, in keyboard
        /// mode, on the mouse. It chooses between saving and the confirmation popup, and whether
        /// OnDisable restores the snapshot.
        /// </summary>
        public bool UnassignedActionDetected { get; private set; } = false;

        /// <summary>
        /// Rows are built once per component lifetime, and later enables reuse them.
        /// </summary>
        private bool _isInitialised;
        /// <summary>
        /// The conflict waiting for an answer from the conflict popup. OnInputMapped uses it to
        /// clear the same actions on other joysticks, and CheckUnassignedActions skips saving while
        /// it is set.
        /// </summary>
        private ConflictFoundEventData _lastConflictData;
        
        // Popup's Screen View Models
        private UI.Core.ScreenViewModel _keyBindingInProgressPopup; 
        /// <summary>
        /// Set from PopupManager.ActivePopup after Show succeeds. While it is set, IsPopupActive is
        /// true and OpenConfirmationPopup shows nothing new.
        /// </summary>
        private UI.Core.ScreenViewModel _confirmationPopup;
        /// <summary>
        /// Set the same way as the confirmation handle, and it counts towards IsPopupActive too.
        /// </summary>
        private UI.Core.ScreenViewModel _conflictPopUp;
        
        /// <summary>
        /// The element map being replaced in keyboard mode. It is looked up in the keyboard map
        /// first and then in the mouse map.
        /// </summary>
        private ActionElementMap _targetElementMap;
        /// <summary>
        /// The row being rebound. IsMouseElementAllowed reads its action to decide which mouse
        /// input to reject.
        /// </summary>
        private Row _rowToReplace;
        
        /// <summary>
        /// Only the confirmation and conflict popups count here. StartListeningDelayed will not
        /// start a new listen while either handle is set.
        /// </summary>
        public bool IsPopupActive
        {
            get
            {
                if (_confirmationPopup != null)
                    return true;
                
                if (_conflictPopUp != null)
                    return true;
                
                return false;
            }
        }
        
        // Controller Input Saved State
        
        private List<string> _mainControllerLastValidState = new List<string>();
        /// <summary>
        /// JSON copies of every mouse map, taken on enable in keyboard mode. OnDisable restores
        /// them together with the main controller copies.
        /// </summary>
        private List<string> _mouseLastValidState = new List<string>();
        
        /// <summary>
        /// Every keyboard and mouse element map with the clicked action and pole. After a new input
        /// is mapped, each of them except the new one is deleted, so the action keeps a single
        /// binding.
        /// </summary>
        private List<TargetMapping> _replaceTargetMapping = new List<TargetMapping>();
        private HashSet<int> _mapsToDisable = new HashSet<int>();
        
        
        /// <summary>
        /// Cleared on enable so that the next RedrawUI records each row's KeyCode as the analytics
        /// baseline.
        /// </summary>
        private bool _hasTrackedOriginalInputs = false;
        /// <summary>
        /// Indexed like _rows; SaveSettings compares each row's current KeyCode against the entry
        /// at the same index.
        /// </summary>
        private List<string> _trackedOriginalRowInputs = new List<string>();
        /// <summary>
        /// Reused buffer holding the changed rows that are sent in one analytics event.
        /// </summary>
        private List<CatapultAnalyticsClient.SettingsChangedInfo> _trackedSettingsChanged = new List<CatapultAnalyticsClient.SettingsChangedInfo>();
        
        // Layout switching can result in non-configurable bindings being added and saved. Restore the user's non-configurable bindings on these conflicts.
        private List<MapInfoToRestoreAfterLayoutConflict> _mapsToRestoreAfterLayoutConflict = new List<MapInfoToRestoreAfterLayoutConflict>();

        /// <summary>
        /// Holds enough to rebuild one element map with CreateElementMap after the Replace response
        /// has removed it from a joystick layout that is not the active one.
        /// </summary>
        private class MapInfoToRestoreAfterLayoutConflict
        {
            public int layoutId;
            public int categoryId;
            public int actionId;
            public Pole axisContribution;
            public int elementIdentifierId;
            public ControllerElementType elementType;
            public AxisRange axisRange;
            public bool invert;
        }

        /// <summary>
        /// Every read and edit in this component targets Rewired player 0.
        /// </summary>
        private Player RewiredPlayer => ReInput.players.GetPlayer(0);
        /// <summary>
        /// Map of CurrentController in category 0. Joysticks use RewiredManager's JoystickLayout
        /// and the keyboard always uses layout 0; the value is null when there is no controller.
        /// </summary>
        private ControllerMap ControllerMap
        {
            get
            {
                if (CurrentController == null)
                {
                    return null;
                }
                
                return RewiredPlayer.controllers.maps.GetMap(CurrentController.type, CurrentController.id, 0,
                    _keyboardMode ? 0 : Singleton<RewiredManager>.Instance.JoystickLayout);
            }
        }
        /// <summary>
        /// Mouse map in category 0 and layout 0, used only as the keyboard's companion map.
        /// </summary>
        private ControllerMap MouseControllerMap
        {
            get
            {
                if (MouseController == null)
                {
                    return null;
                }
                
                return RewiredPlayer.controllers.maps.GetMap(MouseController.type, MouseController.id, 0, 0);
            }
        }
        /// <summary>
        /// In keyboard mode this is always the keyboard. Otherwise it is the last active controller
        /// if that is a joystick or passes RewiredManager's custom-controller check, else the first
        /// joystick, else null. For example, if a mouse was used last and two joysticks are
        /// connected, the result is Joysticks[0].
        /// </summary>
        private Controller CurrentController
        {
            get
            {
                if (_keyboardMode)
                {
                    return RewiredPlayer.controllers.Keyboard;
                }

                var controller = ReInput.controllers.GetLastActiveController();
                if (controller?.type == ControllerType.Joystick || RewiredManager.IsDualSenseCustomController(controller))
                {
                    return controller;
                }

                // fallback in controller mode if there isn't a valid current controller
                GDbg.DebugLogWarning("Failed to get last active controller or last active controller is not a joystick. Attempt to fallback to first joystick in the controllers list");
                return RewiredPlayer.controllers.Joysticks.Count > 0 ? RewiredPlayer.controllers.Joysticks[0] : null;
            }
        }

        public bool IsBinding => _isBinding;
        
        private Controller MouseController => RewiredPlayer.controllers.Mouse;

        private InputMapper _controllerInputMapper;
        private InputMapper _mouseInputMapper;
        
        // Event system Handles
        private Events.EventSystem.Handle? _onLanguageChangedHandle;
        private Events.EventSystem.Handle? _cancelRebindHandle;
        private Events.EventSystem.Handle? _activeControllerChangedEventHandler;
        private bool _localizedStringsNeedToRefresh;

        /// <summary>
        /// Filter for the controller mapper. It rejects a button whose identifier name equals the
        /// literal below, and any input polled on the negative pole of an axis.
        /// </summary>
        bool IsElementAllowed(ControllerPollingInfo info)
        {
            if (info.elementType == ControllerElementType.Button)
            {
                if (string.CompareOrdinal(info.elementIdentifierName, "PS Button") == 0)
                {
                    return false;
                }
            }

            if (info.axisPole == Pole.Negative)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Filter for the mouse mapper. While Up, Left, Right or Down is being rebound, the mouse
        /// axis at element index 2 is rejected; every other element, and every other action, is
        /// accepted. For example, moving that axis while rebinding Jump is allowed, but not while
        /// rebinding Left.
        /// </summary>
        bool IsMouseElementAllowed(ControllerPollingInfo info)
        {
            if (_rowToReplace?.action != null)
            {
                if (info.elementIndex == 2 && info.elementType == ControllerElementType.Axis)
                {
                    if (_rowToReplace.action.id is (int)ActionID.Up or (int)ActionID.Left or (int)ActionID.Right or (int)ActionID.Down)
                    {
                        return false;
                    }
                }
            }
            else
            {
                Debug.LogWarning("[FallGuysControlRebinding].IsMouseElementAllowed _rowToReplace == null");
            }
            
            return true;
        }

        /// <summary>
        /// Controller rebinding uses Rewired's shared default InputMapper. Keyboard mode adds a
        /// separate mapper so keyboard and mouse can listen at the same time.
        /// </summary>
        void Awake()
        {
            _spriteManager = Singleton<SpriteManager>.Instance;
            _controllerInputMapper = InputMapper.Default;
            
            if (_keyboardMode)
            {
                _mouseInputMapper = new InputMapper();
            }
        }

        /// <summary>
        /// Order matters here. The snapshot is taken before any edit, handlers are attached before
        /// listening can start, and InitializeUI must run before UpdateSelectedController because
        /// RedrawUI iterates the rows.
        /// </summary>
        void OnEnable()
        {
            // Failsafe in case this is enabled when Rewired is not ready, in the case that the rebind UI is opened 
            // while the initial selection is in the rebind screen
            if (!ReInput.isReady)
                return;
            
            // Create a copy of the valid map state during the preset state.
            _mainControllerLastValidState.Clear();
            // With no controller the snapshot stays empty.
            var maps = CurrentController != null ? RewiredPlayer.controllers.maps.GetMaps(CurrentController) : null;
            for (var i = 0; maps != null && i < maps.Count; i++)
            {
                _mainControllerLastValidState.Add(maps[i].ToJsonString());
            }
            
            if (_keyboardMode)
            {
                _mouseLastValidState.Clear();
                // The mouse snapshot is taken only in keyboard mode, because only that mode edits
                // mouse maps.
                maps = RewiredPlayer.controllers.maps.GetMaps(RewiredPlayer.controllers.Mouse);
                for (var i = 0; i < maps.Count; i++)
                {
                    _mouseLastValidState.Add(maps[i].ToJsonString());
                }
            }

            _hasTrackedOriginalInputs = false;
            
            // Turned off while the screen is open and set back to true in OnDisable.
            RewiredManager.ReEnableMapsOnActiveControllerChange = false;
            SetupInputMapper(_controllerInputMapper);
            if (_mouseInputMapper != null)
            {
                SetupInputMapper(_mouseInputMapper);
            }

            // A language reload only sets a flag. Labels are refreshed on the next enable rather
            // than at once.
            _onLanguageChangedHandle = Events.Broadcaster.Instance.Register<ReloadGameEvent>(e =>
            {
                _localizedStringsNeedToRefresh = true;
            });
            // A cancel-rebind broadcast acts like pressing OK on the unassigned-actions
            // confirmation: stored settings are reloaded and the submenu exits.
            _cancelRebindHandle = Events.Broadcaster.Instance.Register<CancelRebindEvent>(e =>
            {
                OnConfirmationPopupClosed(true);
            });
            _activeControllerChangedEventHandler = Events.Broadcaster.Instance.Register<ActiveControllerChangedEvent>(OnActiveControllerChanged);
            // Registered by method rather than by handle, so OnDisable deregisters it with the
            // same delegate.
            Events.Broadcaster.Instance.Register<OnEOSOverlayChangedEvent>(OnEOSOverlayChange);
            ReInput.ControllerConnectedEvent += OnControllerChanged;
            ReInput.ControllerDisconnectedEvent += OnControllerChanged;
            // Stored settings are reloaded before a controller is removed, which drops edits that
            // were not saved.
            ReInput.ControllerPreDisconnectEvent += OnControllerPreDisconnect;

            RegisterInputMapperEvents(_controllerInputMapper);
            if (_mouseInputMapper != null )
            {
                RegisterInputMapperEvents(_mouseInputMapper);
            }
            
            // IsElementAllowed filters the joystick or keyboard listen; the mouse mapper gets its
            // own filter below.
            _controllerInputMapper.options.isElementAllowedCallback += IsElementAllowed;

            if (_mouseInputMapper != null)
            {
                _mouseInputMapper.options.isElementAllowedCallback += IsMouseElementAllowed;
            }

            // Rows are built once and then drawn for whichever controller is current.
            InitializeUI();
            UpdateSelectedController();

            // Applies a language change that was flagged during an earlier enabled period.
            if (_localizedStringsNeedToRefresh)
            {
                RefreshLocalizedStrings();
                _localizedStringsNeedToRefresh = false;
            }
        }

        void SetupInputMapper(InputMapper inputMapper)
        {
            // Listening gives up after the timeout in seconds. Mouse X/Y movement and keys pressed
            // with modifiers are not accepted, so a stray mouse move cannot become a binding.
            inputMapper.options.timeout = 5f; // optional timeout
            inputMapper.options.ignoreMouseXAxis = true;
            inputMapper.options.ignoreMouseYAxis = true;
            inputMapper.options.allowKeyboardKeysWithModifiers = false;
        }

        void RegisterInputMapperEvents(InputMapper inputMapper)
        {
            // Both mappers share these three handlers. OnConflictFound tells them apart by
            // data.inputMapper.
            inputMapper.InputMappedEvent += OnInputMapped;
            inputMapper.StoppedEvent += OnStopped;
            inputMapper.ConflictFoundEvent += OnConflictFound;
        }

        /// <summary>
        /// If any row is unbound, all maps of the current controller, and of the mouse in keyboard
        /// mode, are cleared and rebuilt from the JSON taken in OnEnable, which undoes every edit
        /// made during this session.
        /// </summary>
        void OnDisable()
        {
            if (UnassignedActionDetected)
            {
                var controller = CurrentController;

                // Restore previous state without unassigned actions.
                RewiredPlayer.controllers.maps.ClearMapsForController(controller.type, controller.id, false);
                for (int i = 0; i < _mainControllerLastValidState.Count; i++)
                {
                    RewiredPlayer.controllers.maps.AddMapFromJson(controller.type, controller.id, _mainControllerLastValidState[i]);
                }
  
                if (_keyboardMode)
                {
                    var mouse = RewiredPlayer.controllers.Mouse;

                    RewiredPlayer.controllers.maps.ClearMapsForController(mouse.type, mouse.id, false);
                    for (int i = 0; i < _mouseLastValidState.Count; i++)
                    {
                        RewiredPlayer.controllers.maps.AddMapFromJson(mouse.type, mouse.id, _mouseLastValidState[i]);
                    }
                }
            }
                
            
            RewiredManager.ReEnableMapsOnActiveControllerChange = true;
            _controllerInputMapper.Stop();
            _mouseInputMapper?.Stop();

            ReInput.ControllerConnectedEvent -= OnControllerChanged;
            ReInput.ControllerDisconnectedEvent -= OnControllerChanged;
            ReInput.ControllerPreDisconnectEvent -= OnControllerPreDisconnect;

            // Removes the mapped, stopped and conflict handlers so that the next OnEnable does not
            // register them twice.
            _controllerInputMapper.RemoveAllEventListeners();
            _mouseInputMapper?.RemoveAllEventListeners();
            
            Events.Broadcaster.Instance.Deregister(_onLanguageChangedHandle);
            Events.Broadcaster.Instance.Deregister(_cancelRebindHandle);
            Events.Broadcaster.Instance.Deregister(_activeControllerChangedEventHandler);
            Events.Broadcaster.Instance.Deregister<OnEOSOverlayChangedEvent>(OnEOSOverlayChange);
        }

        /// <summary>
        /// Keyboard mode loads keyboard and mouse defaults. Controller mode loads joystick defaults
        /// only when a joystick is connected; otherwise nothing changes and no rebound event or
        /// redraw happens.
        /// </summary>
        public void ResetToDefaults()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
            bool success = false;
            if (_keyboardMode)
            {
                RewiredPlayer.controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
                RewiredPlayer.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
                success = true;
            }
            else
            {
                if (RewiredPlayer.controllers.joystickCount > 0)
                {
                    RewiredPlayer.controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
                    success = true;
                }
            }
            if (success)
            {
                Events.Broadcaster.Instance.Broadcast(new OnControlRebound());
                RedrawUI();
            }
        }

        /// <summary>
        /// Recomputes each row's glyph and key text and rebinds its click handler.
        /// UnassignedActionDetected is reset first and set again by any row without a binding.
        /// </summary>
        private void RedrawUI()
        {
            UnassignedActionDetected = false;
            
            // With no controller the rows are blanked, UnassignedActionDetected stays false and
            // the analytics baseline is left untouched.
            if (CurrentController == null)
            {
                ClearUI();
                return;
            }
            
            for (var i = 0; i < _rows.Count; i++)
            {
                var row = _rows[i];
                var action = row.action;
                var name = string.Empty;
                int actionElementMapId = -1;

                var keySprite = (Sprite)null;
                var keyCode = string.Empty;

                // Keyboard rows search the keyboard map first and then fall back to the mouse map.
                // For example, an action bound only to a mouse button shows the mouse glyph.
                var foundAssignment =
                    TryGetActionElementMapInfo(CurrentController, ControllerMap, action, row, out keySprite, out actionElementMapId, out name, out keyCode);
                
                if (!foundAssignment)
                {
                    if (_keyboardMode)
                    {
                        // Keyboard >> Try use Mouse
                        foundAssignment = TryGetActionElementMapInfo(MouseController, MouseControllerMap, action, row, out keySprite, out actionElementMapId, out name, out keyCode);
                    }
                }
                
                if (row.button != null)
                {
                    // The third argument marks the row as unassigned.
                    row.button.SetData(keySprite, name, !foundAssignment, keyCode);
                }

                if (!foundAssignment)
                {
                    UnassignedActionDetected = true;
                }
                
                // The click listener is replaced on every redraw because the element map id it
                // captures can change after a rebind.
                row.button.Button.onClick.RemoveAllListeners();
                var capturedIndex = i;
                row.button.Button.onClick.AddListener(() => OnInputFieldClicked(capturedIndex, actionElementMapId));
                // AddOnPressListener is called once per row. The listener reads the row's current
                // element map id.
                row.actionElementMapId = actionElementMapId;
                // Without this flag, each redraw would stack another press listener and one press
                // would start several listens.
                if (!row.pressListenerAdded)
                {
                    row.pressListenerAdded = true;
                    row.go.GetComponent<SettingConfigurationViewModel>()
                        .AddOnPressListener(() => OnInputFieldClicked(capturedIndex, row.actionElementMapId));
                }
            }
            
            // Track original inputs at startup or after a reset.
            if (!_hasTrackedOriginalInputs)
            {
                // The baseline is read from the buttons that were just drawn, so it reflects the
                // maps as first shown.
                _hasTrackedOriginalInputs = true;
                _trackedOriginalRowInputs.Clear();

                foreach (var row in _rows)
                {
                    _trackedOriginalRowInputs.Add(row.button.KeyCode);
                }
            }
        }
        
        /// <summary>
        /// Takes the first element map for the action that the row's axis range shows, then fills
        /// the glyph and text from SpriteManager, the element map id and the key code. On any null
        /// argument or no match, all outputs keep their empty defaults and the result is false.
        /// </summary>
        private bool TryGetActionElementMapInfo(Controller controller, ControllerMap targetMap, InputAction action, Row row, out Sprite keySprite, out int actionElementMapId, out string name, out string keyCode)
        {
            name = string.Empty;
            actionElementMapId = -1;
            keySprite = null;
            keyCode = string.Empty;
            
            if (controller == null)
            {
                GDbg.DebugLogWarning("[FallGuysControlRebinding] Controller is null");
                return false;
            }
            
            if (targetMap == null)
            {
                GDbg.DebugLogWarning("[FallGuysControlRebinding] ControllerMap is null");
                return false;
            }

            if (action == null)
            {
                GDbg.DebugLogWarning("[FallGuysControlRebinding] InputAction is null");
                return false;
            }
            
            if (row == null)
            {
                GDbg.DebugLogWarning("[FallGuysControlRebinding] Row is null");
                return false;
            }
            
            foreach (var element in targetMap.ElementMapsWithAction(action.id))
            {
                // ShowInField filters by the row's range, so the positive and negative rows of one
                // axis action find different element maps.
                if (element == null || !element.ShowInField(row.actionRange))
                    continue;

                // The glyph is looked up by controller, action and the element's pole, not by the
                // element itself.
                GlyphEntryBase.GlyphEntryReturnedInfo returnInfo = _spriteManager.GetActionControllerSprite(
                    controller,
                    action,
                    Singleton<RewiredManager>.Instance.JoystickLayout,
                    element.axisContribution,
                    false
                );
                
                // An Empty result leaves sprite and text unset. The element id and key code are
                // still taken, but the method then reports no assignment.
                if (!returnInfo.Equals(GlyphEntryBase.GlyphEntryReturnedInfo.Empty))
                {
                    keySprite = returnInfo.sprite;
                    name = returnInfo.text;
                }
                
                // assign our key code
                actionElementMapId = element.id;

                // Keyboard elements give their KeyCode name; mouse and joystick elements give
                // their identifier name. This string is what SaveSettings compares for analytics.
                keyCode = element.controllerMap.controllerType == ControllerType.Keyboard
                        ? element.keyCode.ToString()
                        : element.elementIdentifierName;
                
                break;
            }

            // A row counts as assigned only if a glyph or text was found, not merely because an
            // element map exists.
            bool foundAssignment = keySprite != null || !string.IsNullOrEmpty(name);
            return foundAssignment;
        }

        /// <summary>
        /// Blanks every row without marking it as unassigned.
        /// </summary>
        void ClearUI()
        {
            for (var i = 0; i < _rows.Count; i++)
            {
                _rows[i].button.SetData(null, string.Empty, false, string.Empty);
            }
        }

        private void InitializeUI()
        {
            if (_isInitialised)
            {
                return;
            }
            
            // Destroy UI Row Prefab previously created.
            foreach (Transform child in _actionRowParent)
            {
                Destroy(child.gameObject);
            }
            
            // Only actions in category 0 appear, and of those only the user-assignable ones.
            IList<InputAction> actions = ReInput.mapping.ActionsInCategory(0);
            foreach (InputAction action in actions)
            {
                if (!action.userAssignable)
                {
                    continue;
                }
                
                // In keyboard mode an axis action gets a positive and a negative row; in
                // controller mode it gets no row. For example, an axis with an empty positive name
                // and the descriptive name "Move" gives the label keys "Move +" and "Move -".
                if (action.type == InputActionType.Axis)
                {
                    if (_keyboardMode)
                    {
                        CreateUIRow(action, AxisRange.Positive, action.type, 
                            !string.IsNullOrEmpty(action.positiveDescriptiveName) ? action.positiveDescriptiveName : action.descriptiveName + " +");
                        CreateUIRow(action, AxisRange.Negative, action.type, 
                            !string.IsNullOrEmpty(action.negativeDescriptiveName) ? action.negativeDescriptiveName : action.descriptiveName + " -");
                    }
                }
                else if (action.type == InputActionType.Button)
                {
                    // A button action gets a single row with the positive range.
                    CreateUIRow(action, AxisRange.Positive, action.type, action.descriptiveName);
                }
            }

            _isInitialised = true;
        }

        /// <summary>
        /// The label is stored as a localisation key. The row's position in _rows is the index used
        /// everywhere else.
        /// </summary>
        void CreateUIRow(InputAction action, AxisRange actionRange, InputActionType type, string label)
        {
            var go = Instantiate(_actionRowPrefab, _actionRowParent, false);
            // Keeps the visual order the same as the order in _rows.
            go.transform.SetAsLastSibling();

            var viewModel = go.GetComponent<SettingConfigurationViewModel>();
            if (_settingsInputHandler != null && viewModel != null)
            {
                viewModel.SetInputHandler(_settingsInputHandler);
                _settingsInputHandler.AddSettingElement(viewModel, false);
            }

            var tmp = go.transform.GetComponentInChildren<TextMeshProUGUI>();
            tmp.text = _localisedStrings.GetString(label);
            var rebindButton = go.transform.GetComponentInChildren<ControlRebindingButton>();
            _rows.Add(new Row
            {
                action = action,
                actionRange = actionRange,
                inputType = type,
                button = rebindButton,
                go = go,
                localisationKey = label
            });
        }

        /// <summary>
        /// In controller mode with no joystick, the first setting is selected. Any listen in
        /// progress is stopped before the redraw.
        /// </summary>
        void UpdateSelectedController()
        {
            if (!_keyboardMode)
            {
                if (RewiredPlayer.controllers.joystickCount <= 0)
                {
                    if (_settingsInputHandler != null)
                    {
                        _settingsInputHandler.SelectSettingIndex(0, true);
                    }
                }
            }

            // Stop listening while controller invalid
            _controllerInputMapper.Stop();
            _mouseInputMapper?.Stop();
            RedrawUI();
        }

        /// <summary>
        /// Clears the pending-replacement state. In keyboard mode it then gathers every keyboard
        /// and mouse element map for the clicked binding's action and pole, so they can be removed
        /// once a new input is mapped. Listening starts in a coroutine.
        /// </summary>
        void OnInputFieldClicked(int index, int actionElementMapToReplaceId)
        {
            _rowToReplace = null;
            _replaceTargetMapping.Clear();

            _targetElementMap = null;

            // An out-of-range index or a missing controller leaves the state cleared and starts
            // nothing.
            if (index < 0 || index >= _rows.Count)
                return;

            if (CurrentController == null)
                return;

            _rowToReplace = _rows[index];

            // Keyboard Only 
            if (_keyboardMode)
            {
                // Find the element map we are replacing
                _targetElementMap = null;

                // The id is checked in the keyboard map first. An id found in neither map skips
                // the caching below.
                if (ControllerMap.ContainsElementMap(actionElementMapToReplaceId))
                {
                    _targetElementMap = ControllerMap.GetElementMap(actionElementMapToReplaceId);
                }
                else if (MouseControllerMap.ContainsElementMap(actionElementMapToReplaceId))
                {
                    _targetElementMap = MouseControllerMap.GetElementMap(actionElementMapToReplaceId);
                }

                // Cache the found mappings
                if (_targetElementMap != null)
                {
                    // For example, if the action has two keyboard bindings and one mouse binding
                    // on the same pole, three TargetMappings are cached.
                    foreach (var map in GetActionElementsMaps(ControllerMap, _targetElementMap.actionId, _targetElementMap.axisContribution))
                    {
                        var targetMapping = new TargetMapping
                        {
                            actionElementMapId = map.id,
                            controllerMap = ControllerMap
                        };

                        _replaceTargetMapping.Add(targetMapping);
                    }

                    foreach (var map in GetActionElementsMaps(MouseControllerMap, _targetElementMap.actionId, _targetElementMap.axisContribution))
                    {
                        var targetMapping = new TargetMapping
                        {
                            actionElementMapId = map.id,
                            controllerMap = MouseControllerMap
                        };

                        _replaceTargetMapping.Add(targetMapping);
                    }

                    Debug.Log($"Found affected mappings: {_replaceTargetMapping.Count}");
                }
            }
            
            StartCoroutine(StartListeningDelayed(index, actionElementMapToReplaceId));
        }

        /// <summary>
        /// Scans AllMaps for a matching action id and pole and returns a new list, so callers can
        /// delete the matches from the map while looping over the list.
        /// </summary>
        private List<ActionElementMap> GetActionElementsMaps(ControllerMap controllerMap, int actionId, Pole axisContribution)
        {
            List<ActionElementMap> matchedElementMaps = new List<ActionElementMap>();
            
            foreach (ActionElementMap elementMap in controllerMap.AllMaps)
            {
                if (elementMap.actionId == actionId && elementMap.axisContribution == axisContribution)
                {
                    matchedElementMaps.Add(elementMap);
                }
            }

            return matchedElementMaps;
        }

        /// <summary>
        /// Stops without showing anything if a confirmation or conflict popup is up or a mapper is
        /// not idle.
        /// </summary>
        IEnumerator StartListeningDelayed(int index, int actionElementMapToReplaceId)
        {
            // Don't open key binding prompt if other menus are open
            if (IsPopupActive)
            {
                yield break;
            }
            
            // Don't open key binding prompt if input mapper is not in ready state
            if (_controllerInputMapper.status != InputMapper.Status.Idle)
            {
                yield break;
            }

            // The mouse mapper exists only in keyboard mode, so it is checked only there.
            if (_keyboardMode && _mouseInputMapper.status != InputMapper.Status.Idle)
            {
                yield break;
            }

            // The in-progress popup is shown before the delay, so it is visible while the mappers
            // start.
            OpenKeyBindingInProgressPopup();
            
            //Delay to ensure we don't automatically bind joystick A or whatever clicked the button.
            yield return CoroutineUtils.WaitForSeconds.Get(0.1f);

            InputMapperStart(index, actionElementMapToReplaceId);
            
            // Disable permanent map to prevent menu navigation inputs (B to go back) during keyboard/mouse rebind
            RewiredManager.Instance.DisablePermanentMap(23, 0);
        }
        
        /// <summary>
        /// Closes the active popup and stops both mappers. If a bind was running, OnStopped then
        /// hides the in-progress popup and re-enables the permanent map.
        /// </summary>
        private void OnEOSOverlayChange(OnEOSOverlayChangedEvent evt)
        {
            ClosePopups();
            _controllerInputMapper.Stop();
            _mouseInputMapper?.Stop();
        }

        /// <summary>
        /// Pops a modal telling player that we're waiting for input binding
        /// </summary>
        void OpenKeyBindingInProgressPopup()
        {
            // Shown only while its handle is null. The handle is taken from ActivePopup right
            // after Show succeeds.
            if (_keyBindingInProgressPopup == null)
            {
                string message = "controls_bind_key_desc";
                bool success = Singleton<UI.PopupManager>.Instance.Show(UI.PopupInteractionType.Warning, new UI.ModalMessageData
                {
                    Title = "controls_bind_key_title",
                    Message = message,
                    ModalType = UI.UIModalMessage.ModalType.MT_NO_BUTTONS,
                });

                if (success)
                {
                    _keyBindingInProgressPopup = Singleton<UI.PopupManager>.Instance.ActivePopup;
                }
            }
        }

        /// <summary>
        /// Both mappers listen for the same action and range, each against its own map and the
        /// element map with the clicked id. Whichever maps first raises OnInputMapped, which stops
        /// both.
        /// </summary>
        void InputMapperStart(int index, int actionElementMapToReplaceId)
        {
            _isBinding = true;

            // Start listening
            _controllerInputMapper.Start(new InputMapper.Context
            {
                actionId = _rows[index].action.id,
                actionName = _rows[index].action.name,
                controllerMap = ControllerMap,
                actionRange = _rows[index].actionRange,
                actionElementMapToReplace = ControllerMap.GetElementMap(actionElementMapToReplaceId),
            });

            if (_keyboardMode)
            {
                _mouseInputMapper?.Start(new InputMapper.Context
                {
                    actionId = _rows[index].action.id,
                    actionName = _rows[index].action.name,
                    controllerMap = MouseControllerMap,
                    actionRange = _rows[index].actionRange,
                    actionElementMapToReplace = MouseControllerMap.GetElementMap(actionElementMapToReplaceId),
                });
            }
        }

        /// <summary>
        /// Reloads the saved user data and extra control settings before the controller goes away.
        /// </summary>
        void OnControllerPreDisconnect(ControllerStatusChangedEventArgs args)
        {
            LoadSettings();
        }
        
        /// <summary>
        /// Connecting and disconnecting both redraw for whichever controller is now current.
        /// </summary>
        void OnControllerChanged(ControllerStatusChangedEventArgs args)
        {
            UpdateSelectedController();
        }

        /// <summary>
        /// Copies the new binding into matching maps, stops both mappers, then removes duplicates.
        /// Keyboard mode deletes the cached keyboard and mouse maps except the new one; controller
        /// mode removes the conflicted actions from every other joystick's active-layout map. It
        /// ends with the accept sound, the rebound broadcast and a redraw.
        /// </summary>
        void OnInputMapped(InputMapper.InputMappedEventData data)
        {
            Debug.Log("Input Mapped " + data);
            
            ReplaceMappedKeyInOthersMaps(data.actionElementMap);

            _targetElementMap = null;

            _controllerInputMapper.Stop();
            _mouseInputMapper?.Stop();

            // Keyboard Only
            if (_keyboardMode)
            {
                foreach (var targetMapping in _replaceTargetMapping)
                {
                    if (data.actionElementMap.id == targetMapping.actionElementMapId)
                    {
                        // Special case, inputuser mapped our desired key, so skip deleting it
                        // (We preserve the delete from before drawing UI so user mapping is unchanged)
                        continue;
                    }

                    // Remove any other action element maps for our target key
                    targetMapping.controllerMap.DeleteElementMap(targetMapping.actionElementMapId);
                }
            }
            else if (_lastConflictData?.conflicts?.Count > 0)
            {
                // Distinct action ids from the last conflict. For example, conflicts on actions 4,
                // 4 and 7 give [4, 7].
                var conflictedActions = new List<int>();

                foreach (var conflict in _lastConflictData.conflicts)
                {
                    if (!conflictedActions.Contains(conflict.actionId))
                    {
                        conflictedActions.Add(conflict.actionId);
                    }
                }
                
                foreach (var joystick in RewiredPlayer.controllers.Joysticks)
                {
                    // Don't change the mapping that was just done by the user.
                    if (joystick.id == CurrentController.id)
                    {
                        continue;
                    }
                    
                    // The other joystick's map in the default category and the current
                    // JoystickLayout. Its bindings for those actions on the new binding's pole are
                    // deleted.
                    var map = RewiredPlayer.controllers.maps.GetMap(ControllerType.Joystick, joystick.id,
                        RewiredManager.DefaultCategory, Singleton<RewiredManager>.Instance.JoystickLayout);

                    foreach (var actionId in conflictedActions)
                    {
                        var affectedMaps = GetActionElementsMaps(map, actionId, data.actionElementMap.axisContribution);
                        foreach (var m in affectedMaps)
                        {
                            map.DeleteElementMap(m.id);
                        }
                    }
                }
            }
            
            AudioManager.PlayOneShot(AudioManager.EventMasterData.SettingsAccept);
            Events.Broadcaster.Instance.Broadcast(new OnControlRebound());
            
            RedrawUI();
        }

        /// <summary>
        /// Goes through every map of the player and overwrites each element map with the same
        /// action and pole, the source map included. A keyboard key overwrites keyboard and mouse
        /// entries. A mouse element overwrites mouse entries by element and keyboard entries with
        /// its key code. A joystick element overwrites only joystick entries.
        /// </summary>
        private void ReplaceMappedKeyInOthersMaps(ActionElementMap srcActionElementMap)
        {
            foreach (var map in RewiredPlayer.controllers.maps.GetAllMaps())
            {
                foreach (var dstActionElementMap in map.GetElementMapsWithAction(srcActionElementMap.actionId))
                {
                    if (srcActionElementMap.axisContribution != dstActionElementMap.axisContribution)
                    {
                        continue;
                    }

                    if (srcActionElementMap.controllerMap.controllerType == ControllerType.Keyboard)
                    {
                        // Source Key is mapping a keyboard

                        if (dstActionElementMap.controllerMap.controllerType != ControllerType.Joystick)
                        {
                            // Other keyboard and mouse mappings
                            map.ReplaceElementMap(dstActionElementMap.id,
                                srcActionElementMap.actionId,
                                srcActionElementMap.axisContribution,
                                srcActionElementMap.keyCode,
                                srcActionElementMap.modifierKeyFlags);
                        }
                    }
                    else if (srcActionElementMap.controllerMap.controllerType == ControllerType.Mouse)
                    {
                        // Source Key is mapping mouse

                        if (dstActionElementMap.controllerMap.controllerType == ControllerType.Mouse)
                        {
                            // Other mouse mappings
                            map.ReplaceElementMap(dstActionElementMap.id,
                                srcActionElementMap.actionId,
                                srcActionElementMap.axisContribution,
                                srcActionElementMap.elementIdentifierId,
                                srcActionElementMap.elementType,
                                srcActionElementMap.axisRange, false);
                        }
                        else if (dstActionElementMap.controllerMap.controllerType == ControllerType.Keyboard)
                        {
                            // Other keyboard mappings
                            map.ReplaceElementMap(dstActionElementMap.id,
                                    srcActionElementMap.actionId,
                                    srcActionElementMap.axisContribution,
                                    srcActionElementMap.keyCode,
                                    srcActionElementMap.modifierKeyFlags);

                        }
                    }
                    else if (srcActionElementMap.controllerMap.controllerType == ControllerType.Joystick)
                    {
                        // Source Key is mapping a Controller

                        if (dstActionElementMap.controllerMap.controllerType == ControllerType.Joystick)
                        {
                            // Other Joystick mappings
                            map.ReplaceElementMap(dstActionElementMap.id,
                               srcActionElementMap.actionId,
                               srcActionElementMap.axisContribution,
                               srcActionElementMap.elementIdentifierId,
                               srcActionElementMap.elementType,
                               srcActionElementMap.axisRange,
                               false);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Stops the other mapper, then sorts the conflicts. QuitToDesktopShift conflicts are
        /// skipped, and protected ones make the popup OK-only. A popup is needed only in keyboard
        /// mode or when a conflict lies in the active joystick layout; otherwise the binding is
        /// added next to the conflicting ones.
        /// </summary>
        void OnConflictFound(ConflictFoundEventData data)
        {
            if (data.inputMapper == _controllerInputMapper)
            {
                _mouseInputMapper?.Stop();
            }
            else if (data.inputMapper == _mouseInputMapper)
            {
                _controllerInputMapper?.Stop();
            }
            
            bool fail = true;
            bool hasProtectedBindings = false;
            foreach (var conflict in data.conflicts)
            {
                Debug.LogWarning($"Conflict with: {conflict.elementDisplayName} User Assignable {conflict.isUserAssignable} {conflict.action.userAssignable}");
                
                if (conflict.action.id == (int)ActionID.QuitToDesktopShift)
                {
                    // This conflict is intentionally here only to ease analytics tracking, we have our own way of handling it via the resolve and fail callback
                    continue;
                }
                
                if (!conflict.isUserAssignable || !conflict.action.userAssignable)
                {
                    hasProtectedBindings = true;
                }
                
                // if we're in keyboard mode or the conflict is in the active joystick layout,
                // ask the user to cancel or continue.
                if (_keyboardMode || conflict.controllerMap.layoutId == Singleton<RewiredManager>.Instance.JoystickLayout)
                {
                    fail = false;
                }
            }

            // For example, in controller mode with active layout 1 and the only conflict in layout
            // 2, fail stays true and the response is Add. The same happens when the only conflict
            // is QuitToDesktopShift.
            if (!fail)
            {
                // response callback seems to never get called when bound to an InlineEvent
                _lastConflictData = data;
                OpenConflictPopup(hasProtectedBindings);
            }
            else
            {
                data.responseCallback(ConflictResponse.Add);
            }
        }

        /// <summary>
        /// Protected conflicts get an OK-only popup that reports a refusal whichever button closes
        /// it. Otherwise OK confirms and Cancel refuses.
        /// </summary>
        void OpenConflictPopup(bool isProtected)
        {
            if (_conflictPopUp == null)
            {
                bool success = Singleton<UI.PopupManager>.Instance.Show(UI.PopupInteractionType.Warning, new UI.ModalMessageData
                {
                    Title = isProtected ? "controls_protected_title" : "controls_key_bound_title",
                    Message = isProtected ? "controls_protected_desc" : "controls_key_bound_desc",
                    ModalType = isProtected ? UI.UIModalMessage.ModalType.MT_OK : UI.UIModalMessage.ModalType.MT_OK_CANCEL,
                    OnClosed = (okPressed) => OnConflictPopupClosed(okPressed && !isProtected),
                });

                if (success)
                {
                    _conflictPopUp = Singleton<UI.PopupManager>.Instance.ActivePopup;
                }
            }
        }
        
        void OnConflictPopupClosed(bool okPressed)
        {
            ResolveConflict(_lastConflictData, okPressed);
            
            if (_settingsInputHandler != null)
            {
                _settingsInputHandler.enabled = true;
            }
        }

        /// <summary>
        /// Null data returns at once. Confirming replaces through ResolveAndRestoreUnusedLayouts,
        /// refusing sends Cancel, and the pending conflict is cleared in both cases.
        /// </summary>
        void ResolveConflict(ConflictFoundEventData data, bool confirm)
        {
            if (data == null)
            {
                return;
            }
            
            // respond if we didn't get called via an event and our response callback is still valid
            // Not calling response callback means we will always fail to set the input when conflicting with any other action
            if (confirm)
            {
                ResolveAndRestoreUnusedLayouts(data);
            }
            else
            {
                data.responseCallback(ConflictResponse.Cancel);
            }
            _lastConflictData = null;
        }
        
        /// <summary>
        /// In controller mode, records the conflicts that lie in layouts other than the active one,
        /// answers Replace, then recreates each recorded binding in the current controller's map
        /// with the same category and layout. Keyboard mode records nothing and only replaces.
        /// </summary>
        private void ResolveAndRestoreUnusedLayouts(ConflictFoundEventData data)
        {
            _mapsToRestoreAfterLayoutConflict.Clear();
            
            foreach (var conflict in data.conflicts)
            {
                if (!_keyboardMode && conflict.controllerMap.layoutId != Singleton<RewiredManager>.Instance.JoystickLayout)
                {
                    // This conflict is relevant to us
                    if (conflict.controllerMap == null || conflict.elementMap == null)
                    {
                        // Shouldn't happen, but just in case
                        continue;
                    }
                    
                    // Unfortunately there isn't a way to override this with a callback, and we can't modify the IL conflict list
                    // at the time of this being called, so the conflicting binding will be removed from the other layout
                    // This resolves conflicts correctly, but if the binding is to somewhere in the game where it isn't remappable
                    // like the non-casual fall and mantle, this mapping is removed and saved unintentionally
                    // (even default bindings, since the default bindings save/update the user bindings after a rebind)
                    // To restore user setting we need to record old conflict information, resolve it, and then restore that
                    // state by adding a new map via CreateElementMap.
                    _mapsToRestoreAfterLayoutConflict.Add(new MapInfoToRestoreAfterLayoutConflict
                    {
                        layoutId = conflict.controllerMap.layoutId,
                        categoryId = conflict.controllerMap.categoryId,
                        actionId = conflict.actionId,
                        axisContribution = conflict.elementMap.axisContribution,
                        elementIdentifierId = conflict.elementIdentifierId,
                        elementType = conflict.elementType,
                        axisRange = conflict.elementMap.axisRange,
                        invert = conflict.elementMap.invert
                    });
                }
            }

            // Replace removes the conflicting entries, including the recorded ones. The loop below
            // puts those back.
            data.responseCallback(ConflictResponse.Replace);

            // Restore the binding, the one replaced during the call by ResolveConflict
            for (int i = 0; i < _mapsToRestoreAfterLayoutConflict.Count; i++)
            {
                var map = _mapsToRestoreAfterLayoutConflict[i];
                if (map != null)
                {
                    // Each entry is looked up from its recorded category and layout, so entries
                    // from different layouts go back into their own maps.
                    var controllerMap = RewiredPlayer.controllers.maps.GetMap(CurrentController, map.categoryId, map.layoutId);
                    
                    controllerMap.CreateElementMap(map.actionId, map.axisContribution, map.elementIdentifierId,
                        map.elementType, map.axisRange, map.invert);
                }
            }
        }
        
        /// <summary>
        /// Runs once for each mapper that stops. Because of the _isBinding guard, only the first
        /// call hides the popup and re-enables the permanent map.
        /// </summary>
        void OnStopped(InputMapper.StoppedEventData data)
        {
            if (_isBinding == false)
            {
                // Mapping was cancelled before popup opened, so don't show warning
                return;
            }
            _isBinding = false;
            
            Debug.Log("Mapping stopped " + data);
            
            if (_keyBindingInProgressPopup != null)
            {
                _keyBindingInProgressPopup.HideScreen();
            }
            
            // Reenable permanent map to allow B button to go back in menus 
            RewiredManager.Instance.EnablePermanentMap(23, 0);
        }
        
        /// <summary>
        /// Called when leaving the screen. Unassigned rows open the confirmation popup and stop the
        /// exit. Otherwise settings are saved unless a conflict is pending, and the exit event
        /// fires in either case.
        /// </summary>
        public void CheckUnassignedActions()
        {
            if (UnassignedActionDetected)
            {
                OpenConfirmationPopup();
                return; 
            }
            if (_lastConflictData == null)
            {
                SaveSettings();
            }
            _exitSubMenuEvent?.Invoke();
        }
        
        /// <summary>
        /// Shows the popup only if none is tracked, but re-enables the input handler even when a
        /// popup handle already exists.
        /// </summary>
        private void OpenConfirmationPopup()
        {
            if (_confirmationPopup == null)
            {
                bool success = Singleton<UI.PopupManager>.Instance.Show(UI.PopupInteractionType.Warning, new UI.ModalMessageData
                {
                    Title = "control_settings_unassigned_confirm_title",
                    Message = "control_settings_unassigned_confirm_body",
                    ModalType = UI.UIModalMessage.ModalType.MT_OK_CANCEL,
                    OkTextOverrideId = "continue",
                    OnClosed = OnConfirmationPopupClosed,
                });

                if (success)
                {
                    _confirmationPopup = Singleton<UI.PopupManager>.Instance.ActivePopup;
                }
            }
            
            if (_settingsInputHandler != null)
            {
                _settingsInputHandler.enabled = true;
            }
        }
        
        /// <summary>
        /// OK reloads the saved settings, which drops this session's edits, then exits and
        /// broadcasts a rebound. Cancel leaves the screen open.
        /// </summary>
        void OnConfirmationPopupClosed(bool okPressed)
        {
            if (okPressed)
            {
                LoadSettings();
                _exitSubMenuEvent?.Invoke();
                Events.Broadcaster.Instance.Broadcast(new OnControlRebound());
                return;
            }
        }

        /// <summary>
        /// Hides whatever popup PopupManager reports as active when any of the three handles is
        /// set.
        /// </summary>
        public void ClosePopups()
        {
            if (_keyBindingInProgressPopup != null || _confirmationPopup != null || _conflictPopUp != null)
            {
                Singleton<UI.PopupManager>.Instance.HideActivePopup();
            }
        }

        /// <summary>
        /// Persists the Rewired user data and the extra settings. It then compares each row's
        /// KeyCode with the baseline by index and sends one analytics event listing the
        /// differences. For example, a row changed from "Space" to "E" adds an entry with those old
        /// and new values under the row's localisation key.
        /// </summary>
        void SaveSettings()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.SettingsAccept);
            
            ReInput.userDataStore.Save();
            _playerProfile.ExtraControlsSettings.SaveSettings();

            _trackedSettingsChanged.Clear();

            for (int i = 0; i < _rows.Count; i++)
            {
                // Depends on the baseline having one entry per row at the same index.
                if (_rows[i].button.KeyCode != _trackedOriginalRowInputs[i])
                {
                    _trackedSettingsChanged.Add(new CatapultAnalyticsClient.SettingsChangedInfo
                    {
                        Category = _keyboardMode ? "Keyboard settings" : "Controller settings",
                        Id = _rows[i].localisationKey,
                        NewValue = _rows[i].button.KeyCode,
                        OldValue = _trackedOriginalRowInputs[i]
                    });
                }
            }

            if (_trackedSettingsChanged.Count > 0) 
            {
                CatapultAnalyticsClient.Settings.UpdatedSettingsEvent.TrackEvent(_trackedSettingsChanged);
            }
        }

        void LoadSettings()
        {
            ReInput.userDataStore.Load();
            _playerProfile.ExtraControlsSettings.LoadSettings();
        }

        /// <summary>
        /// Rewrites each row's label from its stored localisation key. Rows whose GameObject is
        /// gone are skipped.
        /// </summary>
        void RefreshLocalizedStrings()
        {
            for (int i = 0; i < _rows.Count; i++)
            {
                var go = _rows[i].go;
                if (go != null)
                {
                    var tmp = go.transform.GetComponentInChildren<TextMeshProUGUI>();
                    tmp.text = _localisedStrings.GetString(_rows[i].localisationKey);
                }
            }
        }
        
        /// <summary>
        /// In keyboard mode, the keyboard or mouse becoming active changes nothing. Any other
        /// change, and every change in controller mode, reselects the controller and redraws unless
        /// a bind is running.
        /// </summary>
        void OnActiveControllerChanged(ActiveControllerChangedEvent evt)
        {
            if (_keyboardMode && (evt.ActiveController.type == ControllerType.Keyboard || evt.ActiveController.type == ControllerType.Mouse))
            {
                return;
            }
            
            // Avoid unnecessary redraws or changing of controller map mode while we're binding
            // Otherwise we'll be setting the current controller maps mode unnecessarily
            if (_isBinding)
            {
                return;
            }
            
            UpdateSelectedController();
        }
        
        /// <summary>
        /// One element map to delete later, paired with the map that owns it.
        /// </summary>
        private struct TargetMapping
        {
            public ControllerMap controllerMap;
            public int actionElementMapId;
        }

        /// <summary>
        /// Per-row state: the action and range passed to the mappers, the button that RedrawUI
        /// fills, the label key, and the element map id currently shown.
        /// </summary>
        private class Row
        {
            public InputAction action;
            public AxisRange actionRange;
            public InputActionType inputType;

            public ControlRebindingButton button;
            public GameObject go;
            public string localisationKey;
            /// <summary>
            /// -1 means no binding was found. The press listener reads this at call time, so
            /// updating it retargets that listener.
            /// </summary>
            public int actionElementMapId = -1;
            public bool pressListenerAdded;
        }
    }
}
