using System;
using System.Collections.Generic;
using UnityEngine;

namespace Events
{
    /// <summary>
    /// Typed event dispatch: handlers are kept per event type and called in the order they were
    /// registered. The global instance is the <see cref="Broadcaster"/>; characters own their own.
    /// </summary>
    public class EventSystem : IEventSystem
    {
        public struct Handle
        {
            public Delegate Handler { get; private set; }
            public Type Type { get; private set; }

            public Handle(Delegate handler, Type type)
            {
                Handler = handler;
                Type = type;
            }
        }

        /// <summary>
        /// The global event system, shared with <see cref="Broadcaster.Instance"/>.
        /// </summary>
        public static EventSystem Instance => Broadcaster.Instance;

        private readonly Dictionary<Type, Delegate> _handlersByType = new Dictionary<Type, Delegate>(8);

        public Handle Register<T>(Action<T> handler) where T : IEvent
        {
            Type eventType = typeof(T);
            _handlersByType.TryGetValue(eventType, out Delegate handlers);
            _handlersByType[eventType] = Delegate.Combine(handlers, handler);
            return new Handle(handler, eventType);
        }

        public void Deregister<T>(Action<T> handler) where T : IEvent
        {
            Deregister(handler, typeof(T));
        }

        public void Deregister(Handle? handle)
        {
            if (handle.HasValue)
            {
                Deregister(handle.Value);
            }
        }

        /// <summary>
        /// Deregisters the handle and clears the field holding it, so a second call does nothing.
        /// </summary>
        public void Deregister(ref Handle? handle)
        {
            Deregister(handle);
            handle = null;
        }

        public void Deregister(Handle handle)
        {
            Deregister(handle.Handler, handle.Type);
        }

        private void Deregister(Delegate handler, Type type)
        {
            if (handler == null || type == null)
            {
                Debug.LogWarning("EventSystem: Attempted to deregister a null handler/type");
                return;
            }

            if (!_handlersByType.TryGetValue(type, out Delegate handlers))
            {
                return;
            }

            Delegate newHandlers = Delegate.Remove(handlers, handler);
            if (newHandlers == null)
            {
                _handlersByType.Remove(type);
            }
            else
            {
                _handlersByType[type] = newHandlers;
            }
        }

        public void RaiseEvent<T>() where T : IEvent, new()
        {
            RaiseEvent(new T());
        }

        public void RaiseEvent<T>(T evt) where T : IEvent
        {
            if (_handlersByType.TryGetValue(typeof(T), out Delegate handlers))
            {
                ((Action<T>)handlers)(evt);
            }
        }
    }
}
