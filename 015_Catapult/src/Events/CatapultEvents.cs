/*
 * Keeps one multicast delegate per event type in a lazily created singleton. Register folds a
 * handler into its type's delegate and returns a Handle, RaiseEvent invokes that delegate, and
 * Deregister uses the Handle to remove the handler.
 */
using System;
using System.Collections.Generic;
using Catapult.Events;
using UnityEngine;

namespace Catapult.Events
{
  public partial class CatapultEvents
  {
		/// <summary>
		/// Pairs the exact delegate given to Register with its event type, so Deregister knows
		/// which dictionary entry to change.
		/// </summary>
		public struct Handle
		{
			public Delegate Handler
			{
				get;
				private set;
			}

			public Type Type
			{
				get;
				private set;
			}

			public Handle(Delegate handler, Type type)
			{
				Handler = handler;
				Type = type;
			}
		}

		private static CatapultEvents _instance;
		public static CatapultEvents Instance
		{
			get 
			{
				// Created on first access.
				if (_instance == null)
				{
					_instance = new CatapultEvents();
				}
				return _instance;
			}
		}

    /// <summary>
    /// Each value is an Action&lt;T&gt; whose T matches its key, which the cast in
    /// GetHandlers&lt;T&gt; relies on.
    /// </summary>
    private Dictionary<Type, Delegate> _handlersByType = new Dictionary<Type, Delegate>(8);

		public Handle Register<T>(Action<T> handler) where T : IEvent
		{
			Action<T> handlers = GetHandlers<T>();
			Type eventType = typeof(T);

			if (handlers == null)
			{
				handlers = handler;
				_handlersByType[eventType] = handlers;
			}
			else
			{
				// Delegates are immutable, so += makes a new combined delegate that must be stored
				// back.
				handlers += handler;
				_handlersByType[eventType] = handlers;
			}

			return new Handle(handler, eventType);
		}

		public void Deregister(Handle? handle)
		{
			if(handle.HasValue)
			{
				Deregister(handle.Value);
			}
		}

		public void Deregister(Handle handle)
		{
			Deregister(handle.Handler, handle.Type);
		}

    private void Deregister(Delegate handler, Type type)
    {
			if (handler == null || type == null)
			{
				Debug.LogWarning("CatapultEvents: Attempted to unregister a null handler/type");
				return;
			}

      Delegate handlers = GetHandlers(type);
      // Removing the last handler deletes the entry instead of storing null.
      if (handler == handlers)
      {
        _handlersByType.Remove(type);
        return;
      }

      Delegate newHandlers = Delegate.Remove(handlers, handler);
			// Delegate.Remove returns the same instance when the handler is not in the invocation
			// list.
			if (handlers == newHandlers)
			{
				Debug.LogWarning("CatapultEvents: Handlers have not changed, the handler must not have been registered");
				return;
			}
			
			_handlersByType[type] = newHandlers;
    }

		public void RaiseEvent<T>(T evt) where T : IEvent
		{
			Action<T> handlers = GetHandlers<T>();

			// An event with no handlers is ignored.
			if (handlers == null)
				return;

			handlers(evt);
		}
		
		private Action<T> GetHandlers<T>() where T : IEvent
		{
			// The as cast turns a missing entry into null.
			return GetHandlers(typeof(T)) as Action<T>;
		}

    private Delegate GetHandlers(Type type)
    {
      Delegate handlers;
      if (_handlersByType.TryGetValue(type, out handlers))
      {
        return handlers;
      }

      return null;
    }
  }
}
