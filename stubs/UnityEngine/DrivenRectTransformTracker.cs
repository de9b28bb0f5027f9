// Stand-in for the engine's record of which rect transforms a layout drives: the stand-in drives
// none, so clearing has nothing to release.
namespace UnityEngine
{
    public partial struct DrivenRectTransformTracker
    {
        public void Clear() { }
    }
}
