/// <summary>
/// Immutable event that reports whether the string edit view finished with an error and which level
/// validation error type applies; both values are fixed in the constructor.
/// </summary>
public class LevelEditorEditStringViewFinishCallbackEvent : Events.IEvent
{
    public LevelEditorEditStringViewFinishCallbackEvent(bool hasError, FG.Common.LevelEditorManagerUI.LevelValidationErrorType errorType)
    {
        HasError  = hasError;
        ErrorType = errorType;
    }

    public readonly bool                                           HasError;
    public readonly FG.Common.LevelEditorManagerUI.LevelValidationErrorType ErrorType;
}
