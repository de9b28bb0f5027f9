/*
 * Extends the sequence wrapper with a COMMON_Forcefield that is reset alongside the sequence on
 * every reset. It leaves editor mode when play starts and, after a reset, returns to editor mode
 * when play ends. The start-active editor parameter is passed straight to the forcefield.
 */
using Albenia.Framework.ExtensionMethods;
using Levels.Obstacles;


/// <summary>
/// Manages the Force field
/// </summary>
public class LevelEditorForceFieldWrapper : LevelEditorCommonSequenceWrapper, IParameterStartActiveResponder
{
    [UnityEngine.SerializeField]
    private COMMON_Forcefield _commonForcefield;

    public override void ResetActiveObjectPreview()
    {
        base.ResetActiveObjectPreview();
        _commonForcefield.ResetState();
    }

    public override void ResetActiveObject()
    {
        base.ResetActiveObject();
        _commonForcefield.ResetState();
    }

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);
        _commonForcefield.SetEditorMode(false);
    }

    public override void EndActiveObject()
    {
        base.EndActiveObject();
        _commonForcefield.ResetState();

        _commonForcefield.SetEditorMode(true);
    }

    //--------IParameterResponders--------//

    public void SetStartActive(bool isActive)
    {
        _commonForcefield.SetActiveOnStart(isActive);
    }
}
