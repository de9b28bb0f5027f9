/*
 * Reward grid that scrolls horizontally so the highlighted reward ends up in the middle of the
 * viewport. Selecting or highlighting an entry reports the grid index minus one to
 * SeasonScreenRewardsScrollViewModel, and highlighting also starts a centering tween. The
 * centering converts the item center and the viewport center into the scroll rect's local space,
 * turns their difference into a normalized scroll offset and tweens the horizontal position toward
 * it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using MIVAREX.Utility;

namespace BrisaRa
{
    public class SeasonScreenRewardGrid : RewardGrid
    {
        [SerializeField]
        private float _centerItemDuration = 0.5f;
        [SerializeField]
        private Ease _centerItemEase = Ease.OutSine;
        [Space]
        [SerializeField]
        private SeasonScreenRewardsScrollViewModel _seasonScreenRewardsScrollViewModel = null;

        private RectTransform _scrollRectTransform;
        private RectTransform _scrollRectContent;

        /// <summary>
        /// CenterOnItem relies on these cached references, so centering only works after Awake has
        /// run.
        /// </summary>
        private void Awake()
        {
            _scrollRectTransform = _scrollRect.GetComponent<RectTransform>();
            _scrollRectContent = _scrollRect.content;
        }

        protected override void OnSelect()
        {
            base.OnSelect();
            // The grid index is shifted down by one before it is reported.
            _seasonScreenRewardsScrollViewModel.SeasonRewardSelected(_currentSelectedIndex - 1);
        }

        protected override void SetHighlightedOption(int childGridIndex)
        {
            base.SetHighlightedOption(childGridIndex);
            
            // Looked up again on each highlight, so the serialized reference may be replaced; it is
            // kept when none is found, but may still be unset; hence the null check.
            var foundViewModel = transform.parent.GetComponentInChildren<SeasonScreenRewardsScrollViewModel>();
            if (foundViewModel != null) _seasonScreenRewardsScrollViewModel = foundViewModel;
            _seasonScreenRewardsScrollViewModel?.SeasonRewardSelected(_currentSelectedIndex - 1);

            if (_highlightedOption != null)
            {
                CenterOnItem(_highlightedOption.GetComponent<RectTransform>());
            }
        }

        /// <summary>
        /// Example: content 2000 wide in a 1000-wide scroll rect gives a scrollable range of 1000;
        /// an item 250 right of the viewport center gives difference.x = -250, so the normalized
        /// difference is -0.25 and the normalized position grows by 0.25. Axes the ScrollRect
        /// cannot scroll are zeroed, the result is clamped to 0–1 unless movement is Unrestricted,
        /// and only the x value is tweened.
        /// </summary>
        public void CenterOnItem(RectTransform target)
        {
            Vector3 itemCenterPositionInScroll = GetWorldPointInWidget(_scrollRectTransform, GetWidgetWorldPoint(target));
            Vector3 targetPositionInScroll = GetWorldPointInWidget(_scrollRectTransform, GetWidgetWorldPoint(_scrollRect.viewport));
            Vector3 difference = targetPositionInScroll - itemCenterPositionInScroll;
            difference.z = 0.0f;

            if (!_scrollRect.horizontal) difference.x = 0f;
            if (!_scrollRect.vertical) difference.y = 0f;

            var normalizedDifference = new Vector2(
                difference.x / (_scrollRectContent.rect.size.x - _scrollRectTransform.rect.size.x),
                difference.y / (_scrollRectContent.rect.size.y - _scrollRectTransform.rect.size.y));

            var newNormalizedPosition = _scrollRect.normalizedPosition - normalizedDifference;
            if (_scrollRect.movementType != ScrollRect.MovementType.Unrestricted)
            {
                newNormalizedPosition.x = Mathf.Clamp01(newNormalizedPosition.x);
                newNormalizedPosition.y = Mathf.Clamp01(newNormalizedPosition.y);
            }
            
            DOTween.Kill(target);
            _scrollRect.DOHorizontalNormalizedPos(newNormalizedPosition.x, _centerItemDuration).SetEase(_centerItemEase);
        }

        /// <summary>
        /// Moves from the pivot to the rect's center, e.g. pivot (0,0) with size 100x50 gives an
        /// offset of (50,25), then converts from the parent's space to world space.
        /// </summary>
        private Vector3 GetWidgetWorldPoint(RectTransform target)
        {
            //pivot position + item size has to be included
            var pivotOffset = new Vector3(
                (0.5f - target.pivot.x) * target.rect.size.x,
                (0.5f - target.pivot.y) * target.rect.size.y,
                0f);
            var localPosition = target.localPosition + pivotOffset;
            return target.parent.TransformPoint(localPosition);
        }

        /// <summary>
        /// Converts a world point into target's local space, so both centers in CenterOnItem are
        /// compared in the same space.
        /// </summary>
        private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
        {
            return target.InverseTransformPoint(worldPoint);
        }
    }
}
