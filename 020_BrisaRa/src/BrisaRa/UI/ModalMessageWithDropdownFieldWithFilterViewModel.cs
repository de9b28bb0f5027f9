/*
 * Adds a text filter above the dropdown. SetData copies the data's options as the full list and
 * hooks OnFilterValueChanged to the filter field; Close unhooks it before the dropdown's close
 * reads the selection. Each filter change rebuilds the dropdown options from that full list. Blank
 * text restores all of them. A number no larger than the list size keeps only the options that
 * contain it, in reverse order. Anything else, or a number with no match, shows the full list
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace BrisaRa.UI
{
    public class ModalMessageWithDropdownFieldWithFilterViewModel : ModalMessageWithDropdownFieldViewModel
    {
        public string InputText
        {
            get => _inputText;
            set
            {
                _inputText = value;
                RaisePropertyChanged(nameof(InputText), value);
            }
        }

        public string InputTextPlaceholder
        {
            get => _inputTextPlaceholder;
            set
            {
                _inputTextPlaceholder = value;
                RaisePropertyChanged(nameof(InputTextPlaceholder), value);
            }
        }

        public TMP_InputField.ContentType InputFieldType
        {
            get => _inputFieldType;
            set
            {
                _inputFieldType = value;
                RaisePropertyChanged(nameof(InputFieldType), value);
            }
        }

        public FontStyles InputFieldFontStyles
        {
            get => _inputFieldFontStyles;
            set
            {
                _inputFieldFontStyles = value;
                RaisePropertyChanged(nameof(InputFieldFontStyles), value);
            }
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            if (!(data is ModalMessageWithDropdownFieldWithFilterData modalData))
                return;

            InputText = modalData.FilterInputText;
            // The placeholder is looked up as a string id unless the data marks it as not
            // localised, in which case it is used as given.
            InputTextPlaceholder = modalData.LocalisedFilterInputTextPlaceholder == UIModalMessage.LocaliseOption.Localised ? _localisedStrings.GetString(modalData.FilterInputTextPlaceholder) : modalData.FilterInputTextPlaceholder;
            InputFieldType = modalData.FilterInputFieldType;
            InputFieldFontStyles = modalData.FilterInputFieldFontStyles;

            // Each SetData adds the listener and Close removes it, so calls to these two have to
            // alternate.
            _filterInputField.onValueChanged.AddListener(OnFilterValueChanged);

            // The copy keeps the full list after the dropdown options are replaced.
            // DropdownOptions must not be null here, since the List copy constructor rejects null.
            _defaultDropdownOptions = new List<string>(modalData.DropdownOptions);
        }

        protected override void Close(bool wasOk)
        {
            _filterInputField.onValueChanged.RemoveListener(OnFilterValueChanged);

            base.Close(wasOk);
        }

        /// <summary>
        /// Example: with the full list "Game 1", "Game 2", "Game 10", the filter "1" parses to 1,
        /// which is at most 3. "Game 1" and "Game 10" match and are shown as "Game 10", "Game 1".
        /// The filters "abc" and "50" both leave all three shown.
        /// </summary>
        private void OnFilterValueChanged(string filter)
        {
            // With no saved options there is nothing to filter, and the dropdown is left as it is.
            if (_defaultDropdownOptions.IsNullOrEmpty())
                return;

            _dropdownField.options.Clear();

            if (string.IsNullOrWhiteSpace(filter))
            {
                _dropdownField.AddOptions(_defaultDropdownOptions);
                return;
            }

            if (int.TryParse(filter, out int numFilter) && numFilter <= _defaultDropdownOptions.Count)
            {
                var filteredGames = _defaultDropdownOptions.Where(dropDownOption => dropDownOption.Contains(filter)).ToList();
                
                if(filteredGames.Count > 0)
                {
                    filteredGames.Reverse();

                    _dropdownField.AddOptions(filteredGames);

                    // The current value is pulled back to the last entry when the shorter list no
                    // longer reaches it; for example, value 2 with two matches becomes 1.
                    if (_dropdownField.value >= filteredGames.Count)
                        _dropdownField.value = filteredGames.Count - 1;
                    return;
                }
            }

            _dropdownField.AddOptions(_defaultDropdownOptions);
        }

        private string _inputText = "";

        private string _inputTextPlaceholder;

        private TMP_InputField.ContentType _inputFieldType;

        private FontStyles _inputFieldFontStyles;

        private List<string> _defaultDropdownOptions;

        [SerializeField]
        private TMP_InputField _filterInputField;
    }
}
