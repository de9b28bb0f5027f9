// Stand-in for the engine's driven rect tracker: recording a driven rect drives nothing.
namespace UnityEngine
{
    public partial struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties) { }
    }
}
