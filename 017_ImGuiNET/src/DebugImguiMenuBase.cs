/*
 * Base behaviour for debug windows drawn with ImGui. Enabling a menu registers it in the manager's
 * static list, which the manager polls each frame to decide whether ImGui and input capture are
 * on. IsVisible attaches or detaches the overridable OnImGuiUpdate on ImGuiUn.Layout, so
 * subclasses draw only while shown. The helpers size windows by the manager's scale, pick players
 * from a dropdown, and pass debug shape drawing on to the manager.
 */
using UnityEngine;

using ImGuiNET;

public class DebugImguiMenuBase : MonoBehaviour {

    /// <summary>
    /// Prefers a manager on the same GameObject and falls back to any in the scene; if neither
    /// exists, _menuManager stays null and the debug shape helpers do nothing.
    /// </summary>
    protected virtual void Awake() {
        _menuManager = GetComponent<DebugImguiMenuManager>();
        if ( _menuManager == null ) {
            _menuManager = FindObjectOfType<DebugImguiMenuManager>();
        }
    }

    protected virtual void OnEnable() {
        DebugImguiMenuManager.RegisterEnabledDebugMenu( this );
    }

    protected virtual void OnDisable() {
        DebugImguiMenuManager.DeregisterEnabledDebugMenu( this );

        // Unsubscribes and clears the field directly rather than through IsVisible, so a
        // re-enabled menu always starts hidden and no layout handler is left behind.
        ImGuiUn.Layout -= OnImGuiUpdate;
        _isVisible = false;
    }


    public bool IsVisible {
        get { return _isVisible; }
        set {
            // Subscribing only on an actual change keeps OnImGuiUpdate attached at most once
            // through this setter, so setting true twice does not draw the window twice.
            if ( value != _isVisible ) {
                if ( value ) {
                    ImGuiUn.Layout += OnImGuiUpdate;
                }
                else {
                    ImGuiUn.Layout -= OnImGuiUpdate;
                }

                _isVisible = value;
            }
        }
    }


    protected virtual void OnImGuiUpdate() {}


    /// <summary>
    /// Sets the position and dimensions of the current ImGui widget, corrected for the current screen's DPI
    /// </summary>
    protected void SetScaledWindowDimensions( Vector2 position, Vector2 size, ImGuiCond condition = ImGuiCond.Appearing ) {
        // Scaling and clamping only happen when a manager sits on this same GameObject. Example:
        // size (400,300) at scale 2 becomes (800,600); with position.y 700 on a 1080-high screen,
        // 600+700 overflows, so y moves to max(1080-600,0)=480.
        if ( TryGetComponent( out DebugImguiMenuManager menuManager ) ) {
            size *= menuManager.CurrentScale;

            if ( size.y + position.y > Screen.height ) {
                position.y = Mathf.Max( Screen.height - size.y, 0f );
                size.y = Mathf.Min( size.y, Screen.height );
            }
            if ( size.x + position.x > Screen.width ) {
                position.x = Mathf.Max( Screen.width - size.x, 0f );
                size.x = Mathf.Min( size.x, Screen.width );
            }
        }

        // Both calls affect only the next ImGui.Begin, so this must run just before the window is
        // opened.
        ImGui.SetNextWindowPos( position, condition );
        ImGui.SetNextWindowSize( size, condition );
    }


    /// <summary>
    /// Draws an ImGui dropdown that selects from existing players
    /// </summary>
    protected void DrawPlayerSelectorDropdown( string previewValue, ref FallGuysCharacterController fgcc ) {
        // The ref is written back from this copy, so fgcc stays unchanged unless a row is picked
        // this frame.
        FallGuysCharacterController selectedFgcc = fgcc;
        var previewPlayerName = fgcc ? GetPlayerNameForDropdown( fgcc ) : previewValue;
        if ( ImGui.BeginCombo( "", previewPlayerName ) ) {
            foreach ( var playerNetObject in FG.Common.GameStateView.Instance.GetNetObjectManager.PlayerNetObjects ) {
                // Pushing the NetID keeps row IDs distinct when two players share a display name.
                ImGui.PushID( playerNetObject.NetID.ToString() );
                if ( ImGui.Selectable( GetPlayerNameForDropdown( playerNetObject.FGCharacterController ) ) ) {
                    selectedFgcc = playerNetObject.FGCharacterController;
                }
                ImGui.PopID();
            }
            ImGui.EndCombo();
        }

        fgcc = selectedFgcc;
    }

    protected string GetPlayerNameForDropdown( FallGuysCharacterController fgcc ) {
        // Unity's bool conversion also treats destroyed controllers as missing.
        return fgcc ? fgcc.name : "<none>";
    }

    protected string GetPlayerNameForDropdown( BrisaRa.NetworkPlayerDataClient client ) {
        return client != null
            ? client.playerKey + ( client.isBot ? " (bot)" : "" ) + ( client.isLocalPlayer ? " (you)" : "" )
            : "<none>";
    }


    protected void DrawDebugSphere( Vector3 position, float scale, Color color ) {
        if ( _menuManager != null ) {
            _menuManager.DrawDebugSphere( position, scale, color );
        }
    }

    protected void DrawDebugCube( Vector3 position, Vector3 dimensions, Color color ) {
        if ( _menuManager != null ) {
            _menuManager.DrawDebugCube( position, dimensions, color );
        }
    }


    private bool _isVisible = false;

    private DebugImguiMenuManager _menuManager;
}
