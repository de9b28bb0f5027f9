using System;

namespace Events
{
    public interface IBroadcaster
    {
        /// <summary>
        /// T is constrained to IEvent, so only event types can be broadcast.
        /// </summary>
        void Broadcast<T>(T e) where T : IEvent;
    }

    public interface IEventSystem
    {
        /// <summary>
        /// Registers an event handler.
        /// </summary>
        /// <param name="handler">Handler.</param>
        /// <typeparam name="T">Type of event.</typeparam>
        EventSystem.Handle Register<T>(Action<T> handler)
            where T : IEvent;

        /// <summary>
        /// Deregister an event handler.
        /// </summary>
        /// <param name="handler">Handler.</param>
        /// <typeparam name="T">Type of event.</typeparam>
        void Deregister<T>(Action<T> handler)
            where T : IEvent;
    }
}
