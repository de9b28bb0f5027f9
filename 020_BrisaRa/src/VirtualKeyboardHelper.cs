/*
 * Maps a TextMeshPro input field content type to the virtual keyboard layout to request.
 */
using TMPro;
using UnityEngine;
using MIVAREX.Utility;

public static class VirtualKeyboardHelper
{
    public static VirtualKeyboardMode ConvertToKeyboardMode(TMP_InputField.ContentType type)
    {
        switch (type)
        {
            case TMP_InputField.ContentType.Standard:
                return VirtualKeyboardMode.Full;
            case TMP_InputField.ContentType.Alphanumeric:
                return VirtualKeyboardMode.Alphanumeric;
            // Integer and decimal fields both use the numeric layout.
            case TMP_InputField.ContentType.IntegerNumber:
                return VirtualKeyboardMode.Numeric;
            case TMP_InputField.ContentType.DecimalNumber:
                return VirtualKeyboardMode.Numeric;
            case TMP_InputField.ContentType.EmailAddress:
                return VirtualKeyboardMode.Email;
            // Any other type, such as Password, logs a warning and falls back to the full layout.
            default:
                Debug.LogWarning("Keyboard mode for " + type + " not implemented. Returning keyboard mode " + VirtualKeyboardMode.Full);
                return VirtualKeyboardMode.Full;
        }
    }
}
