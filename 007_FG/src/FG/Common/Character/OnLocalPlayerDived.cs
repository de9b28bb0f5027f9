namespace FG.Common.Character
{
    /// <summary>Raised when the local player's character starts a dive.</summary>
    public class OnLocalPlayerDived : Events.IEvent
    {
    }
}
