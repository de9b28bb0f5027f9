/*
 * Reports quality-of-service measurements gathered for matchmaking, grouped by region, together
 * with the user's region and a success flag. TrackEvent takes a pooled instance, stores a copy of
 * the results list with the other two values and passes it to CatapultAnalytics.TrackEvent;
 * ToDictionary groups the copied results into per-region lists when the payload is built.
 */
using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;
using BrisaRa.Qos;

/// <summary>
/// Analytics event reporting the QoS results gathered for matchmaking.
/// </summary>
/// <example>
/// {
///     "regions": {
///         "NAW": [
///             {
///                 "Location": "TC",
///                 "Latency": 666666.64062,
///                 "PacketLoss": 0.0
///             },
///             {
///                 "Location": "PX",
///                 "Latency": 666666.64062,
///                 "PacketLoss": 0.0
///             },
///             {
///                 "Location": "DA",
///                 "Latency": 666666.64062,
///                 "PacketLoss": 0.0
///             }
///         ],
///         "NAE": [
///             {
///                 "Location": "WD2",
///                 "Latency": 666666.64062,
///                 "PacketLoss": 0.0
///             },
///             {
///                 "Location": "C2",
///                 "Latency": 666666.64062,
///                 "PacketLoss": 0.0
///             },
///             {
///                 "Location": "VIR2",
///                 "Latency": 666666.64062,
///                 "PacketLoss": 0.0
///             },
///             {
///                 "Location": "DA3",
///                 "Latency": 666666.64062,
///                 "PacketLoss": 0.0
///             },
///             {
///                 "Location": "C",
///                 "Latency": 666666.64062,
///                 "PacketLoss": 0.0
///             }
///         ]
///     },
///     "userRegion": "NAE"
/// }
/// </example>
public partial class CatapultAnalyticsClient
{
	public partial class Matchmaking
	{
		public class MatchmakingQosResultsEvent : IPooledAnalyticsEvent
		{
			public string EventType { get => "matchmaking:qos"; }
			public EventPriority Priority { get => EventPriority.Default; }

			public List<QosResultMultiplay> Results;
			public string                   UserRegion;
			public bool                     Succeeded;

			static MatchmakingQosResultsEvent()
			{
				CatapultAnalytics.EventPools.Prepool<MatchmakingQosResultsEvent>(2);
			}

			public void Clear()
			{
				this.Results    = null;
				this.UserRegion = null;
				this.Succeeded  = false;
			}

			public static void TrackEvent(IList<QosResultMultiplay> results, string userRegion, bool succeeded)
			{
				var e = CatapultAnalytics.EventPools.Get<MatchmakingQosResultsEvent>();
				// Copying the entries into a new list means later adds or removes on the caller's
				// list do not change what this event sends; a null input stays null.
				e.Results       = results != null ? new List<QosResultMultiplay>(results) : null;
				e.UserRegion    = userRegion;
				e.Succeeded     = succeeded;
				CatapultAnalytics.TrackEvent(e);
			}

			/// <summary>
			/// A null Results still writes an empty regions dictionary, so all three keys are
			/// always present.
			/// </summary>
			public void ToDictionary(Dictionary<string, object> dict)
			{
				//Analytics team asked us for good data management the results should be grouped by region.
				var regions = new Dictionary<string, object>();
				if (Results != null)
				{
					foreach (QosResultMultiplay result in Results)
					{
						List<Dictionary<string, object>> qosList;
						// Entries are keyed by the region's ToString text, and results for a
						// region already seen append to its list. Example: regions A, B, A in that
						// order give {A: [first, third], B: [second]}.
						if (regions.TryGetValue(result.Region.ToString(), out object region))
						{
							qosList = region as List<Dictionary<string, object>>;
							// Skips the entry if the stored value is not a list of dictionaries.
							if (qosList == null)
								continue;
						}
						else
						{
							// Capacity 5 is only an initial size; the list grows if a region has
							// more results.
							qosList = new List<Dictionary<string, object>>(5);
							regions[result.Region.ToString()] = qosList;
						}

						qosList.Add(new Dictionary<string, object>
						{
							{ "location"   , result.Location },
							{ "latency"    , result.Latency },
							{ "packetLoss" , result.PacketLoss },
						});
					}
				}

				dict.Add("regions"      , regions);
				dict.Add("userRegion"   , this.UserRegion);
				dict.Add("succeeded"    , this.Succeeded);
			}
		}
	}
}
