namespace FG.Common.Character
{
    /// <summary>Raised when the local player's character performs an emote.</summary>
    public class OnLocalPlayerEmote : Events.IEvent
    {
    }
}
