/*
 * Event payloads that the Events broadcaster carries between the level editor, saving, uploading
 * and level loading. They cover a player being set up, save and upload results, a failed UGC level
 * load and leaving the editor. Save and upload results share one base class that holds the level
 * filename, thumbnail and a Result code, so a listener can handle both through
 * LevelEditorSavedEvent.
 */
using Events;
using UnityEngine;

namespace FG.Common.Fraggle
{
/// <summary>
/// Pairs a character controller with its uint player id. Both are fixed at construction because the
/// properties are get-only.
/// </summary>
public struct OnFragglePlayerInitialized : IEvent
{
    public FallGuysCharacterController Character { get; }
    public uint PlayerId { get; }
    public OnFragglePlayerInitialized(FallGuysCharacterController character, uint playerId)
    {
        Character = character;
        PlayerId = playerId;
    }
}

public class LevelEditorSavedEvent : IEvent
{
    public enum Result
    {
        No_Error,
        Thumbnail_Save_Failed,
        Thumbnail_Load_Failed,
        JSON_Serialisation_Failed,
        File_Upload_Failed,
        No_Slots_Remaining_Error,
        Duplicate_Name_Error,
        ClientServerDataMismatch,
    }

    /// <summary>
    /// Protected, so only the saved-level and upload-result subclasses can be created. Every
    /// instance carries exactly one Result, and No_Error is the success value.
    /// </summary>
    protected LevelEditorSavedEvent(string levelName, Texture levelThumbnail, Result result)
    {
        LevelName = levelName;
        LevelThumbnail = levelThumbnail;
        Results = result;
    }

    // Level Filename, used to uniquely identify it, vs title
    public readonly string LevelName;

    // Texture of the created level
    public readonly Texture LevelThumbnail;

    // Successful?
    public readonly Result Results;
}

/// <summary>
/// Adds the autosave flag and the SaveLevelOrigin that the save request carried, on top of the
/// shared name, thumbnail and result.
/// </summary>
public class LevelEditorLevelSavedEvent : LevelEditorSavedEvent
{
    public readonly bool autoSave;
    public SaveLevelOrigin origin;
    public LevelEditorLevelSavedEvent(string levelName, Texture levelThumbnail, bool autoSave, Result result, SaveLevelOrigin origin) : base(levelName, levelThumbnail, result)
    {
        this.autoSave = autoSave;
        this.origin = origin;
    }
}

public class LevelEditorUploadResultEvent : LevelEditorSavedEvent
{
    public LevelEditorUploadResultEvent(string levelName, Texture levelThumbnail, Result result) : base(levelName, levelThumbnail, result)
    {
    }
}

/// <summary>
/// Both properties are settable, so the raiser fills them with an object initializer. Either one
/// can be left null.
/// </summary>
public struct UGCLevelLoadFailedEvent : IEvent
{
    public string ErrorInfo { get; set; }
    public System.Exception Exception { get; set; }
}

public class UGCExitLevelEditorEvent : IEvent
{
    public UGCExitLevelEditorEvent() { }
}
}
