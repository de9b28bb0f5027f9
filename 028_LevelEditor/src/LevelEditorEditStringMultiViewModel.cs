/*
 * After base setup, switches the text component of each assigned input field that is active in the
 * hierarchy to whitespace-preserving wrapping; inactive fields are left unchanged.
 */
using Albenia.Framework;

public class LevelEditorEditStringMultiViewModel : LevelEditorEditStringViewModel
{
    protected override void Awake()
    {
        base.Awake();

        foreach (var field in _inputFields)
        {
            if (field.IsNotNull() && field.gameObject.activeInHierarchy && field.textComponent.IsNotNull())
            {
                field.textComponent.textWrappingMode = TMPro.TextWrappingModes.PreserveWhitespace;
            }
        }
    }
}
