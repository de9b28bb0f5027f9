using System;
using System.Collections.Generic;
using Events;

/// <summary>
/// Counts broadcast events per event type and re-raises them to local listeners with the running
/// count.
/// </summary>
public class StatTracker
{
    private Dictionary<Type,int> _statCountsByType = new Dictionary<Type,int>();
    private Dictionary<Type, Events.EventSystem.Handle> _broadcasterHandles = new Dictionary<Type, Events.EventSystem.Handle>();
    private List<EventSystem.Handle> _listenerHandles = new List<EventSystem.Handle>();
    private EventSystem _eventSystem = new EventSystem();

    public struct StatEvent<T> : IEvent where T : IEvent
    {
        public T Trigger;
        public int Count;
    }

    public struct StatEventHandle
    {
        public Events.EventSystem.Handle BroadcasterHandle;
        public Events.EventSystem.Handle StatTrackerHandle;
    }

    public StatEventHandle RegisterListener<T>(Action<StatEvent<T>> handler) where T : IEvent
    {
        // Keep both handles. Deregister(StatEventHandle) removes the listener and its share of the
        // broadcaster registration together.
        return new StatEventHandle
        {
            BroadcasterHandle = TrackEvent<T>(),
            StatTrackerHandle = _eventSystem.Register(handler)
        };
    }

    private void HandleEvent<T>(T e) where T : IEvent
    {
        var eventType = typeof(T);
        var currentStatCount = GetStat(eventType);
        // Counts start at 1, so the third event of type T raises a StatEvent with Count 3.
        _statCountsByType[eventType] = ++currentStatCount;
        _eventSystem.RaiseEvent(new StatEvent<T>{ Trigger = e, Count = currentStatCount });
    }

    private int GetStat(Type t)
    {
        // Types that were never seen report 0.
        if(!_statCountsByType.TryGetValue(t, out int count))
        {
            count = 0;
        }
        return count;
    }

    /// <summary>
    /// Each type is registered with the broadcaster once, so each event is counted once however
    /// many listeners and trackers share it.
    /// </summary>
    public Events.EventSystem.Handle TrackEvent<T>() where T : IEvent
    {
        if (!_broadcasterHandles.TryGetValue(typeof(T), out Events.EventSystem.Handle handle))
        {
            handle = _broadcasterHandles[typeof(T)] = Broadcaster.Instance.Register<T>(HandleEvent);
        }
        _listenerHandles.Add(handle);
        return handle;
    }
    
    public int GetStat<T>()
    {
        return GetStat(typeof(T));
    }

    public void Deregister(StatEventHandle handle)
    {
        _eventSystem.Deregister(handle.StatTrackerHandle);
        Deregister(handle.BroadcasterHandle);
    }

    /// <summary>
    /// Use this for handles from TrackEvent, which have no local listener. The broadcaster
    /// registration of a type goes with the last handle of that type.
    /// </summary>
    public void Deregister(EventSystem.Handle handle)
    {
        if (_listenerHandles.Remove(handle) && !_listenerHandles.Contains(handle))
        {
            _broadcasterHandles.Remove(handle.Type);
            Broadcaster.Instance.Deregister(handle);
        }
    }    
}
