using System;
using System.Collections.Generic;
using Events;
using FG.Common.CMS;
using UnityEngine;

namespace BrisaRa.EnvironmentLiveEvents
{
    /// <summary>
    /// One environment live event as the content describes it: whether it runs and its phases in time.
    /// </summary>
    public class EnvironmentLiveEventCMS
    {
        public readonly bool Active;
        public readonly EnvironmentLiveEventCMSPhase[] Phases;

        public EnvironmentLiveEventCMS(EnvironmentLiveEventCMSSchema schema)
        {
            Active = schema.Active;
            Phases = schema.Phases ?? Array.Empty<EnvironmentLiveEventCMSPhase>();
        }

        /// <summary>
        /// The key of the phase running at the given time (start included, end excluded), or null
        /// while the event is off or between phases.
        /// </summary>
        public string GetPhaseKeyAt(DateTime utcTime)
        {
            if (!Active)
            {
                return null;
            }

            foreach (EnvironmentLiveEventCMSPhase phase in Phases)
            {
                if (utcTime >= phase.StartsAt && utcTime < phase.EndsAt)
                {
                    return phase.Key;
                }
            }

            return null;
        }
    }

    /// <summary>Raised for every event each time the content is parsed.</summary>
    public struct EnvironmentLiveEventUpdate : IEvent
    {
        public readonly string EventId;
        public readonly EnvironmentLiveEventCMS Data;

        public EnvironmentLiveEventUpdate(string eventId, EnvironmentLiveEventCMS data)
        {
            EventId = eventId;
            Data = data;
        }
    }

    /// <summary>Debug request to show one phase of an event whatever the time.</summary>
    public struct DebugEnvironmentLiveEventUpdate : IEvent
    {
        public readonly string EventId;
        public readonly string PhaseId;

        public DebugEnvironmentLiveEventUpdate(string eventId, string phaseId)
        {
            EventId = eventId;
            PhaseId = phaseId;
        }
    }

    /// <summary>What the scene shows during one phase of an event, named by the phase's key.</summary>
    [Serializable]
    public abstract class EnvironmentLiveEventPhase
    {
        [SerializeField] private string _key = string.Empty;

        public string Key => _key;

        public abstract void EnablePhase();

        public abstract void DisablePhase();
    }

    /// <summary>
    /// Follows one event: on each update for its event id it hands the running phase's key (null
    /// when none runs) to UpdateEventPhase.
    /// </summary>
    public abstract class EnvironmentLiveEventObserver<TPhase> : MonoBehaviour where TPhase : EnvironmentLiveEventPhase
    {
        [SerializeField] private string _eventId = string.Empty;
        [SerializeField] private List<TPhase> _phases = new List<TPhase>();

        private readonly List<EventSystem.Handle> _broadcastHandles = new List<EventSystem.Handle>();

        protected virtual void OnEnable()
        {
            _broadcastHandles.Add(Broadcaster.Instance.Register<EnvironmentLiveEventUpdate>(OnEventUpdate));
            _broadcastHandles.Add(Broadcaster.Instance.Register<DebugEnvironmentLiveEventUpdate>(OnDebugEventUpdate));

            // Content parsed before this observer was enabled is read from the manager.
            if (EnvironmentLiveEventsManager.HasInstance && EnvironmentLiveEventsManager.Instance.TryToGetEvent(_eventId, out EnvironmentLiveEventCMS data))
            {
                UpdateEventPhase(data.GetPhaseKeyAt(DateTime.UtcNow));
            }
        }

        protected virtual void OnDisable()
        {
            foreach (EventSystem.Handle handle in _broadcastHandles)
            {
                Broadcaster.Instance.Deregister(handle);
            }
            _broadcastHandles.Clear();
        }

        private void OnEventUpdate(EnvironmentLiveEventUpdate evt)
        {
            if (evt.EventId == _eventId)
            {
                UpdateEventPhase(evt.Data.GetPhaseKeyAt(DateTime.UtcNow));
            }
        }

        private void OnDebugEventUpdate(DebugEnvironmentLiveEventUpdate evt)
        {
            if (evt.EventId == _eventId)
            {
                UpdateEventPhase(evt.PhaseId);
            }
        }

        protected abstract void UpdateEventPhase(string phaseKey);

        /// <summary>
        /// Every other phase is disabled first, then the phases with the key are enabled; an unknown
        /// or null key leaves every phase disabled.
        /// </summary>
        protected void EnablePhase(string phaseKey)
        {
            foreach (TPhase phase in _phases)
            {
                if (phase.Key != phaseKey)
                {
                    phase.DisablePhase();
                }
            }

            foreach (TPhase phase in _phases)
            {
                if (phase.Key == phaseKey)
                {
                    phase.EnablePhase();
                }
            }
        }
    }
}
