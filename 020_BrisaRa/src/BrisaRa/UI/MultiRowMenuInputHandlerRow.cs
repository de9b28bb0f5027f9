/*
 * Keeps one horizontal row of menu buttons consistent for the multi-row menu handler. SetupRow
 * collects the child UIButtonMenuElement components and gives each active one an OptionIndex of
 * (row, position among active elements). It also caches the visible scroll width, which
 * ScrollToElement later compares element edges against. Callers then scroll the row by element or
 * by normalized position, and they can reorder, add or drop elements without rebuilding the row.
 * ScrollToElement also reads InitialPadding, and nothing in this class assigns it, so callers must
 * set it before scrolling.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    public class MultiRowMenuInputHandlerRow: MonoBehaviour
    {
        /// <summary>
        /// The order of this list is the row's element order. RepurposeElement renumbers from it,
        /// and ScrollToElement indexes into it.
        /// </summary>
        [SerializeField] protected List<UIButtonMenuElement> _rowElements;

        [SerializeField] protected ScrollRect _scrollRect;
        /// <summary>
        /// This field and _layoutGroup are only read when _scrollRect is assigned, so they must be
        /// assigned together with it.
        /// </summary>
        [SerializeField] RectTransform _scrollRectTransform;
        [SerializeField] LayoutGroup _layoutGroup;
        Tweener _scrollTweener;
        RectOffset _layoutPadding = null;

        /// <summary>
        /// Stays 0 until SetupScrolling runs with a scroll rect. With 0, any element edge past the
        /// centre triggers a scroll in ScrollToElement.
        /// </summary>
        protected float _scrollRectWidth = 0;

        public virtual void SetupRow(int rowIndex)
        {
            // The parameterless GetComponentsInChildren skips inactive children, so the list is
            // rebuilt from scratch with only what is active now.
            _rowElements = GetComponentsInChildren<UIButtonMenuElement>().ToList();
            SetRowIndex(rowIndex);
            SetupScrolling();
        }

        public virtual void SetRowIndex(int rowIndex)
        {
            if (_rowElements != null)
            {
                int elementInRowIndex = 0;

                // Only active elements advance the counter, so hidden ones leave no gap. For
                // example, A active, B inactive and C active give A (row,0) and C (row,1), and B
                // keeps whatever index it had.
                for (int i = 0; i < _rowElements.Count; i++)
                {
                    if (_rowElements[i].gameObject.activeSelf)
                    {
                        _rowElements[i].SetIndex(new MultiRowMenuInputHandler.OptionIndex(rowIndex, elementInRowIndex));
                        elementInRowIndex++;
                    }
                }
            }
        }

        public List<UIButtonMenuElement> RowElements
        {
            get { return _rowElements; }
        }

        public int VirtualIndex { get; set; }
        public int VirtualTotalElements { get; set; }

        public RectOffset InitialPadding { get; set; }

        public void SetupInput(Action<bool, MultiRowMenuInputHandler.OptionIndex> onMouseHover)
        {
            for (int i = 0; i < _rowElements.Count; i++)
            {
                _rowElements[i].SetMouseHoverCallback(onMouseHover);
            }
        }

        private void SetupScrolling()
        {
            if (_scrollRect != null)
            {
                this._layoutPadding = _layoutGroup.padding;
                // The width is measured once here. Later size changes are not picked up until
                // SetupRow runs again.
                _scrollRectWidth = _scrollRectTransform.rect.width;
            }
        }


        public void ScrollToElement(int elementIndex, bool tween = true, float tweenDuration = 0f, Ease ease = Ease.Linear)
        {
            if (_scrollRect == null)
                return;

            var element = this.RowElements[elementIndex];
            // Moves the element into the scroll rect's local space. The visible area is then
            // treated as running from -width/2 to +width/2 around that origin.
            var elementRelativePosition = _scrollRect.transform.InverseTransformPoint(element.transform.position);


            float width = element.GetComponent<RectTransform>().rect.width;

            // The right edge includes the padding. For example, view width 800, element x 380,
            // element width 100 and right padding 10 give 440 > 400, so the content moves left by
            // 40.
            float rightSide = elementRelativePosition.x + width / 2 + InitialPadding.right;

            if (rightSide > _scrollRectWidth / 2)
            {
                var to = rightSide - _scrollRectWidth / 2;
                var endposition = _scrollRect.content.anchoredPosition;

                // Moving the content left brings an element that overflows on the right into view.
                // The right-side check wins, so the left side is only tested when the right edge
                // fits.
                endposition.x -= to;

                if (tween)
                    _scrollRect.content.DOAnchorPos(endposition, tweenDuration).SetEase(ease);
                else
                    _scrollRect.content.anchoredPosition = endposition;
            }
            else
            {

                // For example, view width 800, element x -420, element width 100 and left padding
                // 10 give -480 < -400, so the content moves right by 80. An element already inside
                // both edges causes no movement.
                var leftSide = elementRelativePosition.x - width / 2 - InitialPadding.left;

                if (leftSide < -_scrollRectWidth / 2)
                {
                    //Current position of the element is outside from the scrollRect visible size
                    //Calculate the distance in the axis X of this element, with the start position of the ScrollRect
                    var to = (-_scrollRectWidth / 2) - (leftSide);

                    var endposition = _scrollRect.content.anchoredPosition;

                    endposition.x += to;

                    if (tween)
                        _scrollRect.content.DOAnchorPos(endposition, tweenDuration).SetEase(ease);
                    else
                        _scrollRect.content.anchoredPosition = endposition;
                }
            }

        }

        /// <summary>
        /// Moves one element to the end (true) or the start (false) of the list, then renumbers
        /// only the in-row position of every element from its list position. The row index is left
        /// untouched.
        /// </summary>
        public void RepurposeElement(int index, bool takeFromTopAppendToBottom)
        {
            if (_rowElements != null && _rowElements.Count > 0 && index < _rowElements.Count)
            {
                // The target is taken before removal. With 5 elements, index 0 and true, the
                // target is 4; after Remove leaves 4 items, Insert(4) appends the element.
                int targetIndex = takeFromTopAppendToBottom ? _rowElements.Count - 1 : 0;
                UIButtonMenuElement elementToRepurpose = _rowElements[index];
                _rowElements.Remove(elementToRepurpose);
                _rowElements.Insert(targetIndex, elementToRepurpose);
                for (int i = 0; i < _rowElements.Count; i++)
                {
                    _rowElements[i].SetElementInRowIndex(i);
                }
            }
        }

        public void AddActiveElement(UIButtonMenuElement newElement)
        {
            if (_rowElements != null && !_rowElements.Contains(newElement))
            {
                _rowElements.Add(newElement);
                // Unlike SetRowIndex, this index comes from transform sibling positions, not from
                // a count of active elements. Adding an element that is already listed does
                // nothing.
                newElement.SetIndex(new MultiRowMenuInputHandler.OptionIndex(transform.GetSiblingIndex(), newElement.CachedTransform.GetSiblingIndex()));
            }
        }

        public void RemoveActiveElement(UIButtonMenuElement elementToRemove)
        {
            if (_rowElements != null && _rowElements.Contains(elementToRemove))
            {
                _rowElements.Remove(elementToRemove);
            }
        }

        public void ScrollToNormalizedElementPosition(float normalizedPos, bool tween = true, float tweenDuration = 0f, Ease ease = Ease.Linear, TweenCallback onTweenComplete = null)
        {
            if (tween)
            {
                _scrollTweener = _scrollRect.DOHorizontalNormalizedPos(normalizedPos, tweenDuration).SetEase(ease);   
            }
            else
            {
                // The zero-duration tween keeps both paths the same: a tweener always exists, so
                // the completion callback is attached the same way.
                _scrollTweener = _scrollRect.DOHorizontalNormalizedPos(normalizedPos, 0);
            }
            _scrollTweener.OnComplete(onTweenComplete);
        }

        public void ResetRowPosition()
        {
            // Normalized position 0 is the left end of a horizontal scroll rect. The jump is done
            // without tweening.
            ScrollToNormalizedElementPosition(0f, false);
        }
    }
}
