namespace FG.Common.Character
{
    /// <summary>Raised when the local player's character lifts off for a jump.</summary>
    public class OnLocalPlayerJumped : Events.IEvent
    {
    }
}
