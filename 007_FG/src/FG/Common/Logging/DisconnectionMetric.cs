/*
 * Counts disconnections per platform ID, split into main lobby, round lobby and in-game. A
 * snapshot sums the counts across all platforms.
 */
using System.Collections.Generic;

namespace FG.Common.Logging
{
	public struct DisconnectionMetricsSnapshot
	{
		public Dictionary<string, DisconnectionMetric> DisconnectionMetric;

		/// <summary>
		/// True only when some platform has a nonzero total. Entries whose counts are all zero do
		/// not count.
		/// </summary>
		public bool ContainsMetrics
		{
			get
			{
				if (DisconnectionMetric == null || DisconnectionMetric.Count <= 0)
					return false;

				foreach (var platformReport in DisconnectionMetric.Values)
				{
					if (platformReport.Total > 0)
						return true;
				}

				return false;
			}
		}

		public int Total
		{
			get
			{
				int total = 0;
				if (DisconnectionMetric != null && DisconnectionMetric.Count > 0)
				{
					foreach (DisconnectionMetric report in DisconnectionMetric.Values)
					{
						total += report.Total;
					}
				}

				return total;
			}
		}

		/// <summary>
		/// The metric is a struct, so the returned value is a copy, and changes to it must be
		/// written back into the dictionary to be kept.
		/// </summary>
		public DisconnectionMetric GetOrCreateDisconnectMetric(string platformId)
		{
			if (DisconnectionMetric == null)
				DisconnectionMetric = new Dictionary<string, DisconnectionMetric>();

			// Set 'default' as key in case the platform ID is empty / null
			if (string.IsNullOrEmpty(platformId))
				platformId = "default";

			if (!DisconnectionMetric.TryGetValue(platformId, out DisconnectionMetric report))
			{
				report = new DisconnectionMetric();
				DisconnectionMetric.Add(platformId, report);
			}

			return report;
		}
	}

	[System.Serializable]
	public struct DisconnectionMetric
	{
		public int DisconnectionsInMainLobby;
		public int DisconnectionsInRoundLobby;
		public int DisconnectionsInGame;

		/// <summary>
		/// The three counters summed, for example 1 + 0 + 2 = 3.
		/// </summary>
		public int Total => DisconnectionsInMainLobby + DisconnectionsInRoundLobby + DisconnectionsInGame;
	}
}
