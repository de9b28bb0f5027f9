// Stand-in for the engine's GUI style states (continued): each state's background and text colour are held.
namespace UnityEngine
{
    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public partial class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
}
