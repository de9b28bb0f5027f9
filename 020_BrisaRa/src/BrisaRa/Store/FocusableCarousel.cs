/*
 * Keeps one highlighted child of _gridMenuRoot, addressed by child index, and moves that highlight
 * in response to the direction callbacks that FocusableGroup routes from the shared
 * MenuInputHandler. Horizontal and Vertical modes step the index by one along their axis. Grid
 * mode derives rows and columns from numColumnsInGrid, allows a short last row, and wraps within a
 * row or column when loop is set. Every move ends in SetHighlighted, which wraps the index, swaps
 * the GridOption highlight, records LastOptionHighlighted, claims focus and may play a navigation
 * sound. A move that returns false lets the base class hand focus to a neighbouring group, whose
 * entry hooks here pick the first, last, remembered or nearest item, and each frame the parent
 * ScrollRect is nudged so the highlight stays in view.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace BrisaRa.Store
{
    public class FocusableCarousel : FocusableGroup
    {
        public enum CarouselDirection
        {
            Horizontal,
            Vertical,
            Grid
        }

        /// <summary>
        /// Read by SetElementFocusedOnEnabled each time the component is enabled, and the chosen
        /// item is highlighted through a PerformAction call with a 0.1 delay rather than at once.
        /// </summary>
        public enum ElementFocusedOnEnabled
        {
            None,
            First,
            Last
        }
        
        [Serializable]
        public class UnityGridOptionEvent : UnityEvent<GridOption>
        {
        }
        
        [Header("Configuration")]
        public CarouselDirection direction = CarouselDirection.Horizontal;
        /// <summary>
        /// Divisor for every Grid row and column computation, so it must be at least 1 in Grid
        /// mode; with 7 items and 3 columns the rows are 0 to 2, 3 to 5, and a short last row
        /// holding only 6.
        /// </summary>
        public int numColumnsInGrid = 1;
        public ElementFocusedOnEnabled elementFocusedOnEnabled = ElementFocusedOnEnabled.None;
        /// <summary>
        /// When true, moves past either end wrap instead of failing; because a failed move is what
        /// lets the base class pass focus to a neighbour, a looping carousel does not hand focus
        /// away along its own axis.
        /// </summary>
        public bool loop = false;
        
        /// <summary>
        /// Read only by HighlightLastOptionHighlighted, which serves entries from above or below;
        /// entries from left or right always go to the last or first item.
        /// </summary>
        [Tooltip("If false, once you go to another Focusable area, it will choose the nearest object. If true, it will choose the last element focused")]
        public bool goLastElementFocused = false;

        [Header("Events")]
        public UnityGridOptionEvent OnSelectGridOption = new UnityGridOptionEvent();
        public UnityEvent OnCancelMenu = new UnityEvent();

        [Header("References")]
        [SerializeField]
        protected Transform _gridMenuRoot;

        protected GridOption _highlightedOption;
        protected ScrollRect _parentScrollRect;

        /// <summary>
        /// -1 means nothing is highlighted; SetFocus(false) resets to it, and SelectOption() with
        /// -1 wraps to the last item through SetHighlighted.
        /// </summary>
        protected int _highlightedOptionIndex = -1;
        /// <summary>
        /// Unlike _highlightedOptionIndex this survives losing focus, so
        /// HighlightLastOptionHighlighted can restore it; SetHighlighted writes it on each
        /// highlight it applies.
        /// </summary>
        [NonSerialized] public int LastOptionHighlighted = -1;

        private Events.EventSystem.Handle? _viewModelPushedEvent;
        private Events.EventSystem.Handle? _viewModelPoppedEvent;
        
        /// <summary>
        /// False right after enabling so the first highlight is silent; the delayed callbacks in
        /// SetHighlightFirstItem and in the None branch of SetElementFocusedOnEnabled set it true.
        /// </summary>
        private bool _readyToSFXOnHover = false;
        
        /// <summary>
        /// Tracks whether OnEnable's subscriptions are in place, so InputHandlerUpdated calls
        /// OnEnable or OnDisable only when that changes the state.
        /// </summary>
        protected bool _isInputHandlerEnabled;
        public GridOption HighlightedOption => _highlightedOption;
        /// <summary>
        /// Counts every direct child of the root, including inactive ones and children without a
        /// GridOption, and every index in this class is a child index checked against this count.
        /// </summary>
        public virtual int GridItemCount => _gridMenuRoot.childCount;
        
        public Transform CarouselItemsRoot => _gridMenuRoot;

        protected virtual void Awake()
        {
            // Searches the root and its ancestors; if no ScrollRect is found, the per-frame scroll
            // correction does nothing.
            _parentScrollRect = _gridMenuRoot.GetComponentInParent<ScrollRect>();
        }
        
        private void OnDestroy()
        {
            // Deregistration happens only when an input handler with a type other than None is
            // assigned, and each handle is cleared afterwards so it is not released twice.
            if (_inputHandler != null && _inputHandler.InputHandlerType != InputHandlersManager.InputHandlerType.None)
            {
                if (_viewModelPushedEvent.HasValue)
                {
                    Events.EventSystem.Instance.Deregister(_viewModelPushedEvent);
                    _viewModelPushedEvent = null;
                }
                
                if (_viewModelPoppedEvent.HasValue)
                {
                    Events.EventSystem.Instance.Deregister(_viewModelPoppedEvent);
                    _viewModelPoppedEvent = null;
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // base.OnEnable subscribes the move callbacks; only select and cancel are added here,
            // and the removals in OnDisable must match them so the delegates are not added twice.
            _inputHandler.onSelect += OnSelectOption;
            _inputHandler.onCancel += OnCancelPressed;
            // Cleared before SetElementFocusedOnEnabled so the highlight it triggers does not play
            // the navigation sound.
            _readyToSFXOnHover = false;
            SetElementFocusedOnEnabled();

            _isInputHandlerEnabled = true;
        }

        protected override void OnDisable()
        {
            // base.OnDisable also calls SetFocus(false), which clears the highlight through this
            // class's override.
            base.OnDisable();

            _inputHandler.onSelect -= OnSelectOption;
            _inputHandler.onCancel -= OnCancelPressed;

            _isInputHandlerEnabled = false;
        }

        private void Update()
        {
            // Runs every frame, so the scroll view follows highlight changes from any source,
            // including direct SetHighlighted calls.
            TryUpdateParentScrollViewToSelected();
        }
        
        private void Reset()
        {
            // Unity calls Reset in the editor when the component is added or reset, filling the
            // handler from the nearest parent that has one.
            _inputHandler = GetComponentInParent<MenuInputHandler>();
        }

        /// <summary>
        /// When the passed type matches the assigned handler's type and hooks are off, OnEnable
        /// runs, which also re-runs the base subscriptions and SetElementFocusedOnEnabled; when it
        /// differs and hooks are on, OnDisable runs and focus is dropped.
        /// </summary>
        private void InputHandlerUpdated(InputHandlersManager.InputHandlerType inputHandlerType)
        {
            if (!_isInputHandlerEnabled && _inputHandler != null && _inputHandler.InputHandlerType == inputHandlerType)
            {
                OnEnable();
            }
            else if (_isInputHandlerEnabled && _inputHandler != null && _inputHandler.InputHandlerType != inputHandlerType)
            {
                OnDisable();
            }
        }

        /// <summary>
        /// With nothing highlighted the index is -1, which SetHighlighted wraps to the last item,
        /// e.g. 5 items give (-1 + 5) % 5 = 4.
        /// </summary>
        public void SelectOption() => SelectOption(_highlightedOptionIndex);
        
        /// <summary>
        /// SetHighlighted forces focus first, but focus gained in this call leaves HasFocus false
        /// for the rest of the frame, so OnSelectOption then returns without raising the event.
        /// </summary>
        public virtual void SelectOption(int index)
        {
            SetHighlighted(index);
            OnSelectOption();
        }
        
        protected virtual void OnSelectOption()
        {
            if (!HasFocus)
                return;
            
            // The listener can receive null when the highlighted child has no GridOption or the
            // root is empty.
            OnSelectGridOption.Invoke(_highlightedOption);
        }
        
        protected override bool TryMoveRight()
        {
            switch (direction)
            {
                // Only Horizontal and Grid respond to right and left; Vertical falls through to
                // false so the base class tries rightFocusable.
                case CarouselDirection.Horizontal:
                    return TryMoveNext();
                
                case CarouselDirection.Grid:
                    int targetIndex;
                    if (IsInFinalColumn(_highlightedOptionIndex))
                    {
                        if (!loop)
                            return false;
                        
                        // In the final column the highlight wraps to the start of the same row:
                        // with 3 columns, index 5 has 3 columns in its row and goes to 5 - 2 = 3,
                        // while on a short last row holding only index 6 it stays on 6.
                        var targetColumnIndex = GetNumColumnsInRow(_highlightedOptionIndex);
                        targetIndex = _highlightedOptionIndex - (targetColumnIndex - 1);
                    }
                    else
                    {
                        // Outside the final column, index + 1 stays in the same row and below the
                        // item count.
                        targetIndex = _highlightedOptionIndex + 1;
                    }
                    return TryMoveToTarget(targetIndex);
            }
            return false;
        }
        
        protected override bool TryMoveLeft()
        {
            switch (direction)
            {
                case CarouselDirection.Horizontal:
                    return TryMovePrevious();
                
                case CarouselDirection.Grid:
                    int targetIndex;
                    int columnIndex = GetColumnIndex(_highlightedOptionIndex);
                    // Column 0 is the row start; with loop off this returns false so leftFocusable
                    // gets a chance.
                    if (columnIndex <= 0)
                    {
                        if (!loop)
                            return false;
                        
                        // Wrapping jumps to the last column of a full row, e.g. with 3 columns
                        // index 3 goes to 5; on a short last row the overshoot is removed, e.g. 7
                        // items and index 6 give 6 + 2 - (3 - 1) = 6.
                        targetIndex = _highlightedOptionIndex + (numColumnsInGrid - 1);
                        bool isFinalRow = IsInFinalRow(_highlightedOptionIndex);
                        if (isFinalRow)
                        {
                            var numColumns = GetNumColumnsInRow(_highlightedOptionIndex);
                            targetIndex -= (numColumnsInGrid - numColumns);
                        }
                    }
                    else
                    {
                        targetIndex = _highlightedOptionIndex - 1;
                    }
                    return TryMoveToTarget(targetIndex);
            }
            return false;
        }
        
        protected override bool TryMoveUp()
        {
            switch (direction)
            {
                case CarouselDirection.Vertical:
                    return TryMovePrevious();
                
                case CarouselDirection.Grid:
                    // Moving up subtracts a whole row; a negative result without loop makes
                    // TryMoveToTarget return false.
                    var targetIndex = _highlightedOptionIndex - numColumnsInGrid;
                    if (targetIndex < 0 && loop)
                    {
                        var columnIndex = GetColumnIndex(_highlightedOptionIndex);
                        // An index equal to GridItemCount always falls in the final row's range,
                        // so this yields the number of items in the last row.
                        var numColumnsTopRow = GetNumColumnsInRow(GridItemCount);
                        // If the last row is too short to have this column, wrap to the last item,
                        // e.g. 7 items in 3 columns send index 1 to 6.
                        if (columnIndex > numColumnsTopRow - 1)
                        {
                            targetIndex = GridItemCount - 1;    // Last element
                        }
                        else
                        {
                            var numColumnsMissing = numColumnsInGrid - numColumnsTopRow;
                            // Otherwise the same column in the last row is chosen: 7 items and
                            // index 0 give 7 - (3 - 0) + 2 = 6; 9 items and index 1 give 9 - 2 + 0
                            // = 7.
                            targetIndex = GridItemCount - (numColumnsInGrid - columnIndex) + numColumnsMissing;
                        }
                    }
                    return TryMoveToTarget(targetIndex);
            }
            return false;
        }
        
        protected override bool TryMoveDown()
        {
            switch (direction)
            {
                case CarouselDirection.Vertical:
                    return TryMoveNext();
                
                case CarouselDirection.Grid:
                    var targetIndex = _highlightedOptionIndex + numColumnsInGrid;
                    if (targetIndex >= GridItemCount)
                    {
                        if (IsInFinalRow(_highlightedOptionIndex))
                        {
                            if (!loop)
                                return false;
                            
                            // The target is left past the end and SetHighlighted's modulo wraps it
                            // to the top of the column: 7 items and index 6 give 9 - 2 = 7, then
                            // 14 % 7 = 0; 9 items and index 7 give 10, then 19 % 9 = 1.
                            var numColumns = GetNumColumnsInRow(_highlightedOptionIndex);
                            targetIndex -= (numColumnsInGrid - numColumns);
                        }
                        else
                        {
                            // Reached from the row above a short last row, e.g. 7 items in 3
                            // columns: index 4 has no item below it, so it goes to 6.
                            targetIndex = GridItemCount - 1;    // Last element
                        }
                    }
                    return TryMoveToTarget(targetIndex);
            }
            return false;
        }

        private bool IsInFinalRow(int index)
        {
            // Rows are counted with ceiling division, so 7 items in 3 columns make 3 rows and row
            // 2 is final.
            var row = index / numColumnsInGrid;
            var numRows = Mathf.CeilToInt((float)GridItemCount / numColumnsInGrid);
            return row >= numRows - 1;
        }

        private int GetColumnIndex(int index) => index % numColumnsInGrid;

        private bool IsInFinalColumn(int index)
        {
            var columnIndex = GetColumnIndex(index);
            // The row width comes from the highlighted index, so the result matches only when
            // called with _highlightedOptionIndex, as TryMoveRight does.
            var numColumns = GetNumColumnsInRow(_highlightedOptionIndex);
            return columnIndex >= numColumns - 1;
        }
        
        private int GetNumColumnsInRow(int index)
        {
            if (IsInFinalRow(index))
            {
                // A full last row gives a remainder of 0, which is turned back into
                // numColumnsInGrid: 9 items in 3 columns give 3, 7 items give 1.
                var numColumns = GridItemCount % numColumnsInGrid;
                if (numColumns == 0)
                    numColumns = numColumnsInGrid;
                return numColumns;
            }
            return numColumnsInGrid;
        }
        
        protected virtual bool TryMoveNext()
        {
            // With loop on, an index past the end is wrapped by SetHighlighted, e.g. 4 items move
            // from 3 to 4 and then to 0.
            var targetIndex = _highlightedOptionIndex + 1;
            return TryMoveToTarget(targetIndex);
        }
        
        protected virtual bool TryMovePrevious()
        {
            var targetIndex = _highlightedOptionIndex - 1;
            return TryMoveToTarget(targetIndex);
        }
        
        protected bool TryMoveToTarget(int targetIndex)
        {
            // Without loop, an out-of-range target fails so the caller can pass focus to a
            // neighbour; with loop, any target is passed on to SetHighlighted and the move reports
            // true.
            if (!loop && (targetIndex < 0 || targetIndex >= GridItemCount))
                return false;

            SetHighlighted(targetIndex);
            return true;
        }

        protected override void SetFocusToLeftFocusableImplementation(FocusableGroup previousFocusable)
        {
            // Entering by moving left means arriving from the right side, so the last item is
            // highlighted; entering rightwards highlights the first.
            SetHighlightLastItem();
        }
        
        protected override void SetFocusToRightFocusableImplementation(FocusableGroup previousFocusable)
        {
            SetHighlightFirstItem();
        }

        protected override void SetFocusToTopFocusableImplementation(FocusableGroup previousFocusable)
        {
            // Vertical entries reuse the remembered or nearest item rather than an end of the
            // list.
            HighlightLastOptionHighlighted(previousFocusable);
        }

        protected override void SetFocusToBottomFocusableImplementation(FocusableGroup previousFocusable)
        {
            HighlightLastOptionHighlighted(previousFocusable);
        }
        
        /// <summary>
        /// Runs while the previous group still has focus, because SetHighlighted's forced focus is
        /// what clears other groups; that order keeps the previous carousel's HighlightedOption
        /// readable here.
        /// </summary>
        public virtual void HighlightLastOptionHighlighted(FocusableGroup previousFocusable, bool skipSFX = false)
        {
            var targetIndex = LastOptionHighlighted;
            // The remembered index is replaced by the option nearest the previous carousel's
            // highlight when nothing is remembered or goLastElementFocused is off; if no index of
            // 0 or more results, nothing is highlighted and focus is not taken.
            if (targetIndex < 0 || !goLastElementFocused)
            {
                if (previousFocusable is FocusableCarousel previousFocusableCarousel && previousFocusableCarousel.HighlightedOption != null)
                {
                    // Passing this to the Vector2 parameter drops z, so nearness is measured in
                    // world x and y only.
                    Vector3 lastHighlightedOption = previousFocusableCarousel.HighlightedOption.transform.position;
                    targetIndex = GetNearestOptionToPosition(lastHighlightedOption);
                }
            }

            if (targetIndex >= 0)
            {
                SetHighlighted(targetIndex, true, skipSFX);
            }
        }

        private void OnCancelPressed()
        {
            OnCancelMenu.Invoke();
        }

        public override void SetFocus(bool hasFocus, bool skipSFX = false)
        {
            if (_hasFocus == hasFocus)
                return; // Already the same focus

            // base.SetFocus sets _hasFocus before the highlight below, so the SetFocus(true)
            // reached through SetHighlighted's forceFocus returns at the early check.
            base.SetFocus(hasFocus, skipSFX);
            if (hasFocus)
            {
                if (_highlightedOption == null)
                {
                    SetHighlightFirstItem(true, skipSFX);
                }
            }
            else
            {
                // Losing focus clears the current highlight but keeps LastOptionHighlighted for a
                // later return.
                if (_highlightedOption != null)
                {
                    _highlightedOption.SetHighlighted(false);
                    _highlightedOption = null;
                    _highlightedOptionIndex = -1;
                }
            }
        }

        public int GetHighlightedIndex()
        {
            return _highlightedOptionIndex;
        }
        public GridOption GetHighlightedOption()
        {
            return _highlightedOption;
        }
        
        public virtual void SetHighlighted(int index, bool forceFocus = true, bool skipSFX = false)
        {
            var numChildren = GridItemCount;

            // Sets to opposite end of index if out of range
            if (numChildren == 0) return;
                
            // Returning on an empty root above also avoids a modulo by zero; adding the count once
            // wraps -1 to the last index and the modulo wraps values past the end, e.g. 5 items
            // turn -1 into 4 and 6 into 1, while anything below -count stays negative and is
            // rejected next.
            index = (index + GridItemCount) % GridItemCount;

            bool isOutOfRange = index >= numChildren || index < 0;
            if (isOutOfRange)
                return;

            if (_highlightedOption != null)
            {
                _highlightedOption.SetHighlighted(false);
            }

            // The child may lack a GridOption, leaving _highlightedOption null while the index and
            // LastOptionHighlighted still point at it.
            _highlightedOption = _gridMenuRoot.transform.GetChild(index).GetComponent<GridOption>();
            _highlightedOptionIndex = index;
            
            LastOptionHighlighted = index;

            if (_highlightedOption != null)
            {
                _highlightedOption.SetHighlighted(true);
            }

            // HasFocus is also false in the frame focus was gained, in which case SetFocus(true)
            // returns at once because _hasFocus is already set.
            if (forceFocus && !HasFocus)
            {
                SetFocus(true);
            }

            // Sound plays only once the delayed flag is set and not while the loading screen is
            // shown.
            if (_readyToSFXOnHover && !Singleton<GlobalGameStateClient>.Instance.IsShowingLoadingScreen)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserNavigation);
            }
        }

        public virtual void SetHighlightFirstItem(bool forceFocus = true, bool skipSFX = false)
        {
            SetHighlighted(0, forceFocus, skipSFX);
            
            // The flag flips after the 0.1 delay, so the highlight just made stays silent and
            // later moves are heard.
            this.PerformAction(0.1f, () =>
            {
                _readyToSFXOnHover = true;
            });
        }
        
        public void SetHighlightFirstItem(float delay, bool forceFocus = true)
        {
            // The delayed overloads run the highlight later through PerformAction, as
            // SetElementFocusedOnEnabled uses them.
            this.PerformAction(delay, () => SetHighlightFirstItem(forceFocus));
        }

        public void SetHighlightLastItem(bool forceFocus = true)
        {
            SetHighlighted(GridItemCount - 1, forceFocus);
        }

        public void SetHighlightLastItem(float delay, bool forceFocus = true)
        {
            this.PerformAction(delay, () => SetHighlightLastItem(forceFocus));
        }

        public void ForceTryUpdateParentScrollViewToSelected()
        {
            TryUpdateParentScrollViewToSelected();
        }
        
        private void TryUpdateParentScrollViewToSelected()
        {
            // While the mouse is in use the scroll position is left alone.
            if (_inputHandler.IsCurrentlyUsingMouse())
                return;
            
            if (_highlightedOption == null || _parentScrollRect == null)
            {
                return;
            }
            
            RectTransform selectedRectTransform = (RectTransform) _highlightedOption.transform;
            // The item's pivot, taken as its centre, is expressed in the ScrollRect's local space
            // and compared with plus and minus half the ScrollRect's height, that is, against a
            // view centred on its local origin.
            Vector3 selectedItemPosition = _parentScrollRect.transform.InverseTransformPoint(_highlightedOption.transform.position);

            float parentHeight = _parentScrollRect.GetComponent<RectTransform>().rect.height;
            float selectedHeight = selectedRectTransform.rect.height;
            
            // Top border
            float topBorder = selectedItemPosition.y + selectedHeight/2;
            // Example: in a 400 high view, a 100 high item at y 180 has its top edge at 230, so
            // content moves down by 30 until that edge sits at 200.
            if (topBorder > parentHeight / 2)
            {
                float delta = topBorder - parentHeight / 2;
                var anchoredPosition = (Vector3)_parentScrollRect.content.anchoredPosition;
                anchoredPosition.y -= delta;
                _parentScrollRect.content.anchoredPosition = anchoredPosition;
            }
            
            // Bottom border
            float bottomBorder = selectedItemPosition.y - selectedHeight/2;
            // Likewise an item at y -190 has its bottom edge at -240, so content moves up by 40.
            if (bottomBorder < -parentHeight/2)
            {
                var delta = (-parentHeight/2) - bottomBorder;
                var anchoredPosition =  _parentScrollRect.content.anchoredPosition;
                anchoredPosition.y += delta;
                _parentScrollRect.content.anchoredPosition = anchoredPosition;
            }
        }
        
        protected int GetNearestOptionToPosition(Vector2 position)
        {
            // Only active GridOption components under the root are considered, and the result is a
            // position in this array that SetHighlighted treats as a child index.
            var options = _gridMenuRoot.GetComponentsInChildren<GridOption>();
            
            if (options == null || options.Length == 0)
                return -1;

            int nearestIndex = 0;
            // Squared distances keep the same order as real ones; on a tie the earlier option wins
            // because the comparison is strict.
            float distanceFromSelectedPos = Vector2.SqrMagnitude((Vector2)options[0].transform.position - position);

            for (int i = 1; i < options.Length; i++)
            {
                var distanceFromNextPos = Vector2.SqrMagnitude((Vector2)options[i].transform.position - position);
                if (distanceFromNextPos < distanceFromSelectedPos)
                {
                    nearestIndex = i;
                    distanceFromSelectedPos = distanceFromNextPos;
                }
            }

            return nearestIndex;
        }

        /// <summary>
        /// Each branch acts after a 0.1 delay through PerformAction; First and Last highlight that
        /// end, and None only arms the sound flag.
        /// </summary>
        public void SetElementFocusedOnEnabled()
        {
            if (elementFocusedOnEnabled == ElementFocusedOnEnabled.First)
            {
                SetHighlightFirstItem(0.1f);
            }
            else if (elementFocusedOnEnabled == ElementFocusedOnEnabled.Last)
            {
                SetHighlightLastItem(0.1f);
            }
            else
            {
                this.PerformAction(0.1f, () =>
                {
                    _readyToSFXOnHover = true;
                });    
            }
        }
    }
}
