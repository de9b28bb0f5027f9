// Stand-in for the engine's animator utility: optimising a character's transform hierarchy is a rendering-side
// saving, so the hierarchy is left as it is.
namespace UnityEngine
{
    public static class AnimatorUtility
    {
        public static void OptimizeTransformHierarchy(GameObject go, string[] exposedTransforms) { }
        public static void DeoptimizeTransformHierarchy(GameObject go) { }
    }
}
