// Stand-in for the debug panel's entry point: one debug service that keeps the panel's visibility, its option containers and pinned categories in memory; no panel is drawn.
using System;
using System.Collections.Generic;
using SRDebugger.Services;

public static class SRDebug
{
    private static DebugService s_Instance;

    public static bool HasInstance => s_Instance != null;

    public static IDebugService Instance => s_Instance ??= new DebugService();

    private sealed class DebugService : IDebugService
    {
        private readonly List<object> _optionContainers = new List<object>();
        private readonly HashSet<string> _pinnedCategories = new HashSet<string>();

        public bool IsDebugPanelVisible { get; private set; }

        public event Action<bool> PanelVisibilityChanged;

        /// <summary>
        /// The requireEntryCode argument is ignored here; SRDebugger asks for its entry code before
        /// opening when that option is enabled.
        /// </summary>
        public void ShowDebugPanel(bool requireEntryCode = true) => SetVisible(true);

        public void HideDebugPanel() => SetVisible(false);

        public void AddOptionContainer(object container) => _optionContainers.Add(container);

        public void RemoveOptionContainer(object container) => _optionContainers.Remove(container);

        public void PinAllOptions(string category) => _pinnedCategories.Add(category);

        public void UnpinAllOptions(string category) => _pinnedCategories.Remove(category);

        private void SetVisible(bool visible)
        {
            if (IsDebugPanelVisible == visible) return;
            IsDebugPanelVisible = visible;
            PanelVisibilityChanged?.Invoke(visible);
        }
    }
}
