namespace Events
{
    /// <summary>
    /// Marks a type that can be raised through an <see cref="EventSystem"/>.
    /// </summary>
    public interface IEvent
    {
    }
}
