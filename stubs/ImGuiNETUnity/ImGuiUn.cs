// Stand-in for the engine binding's ImGuiUn: the Layout event the debug windows hook into.
using System;

namespace ImGuiNET
{
    public static class ImGuiUn
    {
        /// <summary>Raised once per ImGui frame, between NewFrame and Render.</summary>
        public static event Action Layout;

        internal static void DoLayout() => Layout?.Invoke();
    }
}
