// Stand-in for Standard Assets' CrossPlatformInputManager: no virtual input device exists here, so no button is ever pressed.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name) => false;
    }
}
