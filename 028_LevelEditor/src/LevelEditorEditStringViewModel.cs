using BrisaRa.UI.Core;
using TMPro;
using UnityEngine;

/// <summary>
/// Screen for editing the level's strings (name, description) through its input fields.
/// </summary>
public class LevelEditorEditStringViewModel : ScreenViewModel
{
    [SerializeField] protected TMP_InputField[] _inputFields;
}
