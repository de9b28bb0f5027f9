/*
 * Adds settings for the filter text field to the dropdown popup data: the starting text, the
 * placeholder, whether that placeholder is a string id to localise, the content type and the font
 * style.
 */
using TMPro;

namespace BrisaRa.UI
{
    public class ModalMessageWithDropdownFieldWithFilterData : ModalMessageWithDropdownFieldData
    {
        public string FilterInputText = string.Empty;
        public string FilterInputTextPlaceholder = string.Empty;
        public UIModalMessage.LocaliseOption LocalisedFilterInputTextPlaceholder = UIModalMessage.LocaliseOption.Localised;
        public TMP_InputField.ContentType FilterInputFieldType = TMP_InputField.ContentType.Standard;
        public FontStyles FilterInputFieldFontStyles = FontStyles.Bold;
    }
}
