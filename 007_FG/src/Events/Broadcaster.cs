namespace Events
{
    /// <summary>
    /// Global event broadcast (fire-and-forget pattern)
    /// Uses a global singleton for lazy-initialization
    /// </summary>
    public class Broadcaster : EventSystem, IBroadcaster
    {
        private static Broadcaster _instance;
        public static Broadcaster Instance
        {
            get
            {
                // Created on first read, so HasInstance stays false until some code reads
                // Instance.
                if (_instance == null)
                {
                    _instance = new Broadcaster();
                }
                
                return _instance;
            }
        }
        
        /// <summary>
        /// Indicates whether <see cref="Instance"/> exists
        /// </summary>
        public static bool HasInstance => _instance != null;

        /// <inheritdoc cref="IBroadcaster.Broadcast{T}"/>
        public void Broadcast<T>(T e) where T : IEvent
        {
            // Dispatch is left to the base EventSystem, and nothing comes back to the caller.
            RaiseEvent(e);
        }

        /// <summary>Broadcasts a fresh event of a type that carries no data.</summary>
        public void Broadcast<T>() where T : IEvent, new() => RaiseEvent(new T());
    }
}
