/*
 * Declares per-connection network metrics: player and remote IDs, a metric clock, byte and packet
 * totals, distributions, bandwidth records and four integer samplers.
 */
using System.Collections.Generic;
using MIVAREX.Utility;

namespace FG.Common
{	
	public interface IMetricNetworkConnection
	{
		string PlayerID { get; }
		FG_NetworkID RemoteNetworkID { get; }
		// Server time on the server, local time onHost/LocalClient, relative minute on clients
		long MetricTime { get; }
		int TotalBytesSent { get; }
		int TotalPacketsSent { get; }
		PacketDistributionRecord[] PacketDistributionData { get; }
		GameMessageData[] MessageTypeDistribution { get; }
		List<KbpsRecord> KbpsRecords { get; }
		IntStatisticSampler RttStatisticSampler { get; }
		IntStatisticSampler OutPacketLossStatisticSampler { get; }
		IntStatisticSampler RemoteDelayTimeMsStatisticSampler { get; }
		IntStatisticSampler JitteringStatisticSampler { get; }

		/// <summary>
		/// The only method here; every other member is a get-only property.
		/// </summary>
		void ResetMetrics();
	}
}
