using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drives the report popup's option rows from the menu input: up and down move the selection
/// between the rows (stopping at either end), select presses the selected row, and the pointer
/// selects the row it hovers.
/// </summary>
public class ReportUGCPopupInputHandler : MenuInputHandler
{
    [SerializeField] private List<ReportUGCConfigurationElementViewModel> _elements = new List<ReportUGCConfigurationElementViewModel>();

    private int _selectedIndex = -1;

    private void OnEnable()
    {
        onMoveUp += SelectPrevious;
        onMoveDown += SelectNext;
        onSelect += PressSelected;
    }

    private void OnDisable()
    {
        onMoveUp -= SelectPrevious;
        onMoveDown -= SelectNext;
        onSelect -= PressSelected;
    }

    public ReportUGCConfigurationElementViewModel GetCurrentSelected()
    {
        return _selectedIndex >= 0 && _selectedIndex < _elements.Count ? _elements[_selectedIndex] : null;
    }

    /// <summary>
    /// An index outside the rows is ignored. selectGameObject also hands the row to the event
    /// system, so pointer and controller agree on the selection.
    /// </summary>
    public void SelectSettingIndex(int index, bool selectGameObject)
    {
        if (index < 0 || index >= _elements.Count)
        {
            return;
        }

        GetCurrentSelected()?.OnDeselected();
        _selectedIndex = index;
        _elements[index].OnSelected();

        if (selectGameObject)
        {
            EventSystem.current?.SetSelectedGameObject(_elements[index].gameObject);
        }
    }

    public void SelectSetting(ReportUGCConfigurationElementViewModel element)
    {
        SelectSettingIndex(_elements.IndexOf(element), true);
    }

    public void SelectElementWithMouse(ReportUGCConfigurationElementViewModel element)
    {
        SelectSettingIndex(_elements.IndexOf(element), false);
    }

    private void SelectPrevious()
    {
        SelectSettingIndex(Mathf.Max(_selectedIndex - 1, 0), true);
    }

    private void SelectNext()
    {
        SelectSettingIndex(Mathf.Min(_selectedIndex + 1, _elements.Count - 1), true);
    }

    private void PressSelected()
    {
        GetCurrentSelected()?.OnPress();
    }
}
