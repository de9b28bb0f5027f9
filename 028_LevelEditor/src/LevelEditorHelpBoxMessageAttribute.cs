using System;
using UnityEngine;

/// <summary>
/// A note shown in the inspector as a help box above the component or field it marks.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = true)]
public class LevelEditorHelpBoxMessageAttribute : PropertyAttribute
{
    public string Message { get; }
    public LevelEditorMessageBoxType MessageType { get; }

    public LevelEditorHelpBoxMessageAttribute(string message, LevelEditorMessageBoxType messageType)
    {
        Message = message;
        MessageType = messageType;
    }
}
