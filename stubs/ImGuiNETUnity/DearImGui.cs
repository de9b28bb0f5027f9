// Stand-in for the engine binding's DearImGui component: owns an ImGui context and, while enabled,
// runs one ImGui frame per Update (display size from the screen, the Layout listeners in between);
// the frame's draw data is not rendered.
using System;
using UnityEngine;

namespace ImGuiNET.Unity
{
    public class DearImGui : MonoBehaviour
    {
        [SerializeField] private Camera _camera;

        private IntPtr _context;

        private void Awake()
        {
            // Made on Awake so ImGui queries on a current context work even while the component is off.
            _context = ImGui.CreateContext();
            ImGui.SetCurrentContext(_context);
            ImGuiIOPtr io = ImGui.GetIO();
            io.Fonts.AddFontDefault();
            io.Fonts.GetTexDataAsRGBA32(out IntPtr _, out int _, out int _);
            io.Fonts.SetTexID((IntPtr)1);
        }

        private void Update()
        {
            ImGui.SetCurrentContext(_context);
            ImGuiIOPtr io = ImGui.GetIO();
            io.DisplaySize = new System.Numerics.Vector2(Mathf.Max(1, Screen.width), Mathf.Max(1, Screen.height));
            io.DeltaTime = Time.unscaledDeltaTime > 0f ? Time.unscaledDeltaTime : 1f / 60f;
            ImGui.NewFrame();
            try
            {
                ImGuiUn.DoLayout();
            }
            finally
            {
                ImGui.Render();
            }
        }

        private void OnDestroy()
        {
            if (_context != IntPtr.Zero)
            {
                ImGui.DestroyContext(_context);
                _context = IntPtr.Zero;
            }
        }
    }
}
