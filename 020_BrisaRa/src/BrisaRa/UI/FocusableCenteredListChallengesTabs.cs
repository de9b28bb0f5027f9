/*
 * Horizontal tab strip for the challenges screen. Left/right input moves between tabs, and when
 * the strip can't move further, focus passes to the neighbouring focusable. Each highlight also
 * selects the tab with the same index on the screen view model. Input callbacks are attached in
 * OnEnable and detached in OnDisable. Centering tweens the parent scroll rect horizontally to line
 * the chosen tab up with the viewport.
 */
using DG.Tweening;
using UnityEngine;

namespace BrisaRa.UI
{
    public class FocusableCenteredListChallengesTabs : FocusableCenteredList
    {
        [SerializeField] private BrisaRa.Challenges.ChallengesScreenViewModel _challengesScreenViewModel = null;

        #region Init
        protected override void OnEnable()
        {
            _inputHandler.onMoveLeft += OnMoveLeft;
            _inputHandler.onMoveRight += OnMoveRight;
            _inputHandler.onSelect += OnSelectOption;

            // The focused element is restored before input is flagged as enabled.
            SetElementFocusedOnEnabled();
            _isInputHandlerEnabled = true;
        }
		protected override void OnDisable()
        {
            _inputHandler.onMoveLeft -= OnMoveLeft;
            _inputHandler.onMoveRight -= OnMoveRight;
            _inputHandler.onSelect -= OnSelectOption;

            _isInputHandlerEnabled = false;
        }
        #endregion Init

        #region Callbacks
        protected override void OnMoveLeft()
        {
            // A false result means the list could not move. Focus then leaves the strip, but only
            // if a left neighbour is assigned.
            if (!TryMoveLeft() && leftFocusable != null)
            {
                SetFocusToLeftFocusable();
            }
        }

        protected override void OnMoveRight()
        {
            if (!TryMoveRight() && rightFocusable != null)
            {
                SetFocusToRightFocusable();
            }
        }

        /// <summary>
        /// Sets focus on the index, also highlights and sends a callback to any registered listener.
        /// </summary>
        /// <param name="index">Index of the game object to select.</param>
        /// <param name="forceFocus">Forces focus to the object instead of just highlighting it.</param>
        /// <param name="skipSFX">Skips Success/Fail sounds.</param>
        public override void SetHighlighted(int index, bool forceFocus = true, bool skipSFX = false)
        {
			if (loop)
			{
				// Wraps the index around. For example, with 5 items -1 becomes (-1 + 5) % 5 = 4
				// and 5 becomes 0. Indexes below -GridItemCount stay negative.
				index = (index + GridItemCount) % GridItemCount;
			}

			base.SetHighlighted(index, forceFocus, skipSFX);

            // Runs after the base highlight, passing the possibly wrapped index.
            _challengesScreenViewModel.SelectTab(index, true);
        }
        #endregion Callbacks

        public override void CenterOnItem(RectTransform target)
        {
            // Both points are converted into the scroll rect's local space, so their difference is
            // a local offset.
            Vector3 targetPosition = GetWorldPointInWidget(_scrollRectTransform, GetWidgetWorldPoint(target));
            Vector3 viewportPosition = GetWorldPointInWidget(_scrollRectTransform, GetWidgetWorldPoint(_parentScrollRect.viewport));
            Vector3 offset = viewportPosition - targetPosition;
            offset.z = 0f;
            if (!_parentScrollRect.horizontal)
            {
                offset.x = 0f;
            }

            if (!_parentScrollRect.vertical)
            {
                offset.y = 0f;
            }

            // Content width minus view width. For example, 1200 - 800 = 400, so an offset.x of 100
            // gives a normalized offset of 0.25. A width of 0 leaves the offset at 0 and avoids
            // division by zero.
            float scrollableWidth = _scrollRectContent.rect.size.x - _scrollRectTransform.rect.size.x;
            float normalizedOffsetX = 0f;
            if (scrollableWidth != 0f)
            {
                normalizedOffsetX = offset.x / scrollableWidth;
            }

            Vector2 normalizedOffset = new Vector2(normalizedOffsetX, 0f);
            // The vertical position is carried over unchanged, and clamping to 0–1 only applies
            // when the scroll rect's movement is restricted.
            Vector2 newNormalizedPosition = _parentScrollRect.normalizedPosition - normalizedOffset;
            if (_parentScrollRect.movementType != UnityEngine.UI.ScrollRect.MovementType.Unrestricted)
            {
                newNormalizedPosition.x = Mathf.Clamp01(newNormalizedPosition.x);
                newNormalizedPosition.y = Mathf.Clamp01(newNormalizedPosition.y);
            }

            // Only the x value is tweened, using the configured duration and ease.
            _parentScrollRect.DOHorizontalNormalizedPos(newNormalizedPosition.x, _centerItemDuration, false).SetEase(_centerItemEase);
        }
    }
}
