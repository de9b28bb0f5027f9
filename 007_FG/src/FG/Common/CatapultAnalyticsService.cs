using Catapult.Analytics;
using Catapult.Analytics.Batching;
using Catapult.Analytics.Requests;
using Catapult.Logging;
using Catapult.Network.Connections.Config;
using Catapult.Network.Gateway;
using Events;
using FG.Common;
using FG.Common.CatapultServices;
using FG.Common.CMS;
using MiniJSON;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
	/// <summary>
	/// Forwards game analytics events to the Catapult analytics service, sampling them per account
	/// by priority. Events tracked before the service can send are queued and replayed once it can.
	/// </summary>
	public class CatapultAnalyticsService : MonoBehaviour
	{
		private const float CloseInactiveConnectionAfterSecs = 120;

		private Catapult.Analytics.AnalyticsService _analyticsService;
		private TimedAnalyticsBatching _analyticsBatching;
		private IAnalyticsRequestSender _requestSender;

		private EventSystem.Handle? _loginSuccessfulHandle;
		private bool _readAnalyticsSettingsFromCms = false;

		private Dictionary<string, SettingsAnalyticsLimiterOverridenSettings> _sendPercentOverride = new Dictionary<string, SettingsAnalyticsLimiterOverridenSettings>();

		private int _lowPrioSendPercent;
		private int _highPrioSendPercent;

		/// <summary>
		/// Events sent before analytics service is initialized and outside gameplay.
		/// These are delayed and sent a when analytics sevice is initialized.
		/// </summary>
		private Queue<DelayedEvent> _delayedEventsQueue = new Queue<DelayedEvent>();

		/// <summary>
		/// Account hash reduced to 0..99. An event is sent when this is below its send percent, so
		/// a given account is always either in or out of a sample.
		/// </summary>
		private int _accountHashCode100 = 0;

		public struct DelayedEvent
		{
			public IEvent Event { get; set; }
			public TimeInfo? TimeInfo { get; set; }

			public DelayedEvent(IEvent evt, TimeInfo? timeInfo = null)
			{
				Event = evt;
				TimeInfo = timeInfo;
			}
		}

		public bool IsInitialized { get; private set; }

		/// <summary>
		/// False until one of the Init methods has run, and false again while the underlying
		/// service reports itself disabled.
		/// </summary>
		public bool CanSendEvents => IsInitialized && _analyticsService?.Disabled == false;

		public int AccountHashCode100 => _accountHashCode100;

		/// <summary>
		/// Called on event track when event was tracked and not blocked.
		/// </summary>
		public event Action<Catapult.Analytics.IAnalyticsEvent> EventTracked;

		private void Awake()
		{
			_loginSuccessfulHandle = Broadcaster.Instance.Register<LoginSuccessfulEvent>(OnLoginSuccessfulEvent);
			ServiceLocator.Service<CatapultAnalyticsService>.Register(this, false);
		}

		/// <summary>
		/// The queue is drained before Update so that replayed events join the same batch as newly
		/// tracked ones.
		/// </summary>
		private void Update()
		{
			// Prevents sending events before new game handler is set (needed for pooled version)
			if (!CanSendEvents)
			{
				return;
			}

			if (_delayedEventsQueue.Count > 0)
			{
				SendDelayedEvents();
			}

			_analyticsService.Update(Time.deltaTime);
			_requestSender.Update();
		}

		private void OnDestroy()
		{
			if (IsInitialized)
			{
				_analyticsService.Dispose();
				ServiceLocator.Service<CatapultAnalyticsService>.Unregister(this, false);
				IsInitialized = false;
			}

			// Runs even when never initialized, because the login handler is registered in Awake
			// regardless.
			Broadcaster.Instance.Deregister(_loginSuccessfulHandle);
		}

		private void OnLoginSuccessfulEvent(LoginSuccessfulEvent evt)
		{
			// Example: a hash of -1234 gives Abs 1234 and a bucket of 34. Math.Abs throws on
			// int.MinValue.
			int accountIdHash = evt.AccountId.GetHashCode();
			_accountHashCode100 = Math.Abs(accountIdHash) % 100;

			// Update analytics settings with possible new CMS values
			// The main reason for doing this here is to get new values for the batching settings, which depend on the game mode,
			// which is only fully decided after login is successful. Otherwise we could do an update at the start of the game
			if (!_readAnalyticsSettingsFromCms)
			{
				SettingsAnalyticsSchema analyticsSettings = ReadCmsSettings();

				TimedAnalyticsBatching.Settings batchSettings = GetBatchSettingsFromCMS(analyticsSettings?.ClientBatching);
				_analyticsBatching?.SetSettings(batchSettings);
			}
		}

		private SettingsAnalyticsSchema ReadCmsSettings()
		{
			SettingsAnalyticsSchema analyticsSettings;
			// Any missing link in the CMS chain falls back to fixed rates: low priority 0% and
			// high priority 20%. The override table is cleared.
			if (CMSLoader.Instance == null || CMSLoader.Instance.CMSData?.SettingsAnalytics == null || !CMSLoader.Instance.CMSData.SettingsAnalytics.TryGetValue("singleton", out analyticsSettings))
			{
				UnityEngine.Debug.LogError("[CatapultAnalyticsService] Failed to load settings from CMS, setting low send rates!");
				_lowPrioSendPercent = 0;
				_highPrioSendPercent = 20;
				_sendPercentOverride.Clear();
				return null;
			}

			_lowPrioSendPercent = analyticsSettings.Limiter.LowPrioSendPercent;
			_highPrioSendPercent = analyticsSettings.Limiter.HighPrioSendPercent;
			PopulateSendPercentOverrideDict(analyticsSettings.Limiter);

			// Set only on success, so a failed read is retried on the next login.
			_readAnalyticsSettingsFromCms = true;
			return analyticsSettings;
		}

		private void PopulateSendPercentOverrideDict(SettingsAnalyticsLimiterSettings limiterSettings)
		{
			_sendPercentOverride.Clear();

			if (limiterSettings.OverridenEvents == null)
			{
				return;
			}
			
			foreach (SettingsAnalyticsLimiterOverridenSettings overridenSettings in limiterSettings.OverridenEvents)
			{
				// Dictionary.Add throws if the same event type appears twice in the overrides.
				_sendPercentOverride.Add(overridenSettings.EventType, overridenSettings);
			}
		}

		private void OnApplicationPause(bool pause)
		{
			// Send delayed events when app is paused as queued events might not be sent when app is closed
			if (CanSendEvents && _delayedEventsQueue.Count > 0)
			{
				SendDelayedEvents();
			}
		}

		/// <summary>
		/// Init for client services only environment
		/// Need to be called before any calls to TrackEvent
		/// </summary>
		/// <param name="serverAddress"></param>
		/// <param name="gatewayConnConfig"></param>
		/// <param name="platformServiceProvider"></param>
		public void Init_ClientOnly(ServicesEnvironment.Server serverAddress, CatapultGatewayConnection.Config gatewayConnConfig, string platformServiceProvider)
		{
			TimedAnalyticsBatching.Settings batchSettings = SettingsAnalyticsBatchingSettings.CreateForPreLogin();

			_analyticsBatching = new TimedAnalyticsBatching(batchSettings);

			// Lets every event through before the player has logged in, while there is no
			// account bucket to sample by; login reads the CMS rates.
			_lowPrioSendPercent = 100;
			_highPrioSendPercent = 100;

			AnalyticsConnectionManager.InactivityConfig inactivityConfig = new AnalyticsConnectionManager.InactivityConfig
			{
				IsBatchEmpty = IsBatchEmpty,
				CloseInactiveConnectionAfterSecs = CloseInactiveConnectionAfterSecs
			};

			var catapult_NetworkHost = new WebSocketNetworkHost(serverAddress.Address, serverAddress.Port, true);

			IAnalyticsRequestSender requestSender = new RemoteServiceAnalyticsRequestSender(catapult_NetworkHost,
																							gatewayConnConfig.ConnectionConfig,
																							inactivityConfig,
																							new AnalyticsRemoteService());

			// The game sends events on another thread to the renderer, so we need a thread safe serializer
			var serializer = new Serializer();

			// Batching is kept in a field so that login can swap its settings on the live
			// instance.
			AnalyticsConfig config = AnalyticsConfig.UsingCatapultGatewayConnectionConfig(gatewayConnConfig, serializer, _analyticsBatching);

			if (!platformServiceProvider.IsNullOrEmpty())
			{
				// Append platform service provider to platform name
				// (e.g. regular on SteamDeck but outside Steam)
				config.Platform = config.Platform + " (" + platformServiceProvider +")";
			}

			_Init(config, requestSender);
		}

		public void Init_ServerOnly(ServicesEnvironment.Server serverAddress, string appVersion, string platform)
		{
			SettingsAnalyticsSchema analyticsSettings = ReadCmsSettings();

			SettingsAnalyticsBatchingSettings batchSettings = analyticsSettings?.GameServerBatching;
			TimedAnalyticsBatching.Settings settings = GetBatchSettingsFromCMS(batchSettings);

			var catapult_NetworkHost = new WebSocketNetworkHost(serverAddress.Address, serverAddress.Port, true);

			IAnalyticsRequestSender requestSender = new RemoteServiceAnalyticsRequestSender(catapult_NetworkHost,
																							CatapultServicesSettings.ConnectionConfig,
																							AnalyticsConnectionManager.InactivityConfig.Default,
																							new AnalyticsRemoteService());

			AnalyticsConfig config = new AnalyticsConfig
			{
				AppVersion = appVersion,
				Platform = platform,
				EventSource = "game_server",
				Serializer = new CatapultAnalyticsService.Serializer(),
				Batching = new TimedAnalyticsBatching(settings)
			};

			_Init(config, requestSender);
		}

		private void _Init(AnalyticsConfig config, IAnalyticsRequestSender requestSender)
		{
			if (IsInitialized)
			{
				AnalyticsLogger.Warning("CatapultAnalyticsService already initialized");
				return;
			}

			// Debug only: the whole config is serialized with Newtonsoft on every init.
			AnalyticsLogger.Debug($"Initializing CatapultAnalyticsService with config:\n{Newtonsoft.Json.JsonConvert.SerializeObject(config)}");

			_analyticsService = new PooledAnalyticsService(config, requestSender);
			_requestSender = requestSender;

			IsInitialized = true;
		}

		private bool IsBatchEmpty()
		{
			return _analyticsService?.IsBatchEmpty() ?? true;
		}

		private TimedAnalyticsBatching.Settings GetBatchSettingsFromCMS(SettingsAnalyticsBatchingSettings settings)
		{
			if (settings != null)
			{
				return settings.ToTimedAnalyticsBatchingSettings();
			}
			else
			{
				AnalyticsLogger.Warning("Failed to load analytics batching settings from CMS, defaults will be used");
				return SettingsAnalyticsBatchingSettings.CreateFromDefaults();
			}
		}

		/// <summary>
		/// Track event from game code.
		/// Events are sent after next call to AnalyticsService.Update().
		/// </summary>
		/// <param name="evt"></param>
		/// <param name="timeOverride"></param>
		public void TrackEvent(IEvent evt, TimeInfo? timeOverride = null)
		{
			// This happens only for events that are tracked before
			// analytics service is initialized
			if (!IsInitialized || !CanSendEvents)
			{
				timeOverride = timeOverride ?? TimeInfo.Create();
				_delayedEventsQueue.Enqueue(new DelayedEvent(evt, timeOverride));
				return;
			}

			if (EventCanBeSent(evt))
			{
				_analyticsService.TrackEvent(evt, timeOverride);
				EventTracked?.Invoke(evt);
			}
		}

		private bool EventCanBeSent(IEvent evt)
		{
			if (_analyticsService.Disabled)
			{
				return false;
			}

			if (_sendPercentOverride.TryGetValue(evt.EventType, out SettingsAnalyticsLimiterOverridenSettings overridenSettings))
			{
				// Per-event overrides take priority over the global rates. A percent of 0 blocks
				// every account, and 100 allows every account.
				return _accountHashCode100 < (evt.Priority == EventPriority.High ? overridenSettings.HighPrioSendPercent : overridenSettings.LowPrioSendPercent);
			}
			
			return _accountHashCode100 < (evt.Priority switch
			{
				EventPriority.Low => _lowPrioSendPercent,
				EventPriority.High => _highPrioSendPercent,
				_ => 0,
			});
		}

		private void SendDelayedEvents()
		{
			// Early out incase analytics service was disabled while we waiting for updates
			if (!CanSendEvents)
			{
				return;
			}

			// Every queued event is dequeued, including ones the limiter rejects; rejected events
			// are dropped, not re-queued.
			while (_delayedEventsQueue.Count > 0)
			{
				var delayedEvent = _delayedEventsQueue.Dequeue();

				if (EventCanBeSent(delayedEvent.Event))
				{
					_analyticsService.TrackEvent(delayedEvent.Event, delayedEvent.TimeInfo);
					EventTracked?.Invoke(delayedEvent.Event);
				}
			}
		}

		/// <summary>
		/// Forces events to be sent outside the batch send interval
		/// </summary>
		public void ForceSendEvents()
		{
			SendDelayedEvents();
			// Replays queued events first so they are included in the forced batch.
			_analyticsService.TryForceSendEventBatch();
		}

		/// <summary>
		/// WARNING!
		/// Should be used ONLY in Editor debug where we need to switch off
		/// CatapultAnalytics before reusing it in game process
		/// </summary>
		public void Debug_UninitialiseAnalyticsService()
		{
			_delayedEventsQueue.Clear();
			_analyticsService?.Dispose();
			_analyticsService = null;
			_requestSender?.Dispose();
			_requestSender = null;

			IsInitialized = false;
		}

		public class Serializer : IJsonSerializer
		{
			private const string EmptyDictJson = "{}";
			/// <summary>
			/// A single reused dictionary means one Serializer must not run two serializations at
			/// once.
			/// </summary>
			private Dictionary<string, object> eventData = new Dictionary<string, object>(16);
			public string SerializeObject(object value)
			{
				// For performance reasons don't create a new Dictionary for every event
				IEvent evt = value as IEvent;
				GDbg.assert(evt != null);

				evt.ToDictionary(eventData);

				// The null check can never be true, because the field is assigned once and never
				// set to null.
				if (eventData == null || eventData.Count == 0)
				{
					eventData.Clear();
					return EmptyDictJson;
				}

				var json = Json.Serialize(eventData);
				// Cleared after every call so that the next event's keys start from empty.
				eventData.Clear();

				return json;
			}
		}

		public interface IEvent : IAnalyticsEvent
		{
			void ToDictionary(Dictionary<string, object> dict);
			EventPriority Priority { get; }
		}

		public enum EventPriority
		{
			Low,
			High,
			Default = Low,
			NORMAL = Low,
			Beacon = High,
			PERSIST = High,
			// The analytics client's events name their priority these ways too.
			low = Low,
			normal = Low,
			Normal = Low,
			Medium = Low,
			OnlyBuffer = Low,
			HIGH = High,
			important = High,
			critical = High,
			Immediate = High,
			MustSend = High,
			UserAction = High,
		}
	}
}
