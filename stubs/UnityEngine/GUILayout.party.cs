// Stand-in: layout helpers the party debug overlay calls (no drawing).
using System;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption(float width) { Width = width; }
        internal float Width { get; }
    }

    public static partial class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption(width);
        /// <summary>
        /// Never reports a click, unlike Unity, which returns true on the frame the button is
        /// clicked.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) => scrollPosition;

        public sealed class HorizontalScope : IDisposable
        {
            public HorizontalScope() { BeginHorizontal(); }
            public void Dispose() { EndHorizontal(); }
        }
    }
}
