/*
 * Event types for the level editor's publish test: one raised at the start carrying the publish
 * attempt's Guid, and one with no data raised on exit.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;
using FG.Common;

public class LevelEditorPublishTestStartedEvent : Events.IEvent
{
    public Guid PublishAttemptID  { get; private set; }
    public LevelEditorPublishTestStartedEvent(Guid publishAttemptID) => PublishAttemptID = publishAttemptID;
}

public class LevelEditorPublishTestExitedEvent : Events.IEvent
{
    public LevelEditorPublishTestExitedEvent() { }
}
