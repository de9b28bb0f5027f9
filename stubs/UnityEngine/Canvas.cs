// Stand-in for the engine's Canvas: the root canvas is the topmost canvas above it.
namespace UnityEngine
{
    public sealed partial class Canvas : Behaviour
    {
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas => isRootCanvas ? this : transform.parent.GetComponentInParent<Canvas>().rootCanvas;
    }
}
