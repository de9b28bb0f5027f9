/*
 * Shows a large collection in a GridLayoutGroup inside a ScrollRect while keeping live view
 * models, taken from a LoopScrollPooler, only for the rows near the viewport. The content is sized
 * for every row, and the grid's leading and trailing padding stands in for the culled rows, so the
 * live cells sit where a full grid would place them. Callers fill data through SetCollection or
 * ReloadData, and each scroll event runs UpdateGrid. UpdateGrid works out the window of rows to
 * render, then either rebinds the whole window when its cell count changes or moves whole rows
 * from one end to the other when the window only shifts. The shifting relies on _activeViewModels
 * being in data-index order, with the transforms in matching sibling order.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect), typeof(LoopScrollPooler))]
public class PooledGridLayout : MonoBehaviour
{
    [SerializeField]
    private LoopScrollPooler    _pool;

    [SerializeField]
    private GridLayoutGroup     _gridLayout;
    [SerializeField]
    private ScrollRect          _scrollRect;
    /// <summary>
    /// Rows rendered beyond those that fit in the viewport. Half of them, rounded down, are placed
    /// before the visible rows when the window is positioned.
    /// </summary>
    [SerializeField]
    private int                 _extraRows = 2;

    /// <summary>
    /// Pairs a pooled view model with its transform, read once at construction, so row shifting can
    /// reorder siblings through the cached reference.
    /// </summary>
    private readonly struct ViewModelEntry
    {
        public readonly ViewModel   viewModel;
        public readonly Transform   cachedTransform;

        public ViewModelEntry(ViewModel viewModel)
        {   
            this.viewModel = viewModel;
            cachedTransform = viewModel.transform;    
        }

        public void Cleanup()
        {
            viewModel.Cleanup();
        }

        public void SetData(object data)
        {
            viewModel.SetData(data);            
        }
    }
    
    private IList<object>       _collectionData = new List<object>();

    private List<ViewModelEntry>    _activeViewModels = new List<ViewModelEntry>();
    /// <summary>
    /// Starts at -1, meaning no window yet. On the first update the cell count differs anyway, so
    /// the full rebind path is taken rather than row shifting.
    /// </summary>
    private int                     _lastRowsCulledAbove = -1;                              // Scroll position from last refresh, used to determine which repurposing method to use

    private RectTransform       _scrollRectTransform;
    private RectTransform       _gridLayoutTransform;

    /// <summary>
    /// A separate copy, because SetAboveAndBelowSpacing later writes culled-row space into the live
    /// padding, and this keeps the configured values readable.
    /// </summary>
    private RectOffset          _initialGridPadding;
    private float               _initialPaddingAbove;                                       // Set by initial padding from GridLayout
    private float               _initialPaddingBelow;                                       // Set by initial padding from GridLayout
    private float               _rowSize;                                                   // Dictated from in-scene gridlayout cell size x or y

    private float               _layoutSpacing;
    
    public IList<object> CollectionData => _collectionData;        
    private bool                IsVertical => _scrollRect.vertical;
    private int                 CellsPerRow => _gridLayout.constraintCount;
    public int                  TotalCount => _collectionData?.Count ?? 0;

    public RectOffset           InitialGridPadding => _initialGridPadding;
    public ScrollRect           scrollRect => _scrollRect;

    #region Unity Overrides
    
    protected virtual void Awake()
    {
        // CellsPerRow reads constraintCount, so the constraint must count cells along the cross
        // axis: columns when scrolling vertically, rows when scrolling horizontally.
        if (IsVertical && _gridLayout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
        {
            Assert.IsTrue(false, "Expected FixedColumnCount constraint on GridLayoutGroup");
        }
        
        if (!IsVertical && _gridLayout.constraint != GridLayoutGroup.Constraint.FixedRowCount)
        {
            Assert.IsTrue(false, "Expected FixedRowCount constraint on GridLayoutGroup");
        }

        _initialGridPadding = new RectOffset()
        {
            left = _gridLayout.padding.left,
            right = _gridLayout.padding.right,
            top = _gridLayout.padding.top,
            bottom = _gridLayout.padding.bottom
        };

        // The padding, spacing and cell size are reduced to the scroll axis so later maths is the
        // same for both orientations.
        _initialPaddingAbove    = IsVertical ? _gridLayout.padding.top : _gridLayout.padding.left;
        _initialPaddingBelow    = IsVertical ? _gridLayout.padding.bottom : _gridLayout.padding.right;
        _layoutSpacing          = IsVertical ? _gridLayout.spacing.y : _gridLayout.spacing.x;
        _rowSize                = IsVertical ? _gridLayout.cellSize.y : _gridLayout.cellSize.x;

        _scrollRect.onValueChanged.AddListener(OnScrollMoved);

        _scrollRectTransform = _scrollRect.GetComponent<RectTransform>();
        _gridLayoutTransform = _gridLayout.GetComponent<RectTransform>();
    }
    
    /// <summary>
    /// Unity editor callback, run when the component is added or reset, that fills the references
    /// from this object and its children.
    /// </summary>
    private void Reset()
    {                
        _pool               = GetComponentInChildren<LoopScrollPooler>();
        _gridLayout         = GetComponentInChildren<GridLayoutGroup>();
        _scrollRect         = GetComponentInChildren<ScrollRect>();
        _scrollRectTransform = _scrollRect.GetComponent<RectTransform>();
        _gridLayoutTransform = _gridLayout.GetComponent<RectTransform>();
    }
       
    #endregion
    #region Public Access

    public void ReloadData()
    {
        // Returns every cell to the pool but keeps the scroll position, so the rebuilt window
        // matches where the user was.
        Clear(false);
        RefreshData();
    }

    public void RefreshData()
    {        
        // The content must be resized and the ScrollRect rebuilt before UpdateGrid, because
        // UpdateGrid reads the viewport size and normalized position, which depend on the new
        // content size.
        UpdateContentSize();
        _scrollRect.Rebuild(CanvasUpdate.Prelayout);
        LayoutRebuilder.ForceRebuildLayoutImmediate(_scrollRectTransform);
        _scrollRect.Rebuild(CanvasUpdate.PostLayout);
        UpdateGrid();
        LayoutRebuilder.ForceRebuildLayoutImmediate(_gridLayoutTransform);

        Events.Broadcaster.Instance.Broadcast(new OnPooledGridRebuilt());
    }

    /// <summary>
    /// Copies the enumerable into the existing list. A null value leaves it empty, and either way
    /// the grid is reloaded.
    /// </summary>
    public void SetCollection(IEnumerable value)
    {
        _collectionData.Clear();
            
        if (value != null)
        {
            foreach (var obj in value)
            {
                _collectionData.Add(obj);
            }
        }

        if (_collectionData.Count == 0)
        {
            ReloadData();
                
        }
        else
        {
            ReloadData();
        }
    }
    
    public void Clear(bool resetPosition = true)
    {
        ReturnAllItems();

        if (resetPosition)
        {
            if (IsVertical)
            {
                // A vertical normalized position of 1 is the top and a horizontal one of 0 is the
                // left, so both reset to the start of the list.
                _scrollRect.verticalNormalizedPosition = 1;
            }
            else
            {
                _scrollRect.horizontalNormalizedPosition = 0;
            }
        }
    }
    #endregion
    
    private void UpdateGrid()
    {
        if (TotalCount == 0)
        {
            return;
        }
        
        // Worked example: 100 items, 4 per row, a 300 viewport, 90 rows with 10 spacing and
        // _extraRows 2 give totalRows 25, rowsInView 3, rendering 5. At position 0.5,
        // floor(0.5*22)-1 = 10 rows are culled above, clamped to 0..20.
        int totalRows                   = Mathf.CeilToInt((float)TotalCount / CellsPerRow);
        float viewportSize              = GetScrollViewportSize();
        int rowsInView                  = Mathf.CeilToInt(viewportSize / (_rowSize + _layoutSpacing));
        int numberOfRowsRendering       = Mathf.Min(rowsInView + _extraRows, totalRows);
        float curPosition               = GetScrollRectNormalizedPosition();        
        int numberOfRowsToTheTop        = Mathf.Clamp(Mathf.FloorToInt(curPosition * (totalRows - rowsInView)) - (_extraRows / 2), 0, Mathf.Clamp(totalRows-numberOfRowsRendering, 0, int.MaxValue));
        // Counts the empty slots in a partial last row. For example, 10 items at 3 per row leave 2
        // empty slots, and these are subtracted only when the window reaches the last row.
        int indexAdditionalLastItems    = TotalCount % CellsPerRow == 0 ? 0 : CellsPerRow - TotalCount % CellsPerRow;
        bool hitBottom                  = (numberOfRowsToTheTop + numberOfRowsRendering >= totalRows);
        int requiredCells               = (numberOfRowsRendering * CellsPerRow) - (hitBottom ? indexAdditionalLastItems : 0);
        int numOfRowsMoved              = Mathf.Abs(numberOfRowsToTheTop - _lastRowsCulledAbove);
            
        // A change in cell count (new data, or reaching or leaving a partial last row) rebinds the
        // whole window. An equal count with a moved window shifts rows instead.
        if (_activeViewModels.Count != requiredCells)
        {
            InitializeEnoughElements(requiredCells, numberOfRowsToTheTop);            
        }
        else if (numberOfRowsToTheTop != _lastRowsCulledAbove)
        {
            // Moves one row per step, so each intermediate window is valid. Going from 10 to 12
            // rows above passes 11 and then 12, filling data rows 15 and 16 when 5 rows render.
            for (int i = 0; i < numOfRowsMoved; ++i)
            {
                if (numberOfRowsToTheTop > _lastRowsCulledAbove)
                {
                    RepurposeRowOfCells(numberOfRowsToTheTop - (numOfRowsMoved - i -1), numberOfRowsRendering, true);
                }
                else
                {
                    RepurposeRowOfCells(numberOfRowsToTheTop + (numOfRowsMoved - i -1), numberOfRowsRendering, false);
                }
            }
        }
            
        // The culled rows on both sides become padding, so the live rows stay at their true offset
        // inside the full-size content.
        int numberOfRowsBelow = totalRows - numberOfRowsToTheTop - numberOfRowsRendering;
        SetAboveAndBelowSpacing(numberOfRowsToTheTop, numberOfRowsBelow);
        _lastRowsCulledAbove = numberOfRowsToTheTop;
    }
    
    private void UpdateContentSize()
    {
        int totalRows = Mathf.CeilToInt((float)TotalCount / CellsPerRow);  
        
        // Example: 25 rows of 90 with 10 spacing and no padding need 2250 + 240 = 2490 units, with
        // spacing only between rows.
        float requiredSizeOfScrollArea = _initialPaddingAbove + (_rowSize * totalRows) + (_layoutSpacing * (totalRows - 1)) + _initialPaddingBelow;
        Vector2 contentSizeDelta = _scrollRect.content.sizeDelta;

        if (IsVertical)
        {
            contentSizeDelta.y = requiredSizeOfScrollArea;
        }
        else
        {
            contentSizeDelta.x = requiredSizeOfScrollArea;
        }

        _scrollRect.content.sizeDelta = contentSizeDelta;
    }

    private void SetAboveAndBelowSpacing(int rowsAbove, int rowsBelow)
    {
        // Spacing is added once per culled row, which covers the gap after each hidden row up to
        // the first live one. The sum is truncated to int for RectOffset.
        int newSpaceAbove = (int) (_initialPaddingAbove + (_rowSize * rowsAbove) + (_layoutSpacing * Mathf.Max(0, rowsAbove)));
        int newSpaceBelow = (int) (_initialPaddingBelow + (_rowSize * rowsBelow) + (_layoutSpacing * Mathf.Max(0, rowsBelow)));
        RectOffset padding = _gridLayout.padding;

        if (IsVertical)
        {
            padding.top = newSpaceAbove;
            padding.bottom = newSpaceBelow;
        }
        else
        {
            padding.left = newSpaceAbove;
            padding.right = newSpaceBelow;
        }

        _gridLayout.padding = padding;
                
        // The rebuild is only marked, not forced, so the new padding applies on the next layout
        // pass.
        LayoutRebuilder.MarkLayoutForRebuild(_gridLayout.GetComponent<RectTransform>());
    }
    
    // Called from UpdateGrid - re-use cells either from top to bottom or from bottom to top, loading in new data from offscreen
    private void RepurposeRowOfCells(int numberOfRowsAbove, int numberOfRowsRendering, bool takeFromTopAppendToBottom)
    {
        PooledGridData data;      
        for (int walker = 0; walker < CellsPerRow; ++walker)
        {
            // Moving forward fills the window's last row left to right. Moving back fills its
            // first row right to left, because each entry is inserted at the front, so the row
            // ends up in ascending order.
            int newIndex = ((numberOfRowsAbove + (takeFromTopAppendToBottom ? (numberOfRowsRendering - 1) : 0)) * CellsPerRow) + (takeFromTopAppendToBottom ? walker : CellsPerRow - walker - 1);
            // A skipped slot moves no entry, so the active list only changes by cells that have
            // data.
            if (newIndex >= TotalCount) continue; // The last row may have some indexes that are beyond the total count

            ViewModelEntry nextEntryOut = _activeViewModels[takeFromTopAppendToBottom ? 0 : _activeViewModels.Count - 1];

            nextEntryOut.Cleanup();

            _activeViewModels.RemoveAt(takeFromTopAppendToBottom ? 0 : _activeViewModels.Count - 1);

            // Places the transform after the current last entry, or at the first entry's index, so
            // sibling order keeps matching list order and the layout shows the cell in its new
            // slot.
            nextEntryOut.cachedTransform.SetSiblingIndex(takeFromTopAppendToBottom ? _activeViewModels[_activeViewModels.Count-1].cachedTransform.GetSiblingIndex() + 1: _activeViewModels[0].cachedTransform.GetSiblingIndex()); // Move hierarchy item to the bottom                

            _activeViewModels.Insert(takeFromTopAppendToBottom ? _activeViewModels.Count : 0, nextEntryOut);

            data.index = newIndex;
            data.data = _collectionData[newIndex];

            nextEntryOut.SetData(data);
        }
    }

    private void ReturnAllItems()
    {        
        for (int walker = 0; walker < _activeViewModels.Count; ++walker)
        {
            ReturnItem(_activeViewModels[walker].viewModel);
        }
        _activeViewModels.Clear();
    }

    private void ReturnItem(ViewModel oldItem)
    {
        _pool.ReturnObject(oldItem);
        oldItem.Cleanup();
    }
    
    private void InitializeEnoughElements(int requiredCells, int numberOfRowsAbove)
    {        
        // Trims surplus entries from the end back to the pool, then rebinds the survivors in order
        // and takes new ones from the pool for the rest.
        for (int i = _activeViewModels.Count - 1; i >= requiredCells; --i)
        {
            ReturnItem(_activeViewModels[i].viewModel);
            _activeViewModels.RemoveAt(i);
        }
            
        // Also stops at TotalCount, so a partial last row never indexes past the data.
        for (int i = 0; i < requiredCells && i + (numberOfRowsAbove * CellsPerRow) < TotalCount; ++i)
        {
            int offsetPlusIndexToStartRendering = numberOfRowsAbove * CellsPerRow;
            int newIndex = offsetPlusIndexToStartRendering + i;
            if (i < _activeViewModels.Count)
            {
                InstantiateNextItem(_activeViewModels[i].viewModel, newIndex);
            }
            else
            {
                ViewModelEntry newEntry = new ViewModelEntry(InstantiateNextItem(_pool.GetObject(), newIndex));
                _activeViewModels.Add(newEntry);                
            }
        }
    }
 
    private ViewModel InstantiateNextItem(ViewModel nextItem, int index)
    {                
        PooledGridData data;
        data.index = index;
        data.data = _collectionData[index];

        nextItem.SetData(data);
        
        Transform transformToModify = nextItem.transform;
        // Parents to the content without keeping world position, then resets scale and rotation so
        // pooled objects from elsewhere lay out like fresh cells.
        TransformUtils.SetParentIfDifferent(transformToModify, scrollRect.content.transform, false);

        transformToModify.localScale = Vector3.one;
        transformToModify.localRotation = Quaternion.identity;
        // Uses the data index as the sibling index, which orders freshly bound cells the same as
        // the data.
        transformToModify.SetSiblingIndex(index);

        return nextItem;
    }

    #region Calculators
    
    private float GetScrollViewportSize()
    {
        return IsVertical ? _scrollRect.viewport.rect.height : _scrollRect.viewport.rect.width;
    }

    private float GetScrollRectNormalizedPosition()
    {
        // The vertical value is inverted because 1 means the top there, so 0 means the start of
        // the list in both orientations.
        return Mathf.Clamp01(IsVertical ? 1.0f - _scrollRect.verticalNormalizedPosition : _scrollRect.horizontalNormalizedPosition);
    }                
    #endregion
    
    /// <summary>
    /// Ignores the delta and recomputes the window from the ScrollRect's current position.
    /// </summary>
    private void OnScrollMoved(Vector2 delta)
    {
        UpdateGrid();
    }
}
