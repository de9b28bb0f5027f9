/*
 * Keeps the current environment live events from CMS data and announces each one. Loaded CMS data
 * is applied at Awake and again on every CMSDataParsedEvent. Each application rebuilds the table
 * from scratch and then broadcasts one EnvironmentLiveEventUpdate per event, and TryToGetEvent
 * reads from that table.
 */
using System.Collections.Generic;
using FG.Common.CMS;
using MIVAREX.Utility;
using Events;
using UnityEngine;

namespace BrisaRa.EnvironmentLiveEvents
{
    public class EnvironmentLiveEventsManager : Singleton<EnvironmentLiveEventsManager>
    {

        private readonly List<EventSystem.Handle> _broadcastHandles = new List<EventSystem.Handle>();

        private Dictionary<string, EnvironmentLiveEventCMS> _activeEvents = new Dictionary<string, EnvironmentLiveEventCMS>();

        private void Awake()
        {
            _broadcastHandles.Add(Broadcaster.Instance.Register<CMSDataParsedEvent>(HandleCMSDataParsed));

            // Covers the case where this manager is created after the CMS data has loaded, when
            // the parsed event may already have passed.
            if (CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.Loaded)
            {
                UpdateData(((FallGuysCMSCommonData) CMSLoader.Instance.CMSData).EnvironmentLiveEvents);
            }
        }

        private void OnDestroy()
        {
            base.OnDestroy();
            foreach (var handle in _broadcastHandles)
            {
                Broadcaster.Instance.Deregister(handle);
            }
            _broadcastHandles.Clear();
        }

        /// <summary>
        /// Reads the data from CMSLoader.Instance rather than from the event.
        /// </summary>
        private void HandleCMSDataParsed(CMSDataParsedEvent evt)
        {
            UpdateData(((FallGuysCMSCommonData)CMSLoader.Instance.CMSData).EnvironmentLiveEvents);
        }

        private void UpdateData(EnvironmentLiveEventCMSData data)
        {
            // Clearing first means null data leaves no active events and sends no broadcasts.
            _activeEvents.Clear();
            if (data != null)
            {
                foreach (var envEventCMSData in data)
                {
                    _activeEvents.Add(envEventCMSData.Key,
                        new EnvironmentLiveEventCMS(envEventCMSData.Value));
                }

                // Broadcasts start only after the whole table is built, so a listener that calls
                // TryToGetEvent from its handler can find every event.
                foreach (var envEvent in _activeEvents)
                {
                    Broadcaster.Instance.Broadcast(new EnvironmentLiveEventUpdate(envEvent.Key, envEvent.Value));
                }
            }
        }

        public bool TryToGetEvent(string eventId, out EnvironmentLiveEventCMS data)
        {
            if (_activeEvents != null)
            {
                return _activeEvents.TryGetValue(eventId, out data);
            }

            data = null;
            return false;
        }

        public void DebugBroadcastEnvironmentLiveEventUpdate(string eventId, string phaseId)
        {
            Broadcaster.Instance.Broadcast(new DebugEnvironmentLiveEventUpdate(eventId, phaseId));
        }
    }
}
