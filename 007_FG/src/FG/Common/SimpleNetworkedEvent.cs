/*
 * Plays a list of UnityEvents on every peer through RMIBehaviour remote calls. Setup, run from
 * Awake, collects the ISimpleNetworkedEventTarget components on the objects that the events'
 * persistent listeners target. Play picks the remote method with or without a payload.
 * PlayEventsWithPayload first writes the payload onto those targets and then invokes the events,
 * so listeners can read it. Play relies on RegisterRemoteMethods having set both method indices.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using FG.Common.Network;

namespace FG.Common
{
    public class SimpleNetworkedEvent : RMIBehaviour
    {
        [SerializeField]
        private List<UnityEvent> _events;

        private List<ISimpleNetworkedEventTarget> _networkTargets = new List<ISimpleNetworkedEventTarget>();
        private int _indexPlayEventsWithPayload;
        private int _indexPlayEvents;

        public List<UnityEvent> Events { get{ return _events; } set{ _events = value; } }

        /// <summary>
        /// Write-only and never cleared here, so later Play calls keep sending it until it is set
        /// to null.
        /// </summary>
        public object Payload { private get; set; }

        protected override void Awake()
        {
            base.Awake();
            Setup();
        }

        /// <summary>
        /// Finds only persistent listeners set in the inspector; listeners added at runtime and
        /// targets that are not Components are skipped. Call it again after replacing Events. A
        /// target named by several listeners is added once per listener.
        /// </summary>
        public void Setup()
        {
            //some safety
            if (_events == null)
                return;

            _networkTargets.Clear();

            foreach (UnityEvent evt in _events)
            {
                for(int i = 0; i < evt.GetPersistentEventCount(); ++i)
                {
                    var persistentTarget = evt.GetPersistentTarget(i);
                    var component = persistentTarget as Component;
                    if (component != null)
                    {
                        var networkTarget = component.GetComponent<ISimpleNetworkedEventTarget>();
                        if (networkTarget != null)
                        {
                            _networkTargets.Add(networkTarget);
                        }
                    }
                }
            }
        }

        protected override void RegisterRemoteMethods()
        {
            // The registered names equal the method names below, and the delegate types match
            // their signatures.
            _indexPlayEventsWithPayload = RegisterRemoteMethod("PlayEventsWithPayload", typeof(Action<object>));
            _indexPlayEvents = RegisterRemoteMethod("PlayEvents", typeof(Action));
        }

        public void Play()
        {
            if (Payload != null)
            {
                InvokeMethodEverywhere(_indexPlayEventsWithPayload, Payload);
            }
            else
            {
                InvokeMethodEverywhere(_indexPlayEvents);
            }
        }

        /// <summary>
        /// Leaves target payloads untouched, so targets keep the last payload they were given.
        /// </summary>
        public void PlayEvents()
        {
            foreach (UnityEvent evt in _events)
            {
                evt.Invoke();
            }
        }

        public void PlayEventsWithPayload(object payload)
        {
            foreach (var networkTarget in _networkTargets)
            {
                networkTarget.Payload = payload;
            }

            PlayEvents();
        }
    }
}
