/*
 * Runs a debug server settings menu from directional input. One frame after enabling, it
 * subscribes to the base class move events: up and down step a selection index through a
 * serialized item list and pass the chosen item to the EventSystem, while left and right go to the
 * selected item's SettingConfigurationViewModel. Handlers are removed on disable, so each enable
 * subscribes them only once.
 */
using System.Collections;
using System.Collections.Generic;
using BrisaRa;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class DebugServerSettingsInputHandler : MenuInputHandler
{
    public UnityEvent OnExitEvent = null;

    [SerializeField] private List<Transform> _menuItems;

    private int _currentIndex = 0;

    /// <summary>
    /// Reading this with an empty list throws, and Setup reads it without any check.
    /// </summary>
    public GameObject SelectedMenuItem => _menuItems[_currentIndex].gameObject;

    public void OnEnable()
    {
        StartCoroutine(Setup());
    }

    public void OnDisable()
    {
        this.onMoveUp -= MoveSelectionUp;
        this.onMoveDown -= MoveSelectionDown;
        this.onMoveLeft -= OnMoveLeft;
        this.onMoveRight -= OnMoveRight;
    }

    private IEnumerator Setup()
    {
        // Waits one frame before subscribing and selecting the current item.
        yield return null;
        this.onMoveUp += MoveSelectionUp;
        this.onMoveDown += MoveSelectionDown;
        this.onMoveLeft += OnMoveLeft;
        this.onMoveRight += OnMoveRight;
        EventSystem.current?.SetSelectedGameObject(SelectedMenuItem);
    }

    void MoveSelectionUp()
    {
        // Up raises the index, toward the end of the list, and stops at the last item without
        // wrapping.
        if (_currentIndex == _menuItems.Count - 1)
            return;
        
        _currentIndex++;
        EventSystem.current?.SetSelectedGameObject(SelectedMenuItem);
    }

    void MoveSelectionDown()
    {
        // Down lowers the index and stops at zero.
        if (_currentIndex == 0)
            return;
        
        _currentIndex--;
        EventSystem.current?.SetSelectedGameObject(SelectedMenuItem);
    }

    void OnMoveLeft()
    {
        if (_menuItems == null || _menuItems.Count <= 0) return;

        // Items without this component ignore left and right input.
        var setting = _menuItems[_currentIndex].GetComponent<SettingConfigurationViewModel>();

        if (setting == null)
        {
            return;
        }

        setting.OnMoveLeft();
    }

    void OnMoveRight()
    {
        if (_menuItems == null || _menuItems.Count <= 0) return;

        var setting = _menuItems[_currentIndex].GetComponent<SettingConfigurationViewModel>();

        if (setting == null)
        {
            return;
        }

        setting.OnMoveRight();
    }

    public void OnCancel()
    {
        OnExitEvent?.Invoke();
    }
}
