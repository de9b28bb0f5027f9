/*
 * Event that carries a list of contextual prompt IDs and whether they should be active; Active
 * defaults to false and can still be set after construction.
 */
using System.Collections.Generic;
using UnityEngine;
using FG.Common;

public class LevelEditorPromptVisibilityEvent : Events.IEvent
{
    public List<ContextualPromptID> PromptIds { get; }
    public bool Active { get; set; }

    public LevelEditorPromptVisibilityEvent(List<ContextualPromptID> promptIds, bool SetActive = false)
    {
        PromptIds = promptIds;
        Active = SetActive;
    }
}
