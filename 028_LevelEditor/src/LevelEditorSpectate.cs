/*
 * Sets the text of the spectate name label to the given string.
 */
using TMPro;
using UnityEngine;

public class LevelEditorSpectate : MonoBehaviour
{
    public TextMeshProUGUI _spectateName;

    public void SetSpectatingName(string name) => _spectateName.SetText(name);
}
