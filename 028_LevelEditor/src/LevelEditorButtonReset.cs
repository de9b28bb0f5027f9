/*
 * Button object whose reset ends it and fully resets a LevelEditorCommonButton. If none is
 * assigned, the button is taken from the same GameObject.
 */
using UnityEngine;

public class LevelEditorButtonReset : LevelEditorActiveObjectBase
{
    [SerializeField] private LevelEditorCommonButton _button = null;

    protected override void Awake()
    {
        base.Awake();
        if (!_button)
        {
            _button = gameObject.GetComponent<LevelEditorCommonButton>();
        }
    }

    public override void ResetActiveObject()
    {
        EndActiveObject();

        if (_button != null)
        {
            _button.CompletelyResetButtonState();
        }
    }
}
