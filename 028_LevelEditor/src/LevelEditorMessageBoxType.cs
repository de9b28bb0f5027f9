/*
 * Message box severities, from None through Info and Warning to Error.
 */
using UnityEngine;

public enum LevelEditorMessageBoxType
{
    None,
    Info,
    Warning,
    Error
}
