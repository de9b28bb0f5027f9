// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin): nothing is drawn,
// so buttons and toggles are never clicked and keep their state, scroll views keep their position.
namespace UnityEngine
{
    public partial class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Only font size, font style, rich text, word wrap and the normal state's background and
        /// text colour are copied; Unity's copy constructor takes every setting of the style.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            richText = other.richText;
            wordWrap = other.wordWrap;
            normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
        }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool richText { get; set; }
        public bool wordWrap { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle { fontSize = 12 };
        public GUIStyle textArea { get; } = new GUIStyle { fontSize = 12 };
    }

    public static partial class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
    }

    public static partial class GUILayout
    {
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
        public static void EndScrollView() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static bool Button(string text) => false;
        public static bool Toggle(bool value, string text, GUIStyle style) => value;
        public static void Label(string text) { }
        public static string TextArea(string text, GUIStyle style) => text;
    }
}
