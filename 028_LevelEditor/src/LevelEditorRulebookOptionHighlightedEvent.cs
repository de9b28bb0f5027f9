/*
 * Event carrying the index of the rulebook option that is highlighted.
 */
using Events;
using UnityEngine;

public class LevelEditorRulebookOptionHighlightedEvent : IEvent
{
    public int OptionIndex { get; }
    
    public LevelEditorRulebookOptionHighlightedEvent(int _index)
    {
        OptionIndex = _index;
    }
}
