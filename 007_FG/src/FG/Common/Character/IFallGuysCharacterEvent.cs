namespace FG.Common.Character
{
    /// <summary>
    /// Marks an event raised through a character's own event system rather than the global
    /// broadcaster.
    /// </summary>
    public interface IFallGuysCharacterEvent : Events.IEvent
    {
    }
}
