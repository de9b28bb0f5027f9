/*
 * Gathers analytics events into a batch and sends them to the server in bulk. TrackEvent
 * serializes each event into a command stamped with config values and the time, appends it to a
 * linked list, and may send at once if the batching policy agrees. Update is called with elapsed
 * time and lets the policy decide on timed sends, and losing app focus forces a send.
 * SendEventBatch copies the list, sets each command's queue duration, passes the copy to the
 * request sender, then clears the list. When the policy refuses another event, the oldest pending
 * one is dropped to make room.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Catapult.Analytics.Requests;
using Catapult.Analytics.Monitoring;
using Catapult.Events;
using Catapult.Events.Behaviours;
using Catapult.Logging;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;

namespace Catapult.Analytics
{
    public class AnalyticsService : IDisposable
    {
        /// <summary>
        /// Pipeline for any event that does not implement IAnalyticsPipelineData.
        /// </summary>
        private const string DefaultPipeline = "analytics";
        
        private readonly AnalyticsConfig _config;
        private readonly IAnalyticsRequestSender _requestSender;
        /// <summary>
        /// Pending commands in arrival order, with the oldest at First so the overflow rule can
        /// drop it, and emptied after each send.
        /// </summary>
        private readonly LinkedList<LogAnalyticsEventCommand> _batchedEvents;

        /// <summary>
        /// Notified of each batched event and of each sent batch.
        /// </summary>
        private readonly IAnalyticsMonitor _monitor;

        private bool CanSendRequest => _requestSender.CanSend;

        private bool _disabled;
        /// <summary>
        /// Reads true if it was set here or if the sender reports tracking disabled, so setting
        /// false cannot override the sender's flag.
        /// </summary>
        public bool Disabled
        {
            get => _disabled || _requestSender.EventTrackingDisabled;
            set => _disabled = value;
        }
        
        public AnalyticsService(AnalyticsConfig config, IAnalyticsRequestSender requestSender)
        {
            _config = config;
            _requestSender = requestSender;
            _batchedEvents = new LinkedList<LogAnalyticsEventCommand>();
            // This subscription lasts as long as the service does, and Dispose deregisters it
            // through this handle.
            _appFocusChangedEventHandler =
                CatapultEvents.Instance.Register<OnApplicationFocusChangedEvent>(HandleApplicationFocusChanged);

            _monitor = new AnalyticsMonitor();
        }

        public bool IsBatchEmpty()
        {
            return _batchedEvents.Count == 0;
        }

        /// <summary>
        /// When disabled, the event is logged and passed to OnEventDiscarded and is never batched.
        /// Otherwise the sender is asked to connect first, so that a send triggered by this event
        /// or a later one can go out, and then the command is built and batched, which may send it
        /// immediately.
        /// </summary>
        public void TrackEvent(IAnalyticsEvent evt, TimeInfo? timeOverride = null)
        {
            if (Disabled)
            {
                AnalyticsLogger.Warning(
                    "Analytics tracking is disabled, event of type {Type} will not be sent",
                    evt.EventType);
                OnEventDiscarded(evt);
                return;
            }

            _requestSender.ConnectIfNecessary();

            var formattedEvent = CreateEventCommand(evt, timeOverride);
            AddEventToBatch(formattedEvent);
            AnalyticsLogger.Debug("Added event of type {Type} to batch ({EventCount} events batched)",
                evt.EventType, _batchedEvents.Count);
            
            OnEventTracked(evt);
        }

        /// <summary>
        /// Hooks for subclasses; this one runs after an event is batched, and the next one runs
        /// after an event is discarded.
        /// </summary>
        protected virtual void OnEventTracked(IAnalyticsEvent evt)
        {
        }

        protected virtual void OnEventDiscarded(IAnalyticsEvent evt)
        {
        }

        /// <summary>
        /// Returns early when disabled, when nothing is batched or when nothing can be sent, so the
        /// policy is consulted only when a send could actually happen; it gets elapsed time and
        /// batch size and sets sendRequest.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (Disabled || _batchedEvents.Count == 0 || !CanSendRequest)
            {
                return;
            }

            _config.Batching.Update(deltaTime, _batchedEvents.Count, out var sendRequest);

            if (sendRequest)
            {
                SendEventBatch();
            }
        }
        
        private void AddEventToBatch(LogAnalyticsEventCommand formattedEvent)
        {
            // If the policy refuses another event, the oldest one is removed first; for example,
            // if it refuses at a count of 50, the 51st event evicts the first one and the count
            // stays at 50.
            if (!_config.Batching.CanAddAnotherEvent(_batchedEvents.Count))
            {
                AnalyticsLogger.Warning("Removing event {Type} from front of batch, hit max limit",
                    _batchedEvents.First.Value.EventType);
                _batchedEvents.RemoveFirst();
            }

            _batchedEvents.AddLast(formattedEvent);

            _monitor?.HandleAnalyticEventBatched(formattedEvent);

            var eventsInBatch = _batchedEvents.Count;
            // The policy learns the new count before ShouldSendBatch is asked about it.
            _config.Batching.OnEventAdded(eventsInBatch);

            // A size-triggered send happens only while sending is possible; otherwise the events
            // wait for Update or a forced send.
            if (_config.Batching.ShouldSendBatch(eventsInBatch) && CanSendRequest)
            {
                SendEventBatch();
            }
        }

        private void SendEventBatch()
        {
            AnalyticsLogger.Debug("Sending event batch, with '{EventCount}' events", _batchedEvents.Count);

            // The new list holds the same elements, and clearing the linked list below does not
            // empty it.
            var analyticEventCommands = new List<LogAnalyticsEventCommand>(_batchedEvents);

            var timeOfSend = DateTime.UtcNow;

            for (var i = 0; i < analyticEventCommands.Count; i++)
            {
                var analyticsEventCommand = analyticEventCommands[i];
                // Send time minus UTC creation time, so an event created 2.5 s before the send
                // gets 2500; the int cast drops fractions of a millisecond.
                var queuedTime = timeOfSend - analyticsEventCommand.ClientTimeUtc;
                analyticsEventCommand.QueueDuration = (int) queuedTime.TotalMilliseconds;
            }

            var request = new LogAnalyticsEventsCommand
            {
                AnalyticsEventCommands = analyticEventCommands
            };

            // The batch is cleared right after subscribing, without waiting for a result, so a
            // failed send is only logged and its events are not queued again.
            _requestSender.TrackEvents(request)
                .SubscribeWithOnError(LogRequestError);

            _monitor?.HandleAnalyticsEventsTracked(request);

            _batchedEvents.Clear();

            if (_config.Batching != null)
                _config.Batching.OnBatchSent();
        }

        /// <summary>
        /// Returns false without sending when the sender cannot send. Returns true whenever it can,
        /// even if the batch was empty and nothing was sent.
        /// </summary>
        public bool TryForceSendEventBatch()
        {
            if (!CanSendRequest)
            {
                AnalyticsLogger.Debug(
                    "Unable for force send batch of {EventCount} events right now, IsConnected: {IsConnected}",
                    _batchedEvents?.Count, CanSendRequest);
                
                return false;
            }

            AnalyticsLogger.Debug("Force sending any batched events");

            if (_batchedEvents.Count > 0)
            {
                SendEventBatch();
            }
            return true;
        }

        private void HandleApplicationFocusChanged(OnApplicationFocusChangedEvent evt)
        {
            // Does nothing while a debugger is attached; only FocusLost triggers a send, and
            // FocusGained is ignored.
            if (Debugger.IsAttached) return;

            if (evt.Status == OnApplicationFocusChangedEvent.FocusStatus.FocusLost)
            {
                TryForceSendEventBatch();
            }
        }

        /// <summary>
        /// The whole event is serialized as its properties, and the time comes from the override if
        /// one is given, otherwise from now. Events implementing IAnalyticsPipelineData choose
        /// their pipeline and user id override, while others get the default pipeline and null.
        /// Each command gets a fresh GUID, and QueueDuration starts at 0 until send time.
        /// </summary>
        private LogAnalyticsEventCommand CreateEventCommand(IAnalyticsEvent evt, TimeInfo? timeOverride = null)
        {
            var formattedMessage = _config.Serializer.SerializeObject(evt);
            var time = timeOverride ?? TimeInfo.Create();

            var pipeline = DefaultPipeline;
            string userIdOverride = null;

            if (evt is IAnalyticsPipelineData pipelineData)
            {
                pipeline = pipelineData.Pipeline;
                userIdOverride = pipelineData.UserIdOverride;
            }
            
            return new LogAnalyticsEventCommand
            {
                EventId = Guid.NewGuid().ToString(),
                EventType = evt.EventType,
                EventProperties = formattedMessage,
                EventSource = _config.EventSource,
                AppVersion = _config.AppVersion,
                Platform = _config.Platform,
                QueueDuration = 0,
                ClientTimeUtc = time.ClientTimeUtc,
                ClientTimeLocal = time.ClientTimeLocal,
                Pipeline = pipeline,
                UserIdOverride = userIdOverride
            };
        }

        private void LogRequestError(Exception error)
        {
            AnalyticsLogger.Error("Error occurred when sending request, error: {error}", error.ToString());
        }

        private CatapultEvents.Handle _appFocusChangedEventHandler;

        /// <summary>
        /// Deregisters the focus handler only if the event hub still exists, disposes the sender,
        /// then sets Disabled so later TrackEvent calls are discarded and Update does nothing.
        /// </summary>
        public void Dispose()
        {
            if (CatapultEvents.Instance != null)
            {
                CatapultEvents.Instance.Deregister(_appFocusChangedEventHandler);
            }

            _requestSender?.Dispose();

            Disabled = true;
        }
    }

    /// <summary>
    /// The same moment as UTC and as local time with its offset, read by two separate clock calls.
    /// </summary>
    public struct TimeInfo
    {
        public DateTime ClientTimeUtc { get; private set; }
        public DateTimeOffset ClientTimeLocal { get; private set; }

        public static TimeInfo Create()
        {
            return new TimeInfo
            {
                ClientTimeUtc = DateTime.UtcNow,
                ClientTimeLocal = DateTimeOffset.Now
            };
        }
    }
}
