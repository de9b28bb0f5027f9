/*
 * Moves the UI selection around a grid of rows of GameObjects with the D-pad, where rows may
 * differ in length. Enabling subscribes the four move events from the base handler, and disabling
 * removes them. Each move first syncs the stored row and column from the EventSystem's current
 * selection. It then steps with wrap-around, skipping inactive cells, selects the result and
 * tweens the ScrollRect to that row. The row and column indexes are static, so every instance of
 * this handler reads and writes the same pair.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Handles input for a grid of buttons to navigate with D-pad
/// </summary>
public class GridCarrouselInputHandler : MenuInputHandler
{
    [SerializeField]
    private GridCarrouselRow[] _menuOptions = null;
    [SerializeField]
    private ScrollRect _scrollRect = null;

    /// <summary>
    /// Static, so the position survives disable and is shared by every instance;
    /// SelectOptionIfNoneSelected resets it to 0,0 when the live selection is not in this grid.
    /// </summary>
    private static int _currentRow = 0;
    private static int _currentColumn = 0;

    // == - Unity functions - == //
    private void OnEnable()
    {
        onMoveDown += NavigateNextRow;
        onMoveUp += NavigatePreviousRow;
        onMoveRight += NavigateNextColumn;
        onMoveLeft += NavigatePreviousColumn;
        // If the EventSystem's selection is not one of this grid's cells, the top-left cell gets
        // selected.
        SelectOptionIfNoneSelected();
    }

    private void OnDisable()
    {
        onMoveDown -= NavigateNextRow;
        onMoveUp -= NavigatePreviousRow;
        onMoveRight -= NavigateNextColumn;
        onMoveLeft -= NavigatePreviousColumn;
    }

    // == - Private Helper functions - == //
    private void GetPreviousRowIndexes(ref int row, ref int col)
    {
        // Steps up one row at a time and wraps to the last row below zero. The column is clamped
        // to each candidate row's length, so moving from column 3 into a two-column row lands on
        // column 1. Only that one clamped cell is tested for activeSelf. If every candidate is
        // inactive, the loop stops back on the start row with the clamped column. Every row needs
        // at least one column, or the clamp gives -1.
        int newRow = row;
        int newCol;
        do
        {
            --newRow;
            if (newRow < 0)//wrap
            {
                newRow = _menuOptions.Length - 1;
            }

            newCol = Mathf.Min(col, _menuOptions[newRow].Columns.Length - 1);
        }
        while (!_menuOptions[newRow].Columns[newCol].activeSelf && (newRow != row));

        row = newRow;
        col = newCol;
    }

    private void GetNextRowIndexes(ref int row, ref int col)
    {
        // Mirror of GetPreviousRowIndexes, moving down and wrapping from the last row to row 0;
        // the same clamping and skipping of inactive cells applies.
        int newRow = row;
        int newCol;
        do
        { 
            ++newRow;
            if (newRow >= _menuOptions.Length)//wrap
            {
                newRow = 0;
            }

            newCol = Mathf.Min(col, _menuOptions[newRow].Columns.Length - 1);
        }
        while (!_menuOptions[newRow].Columns[newCol].activeSelf && (newRow != row));

        row = newRow;
        col = newCol;
    }

    private void GetPreviousColumnIndexes(ref int row, ref int col)
    {
        // Moves left inside the current row only and wraps to the row's last cell. It stops on the
        // first active cell, or back on the starting column if every other cell is inactive.
        int newCol = col;
        do
        {
            --newCol;
            if (newCol < 0)//wrap
            {
                newCol = _menuOptions[row].Columns.Length - 1;
            }
        }
        while (!_menuOptions[row].Columns[newCol].activeSelf && (newCol != col));

        col = newCol;
    }

    private void GetNextColumnIndexes(ref int row, ref int col)
    {
        // Moves right inside the current row, wrapping to column 0, with the same skip-inactive
        // rule and the same stop at the starting column.
        int newCol = col;
        do
        {
            ++newCol;
            if (newCol >= _menuOptions[row].Columns.Length)//wrap
            {
                newCol = 0;
            }
        }
        while (!_menuOptions[row].Columns[newCol].activeSelf && (newCol != col));

        col = newCol;
    }

    // == - Public functions - == //
    public void NavigatePreviousRow()
    {
        // Resyncing first means a selection made by mouse or another script is the starting point,
        // not a stale stored index.
        UpdateSelectedOption();
        if (_menuOptions != null && _menuOptions.Length > 0)
        {
            GetPreviousRowIndexes(ref _currentRow, ref _currentColumn);
            SelectOption();
        }
    }

    public void NavigateNextRow()
    {
        UpdateSelectedOption();
        if (_menuOptions != null && _menuOptions.Length > 0)
        {
            GetNextRowIndexes(ref _currentRow, ref _currentColumn);
            SelectOption();
        }
    }

    public void NavigatePreviousColumn()
    {
        UpdateSelectedOption();
        if (_menuOptions != null && _menuOptions.Length > 0)
        {
            GetPreviousColumnIndexes(ref _currentRow, ref _currentColumn);
            SelectOption();
        }
    }

    public void NavigateNextColumn()
    {
        UpdateSelectedOption();
        if (_menuOptions != null && _menuOptions.Length > 0)
        {
            GetNextColumnIndexes(ref _currentRow, ref _currentColumn);
            SelectOption();
        }
    }

    void SelectOption()
    {
        if (_menuOptions != null && 
            _currentRow < _menuOptions.Length && 
            _currentColumn < _menuOptions[_currentRow].Columns.Length)
        {
            // Only upper bounds are checked; the indexes come from the navigation helpers or a
            // found match, so they are not negative.
            EventSystem.current?.SetSelectedGameObject(_menuOptions[_currentRow].Columns[_currentColumn]);
            if (_scrollRect != null)
            {
                // Maps the row to a 0..1 scroll ratio, e.g. row 2 of 5 rows gives 0.5; vertical
                // normalized position counts 1 as the top, so the value is inverted. A single row
                // maps to 0.
                float scrollNormalizedRatio = _menuOptions.Length > 1 ? Mathf.Lerp(0f, 1f, _currentRow / (float)(_menuOptions.Length - 1)) : 0f;
                // The scroll position is tweened over 0.25 seconds through a getter and setter
                // pair on verticalNormalizedPosition.
                DOTween.To(() => _scrollRect.verticalNormalizedPosition,
                    position => _scrollRect.verticalNormalizedPosition = position, 
                    1f - scrollNormalizedRatio, 0.25f);
            }
        }
    }


    public void SetOptions(List<GameObject> options, int numColumns)
    {
        // Options are laid out row-major. For example, 7 options in 3 columns gives ceil(7/3) = 3
        // rows. The remainder of 1 makes the last row one cell wide, and option 5 lands at row 5/3
        // = 1, column 5%3 = 2. When the count divides evenly, the remainder is 0 and every row is
        // full width.
        int numRows = Mathf.CeilToInt(options.Count / (float)numColumns);

        int lastRowWidth = options.Count % numColumns;

        _menuOptions = new GridCarrouselRow[numRows];
        for (int i = 0; i < numRows; ++i)
        {
            if (lastRowWidth > 0 && i == (numRows - 1))
            {
                _menuOptions[i].Columns = new GameObject[lastRowWidth];
            }
            else
            {
                _menuOptions[i].Columns = new GameObject[numColumns];
            }
        }

        for (int i = 0; i < options.Count; ++i)
        {
            int rowIndex = i / numColumns;
            int colIndex = i % numColumns;
            _menuOptions[rowIndex].Columns[colIndex] = options[i];
        }

        // The current selection is kept if it is in the rebuilt grid; otherwise the first cell
        // gets selected.
        SelectOptionIfNoneSelected();
    }

    void SelectOptionIfNoneSelected()
    {
        if (!UpdateSelectedOption())
        {
            _currentRow = 0;
            _currentColumn = 0;
            SelectOption();
        }
    }

    /// <summary>
    /// Returns whether the live selection was found; on false the stored indexes stay untouched.
    /// </summary>
    bool UpdateSelectedOption()
    {
        if (GetCurrentSelectedOptionIndex(out int newRow, out int newCol))
        {
            _currentRow = newRow;
            _currentColumn = newCol;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Searches row by row and returns the first match. It reports 0,0 with false when nothing is
    /// selected or the selection lies outside the grid.
    /// </summary>
    bool GetCurrentSelectedOptionIndex(out int row, out int col)
    {
        row = 0;
        col = 0;
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
        {
            for (int currentRow = 0; currentRow < _menuOptions.Length; ++currentRow)
            {
                GameObject[] cols = _menuOptions[currentRow].Columns;
                for (int currentCol = 0; currentCol < cols.Length; ++currentCol)
                {
                    if (cols[currentCol] == EventSystem.current.currentSelectedGameObject)
                    {
                        row = currentRow;
                        col = currentCol;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public GameObject GetSelectedObject()
    {
        if (_currentRow >= 0 && _currentColumn >= 0 &&
            _currentRow < _menuOptions.Length && _currentColumn < _menuOptions[_currentRow].Columns.Length)
        {
            return _menuOptions[_currentRow].Columns[_currentColumn];
        }
        
        return null;
    }
}
