using System.Collections.Generic;
using DG.Tweening;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Helpers = Albenia.Framework.Helpers;
    
/*
 * HOW TO USE:
 *
 * - Plug this component into a GameObject in the Inspector
 * - Make sure all "Options" of this particular menu are parented to GameObjects of this particular GameObject, and are in order (this handler assumes the order is visual e.g.
 *   the first option has the topmost position, the second one is under etc, but an Enforcer can be hooked to the onMoveDown, NavigateNext etc callbacks to ensure the appropriate one gets highlighted. For instance, if you have a carrousel,
        you would constantly force the middle option to be selected (setting canBeHighlighted = false to all the others except the middle one( NOTE.. and/OR ovveriding SelectOption in the base class 
        to only focus the mid option

    THIS is a variation of [SimpleCarrouselInputHandler] that supports menus arranged as a grid. It STILL acts as a carrousel
 */
public class GridCarrouselInputHandler : SimpleCarrouselInputHandler
{
    /// <summary>
    /// Options indexed [row, column]. They are flattened row by row into _menuOptions, so a flat
    /// index is row * _maxColumn + col.
    /// </summary>
    protected GameObject[,]  _options = null;
    protected int            _currentRow = 0;
    protected int            _currentCol = 0;
    protected int            _maxRow = 0;
    protected int            _maxColumn = 0;
    
    /// <summary>
    /// Sentinel meaning the current selection is not a cell of this grid.
    /// </summary>
    private static Vector2 NO_COORD = new Vector2(-1,-1);
    
    /*
     * this maps what game objects can be selected to an IJK coordinate. This way all we need
     * to know is what was selected and immediately know at what index it is in our options 2d array
     */
    private Dictionary<GameObject,Vector2> _objectCoordinates = new Dictionary<GameObject,Vector2>();
                
    /// <summary>
    /// Raised when navigation pushes past an edge. The argument is true when the push went past the
    /// high end, meaning the last row or column.
    /// </summary>
    protected event OutOfBoundsGridEvent _outOfBoundsRowEvent;
    protected event OutOfBoundsGridEvent _outOfBoundsColEvent;
    
    /*
     * delegate for bothoutofBounds Events
     */
    public delegate void OutOfBoundsGridEvent( bool isIncrement );
        
    /******************************************************************************************
     * OVERRIDEN METHODS
     *
     ******************************************************************************************/
    protected override void OnEnable()
    {
        //subscribe to navigation events
        onMoveDown += NavigateDown;
        onMoveUp += NavigateUp;
        onMoveRight += NavigateRight;
        onMoveLeft += NavigateLeft;
        
        // Unlike the base handler, only the grid navigation handlers are subscribed here.
        SelectOptionIfNoneSelected();
    }
    
    protected override void OnDisable()
    {
        onMoveDown -= NavigateDown;
        onMoveUp -= NavigateUp;
        onMoveRight -= NavigateRight;
        onMoveLeft -= NavigateLeft;
    }
    
    /*
     * NavigateDown override
     * Gets  [currentRow + 1, currentCol] as the nextIndex rather than just current index + 1,
     * then calls NavigateTo with this row-col.
     */
    public virtual void NavigateDown()
    {
        // Syncs the row and column from the live selection first. A mouse or another input may
        // have moved the selection since the last step.
        UpdateSelectedOption();
        // The pre-increment stores the unclamped value. NavigateTo writes back the clamped one, or
        // leaves it unchanged if it returns early.
        NavigateTo(++_currentRow, _currentCol);
    }
    
    /*
     * NavigateUp override
     * Gets [currentRow - 1, currentCol] as the nextIndex rather than just current index - 1,
     * then calls NavigateTo with this row-col.
     */
    public virtual void NavigateUp()
    {
        UpdateSelectedOption();
         NavigateTo(--_currentRow, _currentCol);
    }
    /*
     * NavigateLeft override
     * Gets [currentRow, currentCol - 1] as the nextIndex rather than just current index - 1,
     * then calls NavigateTo with this row-col.
     */
    public virtual void NavigateLeft()
    {
        UpdateSelectedOption();
        NavigateTo(_currentRow, --_currentCol);
    }
    
    /*
     * NavigateRight override
     * Gets [currentRow, currentCol + 1] as the nextIndex rather than just current index + 1,
     * then calls NavigateTo with this row-col.
     */
    public virtual void NavigateRight()
    {
        UpdateSelectedOption();
        NavigateTo(_currentRow, ++_currentCol);
    }
    
