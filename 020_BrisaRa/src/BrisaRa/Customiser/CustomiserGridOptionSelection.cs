/*
 * Tracks which grid option is highlighted and which is selected. It is driven by menu input events
 * for moving and selecting, and by mouse enter and click callbacks from registered GridOption
 * instances. Options are matched to positions through GetOptionIndex. Navigation arithmetic uses
 * the GridLayoutGroup child count, with constraintCount as the number of columns. SetHighlighted
 * and SetSelected update the cached option references and toggle the options' visuals. Unless
 * called silently, they raise UnityEvents; they may also play audio, broadcast favourite
 * navigation state and scroll the highlighted option into view. InitGrid is the entry point after
 * setup: it uses a flag set in OnEnable to force the first selection through even when the index
 * has not changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Rennelor.Logging;
using Events;

namespace BrisaRa.Customiser
{
    public class CustomiserGridOptionSelection : MonoBehaviour
    {
        /// <summary>
        /// This is only the starting capacity of the list; more options can still be registered.
        /// </summary>
        private const int GridOptionCapacity = 128;

        [SerializeField]
        private MenuInputHandler _inputHandler = null;

        //two -1 saves in the instance when first time opening customisation screen
        private int _highlightedIndex = -1;
        private int _selectedIndex = -1;

        /// <summary>
        /// Set on every OnEnable and consumed by the next InitGrid call. It lets that first
        /// InitGrid bypass SetSelected's same-index early return, and it decides whether that first
        /// highlight plays audio.
        /// </summary>
        private bool _markInitialSelection;

        /// <summary>
        /// If true, forcibly triggers a (Event) SelectionChanged a subsequent (Event) OnGridOptionSelected
        /// for the same item, even if the selection doesn't change.
        /// </summary>
        public bool AllowRepeatSelection { get; set; } = false;

        // cached references
        private CustomiserGridOption _highlightedOption;
        /// <summary>
        /// Either reference can be null when no registered option carries the matching index, so
        /// every use checks for null first.
        /// </summary>
        private CustomiserGridOption _selectedOption;

        [SerializeField]
        protected GridLayoutGroup _gridLayoutGroup = null;

        [SerializeField]
        protected ScrollRect _scrollRect = null;

        [Header("Events")] 
        [SerializeField]
        public HighlightGridOptionEvent OnGridOptionHighlighted = new HighlightGridOptionEvent();
        
        [SerializeField]
        public SelectGridOptionEvent OnGridOptionSelected = new SelectGridOptionEvent();

        /// <summary>
        /// Entries are held in registration order, not index order, so lookups scan the whole list.
        /// </summary>
        private List<GridOption> _gridOptions = new List<GridOption>(GridOptionCapacity);

        // delegate caches
        private GridOption.OnEnterOption _cachedMouseEnterOption;
        /// <summary>
        /// Cached so that every subscribe and unsubscribe reuses one delegate instance instead of
        /// converting the method group again each time.
        /// </summary>
        private GridOption.OnClickOption _cachedOnMouseClickOption;

        [System.Serializable]
        public class SelectGridOptionEvent : UnityEvent<int> { }

        [System.Serializable]
        public class HighlightGridOptionEvent : UnityEvent<int> { }

        public int GetHighlightedIndex => _highlightedIndex;
        public int GetSelectedIndex => _selectedIndex;
        protected int registeredGridOptionsCount => _gridOptions.Count;

        /// <summary>
        /// get a copy of the grid options registered.
        /// </summary>
        public List<GridOption> GetGridOptionsRegistered()
        {
            return new List<GridOption>(_gridOptions);
        }

        /// <summary>
        /// Each delegate is created lazily on first use and then reused.
        /// </summary>
        private GridOption.OnEnterOption cachedMouseEnterOption => _cachedMouseEnterOption ?? (_cachedMouseEnterOption = OnMouseEnterOption);
        private GridOption.OnClickOption cachedOnMouseClickOption => _cachedOnMouseClickOption ?? (_cachedOnMouseClickOption = OnMouseClickOption);

        /// <summary>
        /// check to see if the input controls should match some state, because of mouse moving and etc.
        /// To be reset on disable.
        /// </summary>
        protected virtual void OnEnable()
        {
            // listen to various input handler events
            _inputHandler.onSelect += OnSelectOption;
            _inputHandler.onMoveUp += MoveUp;
            _inputHandler.onMoveDown += MoveDown;
            _inputHandler.onMoveRight += MoveRight;
            _inputHandler.onMoveLeft += MoveLeft;

            _markInitialSelection = true;
        }

        // unhook events
        protected virtual void OnDisable()
        {
            _inputHandler.onSelect -= OnSelectOption;
            _inputHandler.onMoveUp -= MoveUp;
            _inputHandler.onMoveDown -= MoveDown;
            _inputHandler.onMoveRight -= MoveRight;
            _inputHandler.onMoveLeft -= MoveLeft;

            //Some inputs are being lost when switching modal panels, in the meantime since the focus are being lost, 
            //reset the highlight to the selected index to prevent key inputs not triggering MoveAction calls.           
            _highlightedIndex = _selectedIndex;
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor. It fills the
        /// serialized references from the surrounding hierarchy.
        /// </summary>
        private void Reset()
        {
            _gridLayoutGroup = GetComponentInChildren<GridLayoutGroup>();
            _scrollRect = GetComponentInChildren<ScrollRect>();
            _inputHandler = GetComponentInParent<MenuInputHandler>();
        }

        /// <summary>
        /// registers a grid option to be traversed through the selection.
        /// </summary>
        public void RegisterGridOption(GridOption gridOption)
        {
            gridOption.onEnterOption += cachedMouseEnterOption;
            gridOption.onClickOption += cachedOnMouseClickOption;

            _gridOptions.Add(gridOption);

            // Syncs the new option's visuals with the current indices, so an option that appears
            // late still shows the right highlight and selection.
            int index = gridOption.GetOptionIndex();
            gridOption.SetHighlighted(_highlightedIndex == index, true);
            gridOption.SetSelected(_selectedIndex == index, true);

            // When this option carries the selected index, it becomes the cached selected option
            // and the favourite navigation state is broadcast again. A warning is logged first if
            // another option was already cached. The cast throws if the option is not a
            // CustomiserGridOption.
            if (_selectedIndex == index)
            {
                if (_selectedOption != null)
                {
                    MTLog.Debug.LogWarning(Rennelor.Logging.Category.Debug, string.Format("Two options with same index? Index: {0}", _selectedIndex));
                }
                _selectedOption = (CustomiserGridOption)gridOption;

                if (_selectedOption != null)
                {
                    _selectedOption.SetSelected(true, false);
                    UpdateFavouriteNavOptions();
                }
            }

            if (_selectedIndex == index)
            {
                if (_selectedOption != null)
                {
                    MTLog.Debug.LogWarning(Rennelor.Logging.Category.Debug, "Two options with same index?");
                }
                _selectedOption = (CustomiserGridOption)gridOption;
            }
        }

        /// <summary>
        /// un-registers with event listener off while on destroy/disable.
        /// </summary>
        public void UnregisterOption(GridOption gridOption)
        {
            gridOption.onEnterOption -= cachedMouseEnterOption;
            gridOption.onClickOption -= cachedOnMouseClickOption;

            // Only the first matching entry is removed. Clearing the cached references stops later
            // calls from toggling an option that has left the grid; the stored indices stay
            // unchanged.
            _gridOptions.Remove(gridOption);

            if (gridOption == _highlightedOption)
            {
                _highlightedOption = null;
            }

            if (gridOption == _selectedOption)
            {
                _selectedOption = null;
            }
        }

        /// <summary>
        /// Mouse input when entering a new grid.
        /// </summary>
        /// <param name="gridIndex"></param>
        private void OnMouseEnterOption(int gridIndex)
        {
            // Hover is ignored unless the mouse is the active input and no navigation input is
            // held, so pointer movement does not fight keyboard or gamepad navigation.
            if (!_inputHandler.IsCurrentlyUsingMouse() || _inputHandler.IsHoldingNavigationInput)
                return;

            SetHighlighted(gridIndex, false, playAudio:true);
        }

        /// <summary>
        /// Mouse input when clicking on it.
        /// </summary>
        /// <param name="gridIndex"></param>
        private void OnMouseClickOption(int gridIndex)
        {
            // A click first moves the highlight to the clicked option, then selects whatever is
            // highlighted. That gives the same result as pressing select on it.
            SetHighlighted(gridIndex, false, playAudio: true);
            OnSelectOption();
        }

        private int GetTotalRows(GridLayoutGroup grid)
        {
            // For example, 10 children with 4 columns gives ceil(2.5) = 3 rows.
            return Mathf.CeilToInt((float)GetChildCount() / (float)grid.constraintCount);
        }

        /// <summary>
        /// Check if we are at the end of grid.
        /// </summary>
        private bool IsLastOption(int optionIndex)
        {
            return optionIndex == GetChildCount() - 1;
        }

        private bool IsLastColumn(int optionIndex)
        {
            int totalColumn = _gridLayoutGroup.constraintCount;
            int column = GetColumnOfOption(optionIndex);
            return column == totalColumn - 1;
        }

        protected int GetRowOfOption(int optionIndex)
        {
            // With 4 columns, index 9 is in row 9/4 = 2 and column 9%4 = 1.
            return optionIndex/_gridLayoutGroup.constraintCount;
        }

        private int GetColumnOfOption(int optionIndex)
        {
            return optionIndex%_gridLayoutGroup.constraintCount;
        }

        /// <summary>
        /// x is the column and y the row. For example, x = 1 and y = 2 with 4 columns gives index
        /// 9.
        /// </summary>
        private int GetIndexOfOption(int x, int y)
        {
            int rowSize = _gridLayoutGroup.constraintCount;
            return y*rowSize + x;
        }

        private bool HasNullValues()
        {
            // Only the layout group is checked; the input handler and scroll rect are not.
            return _gridLayoutGroup == null;
        }

        /// <summary>
        /// Traverse via grid positions to the right, wrapping to the first option.
        /// </summary>
        private void MoveRight()
        {
            if (HasNullValues())
                return;

            int childCount = GetChildCount();

            // Moves linearly through the indices, so stepping past the end of a row goes to the
            // start of the next row. The last child wraps to 0. For example, with 10 children,
            // index 9 goes to 0, and an unset index of -1 goes to 0.
            if (_highlightedIndex < childCount - 1)
            {
                SetHighlighted(_highlightedIndex + 1, false, playAudio: true);
            }
            else
            {
                SetHighlighted(0, false, playAudio: true);
            }
        }

        /// <summary>
        /// Traverse via grid positions to the left, wrapping to the last option.
        /// </summary>
        private void MoveLeft()
        {
            if (HasNullValues())
                return;

            // Index 0, or an unset -1, wraps to the last child (childCount - 1).
            if (_highlightedIndex > 0)
            {
                SetHighlighted(_highlightedIndex - 1, false, playAudio: true);
            }
            else
            {
                int childCount = GetChildCount();

                SetHighlighted(childCount - 1, false, playAudio: true);
            }
        }

        /// <summary>
        /// Traverse via grid positions upwards in the same fixed column.
        /// </summary>
        private void MoveUp()
        {
            if (HasNullValues())
                return;

            int constraintCount = _gridLayoutGroup.constraintCount;

            // Example with 4 columns and 10 children: from index 2 in row 0, lastRow = floor(9/4)
            // = 2, and the target is min(2*4 + 2, 9) = 9. Index 3 is also clamped to 9, because
            // the last row holds only indices 8 and 9.
            int currentRow = Mathf.FloorToInt((float)_highlightedIndex / constraintCount);

            if (currentRow > 0)
            {
                SetHighlighted(_highlightedIndex - _gridLayoutGroup.constraintCount, false, playAudio: true);
            }
            else
            {
                int childCount = GetChildCount();
                int lastRow = Mathf.FloorToInt((childCount - 1) / (float)constraintCount);

                SetHighlighted(Mathf.Min(lastRow * _gridLayoutGroup.constraintCount + _highlightedIndex, childCount - 1), false, playAudio: true);
            }
        }

        /// <summary>
        /// Traverse via grid positions downwards in the same fixed column.
        /// </summary>
        private void MoveDown()
        {
            if (HasNullValues())
                return;

            int constraintCount = _gridLayoutGroup.constraintCount;

            // Example with 4 columns and 10 children. From 5, 5 + 4 = 9 is below 10, so the
            // highlight moves to 9. From 6, 10 is out of range and row 1 is not the last row, so
            // it clamps to the last child, 9. From 9, it is on the last row, so it wraps to 9 -
            // 2*4 = 1, the top of the same column.
            int nextRowFirstIndex = _highlightedIndex + constraintCount;
            int totalCount = GetChildCount();

            int currentRow = Mathf.FloorToInt(_highlightedIndex / (float)constraintCount);
            int lastRow = Mathf.FloorToInt((totalCount - 1) / (float)constraintCount);

            if  (nextRowFirstIndex < totalCount)
            {
                SetHighlighted(_highlightedIndex + _gridLayoutGroup.constraintCount, false, playAudio: true);
            }
            else if (currentRow != lastRow)
            {
                SetHighlighted(totalCount - 1, false, playAudio: true);
            }
            else 
            {
                SetHighlighted(_highlightedIndex - lastRow * _gridLayoutGroup.constraintCount, false, playAudio: true);
            }
        }

        /// <summary>
        /// Fire the set index of the selected option
        /// </summary>
        public virtual void OnSelectOption()
        {
            // A user selection is never silent, and SetSelected may play the accept sound.
            SetSelected(_highlightedIndex, false, true, false);
        }

        /// <summary>
        /// called from parent when the grid is setup.
        /// </summary>
        public virtual void InitGrid(int selectedIndex)
        {
            // The highlight is never silent and always force-scrolls, but it plays audio only on
            // the first call after enabling. The selection is silent and plays no audio. It is
            // forced through on that first call even when the index matches the stored one.
            SetHighlighted(selectedIndex, false, true, _markInitialSelection);
            SetSelected(selectedIndex, true, false, _markInitialSelection);
            _markInitialSelection = false;
        }

        public virtual void SetSelected(int selectedIndex, bool silently = false, bool playAudio = true, bool initialSelection = false)
        {
            // A repeat of the current index is ignored unless this is an initial selection or
            // AllowRepeatSelection is set.
            if (_selectedIndex == selectedIndex && !initialSelection && !AllowRepeatSelection)
                return;

            //set the value
            _selectedIndex = selectedIndex;

            // When the highlight differs from the new selection, SetHighlighted runs again on the
            // unchanged highlighted index. That call takes its early path: it re-caches a missing
            // highlighted option, broadcasts the favourite state again and force-scrolls. The
            // highlight itself does not move.
            if (_highlightedIndex != _selectedIndex)
            {
                ForceHighlightHighlightedIndex(silently);
            }

            // un-select the last selected option
            if (_selectedOption != null)
            {
                _selectedOption.SetSelected(false, false);
            }

            // find new option
            _selectedOption = (CustomiserGridOption)GetOptionByIndex(selectedIndex);

            if (_selectedOption != null)
            {
                _selectedOption.SetSelected(true);
            }

            if(!silently)
            {
                OnGridOptionSelected?.Invoke(selectedIndex);
            }

            if(_selectedOption != null && playAudio)
            {
                // Emote options get no accept sound.
                if (!_selectedOption.IsEmoteOption)
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserAccept);
                }
            }
        }

        /// <summary>
        /// force re-highlight the current highlightedIndex.
        /// </summary>
        public void ForceHighlightHighlightedIndex(bool silently = false)
        {
            // The highlighted index is passed back unchanged, so only the early path of
            // SetHighlighted runs: re-caching, a favourite broadcast and a forced scroll, with no
            // audio.
            SetHighlighted(_highlightedIndex, silently, true, false);
        }
        
        /// <summary>
        /// force re-highlight the current selectedIndex.
        /// </summary>
        public void ForceHighlightSelectedIndex(bool silently = false)
        {
            // The current selected index is passed, so SetSelected returns at its early check
            // unless AllowRepeatSelection is true.
            SetSelected(_selectedIndex, silently, true, false);
        }

        protected virtual int GetChildCount()
        {
            // Counts every child of the grid transform, whether or not it is a registered option.
            // Navigation bounds use this count, not the number of registered options.
            return _gridLayoutGroup.transform.childCount;
        }

        protected virtual void SetHighlighted(int gridIndex, bool silently = false, bool forceScroll = false, bool playAudio = true)
        {
            // An out-of-range index, or one equal to the current highlight, leaves
            // _highlightedIndex unchanged and raises no event or audio. For example, with 10
            // children, indices 10 and -1 fall into this path. Only an unchanged index broadcasts
            // the favourite state, but both cases still try to scroll.
            bool sameHighlighted = gridIndex >= GetChildCount() || gridIndex < 0 || _highlightedIndex == gridIndex;

            if (sameHighlighted)
            {
                if (_highlightedOption == null)
                {
                    _highlightedOption = (CustomiserGridOption)GetOptionByIndex(gridIndex);
                }

                if (_highlightedIndex == gridIndex)
                {
                    UpdateFavouriteNavOptions();
                }

                TryScrollToHighlighted(forceScroll);
                return;
            }

            // un-highlight the last highlighted index
            if (_highlightedOption != null)
            {
                // The previous option is un-highlighted before the new one is looked up. This
                // holds even when no option is registered at the new index, in which case nothing
                // stays highlighted.
                _highlightedOption.SetHighlighted(false, false);
            }

            // find the new option
            _highlightedOption = (CustomiserGridOption)GetOptionByIndex(gridIndex);

            if (_highlightedOption != null)
            {
                _highlightedOption.SetHighlighted(true);
            }

            // The index is stored even when no option was found, so later navigation continues
            // from this position.
            _highlightedIndex = gridIndex;

            if(!silently)
            {
                OnGridOptionHighlighted?.Invoke(gridIndex);
            }

            //play audio if available
            if(playAudio)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserGenericMove);
            }
            
            UpdateFavouriteNavOptions();
            TryScrollToHighlighted(forceScroll);
        }

        private void UpdateFavouriteNavOptions()
        {
            // Broadcasts only while this component is enabled, so a disabled grid does not
            // overwrite the favourite navigation state.
            if (_highlightedOption != null && this.enabled)
            {
                Events.Broadcaster.Instance.Broadcast(new CustomiserFavouriteNavOptionsEvent(_highlightedOption.IsOptionFavourite, _highlightedOption.IsNoneOption));
            }
        }

        protected GridOption GetOptionByIndex(int index)
        {
            // A linear search that returns the first registered option with a matching index, or
            // null, as for index -1 before anything is chosen.
            var registeredOptions = _gridOptions;

            for (int i = 0; i < registeredOptions.Count; i++)
            {
                var option = registeredOptions[i];

                if (option.GetOptionIndex() == index)
                {
                    return option;
                }
            }

            return null;
        }

        public void TryScrollToHighlighted(bool forceScroll = false)
        {
            if (_highlightedIndex < 0)
                return;

            // Mouse users without held navigation input are not scrolled unless the scroll is
            // forced, so hovering near an edge does not move the content.
            if(!forceScroll && _inputHandler.IsCurrentlyUsingMouse() && !_inputHandler.IsHoldingNavigationInput)
                return;

            ScrollToOption(_highlightedIndex);
        }

        protected virtual void ScrollToOption(int optionIndex)
        {
            var optionToScrollTo = GetOptionByIndex(optionIndex);
            if (optionToScrollTo == null)
                return;
            ScrollToOption(optionToScrollTo);
        }

        protected virtual void ScrollToOption(GridOption gridOption)
        {
            // The viewport is the ScrollRect found above the layout group; the serialized
            // _scrollRect field is not used here. The option's position is converted into the
            // viewport's local space, and its top and bottom edges (centre ± half the cell height,
            // plus padding) are compared with ± half the viewport height. This comparison assumes
            // the viewport's pivot is centred.
            var padding = _gridLayoutGroup.padding;
            var scrollRect = _gridLayoutGroup.GetComponentInParent<ScrollRect>();

            var localPosition = scrollRect.transform.InverseTransformPoint(gridOption.transform.position);

            Rect rect = scrollRect.GetComponent<RectTransform>().rect;

            float backdropHeight = rect.height;
            float cellSizeY = _gridLayoutGroup.cellSize.y;
            float pivotTopExtent = localPosition.y + cellSizeY / 2f + padding.top;

            // Example: viewport height 600, cell height 100, top padding 10 and local y 280 give a
            // top edge of 280 + 50 + 10 = 340. That is above 300, so the content's anchored y
            // decreases by 40.
            if (pivotTopExtent > (backdropHeight / 2f))
            {
                // Move up
                float offsetUp = pivotTopExtent - (backdropHeight / 2f);
                var anchoredPosition = scrollRect.content.anchoredPosition;
                anchoredPosition.y -= offsetUp;
                scrollRect.content.anchoredPosition = anchoredPosition;
            }


            // Example: viewport height 600, cell height 100, bottom padding 10 and local y -280
            // give a bottom edge of -340. That is below -300, so the content's anchored y
            // increases by 40.
            float pivotBottomExtent = localPosition.y - cellSizeY / 2f - padding.bottom;
            if (pivotBottomExtent < -(backdropHeight / 2f))
            {
                // Move down
                float offsetDown = -(backdropHeight / 2f) - pivotBottomExtent;
                var anchoredPosition = scrollRect.content.anchoredPosition;
                anchoredPosition.y += offsetDown;
                scrollRect.content.anchoredPosition = anchoredPosition;
            }
        }

        /// <summary>
        /// Returns false both when nothing is highlighted and when the highlighted option has no
        /// favourite view model.
        /// </summary>
        public bool GetFavouriteOptionViewModel(out FavouriteOptionViewModel favouriteItem)
        {
            if (_highlightedOption != null)
            {
                favouriteItem = _highlightedOption.GetFavouriteViewModel;
                return favouriteItem != null;
            }

            favouriteItem = null;
            return false;
        }

        public void ResetHighlighted()
        {
            // -1 matches no child, so the next SetHighlighted with any valid index counts as a
            // change and re-highlights.
            _highlightedIndex = -1;
            _highlightedOption = null;
        }

        public void ResetSelected()
        {
            _selectedIndex = -1;
            _selectedOption = null;
        }
    }
}
