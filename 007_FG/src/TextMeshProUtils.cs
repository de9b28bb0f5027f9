using TMPro;
using UnityEngine;

public static class TextMeshProUtils
{
    // Only change if they are different, as it's a surprisingly expensive function
    public static void ChangeText(this TMP_Text tmpText, string text)
    {
        // The comparison is by string value, so an equal new string skips the setter.
        if (tmpText.text != text)
        {
            tmpText.text = text;
        }
    }
}
