/*
 * Adds a single text field to the popup. SetData applies the data's text, placeholder, content
 * type, font style, extra message and character limit through notifying properties, and stores the
 * closing callback. While the popup has focus, each update enables OK only when the text meets the
 * length rule, and keeps the field selected and active. Losing focus deselects the field. Close
 * hands the OK flag and the text, trimmed if requested, to the callback before the popup's own
 * close.
 */
using System.Linq;

using MIVAREX.Utility;

using Rewired;

using TMPro;

using UnityEngine;
using UnityEngine.EventSystems;

namespace BrisaRa.UI
{
    public class ModalMessageWithInputFieldViewModel : ModalMessagePopupViewModel
    {
        public delegate void ModalMessageClosedDelegate(bool wasOk, string input);
        /// <summary>
        /// Replaced, not added to, on each SetData.
        /// </summary>
        private event ModalMessageClosedDelegate _onInputFieldModalClosed;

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

            if (!(data is ModalMessageWithInputFieldData modalData))
                return;

            InputText = modalData.InputText;
            // The placeholder and the extra message are always treated as string ids and
            // localised.
            InputTextPlaceholder = _localisedStrings.GetString(modalData.InputTextPlaceholder);
            InputFieldType = modalData.InputFieldType;
            InputFieldFontStyles = modalData.InputFieldFontStyles;
            MessageAdditional = _localisedStrings.GetString(modalData.MessageAdditional);
            // TMP_InputField treats a character limit of 0 as unlimited, and InFocusUpdate also
            // reads 0 as no required length.
            _inputField.characterLimit = modalData.RequiredStringLength;

            _trimSpacesOnClose = modalData.TrimSpacesOnClose;
            
            _onInputFieldModalClosed = modalData.OnInputFieldModalClosed;
            _rewiredPlayer = ReInput.players.GetPlayer(0);
        }

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// OK is enabled only when the text is exactly as long as the limit and is not all
        /// whitespace, or whenever the limit is 0. With a limit of 6, "12345" leaves OK disabled,
        /// "123456" enables it, and six spaces keep it disabled.
        /// </summary>
        protected override void InFocusUpdate()
        {
            base.InFocusUpdate();
            
            bool inputTextRequirementsMet = _inputField.text.Length == _inputField.characterLimit && !string.IsNullOrWhiteSpace(_inputField.text);

            if (_inputField.characterLimit == 0)
            {
                inputTextRequirementsMet = true;
            }

            _buttonOK.interactable = inputTextRequirementsMet;

            // Re-selecting the field whenever it loses focus keeps typing going to it while the
            // popup has focus.
            if (_inputField.isFocused == false)
            {
                _inputField.Select();
                _inputField.ActivateInputField();
            }
        }

        protected override void Close(bool wasOk)
        {
            string input = InputText;
            
            // Leading and trailing whitespace is removed only when the data asked for it.
            if (_trimSpacesOnClose)
            {
                input = input.Trim();
            }
            
            _onInputFieldModalClosed?.Invoke(wasOk, input);
            base.Close(wasOk);
        }
        
        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            // Clears the event system's selection only when that selection is this field. This
            // ends text entry while the popup is out of focus and leaves other selections alone.
            if (EventSystem.current.currentSelectedGameObject == _inputField.gameObject)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }

        [SerializeField]
        private TMP_InputField _inputField;

        private string _inputText = "";
        
        private string _inputTextPlaceholder;
        
        private TMP_InputField.ContentType _inputFieldType;
        
        private FontStyles _inputFieldFontStyles;
        
        private string _messageAdditional;

        private bool _trimSpacesOnClose;

        private Player _rewiredPlayer;
    }
}
