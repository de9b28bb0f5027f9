/*
 * Holds analytics settings from the CMS group settings_analytics: a limiter with low- and
 * high-priority send percentages and per-event overrides, plus optional batching settings for the
 * client and for the game server.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	public class SettingsAnalyticsData : Dictionary<string, SettingsAnalyticsSchema>
	{
	}

	[CMSGroup("settings_analytics", false)]
	public class SettingsAnalyticsSchema : CMSDataGroup
	{
		/// <summary>
		/// Limiter has no CMSDefault attribute, unlike both batching fields, which default to null.
		/// </summary>
		[CMSField("limiter")]
		public SettingsAnalyticsLimiterSettings Limiter { get; private set; }

		[CMSField("client_batching")]
		[CMSDefault(null)]
		public SettingsAnalyticsBatchingSettings ClientBatching { get; private set; }

		[CMSField("game_server_batching")]
		[CMSDefault(null)]
		public SettingsAnalyticsBatchingSettings GameServerBatching { get; private set; }
	}

	public class SettingsAnalyticsLimiterSettings : CMSDataCollection
	{
		/// <summary>
		/// Both send percentages default to 0 through CMSDefault when unset.
		/// </summary>
		[CMSField("low_prio_send_percent")]
		[CMSDefault(0)]
		public int LowPrioSendPercent { get; private set; }
		
		[CMSField("high_prio_send_percent")]
		[CMSDefault(0)]
		public int HighPrioSendPercent { get; private set; }

		[CMSField("overriden_events")]
		[CMSDefault(null)]
		public SettingsAnalyticsLimiterOverridenSettings[] OverridenEvents { get; private set; }
	}
	
	/// <summary>
	/// Each override names an event type and carries its own pair of percentages, which also
	/// default to 0.
	/// </summary>
	public class SettingsAnalyticsLimiterOverridenSettings : CMSDataCollection
	{
		[CMSField("event_type")]
		public string EventType { get; private set; }
		
		[CMSField("low_prio_send_percent")]
		[CMSDefault(0)]
		public int LowPrioSendPercent { get; private set; }
		
		[CMSField("high_prio_send_percent")]
		[CMSDefault(0)]
		public int HighPrioSendPercent { get; private set; }
	}
}
