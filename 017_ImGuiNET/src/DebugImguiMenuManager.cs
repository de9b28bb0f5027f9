/*
 * Persistent singleton that decides each frame whether ImGui runs and whether the game keeps its
 * input. Update first toggles menus from keyboard chords, then ORs the visibility of every
 * registered menu with the mobile selector's state. That single flag drives the DearImGui
 * component, cursor and EventSystem capture, Rewired keyboard capture and scaling. Each capture
 * keeps a flag or set recording what it took from the game so it can hand back exactly that once
 * menus close. It also builds meshes and a transparent material on demand to draw debug spheres
 * and cubes.
 */
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using UnityEngine.EventSystems;

using ImGuiNET;
using ImGuiNET.Unity;
using Rewired;

using MIVAREX.Utility;

public partial class DebugImguiMenuManager : Singleton<DebugImguiMenuManager> {

    /// <summary>
    /// DontDestroyOnLoad keeps the manager, its registered menus and its capture flags alive across
    /// scene loads.
    /// </summary>
    private void Awake() {
        _imGuiComponent = GetComponent<DearImGui>();

        DontDestroyOnLoad( gameObject );

        // pre-emptively inject the clientdebugmenumanager in case we're the first to run
        BrisaRa.ClientDebugMenuManager.InjectInstance( new ClientDebugMenuManagerImplementation() );
    }

    private void Update() {
        // Toggling runs before the visibility check so a hotkey press reaches the ImGui component
        // and input capture in the same frame.
        ToggleDebugMenusFromInput();

        // enable imgui and its menus if any of our widget menus are visible
        bool isAnyDebugMenuVisible = false;
        // Only enabled menus are in this list, because menus register in OnEnable and deregister
        // in OnDisable.
        foreach ( var existingDebugMenu in _existingDebugMenus ) {
            isAnyDebugMenuVisible |= existingDebugMenu.IsVisible;
        }
        isAnyDebugMenuVisible |= _isMobileMenuSelectorOpen;

        UpdateImGuiComponent( isAnyDebugMenuVisible );
        UpdateMouseInputCapture( isAnyDebugMenuVisible );
        UpdateKeyboardInputCapture( isAnyDebugMenuVisible );

        // choose and apply scale if necessary
        if ( isAnyDebugMenuVisible )
            ChooseAndApplyScalingSettings();
    }


