using System;
using UnityEngine;

using ImGuiNET;

public partial class DebugImguiMenuManager {

    /// <summary>
    /// Picks the menu scale for this device (mobile, Unity Remote or default, times the DPI
    /// multiplier) and applies it to ImGui's font and scrollbar size. Applied again only when the
    /// scale changes; without an ImGui context nothing is applied and the next call tries again.
    /// </summary>
    private void ChooseAndApplyScalingSettings() {
        float scale = Application.isMobilePlatform ? _defaultMobileScale
            : _isUnityRemoteConnected ? _defaultUnityRemoteScale
            : _defaultScale;
        scale *= _dpiScaleMultiplier.Evaluate( Screen.dpi );

        if ( _haveScalingSettingsAppliedSuccessfully && Mathf.Approximately( scale, CurrentScale ) )
            return;

        if ( ImGui.GetCurrentContext() == IntPtr.Zero )
            return;

        ImGui.GetIO().FontGlobalScale = scale;
        ImGui.GetStyle().ScrollbarSize = _defaultScrollbarSize * scale;
        CurrentScale = scale;
        _haveScalingSettingsAppliedSuccessfully = true;
    }
}
