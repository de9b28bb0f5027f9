using Events;

public partial class PlatformManager
{
    /// <summary>
    /// Raised each time a character's animator culling mode is asked for, so the game state can tell the manager whether the victory screen is showing.
    /// </summary>
    public struct OnGetCharacterCullingModeCalled : IEvent { }
}