    /// <summary>
    /// Sets the camera on the ImGui component as well as whether or not it's enabled, based on visibility of the debug menu
    /// </summary>
    private void UpdateImGuiComponent( bool isAnyDebugMenuVisible ) {
        if ( isAnyDebugMenuVisible ) {
            var mainCamera = Camera.main;
            // Work happens only when the main camera changes. The component is switched off around
            // the reflective write to its private _camera field and stays off if there is no main
            // camera; _lastCamera still records null, so a camera that appears later is picked up.
            if ( mainCamera != _lastCamera ) {
                _imGuiComponent.enabled = false;

                if ( mainCamera ) {
                    typeof(DearImGui).GetField( "_camera", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( _imGuiComponent, mainCamera );
                    _imGuiComponent.enabled = true;
                }

                _lastCamera = mainCamera;
            }
        }
        else {
            // Clearing _lastCamera forces the camera to be reapplied the next time a menu opens.
            // Keyboard control is handed back here as well when the component is turned off.
            _lastCamera = null;
            if ( _imGuiComponent.enabled ) {
                _imGuiComponent.enabled = false;
                if ( _hasDisabledGameKeyboardControls ) {
                    ReInput.controllers.Keyboard.enabled = true;
                    _hasDisabledGameKeyboardControls = false;
                }
            }
        }
    }

    /// <summary>
    /// Sets whether or not the cursor is locked, and whether or not the EventSystem gets enabled
    /// </summary>
    private void UpdateMouseInputCapture( bool isAnyDebugMenuVisible ) {
        // handle mouse controls disable for game map

        // lock mouse if the game wants this
        if ( isAnyDebugMenuVisible ) {
            // The flag is set only if the game had some lock, and stays set across frames after
            // the unlock; on close the cursor is relocked as Locked whatever the earlier mode was.
            if ( Cursor.lockState != CursorLockMode.None )
                _hasDisabledGameCursorLock = true;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        else if ( _hasDisabledGameCursorLock ) {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            _hasDisabledGameCursorLock = false;
        }

        // enable/disable event system
        bool shouldBeFocused =
            isAnyDebugMenuVisible
            && ( ImGui.IsAnyItemFocused() || ImGui.IsAnyItemActive() || ImGui.IsWindowFocused( ImGuiFocusedFlags.AnyWindow ) );
        // The camera input reset is broadcast on every frame ImGui holds focus.
        if ( shouldBeFocused ) {
            Events.Broadcaster.Instance.Broadcast( new ResetPlayerCameraInput() );

            // Scanning only when the set is empty means one FindObjectsOfType per focus period;
            // only systems that were enabled are recorded, so restoring never enables one the game
            // had switched off itself.
            if ( _disabledEventSystems.Count == 0 ) {
                // kind of hacky
                EventSystem[] eventSystems = FindObjectsOfType<EventSystem>();
                foreach ( var eventSystem in eventSystems ) {
                    if ( eventSystem.enabled ) {
                        eventSystem.enabled = false;
                        _disabledEventSystems.Add( eventSystem );
                    }
                }
            }
        }
        else {
            // Event systems destroyed meanwhile, for example by a scene change, compare equal to
            // null and are skipped.
            foreach ( var disabledEventSystem in _disabledEventSystems ) {
                if ( disabledEventSystem != null )
                    disabledEventSystem.enabled = true;
            }
            _disabledEventSystems.Clear();
        }
    }

    /// <summary>
    /// Sets whether or not the game's keyboard input is enabled
    /// </summary>
    private void UpdateKeyboardInputCapture( bool isAnyDebugMenuVisible ) {
        // The keyboard is taken from the game only while an ImGui item is active, such as a text
        // field being edited, so game keys still work while a menu is merely open.
        if ( isAnyDebugMenuVisible && ImGui.IsAnyItemActive() ) {
            if ( !_hasDisabledGameKeyboardControls ) {
                ReInput.controllers.Keyboard.enabled = false;
                _hasDisabledGameKeyboardControls = true;
            }
        }
        else if ( _hasDisabledGameKeyboardControls ) {
            ReInput.controllers.Keyboard.enabled = true;
            _hasDisabledGameKeyboardControls = false;
        }
    }


    /// <summary>
    /// Toggle menu visibility when desired hotkeys are pressed
    /// </summary>
    private void ToggleDebugMenusFromInput() {
        if ( ReInput.isReady ) {
            var keyboard = ReInput.controllers.Keyboard;
            // A trigger fires when any of its keys went down this frame while every non-None key
            // is held. Example: A=LeftControl, B=D, C=None fires on pressing D with Control held,
            // or Control with D held, but not on D alone.
            foreach ( var menuTrigger in _menuTriggers ) {
                bool hasPressed = false;
                bool hasAllKeysHeld = true;

                hasPressed |= keyboard.GetKeyDown( menuTrigger.KeyCodeA );
                hasPressed |= keyboard.GetKeyDown( menuTrigger.KeyCodeB );
                hasPressed |= keyboard.GetKeyDown( menuTrigger.KeyCodeC );

                hasAllKeysHeld &= keyboard.GetKey( menuTrigger.KeyCodeA ) || menuTrigger.KeyCodeA == KeyCode.None;
                hasAllKeysHeld &= keyboard.GetKey( menuTrigger.KeyCodeB ) || menuTrigger.KeyCodeB == KeyCode.None;
                hasAllKeysHeld &= keyboard.GetKey( menuTrigger.KeyCodeC ) || menuTrigger.KeyCodeC == KeyCode.None;

                if ( hasPressed && hasAllKeysHeld ) {
                    menuTrigger.DebugMenu.IsVisible = !menuTrigger.DebugMenu.IsVisible;
                }
            }
        }
    }

    /// <summary>
    /// Serialized hotkey chord for one menu; Name labels its button in the mobile selector, and
    /// unused key slots are meant to be KeyCode.None so they count as held.
    /// </summary>
    [System.Serializable]
    private struct MenuTrigger {
        [SerializeField]
        public string Name;

        [SerializeField]
        public DebugImguiMenuBase DebugMenu;

        [SerializeField]
        public KeyCode KeyCodeA;

        [SerializeField]
        public KeyCode KeyCodeB;

        [SerializeField]
        public KeyCode KeyCodeC;
    }
    [SerializeField]
    private MenuTrigger[] _menuTriggers;

    /// <summary>
    /// Fetched in Awake from the same GameObject; the update methods use it without a null check.
    /// </summary>
    private DearImGui _imGuiComponent;

    /// <summary>
    /// Tell the main component that a new debug menu is now enabled
    /// </summary>
    public static void RegisterEnabledDebugMenu( DebugImguiMenuBase debugMenu ) {
        // Called from each menu's OnEnable and OnDisable. The list is static, so it is shared by
        // every manager and works even if a menu enables before the manager wakes.
        _existingDebugMenus.Add( debugMenu );
    }
    /// <summary>
    /// Tell the main component that a debug menu is now disabled
    /// </summary>
    public static void DeregisterEnabledDebugMenu( DebugImguiMenuBase debugMenu ) {
        _existingDebugMenus.Remove( debugMenu );
    }

    private static List<DebugImguiMenuBase> _existingDebugMenus = new List<DebugImguiMenuBase>();


    private bool _isMobileMenuSelectorOpen {
        get => _internalIsMobileMenuSelectorOpen;
        // Each assignment adds or removes DrawMobileMenuSelector on ImGuiUn.Layout, and Update
        // reads this property so the selector alone keeps ImGui enabled.
        set {
            _internalIsMobileMenuSelectorOpen = value;
            if ( value ) {
                ImGuiUn.Layout += DrawMobileMenuSelector;
            }
            else {
                ImGuiUn.Layout -= DrawMobileMenuSelector;
            }
        }
    }

    /// <summary>
    /// Main menu for selecting available menus (meant for mobile)
    /// </summary>
    private void DrawMobileMenuSelector() {
        // windowPosition is half the display and serves as the window size; the position subtracts
        // half of it from the centre. Example: 1920x1080 gives a 960x540 window at (480,270).
        var windowSize = new Vector2( ImGui.GetIO().DisplaySize.X, ImGui.GetIO().DisplaySize.Y );
        var windowPosition = windowSize * 0.5f;

        ImGui.SetNextWindowSize( windowPosition, ImGuiCond.Appearing );
        ImGui.SetNextWindowPos( windowSize / 2f - windowPosition / 2f, ImGuiCond.Appearing );
        ImGui.Begin( "Debug Menus" );

        // Half the display height is split among the triggers plus Close, minus 40. Example: 540
        // with three triggers gives 540/4-40=95 pixels per button.
        var buttonSize = new Vector2( ImGui.GetContentRegionAvail().X, windowPosition.y / ( _menuTriggers.Length + 1 ) - 40f );
        foreach ( var menuTrigger in _menuTriggers ) {
            if ( ImGui.Button( menuTrigger.Name, buttonSize ) ) {
                // Picking a menu toggles it and closes the selector in one step.
                menuTrigger.DebugMenu.IsVisible = !menuTrigger.DebugMenu.IsVisible;
                _isMobileMenuSelectorOpen = false;
            }
        }

        if ( ImGui.Button( "Close", buttonSize ) ) {
            _isMobileMenuSelectorOpen = false;
        }

        ImGui.End();
    }
    private bool _internalIsMobileMenuSelectorOpen = false;


    #region Scaling business

    [Header( "Screen Scaling" )]
    [SerializeField, Tooltip( "How much to scale the menus by default" )]
    private float _defaultScale = 1f;

    [SerializeField, Tooltip( "How much to scale the menus when looking through Unity Remote's terrifyingly pixelated lens" )]
    private float _defaultUnityRemoteScale = 2f;

    [SerializeField, Tooltip( "How much to scale the menus by default on mobile" )]
    private float _defaultMobileScale = 2f;

    /// <summary>
    /// The default curve returns 1 for DPI 0 through 600, so DPI changes nothing until the curve is
    /// edited.
    /// </summary>
    [SerializeField, Tooltip( "How much to multiply the scale as DPI increases (x=DPI y=scale multiplier)" )]
    private AnimationCurve _dpiScaleMultiplier = AnimationCurve.Linear( 0f, 1f, 600f, 1f );

    [SerializeField, Tooltip( "The default scrollbar size at scale=1" )]
    private float _defaultScrollbarSize = 14f;

    private bool _isUnityRemoteConnected = false;
    /// <summary>
    /// Menus read this in SetScaledWindowDimensions to multiply their window sizes.
    /// </summary>
    public float CurrentScale { get; private set; }
    private bool _haveScalingSettingsAppliedSuccessfully = false;

    #endregion Scaling business

    #region Input handling

    [Header( "Menus and Controls" )]

    // (could also be used as a way to activate the debug menus on mobile)
    [SerializeField] private float _mobileTapReleaseThresholdMs = 200f;
    [SerializeField] private int _mobileTapNumFingers = 3;

    /// <summary>
    /// Holds only the event systems this manager switched off, so restoring touches nothing else.
    /// </summary>
    private HashSet<EventSystem> _disabledEventSystems = new HashSet<EventSystem>();
    private bool _hasDisabledGameCursorLock = false;
    private bool _hasDisabledGameKeyboardControls = false;

    private bool _isTapOccurring = false;
    private float _tapStartTime = 0f;

    #endregion Input handling

    #region Utility methods that should be in an implementation file or something

    /// <summary>
    /// Takes the renderer's material from a throwaway plane, then destroys the plane and keeps the
    /// material. The blend properties switch it to alpha blending with depth writes off, and queue
    /// 3000 is Unity's Transparent queue. The property block lets each draw set its own colour
    /// without changing the material.
    /// </summary>
    private void GenerateDebugShapeMaterial() {
        if ( !_debugShapeMaterial ) {
            var primitive = GameObject.CreatePrimitive( PrimitiveType.Plane );
            _debugShapeMaterial = primitive.GetComponent<MeshRenderer>().material;

            // swap to transparent blend mode
            // based off https://docs.unity3d.com/ScriptReference/Material.html
            _debugShapeMaterial.SetFloat( "_Mode", 2 );
            _debugShapeMaterial.SetInt( "_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha );
            _debugShapeMaterial.SetInt( "_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha );
            _debugShapeMaterial.SetInt( "_ZWrite", 0 );
            _debugShapeMaterial.EnableKeyword( "_ALPHABLEND_ON" );
            _debugShapeMaterial.DisableKeyword( "_ALPHATEST_ON" );
            _debugShapeMaterial.DisableKeyword( "_ALPHAPREMULTIPLY_ON" );
            _debugShapeMaterial.renderQueue = 3000;

            _debugShapeMaterialProperties = new MaterialPropertyBlock();

            Destroy( primitive );
        }
    }

    public void DrawDebugSphere( Vector3 position, float scale, Color color ) {
        // create a sphere to draw
        if ( !_sphereMesh || !_debugShapeMaterial ) {
            var primitive = GameObject.CreatePrimitive( PrimitiveType.Sphere );
            _sphereMesh = primitive.GetComponent<MeshFilter>().mesh;

            if ( !_debugShapeMaterial ) {
                GenerateDebugShapeMaterial();
            }

            Destroy( primitive );
        }

        // pass 0 is the transparent pass
        if ( _debugShapeMaterial && _sphereMesh ) {
            // Graphics.DrawMesh draws only for the current frame, so callers must call this on
            // every frame the shape should show.
            _debugShapeMaterial.SetPass( 0 );
            _debugShapeMaterialProperties.SetColor( "_Color", color );
            Graphics.DrawMesh( _sphereMesh, Matrix4x4.TRS( position, Quaternion.identity, Vector3.one * scale ), _debugShapeMaterial, 0, null, 0, _debugShapeMaterialProperties );
        }
    }

    public void DrawDebugCube( Vector3 position, Vector3 dimensions, Color color ) {
        // create a cube to draw
        if ( !_cubeMesh ) {
            var primitive = GameObject.CreatePrimitive( PrimitiveType.Cube );
            _cubeMesh = primitive.GetComponent<MeshFilter>().mesh;

            if ( !_debugShapeMaterial ) {
                GenerateDebugShapeMaterial();
            }

            Destroy( primitive );
        }

        // pass 0 is the transparent pass
        if ( _debugShapeMaterial && _cubeMesh ) {
            _debugShapeMaterial.SetPass( 0 );
            _debugShapeMaterialProperties.SetColor( "_Color", color );
            // The dimensions act as the scale, so the unit cube becomes a box of exactly those
            // sizes centred on position.
            Graphics.DrawMesh( _cubeMesh, Matrix4x4.TRS( position, Quaternion.identity, dimensions ), _debugShapeMaterial, 0, null, 0, _debugShapeMaterialProperties );
        }
    }

    /// <summary>
    /// _lastCamera is the camera last given to the ImGui component; the meshes, material and
    /// property block are built on first use by the debug shape methods and reused afterwards.
    /// </summary>
    Camera _lastCamera;
    Mesh _sphereMesh;
    Mesh _cubeMesh;
    Material _debugShapeMaterial;
    MaterialPropertyBlock _debugShapeMaterialProperties;

    #endregion Utility methods that should be in an implementation file or something
}
