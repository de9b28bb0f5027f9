// Stand-in: making a camera the current render camera is rendering work, so nothing is drawn.
namespace UnityEngine
{
    public partial class Camera
    {
        public static void SetupCurrent(Camera cur) { }
    }
}
