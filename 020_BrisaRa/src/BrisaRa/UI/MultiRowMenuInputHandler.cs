/*
 * Moves a single current selection, held as a (row, element) OptionIndex, through rows of
 * UIButtonMenuElement using the base MenuInputHandler's move and select delegates, while mouse
 * hovers report in through a callback given to each row. Rows are set up in Awake or through
 * ManualSetup, as _whenToInitialiseGrid decides; SetupInput then selects the current option and
 * subscribes the handlers that Reset removes. A row change picks the element nearest in X and
 * scrolls through DOTween. At an edge with looping on, a scroll tween runs first and its callback
 * selects the wrapped option, with _isLooping blocking moves until then. RepurposeRow and
 * RepurposeElement keep the index in step when rows or elements are recycled.
 */
using System;
using DG.Tweening;
using FG.Common.UI;
using System.Collections.Generic;
using Events;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    public class MultiRowMenuInputHandler : MenuInputHandler
    {
        private enum RowToSelect
        {
            Current,
            Lower,
            Upper
        }

        public enum InitialiseGridFrom
        {
            InInspector,
            OnAwake,
            Manually
        }

        #region Public Variables

        /// <summary>
        /// When the pointer leaves an element in the current row, the current option is deselected.
        /// </summary>
        [SerializeField] private bool _deselectOnPointerExit = true;
        [SerializeField] private float _tweenDuration = 0.2f;
        /// <summary>
        /// Used for horizontal ScrollRect tweens and row scrolls; vertical ScrollRect tweens use
        /// Ease.Linear whatever this is set to.
        /// </summary>
        [SerializeField] private Ease _tweenEase = Ease.Linear;

        /// <summary>
        /// Equal only when both Row and ElementInRow match; implementing IEquatable lets
        /// SelectOptionAfterTween compare two indexes without boxing.
        /// </summary>
        [System.Serializable]
        public struct OptionIndex : System.IEquatable<OptionIndex>
        {
            public int Row;
            public int ElementInRow;

            public OptionIndex(int row, int elementInRow)
            {
                Row = row;
                ElementInRow = elementInRow;
            }
            public bool Equals(OptionIndex other)
            {
                return Row == other.Row && ElementInRow == other.ElementInRow;
            }
        }

        /// <summary>
        /// Set from outside; it is the count of virtual rows, which MoveDown compares with a row's
        /// VirtualIndex to find the last row and ScrollToOption uses to normalise the scroll
        /// position.
        /// </summary>
        public int RowTotal { get; set; }
        /// <summary>
        /// Reads the element at the current index without checking it, which is why
        /// SelectCurrentOption calls IsCurrentOptionValid first.
        /// </summary>
        public UIButtonMenuElement CurrentOption => _optionRowParents[_currentOptionIndex.Row].RowElements[_currentOptionIndex.ElementInRow];

        #endregion

        /// <summary>
        /// InInspector sets up input in Awake but never calls SetupRow, OnAwake sets up both, and
        /// Manually waits for ManualSetup.
        /// </summary>
        [SerializeField] private InitialiseGridFrom _whenToInitialiseGrid;
        [SerializeField] private List<MultiRowMenuInputHandlerRow> _optionRowParents;
        /// <summary>
        /// When false, enabling resets the selection to (0, 0) and disabling deselects; when true,
        /// the previous option is selected again.
        /// </summary>
        [SerializeField] private bool _keepOptionSelected;
        [SerializeField] private bool _loopHorizontal;
        [SerializeField] private bool _loopVertical;

        [Space]
        [Header("Scrolling")]
        [SerializeField] private ScrollRect _scrollRect;
        /// <summary>
        /// Killed before each new ScrollRect tween, so two scroll tweens never run on it at once.
        /// </summary>
        private Tweener _scrollTweener;

        /// <summary>
        /// Records whether CurrentOption has had Select called, so Deselect is called at most once
        /// for each Select.
        /// </summary>
        private bool _optionCurrentlySelected;
        
        private OptionIndex _currentOptionIndex;

        /// <summary>
        /// Set while a wrap-around scroll tween runs; every Move method returns at once while it is
        /// true.
        /// </summary>
        bool _isLooping = false;

        /// <summary>
        /// Set when the mouse hovers an element on another row and read by GoToNextRow; only a
        /// hover in the current row sets it back to Current.
        /// </summary>
        private RowToSelect _rowToSelect = RowToSelect.Current;

        private EventSystem.Handle? _handleOptionSelectedEvent;

        private void Awake()
        {
            if (_whenToInitialiseGrid == InitialiseGridFrom.OnAwake)
            {
                SetupRows();
            }

            if (_whenToInitialiseGrid != InitialiseGridFrom.Manually)
            {
                SetupInput();
            }
        }

        /// <summary>
        /// Each call subscribes the move and select handlers again; Reset removes one subscription
        /// of each.
        /// </summary>
        public void ManualSetup(List<MultiRowMenuInputHandlerRow> optionRowParents)
        {
            _optionRowParents = optionRowParents;
            ManualSetup();
        }

        public void ManualSetup()
        {
            SetupRows();
            SetupInput();
        }

        private void SetupRows()
        {
            // Each row is given its position in the list as its index.
            for (int i = _optionRowParents.Count, l = 0; l < i; l++)
            {
                _optionRowParents[l].SetupRow(l);
            }
        }

        private void SetupInput()
        {
            for (int i = _optionRowParents.Count, l = 0; l < i; l++)
            {
                // Every row reports hovers through HandleOptionHoveredWithMouse; the first
                // selection after that is made without sound.
                _optionRowParents[l].SetupInput(HandleOptionHoveredWithMouse);
            }

            SelectCurrentOption(skipSFX: true);

            //MenuInputHandler assignments
            onMoveLeft += MoveLeft;
            onMoveRight += MoveRight;
            onMoveUp += MoveUp;
            onMoveDown += MoveDown;
            onSelect += ClickCurrentOption;
        }

        /// <summary>
        /// Unity also calls a MonoBehaviour method named Reset in the editor when the component is
        /// reset, so this unsubscription can run there too.
        /// </summary>
        public void Reset()
        {
            onMoveLeft -= MoveLeft;
            onMoveRight -= MoveRight;
            onMoveUp -= MoveUp;
            onMoveDown -= MoveDown;
            onSelect -= ClickCurrentOption;
        }

        private void OnEnable()
        {
            if (!_keepOptionSelected)
            {
                // SelectOption deselects any option still marked selected before moving to the
                // first element of the first row.
                SelectOption(new OptionIndex(0, 0));
            }
            else
            {
                SelectCurrentOption();
            }
        }

        private void OnDisable()
        {
            if (_handleOptionSelectedEvent.HasValue)
            {
                Broadcaster.Instance.Deregister(_handleOptionSelectedEvent);
                _handleOptionSelectedEvent = null;
            }

            if (!_keepOptionSelected)
            {
                DeselectCurrentOption();
            }
        }

        /// <summary>
        /// After the base update, InFocusUpdate runs on every element of every row.
        /// </summary>
        protected override void UpdateInput()
        {
            base.UpdateInput();

            for (int i = _optionRowParents.Count, l = 0; l < i; l++)
            {
                var list = _optionRowParents[l].RowElements;

                for(int a = list.Count, b = 0; b < a; b++)
                {
                    list[b].InFocusUpdate();
                }
            }
        }

        private void HandleOptionHoveredWithMouse(bool selected, OptionIndex optionIndex)
        {
            // A hover on another row changes no selection; it only records the direction for
            // GoToNextRow. Example: current row 1 and a hover on row 3 give Lower, so GoToNextRow
            // then moves down one row.
            if(_currentOptionIndex.Row != optionIndex.Row)
            {
                if(_currentOptionIndex.Row < optionIndex.Row)
                {
                    _rowToSelect = RowToSelect.Lower;
                }
                else
                {
                    _rowToSelect = RowToSelect.Upper;
                }
            }
            else
            {
                if (selected)
                {
                    SelectOption(optionIndex);
                }
                else if (_deselectOnPointerExit)
                {
                    DeselectCurrentOption();
                }

                _rowToSelect = RowToSelect.Current;
            }
        }

        /// <summary>
        /// Moves one row at most; Current does nothing.
        /// </summary>
        public void GoToNextRow()
        {
            if(_rowToSelect == RowToSelect.Lower)
            {
                MoveDown();
            }
            else if(_rowToSelect == RowToSelect.Upper)
            {
                MoveUp();
            }
        }

        public void OnMouseWheelScroll(Vector2 scrollDelta)
        {
            // Only a positive y moves up; a zero or negative y moves down.
            if(scrollDelta.y > 0.0f)
            {
                MoveUp();
            }
            else
            {
                MoveDown();
            }
        }

        private void SelectOption(OptionIndex optionIndex, bool tween = false, bool focusElement = false)
        {
            // A row with no active element to move to (closest-X search gives -1) keeps the
            // current option.
            if (optionIndex.ElementInRow < 0)
            {
                return;
            }

            if (_optionCurrentlySelected)
            {
                DeselectCurrentOption();
            }

            _currentOptionIndex = optionIndex;
            SelectCurrentOption(tween, focusElement);
        }

        /// <summary>
        /// Takes the new index and deselects the old option but does not select the new one; an
        /// index equal to the current one returns without changes.
        /// </summary>
        private void SelectOptionAfterTween(OptionIndex optionIndex, bool tween = false, bool focusElement = false)
        {
            if(_currentOptionIndex.Equals(optionIndex))
            {
                return;
            }

            if (_optionCurrentlySelected)
            {
                DeselectCurrentOption();
            }

            _currentOptionIndex = optionIndex;
        }

        private void DeselectCurrentOption()
        {
            if (_optionCurrentlySelected)
            {
                _optionCurrentlySelected = false;
                CurrentOption.Deselect();
            }
        }

        private void SelectCurrentOption(bool tween = false, bool focusElement = false, bool skipSFX = false)
        {
            // An index outside the rows leaves nothing selected and the flag unchanged.
            if (!IsCurrentOptionValid())
            {
                return;
            }

            _optionCurrentlySelected = true;
            CurrentOption.Select(skipSFX);

            // Only the tweened moves pass focusElement, so the first selection and looped
            // selections do not scroll.
            if (focusElement)
            {
                ScrollToCurrentOption(tween);
            }
        }

        private bool IsCurrentOptionValid()
        {
            // Checks both bounds of the row and the element.
            return _currentOptionIndex.Row >= 0 && _currentOptionIndex.Row < _optionRowParents.Count
                && _currentOptionIndex.ElementInRow >= 0
                && _currentOptionIndex.ElementInRow < _optionRowParents[_currentOptionIndex.Row].RowElements.Count;
        }

        private void ClickCurrentOption()
        {
            CurrentOption.Click();
        }

        private void MoveLeft()
        {
            if(_isLooping)
            {
                return;
            }

            OptionIndex nextOptionIndex = _currentOptionIndex;

            nextOptionIndex.ElementInRow--;

            // Moving left past element 0 either wraps or does nothing.
            if (nextOptionIndex.ElementInRow < 0)
            {
                if (_loopHorizontal)
                {
                    _isLooping = true;
                    // Example: a row of 5 elements wraps to element 4; the row first scrolls to
                    // normalised position 1 and the selection is made in the tween callback.
                    nextOptionIndex.ElementInRow = _optionRowParents[nextOptionIndex.Row].RowElements.Count - 1;
                    ScrollToNormalizedElementPosition(1.0f, true, () =>
                    {
                        SelectOption(nextOptionIndex);
                        _isLooping = false;
                    });
                }
                return;
            }

            SelectOption(nextOptionIndex, true, true);
        }

        private void MoveRight()
        {
            if(_isLooping)
            {
                return;
            }

            OptionIndex nextOptionIndex = _currentOptionIndex;

            nextOptionIndex.ElementInRow++;

            // The end is found from the current element's VirtualIndex against the row's
            // VirtualTotalElements. Example: with 10 virtual elements, VirtualIndex 9 is the end,
            // even if the row holds fewer element objects.
            if (_optionRowParents[_currentOptionIndex.Row].RowElements[_currentOptionIndex.ElementInRow].VirtualIndex >= _optionRowParents[_currentOptionIndex.Row].VirtualTotalElements - 1)
            {
                if (_loopHorizontal)
                {
                    nextOptionIndex.ElementInRow = 0;
                    _isLooping = true;
                    ScrollToNormalizedElementPosition(0.0f, true, () =>
                    {
                        SelectOption(nextOptionIndex);
                        _isLooping = false;
                    });
                }
                return;
            }

            // Before the virtual end, the move still stops at the last element object in the list.
            if (nextOptionIndex.ElementInRow >= _optionRowParents[nextOptionIndex.Row].RowElements.Count)
            {
                return;
            }

            SelectOption(nextOptionIndex, true, true);
        }

        private void MoveUp()
        {
            if(_isLooping)
            {
                return;
            }

            OptionIndex nextOptionIndex = _currentOptionIndex;

            nextOptionIndex.Row--;

            // Unlike MoveDown, the top edge is found from the list index rather than a
            // VirtualIndex.
            if (nextOptionIndex.Row < 0)
            {
                if (_loopVertical)
                {
                    _isLooping = true;
                    ScrollToNormalizedRowPosition(1.0f, true, () =>
                    {
                        // The wrapped row and the nearest X are found inside the callback, once
                        // the scroll to the top-end position has finished;
                        // ScrollToNormalizedRowPosition turns 1 into vertical position 0.
                        nextOptionIndex.Row = _optionRowParents.Count - 1;

                        nextOptionIndex.ElementInRow = IndexOfElementInRowClosestToX(nextOptionIndex.Row, CurrentOption.CachedTransform.position.x);

                        SelectOption(nextOptionIndex);
                        _isLooping = false;
                    });
                }

                return;
            }

            // The X of the option being left decides the element on the new row; a result of -1
            // makes SelectOption keep the current option.
            nextOptionIndex.ElementInRow = IndexOfElementInRowClosestToX(nextOptionIndex.Row, CurrentOption.CachedTransform.position.x);

            SelectOption(nextOptionIndex, true, true);
        }

        private void MoveDown()
        {
            if(_isLooping)
            {
                return;
            }

            OptionIndex nextOptionIndex = _currentOptionIndex;

            nextOptionIndex.Row++;

            // The last row is found from the current row's VirtualIndex against RowTotal. Example:
            // with RowTotal 8, a row with VirtualIndex 7 is the end, however many row objects the
            // list holds.
            if (_optionRowParents[_currentOptionIndex.Row].VirtualIndex >= RowTotal - 1)
            {
                if (_loopVertical)
                {
                    _isLooping = true;
                    ScrollToNormalizedRowPosition(0.0f, true, () =>
                    {
                        nextOptionIndex.Row = 0;

                        nextOptionIndex.ElementInRow = IndexOfElementInRowClosestToX(nextOptionIndex.Row, CurrentOption.CachedTransform.position.x);

                        SelectOption(nextOptionIndex);
                        _isLooping = false;
                    });
                }
                return;
            }

            // Before the virtual end, the move still stops at the last row object in the list.
            if (nextOptionIndex.Row >= _optionRowParents.Count)
            {
                return;
            }

            nextOptionIndex.ElementInRow = IndexOfElementInRowClosestToX(nextOptionIndex.Row, CurrentOption.CachedTransform.position.x);

            SelectOption(nextOptionIndex, true, true);
        }

        /// <summary>
        /// Scans the row from its first element and stops at the first inactive one, so later
        /// elements are never compared; an empty row, or an inactive first element, gives -1. Ties
        /// keep the earlier element. Example: elements at x 0, 100 and 200 with xPosition 120 give
        /// distances 120, 20 and 80, so the result is 1.
        /// </summary>
        private int IndexOfElementInRowClosestToX(int row, float xPosition)
        {
            int optionIndex = -1;
            float smallestXDistance = float.MaxValue;

            for (int i = _optionRowParents[row].RowElements.Count, l = 0; l < i; l++)
            {
                UIButtonMenuElement element = _optionRowParents[row].RowElements[l];
                if (!element.gameObject.activeInHierarchy)
                {
                    break;
                }

                float xDistance = Mathf.Abs(element.CachedTransform.position.x - xPosition);

                if (xDistance < smallestXDistance)
                {
                    smallestXDistance = xDistance;
                    optionIndex = l;
                }
            }

            return optionIndex;
        }

        private void ScrollToOption(OptionIndex option, bool tween)
        {
            if (_scrollRect != null)
            {
                // Example: a row with VirtualIndex 1 and RowTotal 4 gives 1/3, so a vertical
                // ScrollRect tweens to about 0.67.
                _scrollTweener?.Kill();
                // Example: with RowTotal 5, virtual row 2 gives 0.5. Vertical scroll uses 1 minus
                // this because vertical normalised position 1 is the top. RowTotal 1 gives 0.
                float virtualNormalizedPos = Mathf.Lerp(0.0f, 1.0f, _optionRowParents[option.Row].VirtualIndex / Mathf.Max(RowTotal - 1.0f, 1.0f));

                if (_scrollRect.vertical)
                {
                    if (tween)
                    {
                        _scrollTweener = _scrollRect.DOVerticalNormalizedPos(1.0f - virtualNormalizedPos, _tweenDuration)
                            .SetEase(Ease.Linear);
                    }
                    else
                    {
                        _scrollTweener = _scrollRect.DOVerticalNormalizedPos(1.0f - virtualNormalizedPos, 0.0f);
                    }
                }
                else
                {
                    if (tween)
                    {
                        _scrollTweener = _scrollRect.DOHorizontalNormalizedPos(virtualNormalizedPos, _tweenDuration)
                            .SetEase(_tweenEase);
                    }
                    else
                    {
                        _scrollTweener = _scrollRect.DOHorizontalNormalizedPos(virtualNormalizedPos, 0.0f);
                    }
                }
            }

            // The row scrolls to the element only on tweened moves; an untweened call only jumps
            // the ScrollRect.
            if (tween)
            {
                _optionRowParents[option.Row].ScrollToElement(option.ElementInRow, true, _tweenDuration, _tweenEase);
            }
        }

        private void ScrollToNormalizedRowPosition(float normalizedPos, bool tween, TweenCallback onTweenComplete = null)
        {
            if (_scrollRect != null)
            {
                _scrollTweener?.Kill();

                // Vertical targets are flipped as in ScrollToOption, so 0 reaches the top-end
                // position and 1 the bottom-end position.
                if (_scrollRect.vertical)
                {
                    if (tween)
                    {
                        _scrollTweener = _scrollRect.DOVerticalNormalizedPos(1.0f - normalizedPos, _tweenDuration)
                            .SetEase(Ease.Linear);
                    }
                    else
                    {
                        _scrollTweener = _scrollRect.DOVerticalNormalizedPos(1.0f - normalizedPos, 0.0f);
                    }
                }
                else
                {
                    if (tween)
                    {
                        _scrollTweener = _scrollRect.DOHorizontalNormalizedPos(normalizedPos, _tweenDuration)
                            .SetEase(_tweenEase);
                    }
                    else
                    {
                        _scrollTweener = _scrollRect.DOHorizontalNormalizedPos(normalizedPos, 0.0f);
                    }
                }

                // The callback is attached to the tween when a ScrollRect exists; without one, it
                // runs at once.
                _scrollTweener.OnComplete(onTweenComplete);
            }
            else
            {
                onTweenComplete?.Invoke();
            }
        }

        /// <summary>
        /// Does nothing when tween is false, and then the callback is not passed on either; the
        /// scroll belongs to the current row.
        /// </summary>
        private void ScrollToNormalizedElementPosition(float normalizedPos, bool tween, TweenCallback onTweenComplete = null)
        {
            if(tween)
            {
                _optionRowParents[_currentOptionIndex.Row].ScrollToNormalizedElementPosition(normalizedPos, tween, _tweenDuration, _tweenEase, onTweenComplete);
            }
        }

        private void ScrollToCurrentOption(bool tween)
        {
            ScrollToOption(_currentOptionIndex, tween);
        }

        /// <summary>
        /// Moves the row at index to the end when takeFromTopAppendToBottom is true, or to the
        /// front otherwise, then renumbers every row. The current row follows the move: with 5
        /// rows, moving row 0 to the end takes current row 2 to 1 and current row 0 to 4. Other
        /// rows are shifted by one either way, matching a move of the first row to the end or the
        /// last row to the front.
        /// </summary>
        public void RepurposeRow(int index, bool takeFromTopAppendToBottom)
        {
            if (_optionRowParents != null 
                && _optionRowParents.Count > 0 
                && index < _optionRowParents.Count)
            {
                int insertIndex = takeFromTopAppendToBottom ? _optionRowParents.Count - 1 : 0;

                if(_currentOptionIndex.Row == index)
                {
                    _currentOptionIndex.Row = insertIndex;
                }
                else
                {
                    _currentOptionIndex.Row += (takeFromTopAppendToBottom)?-1:1;
                }

                MultiRowMenuInputHandlerRow row = _optionRowParents[index];
                _optionRowParents.Remove(row);
                _optionRowParents.Insert(insertIndex, row);

                // The moved row's position is reset before the renumbering.
                row.ResetRowPosition();

                for (int i = 0; i < _optionRowParents.Count; i++)
                {
                    _optionRowParents[i].SetRowIndex(i);
                }
            }
        }

        public void RepurposeElement(int index, bool takeFromTopAppendToBottom)
        {
            // Make sure _optionRowParents has some elements in it
            if (_optionRowParents.Count > 0)
            {
                // Grab the current row
                MultiRowMenuInputHandlerRow currentRow = _optionRowParents[_currentOptionIndex.Row];

                // Check if current row has any elements on it and make sure index < than elements on this row
                if (currentRow != null && currentRow.RowElements.Count > 0 && index < currentRow.RowElements.Count)
                {
                    // Only the current element index is changed; the row's element list keeps its
                    // order. Example: with 4 elements, index 0 and takeFromTopAppendToBottom true
                    // take current element 2 to 1, and current element 0 to 3.
                    int insertIndex = takeFromTopAppendToBottom ? currentRow.RowElements.Count - 1 : 0;
                    if (_currentOptionIndex.ElementInRow == index)
                    {
                        _currentOptionIndex.ElementInRow = insertIndex;
                    }
                    else
                    {                      
                        _currentOptionIndex.ElementInRow += (takeFromTopAppendToBottom) ? -1 : 1;
                    }
                }
            }
        }
    }
}
