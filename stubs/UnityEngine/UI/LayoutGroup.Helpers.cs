// Stand-in for the engine's layout group helpers a custom group calls: the totals it records per
// axis, the start offset from padding and alignment, and placing a child from the top-left corner.
namespace UnityEngine.UI
{
    public abstract partial class LayoutGroup
    {
        protected DrivenRectTransformTracker m_Tracker;

        private Vector2 m_TotalMinSize;
        private Vector2 m_TotalPreferredSize;
        private Vector2 m_TotalFlexibleSize;

        protected float GetTotalMinSize(int axis) => m_TotalMinSize[axis];
        protected float GetTotalPreferredSize(int axis) => m_TotalPreferredSize[axis];
        protected float GetTotalFlexibleSize(int axis) => m_TotalFlexibleSize[axis];

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            m_TotalMinSize[axis] = totalMin;
            m_TotalPreferredSize[axis] = totalPreferred;
            m_TotalFlexibleSize[axis] = totalFlexible;
        }

        /// <summary>
        /// 0 for left/top, 0.5 for centre, 1 for right/bottom, read from the child alignment.
        /// </summary>
        protected float GetAlignmentOnAxis(int axis)
        {
            int alignment = (int)childAlignment;
            return axis == 0 ? (alignment % 3) * 0.5f : (alignment / 3) * 0.5f;
        }

        /// <summary>
        /// Leading padding plus the share of the space left over that the alignment puts before the
        /// children.
        /// </summary>
        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            float surplusSpace = rectTransform.rect.size[axis] - requiredSpace;
            return (axis == 0 ? padding.left : padding.top) + surplusSpace * GetAlignmentOnAxis(axis);
        }

        protected void SetChildAlongAxisWithScale(RectTransform rect, int axis, float pos, float scaleFactor)
        {
            SetChildAlongAxisWithScale(rect, axis, pos, rect != null ? rect.sizeDelta[axis] : 0f, scaleFactor);
        }

        /// <summary>
        /// The child is anchored to the top-left corner and placed pos from it (rightwards on x,
        /// downwards on y), taking its pivot and scale into account.
        /// </summary>
        protected void SetChildAlongAxisWithScale(RectTransform rect, int axis, float pos, float size, float scaleFactor)
        {
            if (rect == null) return;

            rect.anchorMin = Vector2.up;
            rect.anchorMax = Vector2.up;

            Vector2 sizeDelta = rect.sizeDelta;
            sizeDelta[axis] = size;
            rect.sizeDelta = sizeDelta;

            Vector2 anchoredPosition = rect.anchoredPosition;
            anchoredPosition[axis] = axis == 0
                ? pos + size * rect.pivot[axis] * scaleFactor
                : -pos - size * (1f - rect.pivot[axis]) * scaleFactor;
            rect.anchoredPosition = anchoredPosition;
        }
    }

    public abstract partial class HorizontalOrVerticalLayoutGroup
    {
        protected bool m_ChildForceExpandWidth = true;
        protected bool m_ChildForceExpandHeight = true;
        protected bool m_ChildControlWidth = true;
        protected bool m_ChildControlHeight = true;
        protected bool m_ChildScaleWidth;
        protected bool m_ChildScaleHeight;
    }
}
