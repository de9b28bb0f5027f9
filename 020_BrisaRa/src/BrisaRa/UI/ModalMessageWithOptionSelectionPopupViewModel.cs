/*
 * Lets the player step left and right through a list of localised options, and reports the chosen
 * index when the popup closes. SetData resets to the first option, applies an optional label
 * width, and hooks OnSelectPrevious and OnSelectNext to the input handler's move events. Close
 * unhooks them, calls the callback with the OK flag and the index, and hides the screen.
 */
using System.Collections.Generic;

using MIVAREX.Utility;

using TMPro;

using UnityEngine;

namespace BrisaRa.UI
{
    public class ModalMessageWithOptionSelectionPopupViewModel : ModalMessagePopupViewModel
    {
        public delegate void ModalMessageClosedDelegate(bool wasOk, int selectedIndex);

        private ModalMessageClosedDelegate _onOptionSelectionModalClosed;
        
        protected override void  Start()
        {
            base.Start();
            
            GDbg.assert(_inputHandler != null);
            GDbg.assert(_selectedOptionText != null);
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            if (!(data is ModalMessageWithOptionSelectionData modalData))
                return;

            // The list needs at least one id, because the label is set from index 0 straight away.
            GDbg.assert(modalData.OptionStringIds.Count > 0);

            SetModalBaseData(modalData);

            _optionStringIds = modalData.OptionStringIds;
            _selectedIndex = 0;
            _onOptionSelectionModalClosed = modalData.OnOptionSelectionModalClosed;

            // Only the width of the label's rect changes; its height is kept.
            if (modalData.OptionTextWidthOverride.HasValue)
            {
                Vector2 newSize = _selectedOptionText.rectTransform.sizeDelta;
                newSize.x = modalData.OptionTextWidthOverride.Value;
                _selectedOptionText.rectTransform.sizeDelta = newSize;
            }

            _inputHandler.onMoveLeft += OnSelectPrevious;
            _inputHandler.onMoveRight += OnSelectNext;
            _inputHandler.Initialise();

            UpdateSelectedOptionText();
        }

        /// <summary>
        /// Stepping stops at either end without wrapping. With three options, index 2 stays 2 on
        /// next and index 0 stays 0 on previous.
        /// </summary>
        public void OnSelectNext()
        {
            if (_selectedIndex >= _optionStringIds.Count - 1)
                return;

            _selectedIndex += 1;

            UpdateSelectedOptionText();
        }

        public void OnSelectPrevious()
        {
            if (_selectedIndex == 0)
                return;

            _selectedIndex -= 1;

            UpdateSelectedOptionText();
        }

        private void UpdateSelectedOptionText()
        {
            _selectedOptionText.text = _localisedStrings.GetString(_optionStringIds[_selectedIndex]);
        }

        /// <summary>
        /// Hides the screen directly instead of calling base.Close. The popup's own close steps,
        /// including the cursor notification and the OnCloseButtonPressed callback, therefore do
        /// not run for this popup.
        /// </summary>
        protected override void Close(bool wasOk)
        {
            if (_inputHandler != null)
            {
                _inputHandler.onMoveLeft -= OnSelectPrevious;
                _inputHandler.onMoveRight -= OnSelectNext;
            }

            _onOptionSelectionModalClosed?.Invoke(wasOk, _selectedIndex);
            HideScreen();
        }

        [SerializeField]
        private MenuInputHandler _inputHandler;

        [SerializeField]
        private TMP_Text _selectedOptionText;

        private List<string> _optionStringIds;

        private int _selectedIndex;
    }
}
