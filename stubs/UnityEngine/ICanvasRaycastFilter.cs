// Stand-in for the engine's ICanvasRaycastFilter: a UI component that decides whether a screen point hits it.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
