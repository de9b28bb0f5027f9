/// <summary>
/// Raised when a start delay is changed in the level editor's menu, so timed obstacles restart
/// their cycle with the new delay.
/// </summary>
public struct LevelEditorChangedStartDelayParam : Events.IEvent
{
}
