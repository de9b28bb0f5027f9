/*
 * Keeps one EventPool per event type, created on first use, so Prepool, Get and Return all go
 * through the pool for the generic type argument.
 */
using System;
using System.Collections.Generic;

public class EventPools : IEventPools
{    
    protected Dictionary<Type, IEventPool> _eventPools = new Dictionary<Type, IEventPool>(128);

    public void Prepool<T>(int size = 2) where T : class, IPooledAnalyticsEvent
    {
        IEventPool pool = GetPool<T>();
        pool.Prepool(size);
    }

    public T Get<T>() where T : class, IPooledAnalyticsEvent
    {
        IEventPool pool = GetPool<T>();        
        return pool.Get() as T;
    }

    public void Return<T>(T e) where T : class, IPooledAnalyticsEvent
    {
        // Cleared before pooling so a later Get doesn't carry old field values.
        e.Clear();
        IEventPool pool = GetPool<T>();
        pool.Return(e);
    }

    protected IEventPool GetPool<T>() where T : class, IPooledAnalyticsEvent
    {
        // Keyed by the static type argument, not the object's runtime type.
        Type type = typeof(T);
        IEventPool pool;
        if (!_eventPools.TryGetValue(type, out pool))
        {
            pool = new EventPool(type);
            _eventPools.Add(type, pool);
        }

        return pool;
    }
}
