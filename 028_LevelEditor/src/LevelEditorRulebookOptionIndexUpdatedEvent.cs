/*
 * Event carrying the new index after a rulebook option's index is updated.
 */
using Events;
using UnityEngine;

public class LevelEditorRulebookOptionIndexUpdatedEvent : IEvent
{
    public int UpdatedIndex { get; }
    
    public LevelEditorRulebookOptionIndexUpdatedEvent(int _updatedIndex)
    {
        UpdatedIndex = _updatedIndex;
    }
}
