// Stand-in for the engine's immediate-mode GUI: the box overload that takes plain text; nothing is drawn.
namespace UnityEngine
{
    public static partial class GUI
    {
        public static void Box(Rect position, string text) { }
    }
}