    /*
     * Core Navigation method. Select the next item by finding it in the _options 2d array.
     * Clamps to the grid and raises the out of bounds events if we go past an edge
     * 
     * \param row  - the row we want to navigate to
     * \param col  - the column we want to navigate to
     */
    protected virtual void NavigateTo(int row,int col)
    {
        EventSystem currentSystem = EventSystem.current;
        // Navigation is ignored unless the current selection is one of this grid's options. This
        // stops the grid from taking focus away from another menu.
        if (_options == null ||
            _options.Length == 0 ||
            Helpers.IsNull(currentSystem) || 
            Helpers.IsNull(currentSystem.currentSelectedGameObject) ||
            !_objectCoordinates.ContainsKey(currentSystem.currentSelectedGameObject))
        {
            return;
        }
        
        GDbg.DebugLog("Navigate To " + row + " : " + col);

        // first ensure our row and column are clamped to the grid
        var clampedRow = Mathf.Clamp(row,0,_maxRow-1);
        // For example, with 3 rows and 4 columns, a request for (3, 1) clamps to (2, 1), and the
        // row-out-of-bounds event fires with true.
        var clampedCol = Mathf.Clamp(col,0,_maxColumn-1);

        // check if our requested row column was out of bounds 
        var wasOutOfBounds = CheckOutOfBounds(clampedRow, row, clampedCol, col);

        _currentRow = clampedRow;
        _currentCol = clampedCol;

        // if we were out of navigation, dont bother selecting a new option
        if (wasOutOfBounds)
        {
            return;
        }
        
        // select the new option
        SelectOption();
    }
    
    public override void SelectOption(bool allowAnimation = true)
    {
        // Converts the grid cell to a flat index. For example, in a grid 4 wide, cell (1, 2) is
        // index 6.
        _currentIndex = _menuOptions != null && _menuOptions.Length > 0 ? _currentRow * _maxColumn + _currentCol : 0;
        base.SelectOption( allowAnimation);
    }
    
    /// <summary>
    /// The arguments are the clamped and requested values. Both axes are checked, so a diagonal
    /// overshoot can fire both events.
    /// </summary>
    public virtual bool CheckOutOfBounds(int nextRow, int expectedRow, int nextCol, int expectedCol)
    {
        var isOutOfBounds = false;
        
        if (nextRow != expectedRow)
        {
            GDbg.DebugLog("OutOfBounds Row");
            
            InvokeOutOfBoundsRow(expectedRow > nextRow);
            isOutOfBounds = true;
        }
        if (nextCol != expectedCol)
        {
            GDbg.DebugLog("OutOfBounds Col");
            
            InvokeOutOfBoundsCol(expectedCol > nextCol);
            isOutOfBounds = true;
        }
        
        return isOutOfBounds;
    }
    
    protected void InvokeOutOfBoundsRow(bool isIncrement)
    {
        _outOfBoundsRowEvent?.Invoke(isIncrement);
    }
    
    protected void InvokeOutOfBoundsCol(bool isIncrement)
    {
        _outOfBoundsColEvent?.Invoke(isIncrement);
    }
    
    /*
     * UpdateSelectedOptionExpected that gameObjects are of GameObject (this approach was chosen over
     * OptionsBase because it must eventually replace OptionHandler for backwards compatibility )
     */
    protected override bool UpdateSelectedOption()
    {
        // Returns false when the selection is not a grid cell. The stored row and column then stay
        // unchanged.
        var currCoord = GetCurrentSelectedOptionCoordinates();
        
        if (currCoord.x != NO_COORD.x && currCoord.y != NO_COORD.y)
        {
            _currentRow = (int) currCoord.x;
            _currentCol = (int) currCoord.y;
            
            return true;           
        }
        else
        {
            return false;
        }
    }
    
    protected Vector2 GetCurrentSelectedOptionCoordinates()
    {
        if (Helpers.IsNotNull(EventSystem.current) && 
            Helpers.IsNotNull(EventSystem.current.currentSelectedGameObject) && 
            _objectCoordinates.ContainsKey(EventSystem.current.currentSelectedGameObject))
        {
            return _objectCoordinates[EventSystem.current.currentSelectedGameObject];
        }
        else
        {
            return NO_COORD;
        }
    }
    
    public override void InFocusUpdate()
    {
        base.InFocusUpdate();
        
        // make sure the current option has right selection
        EventSystem system = EventSystem.current;
        // Keeps the row and column in step with selections made outside the navigation handlers.
        if (system != null && system.currentSelectedGameObject != null && _objectCoordinates.ContainsKey(system.currentSelectedGameObject))
            UpdateSelectedOption();
    }
    
    /*
     * sets the grid of options and maps each option to its row-column coordinate
     *
     */
    public virtual void SetOptions(GameObject[,] options, int currentRow = 0, int currentColumn = 0)
    {
        // Setting options does not change the selection. The row and column arguments are not
        // read.
        _options = options;

        if (Helpers.IsNull(options))
        {
            // A null grid resets the row and column to -1 and empties the flat option list.
            _currentRow = -1;
            _currentCol = -1;
            _maxRow = 0;
            _maxColumn = 0;
            _currentIndex = 0;
            _menuOptions = null;
        }
        else
        {
            _maxRow = options.GetLength(0);
            _maxColumn = options.GetLength(1);

            var guiOptions = new List<GameObject>();
            _objectCoordinates.Clear();
            for(int i = 0;i < _maxRow;i++)
            {
                for(int j = 0;j < _maxColumn;j++)
                {
                    // If the same object appears twice, it keeps the coordinate of its last cell.
                    // Empty cells of a last, partly filled row get no coordinate.
                    if (options[i,j] != null)
                        _objectCoordinates[options[i,j]] = new Vector2(i,j);
                    guiOptions.Add(options[i,j]);
                }
            }
        
            _menuOptions = guiOptions.ToArray();
        }
    }
}
