/*
 * Holds settings for a popup with a text field. RequiredStringLength becomes the field's character
 * limit, where 0 means no limit and no length check before OK. Trimming on close is on by default.
 */
using TMPro;

namespace BrisaRa.UI
{
    public class ModalMessageWithInputFieldData : ModalMessageData
    {
        public string MessageAdditional;
        public string InputText = string.Empty;
        public string InputTextPlaceholder = string.Empty;
        public TMP_InputField.ContentType InputFieldType = TMP_InputField.ContentType.Standard;
        public FontStyles InputFieldFontStyles = FontStyles.Bold;
        public int RequiredStringLength = 0;

        public ModalMessageWithInputFieldViewModel.ModalMessageClosedDelegate OnInputFieldModalClosed = null;

        public bool TrimSpacesOnClose = true;
    }
}
