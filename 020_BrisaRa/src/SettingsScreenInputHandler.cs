/*
 * Moves the UI selection over rows of settings controls with arrow keys or the D-pad. On enable, a
 * coroutine waits a frame and builds the rows once, from the active direct children of each
 * container. It then makes an initial selection with sound muted and only then subscribes to the
 * move events. Horizontal moves stay within a row without wrapping. Vertical moves pick the
 * control in the adjacent row nearest in world x. Two static fields, shared by all instances,
 * carry the last selection and a one-shot flag. The flag lets KeepButtonSelected make the next
 * initialization restore that selection instead of the first control.
 */
using DG.Tweening;
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Overrides default input handling for the Settings screen.
/// Separates the Settings screen into two groups of controls:
/// - The TopBar, which is a single row of buttons
/// - The Body, which is a set of one or more rows of controls
/// Allows arrow keys (and DPad buttons) to navigate around the carrousel.
/// </summary>
public class SettingsScreenInputHandler : MenuInputHandler
{
    /// <summary>
    /// Reference type: other code compares locations to Invalid with ==, which checks identity.
    /// This matches only because FindOptionLocation returns the Invalid instance itself on failure.
    /// </summary>
    private class IndexedLocation : System.IEquatable<IndexedLocation>
    {
        /// <summary>
        /// Shared sentinel; callers change only locations that passed IsValid, so this instance is
        /// never mutated.
        /// </summary>
        public static readonly IndexedLocation Invalid = new IndexedLocation { row = -1, indexInRow = -1 };

        public int row;
        public int indexInRow;

        public bool IsValid
        {
            get { return row >= 0 && indexInRow >= 0; }
        }

        public bool Equals(IndexedLocation other)
        {
            return other != null && this.row == other.row && this.indexInRow == other.indexInRow;
        }
    }

    [SerializeField]
    private List<Transform> _rowContainers;
    // Note: We'll find the options present in the scene and filter them to visible ones
    private List<List<Transform>> _filteredRows;

    /// <summary>
    /// Updated by every successful SelectOption and by KeepButtonSelected; it is the fallback when
    /// the EventSystem has no selection.
    /// </summary>
    private static GameObject _lastSelectedGameObject;
    /// <summary>
    /// One-shot flag, consumed and reset by SelectOptionIfNoneSelected.
    /// </summary>
    private static bool _keepButtonSelected = false;

    private IEnumerator CoInitialize()
    {
        // Pauses until the next frame before building rows or selecting.
        yield return null;

        if (_filteredRows == null)
        {
            BuildFilteredRows();
        }

        // Selection sounds are suppressed only during this initial selection, then set back to
        // true.
        TweenOnToggleSubMenu.CurrentlyPlayingSFX = false;
        SelectOptionIfNoneSelected();
        TweenOnToggleSubMenu.CurrentlyPlayingSFX = true;

        // Subscribed after the delay, so moves in the first frame after enabling do nothing here.
        onMoveLeft += MoveSelectionLeft;
        onMoveRight += MoveSelectionRight;
        onMoveUp += MoveSelectionUp;
        onMoveDown += MoveSelectionDown;
    }
    
    public void OnEnable()
    {
        StartCoroutine(CoInitialize());
    }
    
    public void OnDisable()
    {
        onMoveLeft -= MoveSelectionLeft;
        onMoveRight -= MoveSelectionRight;
        onMoveUp -= MoveSelectionUp;
        onMoveDown -= MoveSelectionDown;
    }

    private void MoveSelectionLeft()
    {
        MoveSelectionHorizontally(-1);
    }

    private void MoveSelectionRight()
    {
        MoveSelectionHorizontally(1);
    }

    private void MoveSelectionUp()
    {
        MoveSelectionVertically(-1);
    }

    private void MoveSelectionDown()
    {
        MoveSelectionVertically(1);
    }

    /// <summary>
    /// Adds the step to the index and lets SelectOption clamp it. At the right end, count is
    /// clamped to count-1 and the same control is reselected. At the left end, -1 fails IsValid and
    /// nothing changes, so there is no wrap.
    /// </summary>
    private void MoveSelectionHorizontally(int indexInRowIncrement)
    {
        var currSelectedObject = GetCurrentSelectedOption();
        // Uses the last selected control when the EventSystem currently has none.
        var currSelectedOptionLoc = currSelectedObject != null ? FindOptionLocation(currSelectedObject) : IndexedLocation.Invalid;
        if (currSelectedOptionLoc.IsValid)
        {
            currSelectedOptionLoc.indexInRow += indexInRowIncrement;
            SelectOption(currSelectedOptionLoc);
        }
    }

