/*
 * Extends the popup with a dropdown. SetData localises an extra message, stores a closing callback
 * and refills the dropdown from the data's option list. On close, the OK flag and the text of the
 * selected option go to that callback before the popup's own close runs.
 */
using MIVAREX.Utility;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace BrisaRa.UI
{
    public class ModalMessageWithDropdownFieldData : ModalMessageData
    {
        public List<string> DropdownOptions;

        public string MessageAdditional;

        public ModalMessageWithDropdownFieldViewModel.ModalMessageClosedDelegate OnDropdownFieldModalClosed = null;
    }

    public class ModalMessageWithDropdownFieldViewModel : ModalMessagePopupViewModel
    {
        public delegate void ModalMessageClosedDelegate(bool wasOk, string input);
        protected event ModalMessageClosedDelegate _onDropdownFieldModalClosed;

        public string MessageAdditional
        {
            get => _messageAdditional;
            set
            {
                _messageAdditional = value;
                RaisePropertyChanged(nameof(MessageAdditional), value);
            }
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            if (!(data is ModalMessageWithDropdownFieldData modalData))
                return;

            MessageAdditional = _localisedStrings.GetString(modalData.MessageAdditional);
            
            // Assignment replaces any callback set by an earlier SetData.
            _onDropdownFieldModalClosed = modalData.OnDropdownFieldModalClosed;

            // Options are cleared even when the new list is null or empty, so a reused popup shows
            // no stale entries. RefreshShownValue then brings the caption in line with the new
            // options.
            _dropdownField.options.Clear();

            if (modalData.DropdownOptions.IsNullOrEmpty() == false)
                _dropdownField.AddOptions(modalData.DropdownOptions);

            _dropdownField.RefreshShownValue();
        }

        protected override void Close(bool wasOk)
        {
            // Reads the option at the current value, or an empty string when the dropdown holds
            // no options.
            string input = _dropdownField.options.Count > 0 ? _dropdownField.options[_dropdownField.value].text : string.Empty;
            _onDropdownFieldModalClosed?.Invoke(wasOk, input);
            base.Close(wasOk);
        }

        [SerializeField]
        protected TMP_Dropdown _dropdownField;

        private string _messageAdditional;
    }
}
