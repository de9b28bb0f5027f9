/*
 * Holds the thresholds used to decide when a connection should be dropped. Only five values come
 * from the constructor. The short-spike settings and the inactivity timeout start at positive
 * infinity or Int32.MaxValue, so no finite measurement exceeds them unless they are set
 * afterwards.
 */
using System;

namespace FG.Common
{
	public struct FGDisconnectValues
	{
		public float MaxLag;
		public int FloodingThreshold;
		public float MaxLoginTimeout;
		public int MaxFailedTransportSends;
		public float ConnectionInactivityTimeout;
		public float HighLagLongSpikeSeconds;
		public float HighLagShortSpikeSeconds;
		public float HighLagShortSpikesTimeWindowSeconds;
		public float HighLagMaxShortSpikesInTimeWindow;

		public FGDisconnectValues(
			float maxLag,
			int floodingThreshold,
			float maxLoginTimeout,
			int maxFailedTransportSends,
			float highLagLongSpikeSeconds)
		{
			MaxLag = maxLag;
			HighLagLongSpikeSeconds = highLagLongSpikeSeconds;
			FloodingThreshold = floodingThreshold;
			MaxLoginTimeout = maxLoginTimeout;
			MaxFailedTransportSends = maxFailedTransportSends;
			ConnectionInactivityTimeout = Single.PositiveInfinity;
			HighLagShortSpikeSeconds = Single.PositiveInfinity;
			HighLagShortSpikesTimeWindowSeconds = float.PositiveInfinity;
			// The float field takes Int32.MaxValue by implicit conversion, giving about
			// 2.147484E9.
			HighLagMaxShortSpikesInTimeWindow = Int32.MaxValue;
		}
	}
}
