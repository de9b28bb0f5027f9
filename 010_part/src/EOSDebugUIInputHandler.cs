/*
 * Drives a debug menu grid with menu input events. Rows are entries of _dropDownMenuItems and
 * columns are the GameObjects in each row; the selection is the Button found under the chosen cell
 * or, failing that, its TMP_Dropdown. Up and down change rows or, while a dropdown is open, step
 * its value; left and right move within a row. Select clicks the button or toggles the dropdown,
 * and cancel closes an open dropdown or raises OnExitEvent. Handlers are attached a frame after
 * enabling and detached, with the indices reset, on disable.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EOSDebugUIInputHandler : MenuInputHandler
{
    [System.Serializable]
    public struct MenuItem
    {
        public GameObject[] Items;
    }

    [SerializeField]
    private List<MenuItem> _dropDownMenuItems = new List<MenuItem>();
    /// <summary>
    /// Row index into _dropDownMenuItems; _currentSubItemIndex is the column within that row.
    /// </summary>
    private int _currentItemIndex = 0;
    private int _currentSubItemIndex = 0;

    private TMP_Dropdown _currentDropDown = null;
    private Button _currentButton = null;

    public UnityEngine.Events.UnityEvent OnExitEvent = null;

    private MenuItem SelectedMenuItem
    {
        get { return _dropDownMenuItems[_currentItemIndex]; }
    }

    private void Awake()
    {
        // Starts disabled, so the registration and handler hookup in OnEnable only run when
        // something enables the component.
        enabled = false;
    }

    private bool _isInitialised = false;

    void OnEnable()
    {
        // Registration with InputHandlersManager happens once per object and only while Rewired is
        // enabled; otherwise the flag stays false and it is tried again on the next enable.
        if(!_isInitialised)
        {
            if(Singleton<RewiredManager>.Instance.RewiredEnabled)
            {
                Singleton<InputHandlersManager>.Instance.AddMenuInputHandler(InputHandlerType, this);

                Initialise();

                _isInitialised = true;
            }
        }

        StartCoroutine(Setup());
    }

    void OnDisable()
    {
        onMoveUp -= MoveSelectionUp;
        onMoveDown -= MoveSelectionDown;
        onMoveLeft -= OnMoveLeft;
        onMoveRight -= OnMoveRight;
        onSelect -= OnSelect;
        onCancel -= OnCancelEvent;

        _currentButton = null;
        _currentDropDown = null;

        _currentItemIndex = 0;
        _currentSubItemIndex = 0;
    }

    private IEnumerator Setup()
    {
        yield return null;

        onMoveUp += MoveSelectionUp;
        onMoveDown += MoveSelectionDown;
        onMoveLeft += OnMoveLeft;
        onMoveRight += OnMoveRight;
        onSelect += OnSelect;
        onCancel += OnCancelEvent;

        SetSelectedSubItem();
    }

    private void MoveSelectionDown()
    {
        if (_currentDropDown != null && _currentDropDown.IsExpanded)
        {
            // Stops at the last option; the value does not wrap around.
            if (_currentDropDown.value != _currentDropDown.options.Count - 1)
            {
                _currentDropDown.value += 1;
            }
        }
        else
        {
            if (_currentItemIndex != _dropDownMenuItems.Count - 1)
            {
                // Changing rows always returns to the first column: from row 0 column 2, moving
                // down selects row 1 column 0.
                _currentSubItemIndex = 0;

                _currentItemIndex++;
                SetSelectedSubItem();
            }
        }
    }

    private void MoveSelectionUp()
    {
        if (_currentDropDown != null && _currentDropDown.IsExpanded)
        {
            if (_currentDropDown.value != 0)
            {
                _currentDropDown.value -= 1;
            }
        }
        else
        {

            if (_currentItemIndex != 0)
            {
                _currentSubItemIndex = 0;

                _currentItemIndex--;
                SetSelectedSubItem();
            }
        }
    }

    private void OnMoveLeft()
    {
        if (_currentSubItemIndex != 0)
        {
            _currentSubItemIndex--;
            SetSelectedSubItem();
        }
    }

    private void OnMoveRight()
    {
        // Bounded by the current row's own length, so rows may hold different numbers of cells.
        if (_currentSubItemIndex != SelectedMenuItem.Items.Length - 1)
        {
            _currentSubItemIndex++;
            SetSelectedSubItem();
        }
    }

    private void SetSelectedSubItem()
    {
        // A Button takes priority over a dropdown in the same cell; if a cell has neither, both
        // references are cleared and select does nothing.
        Button button = SelectedMenuItem.Items[_currentSubItemIndex].GetComponentInChildren<Button>();

        if (button != null)
        {
            _currentDropDown = null;
            _currentButton = button;
            EventSystem.current?.SetSelectedGameObject(_currentButton.gameObject);
        }
        else
        {
            TMP_Dropdown dropDown = SelectedMenuItem.Items[_currentSubItemIndex].GetComponentInChildren<TMP_Dropdown>();

            if (dropDown != null)
            {
                _currentButton = null;
                _currentDropDown = dropDown;
                EventSystem.current?.SetSelectedGameObject(_currentDropDown.gameObject);
            }
            else
            {
                _currentDropDown = null;
                _currentButton = null;
            }
        }
    }

    private void OnSelect()
    {
        if (_currentButton != null)
        {
            _currentButton.onClick?.Invoke();
        }
        else if (_currentDropDown != null)
        {
            if (_currentDropDown.IsExpanded)
            {
                _currentDropDown.Hide();
            }
            else
            {
                _currentDropDown.Show();
            }
        }
    }

    private void OnCancelEvent()
    {
        // Cancel first closes an open dropdown, so only a second cancel leaves the menu.
        if (_currentDropDown != null && _currentDropDown.IsExpanded)
        {
            _currentDropDown.Hide();
        }
        else
        {
            OnExitEvent?.Invoke();
        }
    }
}
