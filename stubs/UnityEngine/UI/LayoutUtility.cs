// Stand-in for the engine's layout queries: a rect's min, preferred and flexible size on an axis,
// the largest value its layout elements give (a negative value means unset).
namespace UnityEngine.UI
{
    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) =>
            GetLayoutProperty(rect, axis, e => e.minWidth, e => e.minHeight, 0f);

        public static float GetPreferredSize(RectTransform rect, int axis) =>
            Mathf.Max(GetMinSize(rect, axis), GetLayoutProperty(rect, axis, e => e.preferredWidth, e => e.preferredHeight, 0f));

        public static float GetFlexibleSize(RectTransform rect, int axis) =>
            GetLayoutProperty(rect, axis, e => e.flexibleWidth, e => e.flexibleHeight, 0f);

        private static float GetLayoutProperty(RectTransform rect, int axis, System.Func<ILayoutElement, float> width, System.Func<ILayoutElement, float> height, float defaultValue)
        {
            if (rect == null) return 0f;
            float result = defaultValue;
            foreach (ILayoutElement element in rect.GetComponents<ILayoutElement>())
            {
                float value = axis == 0 ? width(element) : height(element);
                if (value >= 0f) result = Mathf.Max(result, value);
            }
            return result;
        }
    }
}
