using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    /// <summary>
    /// Resizes a RectTransform to fit the size of its content.
    /// </summary>
    /// <remarks>
    /// The RectTransform's size can be controlled horizontally and/or vertically by the ContentSizeFitter.
    ///
    /// Content size fitting can be controlled on a per axis basis, and based on the minimum size and/or the preferred size of the children layout elements inside the UI.
    /// For example if you have a Text child element of the RectTransform and set the ContentSizeFitter to use the preferred size both horizontally and vertically, the RectTransform will be resized to exactly fit the Text.
    ///
    /// Driven properties: This component drives the sizeDelta property of the RectTransform and will automatically update it when needed according to the ContentSizeFitter.
    /// </remarks>
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    public class CustomContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        /// <summary>
        /// Unconstrained leaves the axis alone; MinSize and PreferredSize take the children's
        /// layout min or preferred size.
        /// </summary>
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize,
        }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

        /// <summary>
        /// The cap is applied to both axes, not just width, whenever it is enabled.
        /// </summary>
        [HeaderAttribute("Constraints")]
        [SerializeField] private bool _enableMaxWidthConstraint;
        [SerializeField] private float _maxWidth;

        /// <summary>
        /// The fit mode to use to determine the width.
        /// </summary>
        public FitMode horizontalFit { get { return m_HorizontalFit; } set { if (SetPropertyUtility.SetStruct(ref m_HorizontalFit, value)) SetDirty(); } }

        /// <summary>
        /// The fit mode to use to determine the height.
        /// </summary>
        public FitMode verticalFit { get { return m_VerticalFit; } set { if (SetPropertyUtility.SetStruct(ref m_VerticalFit, value)) SetDirty(); } }

        [NonSerialized] private RectTransform m_Rect;
        /// <summary>
        /// Cached lazily because RequireComponent guarantees the RectTransform exists and it never
        /// changes.
        /// </summary>
        private RectTransform rectTransform
        {
            get
            {
                if (m_Rect == null)
                    m_Rect = GetComponent<RectTransform>();
                return m_Rect;
            }
        }

        private DrivenRectTransformTracker m_Tracker;
        
        protected CustomContentSizeFitter() {}

        #region MonoBehaviour Methods

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnDisable()
        {
            // Releasing the driven properties lets the size be edited again while the component is
            // off; the rebuild lets the parent layout react.
            m_Tracker.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            // A size change from outside is re-fitted on the next layout pass.
            SetDirty();
        }

        #endregion

        #region ILayoutSelfController implementation

        private void HandleSelfFittingAlongAxis(int axis)
        {
            FitMode fitting = (axis == 0 ? horizontalFit : verticalFit);
            if (fitting == FitMode.Unconstrained)
            {
                // Keep a reference to the tracked transform, but don't control its properties:
                m_Tracker.Add(this, rectTransform, DrivenTransformProperties.None);
                return;
            }

            m_Tracker.Add(this, rectTransform, (axis == 0 ? DrivenTransformProperties.SizeDeltaX : DrivenTransformProperties.SizeDeltaY));
            float size = 0.0f;
            if (fitting == FitMode.MinSize)
            {
                // Reads m_Rect directly; this is set because rectTransform was already used on the
                // line above.
                size = LayoutUtility.GetMinSize(m_Rect, axis);
            }
            else
            {
                size = LayoutUtility.GetPreferredSize(m_Rect, axis);
            }

            if (_enableMaxWidthConstraint)
            {
                // Example: a preferred size of 500 with _maxWidth 300 gives 300. With _maxWidth
                // left at 0 the size becomes 0.
                size = Mathf.Min(size, _maxWidth);
            }

            rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
        }

        /// <summary>
        /// Calculate and apply the horizontal component of the size to the RectTransform
        /// </summary>
        public virtual void SetLayoutHorizontal()
        {
            // The tracker is cleared only here, since the layout system calls horizontal before
            // vertical; clearing again in the vertical pass would drop the horizontal entry.
            m_Tracker.Clear();
            HandleSelfFittingAlongAxis(0);
        }

        /// <summary>
        /// Calculate and apply the vertical component of the size to the RectTransform
        /// </summary>
        public virtual void SetLayoutVertical()
        {
            HandleSelfFittingAlongAxis(1);
        }

        #endregion

        protected void SetDirty()
        {
            // Inactive objects are skipped; OnEnable calls SetDirty again once the component is
            // active.
            if (!IsActive())
                return;

            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }
    }

    
    internal static class SetPropertyUtility
    {
        /// <summary>
        /// Returns true only when the value actually changed, so equal assignments do not trigger a
        /// rebuild.
        /// </summary>
        public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
        {
            if (EqualityComparer<T>.Default.Equals(currentValue, newValue))
                return false;

            currentValue = newValue;
            return true;
        }
    }
}
