/*
 * Runs a scroll list that keeps only enough pooled rows alive to cover the viewport, instead of
 * one row per data item. The content is sized for every item, and the layout group's padding is
 * grown above and below the live rows so they sit where the real items would be. SetCollection
 * copies the data, resets the scroll position, sizes the content and, one frame later, builds and
 * binds the rows and fires _onSetCollectionCompleted. Each scroll change runs UpdateGrid, which
 * finds the first data index in view and then either rebuilds the live rows or moves rows from one
 * end to the other and rebinds them. The row indices on the input handler follow each move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Scripting;

[RequireComponent(typeof(ScrollRect), typeof(LoopScrollPooler))]
public class MultiRowPooledLayout : MonoBehaviour
{
    /// <summary>
    /// Invoked at the end of the deferred rebuild, after the rows have been bound to data.
    /// </summary>
    [SerializeField] private UnityEvent _onSetCollectionCompleted;
    [SerializeField] protected LoopScrollPooler _pool;
    [SerializeField] private HorizontalOrVerticalLayoutGroup _layoutGroup;
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] protected BrisaRa.UI.MultiRowMenuInputHandler _multiRowMenuInputHandler;
    [SerializeField] private Vector2 _elementDimensions;

    /// <summary>
    /// A value copy of the layout padding taken in Awake, because SetAboveAndBelowSpacing later
    /// writes into the layout group's own padding object.
    /// </summary>
    protected RectOffset _initialPadding;
    /// <summary>
    /// Padding on the scrolling axis, read as top and bottom when vertical and as left and right
    /// when horizontal, and then used as the base for the computed padding.
    /// </summary>
    private float _initialPaddingAbove;
    private float _initialPaddingBelow;
    private float _elementSize;
    private float _layoutSpacing;

    /// <summary>
    /// Holds its own copy of the items. SetCollection refills it, and CollectionData exposes this
    /// same list, not a copy.
    /// </summary>
    private IList<System.Object> _collectionData = new List<System.Object>();
    public IList<System.Object> CollectionData { get { return this._collectionData; } }

    private bool IsVertical { get { return _scrollRect.vertical; } }

    public int TotalCount { get { return _collectionData?.Count ?? 0; } }

    /// <summary>
    /// Rows kept beyond those that fit the viewport. UpdateGrid moves the first row back by half of
    /// this value using integer division, so the default of 1 moves it back by 0.
    /// </summary>
    [SerializeField] private int _extraElements = 1;
    protected List<ViewModelEntry> _activeElements = new List<ViewModelEntry>();

    /// <summary>
    /// Caches the transform and the optional row components once per pooled row, so that moving a
    /// row needs no GetComponent calls. Copies of this struct share the same referenced objects.
    /// </summary>
    protected readonly struct ViewModelEntry
    {
        public readonly ViewModel ViewModel;
        public readonly Transform CachedTransform;
        public readonly BrisaRa.UI.MultiRowMenuInputHandlerRow InputHandlerRow;
        public readonly BrisaRa.UI.UIButtonMenuElement ButtonMenuElement;

        public ViewModelEntry(ViewModel viewModel)
        {
            this.ViewModel = viewModel;
            this.CachedTransform = viewModel.transform;
            this.InputHandlerRow = viewModel.GetComponent<BrisaRa.UI.MultiRowMenuInputHandlerRow>();
            this.ButtonMenuElement = viewModel.GetComponent<BrisaRa.UI.UIButtonMenuElement>();
        }

        public void Cleanup() { ViewModel.Cleanup(); }
        public void SetData(object data) { ViewModel.SetData(data); }
    }

    // Currently just either taking the top element to someplace below once we exceed our threshhold
    // or bringing the bottom element to the top, hence we only need to track 1 variable, 
    // which is how many elements are above the current element view
    private int _lastElementsCulledAbove = -1;

    /// <summary>
    /// Caches the padding, spacing and row size for the scroll axis, and subscribes UpdateGrid to
    /// scrolling. The input handler falls back to a parent lookup when it is not assigned.
    /// </summary>
    protected virtual void Awake()
    {
        this._initialPadding = new RectOffset(
            left: this._layoutGroup.padding.left,
            right: this._layoutGroup.padding.right,
            top: this._layoutGroup.padding.top,
            bottom: this._layoutGroup.padding.bottom);

        this._initialPaddingAbove = IsVertical ? this._layoutGroup.padding.top : this._layoutGroup.padding.left;
        this._initialPaddingBelow = IsVertical ? this._layoutGroup.padding.bottom : this._layoutGroup.padding.right;
        this._layoutSpacing = this._layoutGroup.spacing;
        this._elementSize = IsVertical ? _elementDimensions.y : _elementDimensions.x;

        _scrollRect.onValueChanged.AddListener(OnScrollMoved);

        if (_multiRowMenuInputHandler == null)
        {
            _multiRowMenuInputHandler = GetComponentInParent<BrisaRa.UI.MultiRowMenuInputHandler>();
        }
    }

    //Automatically hook up necessary children.
    private void Reset()
    {
        _pool = GetComponentInChildren<LoopScrollPooler>();
        // Only a VerticalLayoutGroup is looked up here, even though the field also accepts a
        // horizontal group.
        _layoutGroup = GetComponentInChildren<VerticalLayoutGroup>();
        _scrollRect = GetComponentInChildren<ScrollRect>();
    }

    /// <summary>
    /// Returns every live row to the pool before refreshing, so no row from the old data stays
    /// visible.
    /// </summary>
    public void ReloadData()
    {
        this.Clear(false);
        this.RefreshData();
    }

    public void RefreshData()
    {
        ResetScrollRectPos();
        UpdateContentSize();
        UpdateGridNextFrame();
        SetInputHandlerTotalElementCount();
    }

    public void ResetScrollRectPos()
    {
        if (_scrollRect.vertical)
        {
            _scrollRect.verticalNormalizedPosition = 1;
        }
        else
        {
            _scrollRect.horizontalNormalizedPosition = 0;
        }
    }

    protected virtual void SetInputHandlerTotalElementCount()
    {
        if (_multiRowMenuInputHandler != null)
        {
            _multiRowMenuInputHandler.RowTotal = this.TotalCount;
        }
    }

    /// <summary>
    /// An empty or null collection goes through ReloadData, because UpdateGrid returns early when
    /// there are no items and would otherwise leave the old rows on screen. A non-empty collection
    /// keeps the existing rows and rebinds them in the deferred step.
    /// </summary>
    public void SetCollection(IEnumerable value)
    {
        this._collectionData.Clear();
        if (value != null)
        {
            foreach (var product in value)
            {
                this._collectionData.Add(product);
            }
        }

        if (this._collectionData.Count == 0)
        {
            this.ReloadData();
        }
        else
        {
            this.RefreshData();
        }
    }

    public void Clear(bool resetPosition = true)
    {
        this.ReturnAllItems();

        if (resetPosition)
        {
            if (IsVertical)
            {
                // A vertical position of 1 is the top, as in ResetScrollRectPos.
                _scrollRect.verticalNormalizedPosition = 1;
            }
            else
            {
                _scrollRect.horizontalNormalizedPosition = 0;
            }
        }
    }

    private void UpdateGridNextFrame()
    {
        StartCoroutine(UpdateGridNextFrameCoroutine());
    }

    /// <summary>
    /// Waits one frame, runs UpdateGrid, then binds live row i to data item i, counting from the
    /// start of the data to match the scroll reset done in RefreshData.
    /// </summary>
    private IEnumerator UpdateGridNextFrameCoroutine()
    {
        yield return null;
        UpdateGrid();

        if (_activeElements != null && _activeElements.Count > 0)
        {
            for (int i = 0; i < _activeElements.Count; i++)
            {
                _activeElements[i].SetData(this._collectionData[i]);
            }
        }

        _onSetCollectionCompleted?.Invoke();
    }

    /// <summary>
    /// Example: a viewport of 500, a row size of 90, spacing of 10, 20 items and _extraElements of
    /// 1 give 5 rows in view and 6 rows needed. At a normalized position of 0.5, currentRow is
    /// floor(0.5*15)-0 = 7, clamped to the range 0 to 14. If the previous value was 6, one row
    /// moves from the top to the bottom.
    /// </summary>
    private void UpdateGrid()
    {
        if (TotalCount == 0)
        {
            return;
        }

        bool anyChanges = false;
        int totalDataCount = TotalCount;
        float viewportSize = GetScrollViewportSize();

        // Rounds up, so a row that is only partly visible still counts.
        int numberOfCompleteRowsInView = Mathf.CeilToInt(viewportSize / (_elementSize + _layoutSpacing));

        int requiredElementInUse = Mathf.Min(numberOfCompleteRowsInView + _extraElements, totalDataCount);

        // The first data index that is shown. It is clamped so that the needed rows never run past
        // the end of the data.
        int currentRow = Mathf.Clamp(Mathf.FloorToInt(GetScrollRectNormalizedPosition() * (totalDataCount - numberOfCompleteRowsInView)) - (_extraElements / 2), 0, Mathf.Clamp(totalDataCount - requiredElementInUse, 0, int.MaxValue));

        int numberOfElementsCulledAbove = Mathf.Abs(currentRow - _lastElementsCulledAbove);

        // A change in the number of needed rows, including the first run when no rows are live,
        // rebuilds every row rather than moving them.
        if (_activeElements.Count != requiredElementInUse)
        {
            InitializeEnoughElements(requiredElementInUse, currentRow);
            anyChanges = true;
        }
        else if (currentRow != _lastElementsCulledAbove)
        {
            // Moves one row for each step of change. Example: going from 5 to 7 moves the top row
            // to hold item 11 and then item 12, so the live rows end up covering 7 to 12.
            for (int i = 0; i < numberOfElementsCulledAbove; i++)
            {
                if (currentRow > _lastElementsCulledAbove)
                {
                    RepurposeElement(currentRow - (numberOfElementsCulledAbove - i - 1), requiredElementInUse, true);
                    anyChanges = true;
                }
                else
                {
                    RepurposeElement(currentRow + (numberOfElementsCulledAbove - i - 1), requiredElementInUse, false);
                    anyChanges = true;
                }
            }
        }

        if (anyChanges)
        {
            // Example continued: 20 - 7 - 6 = 7 items are represented below the live rows.
            int numberOfElementsBelow = totalDataCount - currentRow - requiredElementInUse;
            SetAboveAndBelowSpacing(currentRow, numberOfElementsBelow);
        }

        _lastElementsCulledAbove = currentRow;
    }

    /// <summary>
    /// Example: 20 items give the padding plus 90*20 plus 10*19 along the scroll axis.
    /// </summary>
    private void UpdateContentSize()
    {
        int totalCount = TotalCount;
        float newSize = _initialPaddingAbove +
                        (_elementSize * totalCount) +
                        (_layoutSpacing * (totalCount - 1)) +
                        _initialPaddingBelow;

        Vector2 newSizeDelta = _scrollRect.content.sizeDelta;
        if (IsVertical)
        {
            newSizeDelta.y = newSize;
        }
        else
        {
            newSizeDelta.x = newSize;
        }

        _scrollRect.content.sizeDelta = newSizeDelta;
    }

    // Updates the padding of the vertical layout group to have the spacing be proportionate to the amount of positions above and below the current UI view shows
    private void SetAboveAndBelowSpacing(int elementsAbove, int elementsBelow)
    {
        int calculatedAboveSpacing = (int)(_initialPaddingAbove + (_elementSize * elementsAbove) + (_layoutSpacing * Mathf.Max(0, elementsAbove)));
        int calculatedBelowSpacing = (int)(_initialPaddingBelow + (_elementSize * elementsBelow) + (_layoutSpacing * Mathf.Max(0, elementsBelow)));

        RectOffset padding = _layoutGroup.padding;
        if (IsVertical)
        {
            padding.top = calculatedAboveSpacing;
            padding.bottom = calculatedBelowSpacing;
        }
        else
        {
            padding.left = calculatedAboveSpacing;
            padding.right = calculatedBelowSpacing;
        }

        _layoutGroup.padding = padding;

        // Marks the layout for a rebuild so that the group moves the rows to match the new
        // padding.
        LayoutRebuilder.MarkLayoutForRebuild(_layoutGroup.GetComponent<RectTransform>());
    }

    // Takes the first/front element and moves it behind the last element
    private void RepurposeElement(int numberOfElementsAbove, int numberOfElementsRendering, bool takeFromTopAppendToBottom)
    {
        for (int i = 0; i < 1; i++)
        {
            int positionForElement = numberOfElementsAbove + (takeFromTopAppendToBottom ? (numberOfElementsRendering - 1) : 0);
            if (positionForElement >= TotalCount)
            {
                continue;
            }

            ViewModelEntry vmEntry = _activeElements[takeFromTopAppendToBottom ? 0 : (_activeElements.Count - 1)];
            vmEntry.Cleanup();

            _activeElements.RemoveAt(takeFromTopAppendToBottom ? 0 : (_activeElements.Count - 1));

            // The sibling index is recorded before the move so the input handler learns which row
            // slot was moved.
            var originalSiblingIndex = vmEntry.CachedTransform.GetSiblingIndex();
            // Puts the moved row right after the last live row or at the first live row's place,
            // so the layout group draws it in data order.
            vmEntry.CachedTransform.SetSiblingIndex(takeFromTopAppendToBottom ? (_activeElements[_activeElements.Count - 1].CachedTransform.GetSiblingIndex() + 1) : (_activeElements[0].CachedTransform.GetSiblingIndex()));
            _activeElements.Insert(takeFromTopAppendToBottom ? _activeElements.Count : 0, vmEntry);

            vmEntry.SetData(_collectionData[positionForElement]);
            this.HandleInputHandlerIndexRepurposing(vmEntry, positionForElement, originalSiblingIndex, takeFromTopAppendToBottom);
        }
    }

    /// <summary>
    /// Sets the row's virtual index to its data index and tells the input handler which slot moved
    /// and in which direction. This happens only when the row has an input-handler row component.
    /// </summary>
    protected virtual void HandleInputHandlerIndexRepurposing(ViewModelEntry element, int elementIndex, int elementSiblingIndex, bool takeFromTopAppendToBottom)
    {
        if (element.InputHandlerRow != null)
        {
            element.InputHandlerRow.VirtualIndex = elementIndex;
            _multiRowMenuInputHandler.RepurposeRow(elementSiblingIndex, takeFromTopAppendToBottom);
        }
    }

    protected virtual void ReturnAllItems()
    {
        foreach (var item in _activeElements)
        {
            this.ReturnItem(item.ViewModel);
        }
        this._activeElements.Clear();
    }

    /// <summary>
    /// Returns the row to the pool first and then clears its bindings.
    /// </summary>
    protected void ReturnItem(ViewModel oldItem)
    {
        _pool.ReturnObject(oldItem);
        oldItem.Cleanup();
    }

    /// <summary>
    /// Trims surplus rows and rebinds the rows that are kept in place at consecutive data indices.
    /// New rows are taken from the pool for the rest.
    /// </summary>
    private void InitializeEnoughElements(int requiredElements, int numberOfElementsAbove)
    {
        ReturnExtraElements(requiredElements);
        for (int i = 0; i < requiredElements; i++)
        {
            if ((i + numberOfElementsAbove) >= TotalCount) continue;    // We need *minimum* a certain amount of items, but it may be the case where we have more room but our actual data is less, so don't create more

            int positionInData = numberOfElementsAbove + i;
            if (i < _activeElements.Count)
            {
                var vmEntry = this._activeElements[i];
                InstantiateNextItem(vmEntry.ViewModel, positionInData);
                SetUpActiveEntryIndex(vmEntry, positionInData);
            }
            else
            {
                // Register the entry with the data
                var vmEntry = this.SetUpNewEntryWithIndex(positionInData);

                // Add the active element to the pool
                this._activeElements.Add(vmEntry);
            }
        }
    }

    protected virtual void ReturnExtraElements(int requiredElements)
    {
        for (int i = _activeElements.Count - 1; i >= requiredElements; i--)
        {
            ReturnItem(_activeElements[i].ViewModel);
            _activeElements.RemoveAt(i);
        }
    }

    protected virtual void SetUpActiveEntryIndex(ViewModelEntry entry, int index)
    {
        if (entry.InputHandlerRow != null)
        {
            entry.InputHandlerRow.VirtualIndex = index;
            entry.InputHandlerRow.SetRowIndex(index);
        }
    }

    protected virtual ViewModelEntry SetUpNewEntryWithIndex(int index)
    {
        var viewModel = InstantiateNextItem(this._pool.GetObject(), index);
        var vmEntry = new ViewModelEntry(viewModel);
        this.SetUpActiveEntryIndex(vmEntry, index);
        return vmEntry;
    }

    /// <summary>
    /// Binds the data, moves the row under the content without keeping its world position, and
    /// resets its scale and rotation. The sibling index is then set to the data index.
    /// </summary>
    protected ViewModel InstantiateNextItem(ViewModel nextItem, int index)
    {
        nextItem.SetData(_collectionData[index]);
        Transform rectTransform = nextItem.transform;
        TransformUtils.SetParentIfDifferent(rectTransform, _scrollRect.content.transform, false);
        rectTransform.localScale = Vector3.one;
        rectTransform.localRotation = Quaternion.identity;
        rectTransform.SetSiblingIndex(index);
        return nextItem;
    }

    private float GetScrollViewportSize()
    {
        return IsVertical ?
            _scrollRect.viewport.rect.height :
            _scrollRect.viewport.rect.width;
    }

    /// <summary>
    /// Flips the vertical value, where 1 means the top, so that 0 always means the start of the
    /// list and 1 its end.
    /// </summary>
    private float GetScrollRectNormalizedPosition()
    {
        return Mathf.Clamp01(IsVertical ?
            1.0f - _scrollRect.verticalNormalizedPosition :
            _scrollRect.horizontalNormalizedPosition);
    }

    /// <summary>
    /// The delta is ignored, and the grid is worked out again from the current position.
    /// </summary>
    private void OnScrollMoved(Vector2 delta)
    {
        this.UpdateGrid();
    }
}
