using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace BrisaRa
{
    /// <summary>
    /// Drives a settings page from the menu input: up and down move the selection between its rows
    /// (stopping at either end), left and right change the selected row's value, select presses it,
    /// and reset and cancel raise the page's events.
    /// </summary>
    public class SettingsInputHandler : MenuInputHandler
    {
        [SerializeField] private List<SettingConfigurationViewModel> _settingElements = new List<SettingConfigurationViewModel>();
        [SerializeField] private UnityEvent _onResetEvent = new UnityEvent();
        [SerializeField] private UnityEvent _onCancelEvent = new UnityEvent();

        private int _selectedIndex = -1;

        public SettingConfigurationViewModel SelectedSetting =>
            _selectedIndex >= 0 && _selectedIndex < _settingElements.Count ? _settingElements[_selectedIndex] : null;

        private void OnEnable()
        {
            onMoveUp += SelectPrevious;
            onMoveDown += SelectNext;
            onMoveLeft += OnMoveLeft;
            onMoveRight += OnMoveRight;
            onSelect += OnSelect;
            onCancel += OnCancel;
        }

        private void OnDisable()
        {
            onMoveUp -= SelectPrevious;
            onMoveDown -= SelectNext;
            onMoveLeft -= OnMoveLeft;
            onMoveRight -= OnMoveRight;
            onSelect -= OnSelect;
            onCancel -= OnCancel;
        }

        /// <summary>
        /// Adds a row built at run time after the serialized ones; select moves the selection to it.
        /// </summary>
        public void AddSettingElement(SettingConfigurationViewModel element, bool select)
        {
            _settingElements.Add(element);
            if (select)
            {
                SelectSettingIndex(_settingElements.Count - 1, true);
            }
        }

        /// <summary>
        /// An index outside the rows is ignored. selectGameObject also hands the row to the event
        /// system, so pointer and controller agree on the selection.
        /// </summary>
        public void SelectSettingIndex(int index, bool selectGameObject)
        {
            if (index < 0 || index >= _settingElements.Count)
            {
                return;
            }

            if (SelectedSetting != null)
            {
                SelectedSetting.IsSelected = false;
            }
            _selectedIndex = index;
            SelectedSetting.IsSelected = true;

            if (selectGameObject)
            {
                EventSystem.current?.SetSelectedGameObject(SelectedSetting.gameObject);
            }
        }

        public void SelectSetting(SettingConfigurationViewModel element)
        {
            SelectSettingIndex(_settingElements.IndexOf(element), false);
        }

        private void SelectPrevious()
        {
            SelectSettingIndex(Mathf.Max(_selectedIndex - 1, 0), true);
        }

        private void SelectNext()
        {
            SelectSettingIndex(Mathf.Min(_selectedIndex + 1, _settingElements.Count - 1), true);
        }

        private void OnMoveLeft()
        {
            SelectedSetting?.OnMoveLeft();
        }

        private void OnMoveRight()
        {
            SelectedSetting?.OnMoveRight();
        }

        public void OnSelect()
        {
            SelectedSetting?.OnPress();
        }

        public void OnReset()
        {
            _onResetEvent.Invoke();
        }

        public void OnCancel()
        {
            _onCancelEvent.Invoke();
        }
    }
}
