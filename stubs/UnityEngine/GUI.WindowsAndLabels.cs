// Stand-in for the engine's immediate-mode GUI (continued): windows run their contents and keep their rectangle,
// sliders keep their value, labels and boxes draw nothing.
namespace UnityEngine
{
    public class GUIContent
    {
        public static GUIContent none { get; } = new GUIContent();
    }

    public static partial class GUI
    {
        public delegate void WindowFunction(int id);

        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { }

        /// <summary>Runs the window's contents and hands back its rectangle (nothing moves it).</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func(id);
            return clientRect;
        }

        public static void DragWindow(Rect position) { }
    }

    public static partial class GUILayout
    {
        public static float HorizontalSlider(float value, float leftValue, float rightValue) => value;
    }
}
