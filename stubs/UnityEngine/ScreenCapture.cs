// Stand-in for the engine's screen capture: nothing is rendered, so no image is written.
namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) { }
    }
}
