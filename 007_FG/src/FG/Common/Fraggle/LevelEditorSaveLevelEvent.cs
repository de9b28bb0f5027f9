/*
 * Event that asks for a level save and records where the request came from.
 */
using Events;

namespace FG.Common.Fraggle
{
public class LevelEditorSaveLevelEvent : IEvent
{
    public SaveLevelOrigin Origin;
    
    public LevelEditorSaveLevelEvent(SaveLevelOrigin origin)
    {
        Origin = origin;
    }
}
}
