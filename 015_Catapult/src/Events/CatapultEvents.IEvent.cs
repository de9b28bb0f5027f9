namespace Catapult.Events
{
    public partial class CatapultEvents
    {
        /// <summary>
        /// Marks a type that can be raised through CatapultEvents.
        /// </summary>
        public interface IEvent
        {
        }
    }

    /// <summary>
    /// Raised when the gateway session token and content ETag have been cleared.
    /// </summary>
    public struct SessionClearedEvent : CatapultEvents.IEvent
    {
    }
}
