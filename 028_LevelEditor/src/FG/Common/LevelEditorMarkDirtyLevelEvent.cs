/*
 * An empty event type that signals the level has become dirty.
 */
using Events;

namespace FG.Common
{
    public class LevelEditorMarkDirtyLevelEvent : IEvent
    {
    }
}
