/*
 * Pools analytics event objects of one type, using the list as a stack: Get pops the last returned
 * item or creates one when empty, and Return pushes back.
 */
using System;
using System.Collections.Generic;

public class EventPool : IEventPool
{
    protected Type _type;
    protected List<IPooledAnalyticsEvent> _eventPool = new List<IPooledAnalyticsEvent>(2);

    public EventPool(Type eventType)
    {
        _type = eventType;
    }

    public void Prepool(int size = 2)
    {
        while (_eventPool.Count < size)
            _eventPool.Add(Create());
    }

    public IPooledAnalyticsEvent Get()
    {       
        if (_eventPool.Count > 0)
        {
            int lastIndex = _eventPool.Count - 1;
            IPooledAnalyticsEvent evt = _eventPool[lastIndex];
            _eventPool.RemoveAt(lastIndex);
            return evt;
        }

        return Create();
    }

    public void Return(IPooledAnalyticsEvent e)
    {
        _eventPool.Add(e);
    }

    protected IPooledAnalyticsEvent Create()
    {
        // Activator needs a public parameterless constructor; a type that isn't an
        // IPooledAnalyticsEvent comes back as null from the cast.
        return Activator.CreateInstance(_type) as IPooledAnalyticsEvent;
    }
}