    private void MoveSelectionVertically(int rowIncrement)
    {
        var currSelectedObject = GetCurrentSelectedOption();
        var currSelectedOptionLoc = currSelectedObject != null ? FindOptionLocation(currSelectedObject) : IndexedLocation.Invalid;
        if (currSelectedOptionLoc.IsValid)
        {
            var newRow = currSelectedOptionLoc.row + rowIncrement;
            // Moves past the first or last row are ignored.
            if (newRow >= 0 && newRow < _filteredRows.Count)
            {
                // The column is matched by world x, not by index, so rows of different lengths
                // line up by position.
                var newIndexInRow = FindOptionInRowClosestToX(_filteredRows[newRow], currSelectedObject.transform.position.x);
                var newLoc = new IndexedLocation { row = newRow, indexInRow = newIndexInRow };
                SelectOption(newLoc);
            }
        }
    }

    private void BuildFilteredRows()
    {
        // Only direct children are read, and empty rows are dropped. Indexes into _filteredRows
        // can therefore differ from indexes into _rowContainers.
        _filteredRows = new List<List<Transform>>();
        foreach (var row in _rowContainers)
        {
            var list = new List<Transform>();
            foreach (Transform child in row)
            {
                if (child.gameObject.activeSelf)
                {
                    list.Add(child);
                }
            }
            if (list.Count >= 1)
            {
                _filteredRows.Add(list);
            }
        }
    }

    private GameObject GetCurrentSelectedOption()
    {
        GameObject selectedOption = null;
        if (EventSystem.current != null)
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                selectedOption = EventSystem.current.currentSelectedGameObject;
            }
            else
            {
                selectedOption = _lastSelectedGameObject;
            }
        }
        return selectedOption;
    }

    private IndexedLocation FindOptionLocation(GameObject optionGo)
    {
        if (_filteredRows != null)
        {
            for (int i = 0; i < _filteredRows.Count; ++i)
            {
                var row = _filteredRows[i];
                for (int j = 0; j < row.Count; ++j)
                {
                    var option = row[j];
                    if (option.gameObject == optionGo)
                    {
                        return new IndexedLocation
                        {
                            row = i,
                            indexInRow = j
                        };
                    }
                }
            }
        }
        return IndexedLocation.Invalid;
    }

    /// <summary>
    /// The value is an absolute x distance, not a squared one. Ties keep the earlier index because
    /// the test is strict. For example, x = 5 against positions 0, 4 and 6 gives distances 5, 1 and
    /// 1, so index 1 wins. An empty row would return -1, but filtered rows are never empty.
    /// </summary>
    private int FindOptionInRowClosestToX(List<Transform> row, float x)
    {
        int closestIndex = -1;
        float closestDistSqr = float.MaxValue;
        for (int j=0; j<row.Count; ++j)
        {
            float dSqr = Mathf.Abs(row[j].position.x - x);
            if (dSqr < closestDistSqr)
            {
                closestDistSqr = dSqr;
                closestIndex = j;
            }
        }
        return closestIndex;
    }

    private void SelectOptionIfNoneSelected()
    {
        // Normally the live selection is reselected if it belongs to these rows; otherwise the
        // first control of the first row is selected.
        if (!_keepButtonSelected)
        {
            IndexedLocation loc;
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
            {
                loc = FindOptionLocation(EventSystem.current.currentSelectedGameObject);
                if (loc == IndexedLocation.Invalid)
                {
                    loc = new IndexedLocation { row = 0, indexInRow = 0 };
                }
            }
            else
            {
                loc = new IndexedLocation { row = 0, indexInRow = 0 };
            }
            SelectOption(loc);
        }
        else
        {
            SelectLastSelectedOption();
        }
        // Cleared after every initialization, so KeepButtonSelected affects only the next one.
        _keepButtonSelected = false;
    }

    public void SelectLastSelectedOption()
    {
        // A null or no-longer-listed last selection is not found, which falls back to the first
        // control.
        IndexedLocation loc = FindOptionLocation(_lastSelectedGameObject);
        if (loc == IndexedLocation.Invalid)
        {
            loc = new IndexedLocation { row = 0, indexInRow = 0 };
        }
        SelectOption(loc);
    }

    public void KeepButtonSelected()
    {
        // Both the flag and the stored object are static, so the next initializing instance of
        // this handler restores the object.
        _keepButtonSelected = true;
        bool hasCurrentSelectedGameObject = EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null;
        if (hasCurrentSelectedGameObject)
        {
            _lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
        }
    }

    private bool SelectOption(IndexedLocation location)
    {
        bool success = false;
        // Only the row's upper bound is checked here; the index within the row is clamped to the
        // row's range instead.
        if (location.IsValid && _filteredRows != null && location.row < _filteredRows.Count)
        {
            var row = _filteredRows[location.row];
            var indexInRow = Mathf.Clamp(location.indexInRow, 0, row.Count - 1);
            var option = row[indexInRow];
            GameObject optionGo = option.gameObject;
            EventSystem.current.SetSelectedGameObject(optionGo);
            _lastSelectedGameObject = optionGo;
            success = true;
        }
        return success;
    }
}
