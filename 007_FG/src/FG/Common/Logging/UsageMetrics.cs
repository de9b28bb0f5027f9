/*
 * Turns cumulative counters into per-interval values by remembering the totals seen on the
 * previous call. TakeFPSSnapshot takes the difference of an FpsStats sum, count and histogram.
 * UpdatePacketsStats does the same for six packet counters. The kbps setters keep running maxima.
 * Each result covers only the span since the previous call, so the calls need a steady cadence.
 */
using System;
using Rennelor.Strings;

namespace FG.Common.Logging
{
	public class UsageMetrics
	{
		const int StatsArrayLength = 5;

		// FPS Average
		public int AverageFps { get; private set; } = int.MinValue;
		/// <summary>
		/// Baselines from the last FPS snapshot, subtracted from the next one.
		/// </summary>
		float _previousTotalFPS;
		int _previousFPSCount;

		/// <summary>
		/// Starting at int.MinValue means the first value set is always kept. After Reset the floor
		/// is 0, so negative values are then ignored.
		/// </summary>
		int _maxKbps = int.MinValue;
		public int MaxKbps
		{
			get => _maxKbps;
			// Lower values are silently ignored, so only Reset or ResetMaxKbps can bring the
			// maximum down.
			set
			{
				if (value > _maxKbps)
					_maxKbps = value;
			}
		}

		int _maxKbpsReceived = int.MinValue;
		public int MaxKbpsReceived
		{
			get => _maxKbpsReceived;
			set
			{
				if (value > _maxKbpsReceived)
					_maxKbpsReceived = value;
			}
		}


		// values in this array relate to hitch levels as follows
		// [0] - Hitch Level: < 31
		// [1] - Hitch Level: < 51
		// [2] - hitch Level: < 56
		// [3] - Hitch Level: < 59 (cutoff is determined by unity app cap)
		// [4] - stable (something that is not a definitive hitch)
		readonly int[] _previousFpsStats = new int[StatsArrayLength];
		/// <summary>
		/// Differences for histogram bands 0 to 3. Band 4 is copied as a baseline but not exposed.
		/// </summary>
		public int HitchMajorLevel1 { get; private set; }
		public int HitchMajorLevel2 { get; private set; }
		public int HitchMinorLevel1 { get; private set; }
		public int HitchMinorLevel2 { get; private set; }

		public int OutgoingPackets { get; private set; }
		public int IncomingPackets { get; private set; }
		public int ResentPackets { get; private set; }
		public int IncomingPacketsLost { get; private set; }
		public int JitteringPackets { get; private set; }
		public int DuplicatedPackets { get; private set; }

		int _prevOutgoingPackets;
		int _prevIncomingPackets;
		int _prevResentPackets;
		int _prevIncomingPacketsLost;
		int _prevJitteringPackets;
		int _prevDuplicatedPackets;

		/// <summary>
		/// Packet baselines and the last computed averages, hitch counts and packet deltas are left
		/// as they are.
		/// </summary>
		public void Reset()
		{
			_maxKbps = 0;
			_maxKbpsReceived = 0;

			_previousTotalFPS = 0;
			_previousFPSCount = 0;
			Array.Clear(_previousFpsStats, 0, StatsArrayLength);
		}

		public void ResetMaxKbps()
		{
			_maxKbps = 0;
			_maxKbpsReceived = 0;
		}

		public void TakeFPSSnapshot(FpsStats fpsStats)
		{
			// Grab Average FPS
			int fpsCount = fpsStats.FpsCount - _previousFPSCount;
			// With no new samples AverageFps keeps its previous value, which starts at
			// int.MinValue. For example, totals of 300 over 6 samples and then 600 over 11 give
			// (600-300)/5 = 60.
			if (fpsCount != 0)
			{
				AverageFps = (int)((fpsStats.TotalFps - _previousTotalFPS) / fpsCount);
			}

			// Grab hitch levels, some undefined
			HitchMajorLevel1 = fpsStats.FpsDistribution[0] - _previousFpsStats[0];
			HitchMajorLevel2 = fpsStats.FpsDistribution[1] - _previousFpsStats[1];
			HitchMinorLevel1 = fpsStats.FpsDistribution[2] - _previousFpsStats[2];
			HitchMinorLevel2 = fpsStats.FpsDistribution[3] - _previousFpsStats[3];

			// Record new previous values
			_previousTotalFPS = fpsStats.TotalFps;
			_previousFPSCount = fpsStats.FpsCount;
			// Copying the array, rather than keeping a reference, is what lets later increments
			// show up as differences.
			Array.Copy(fpsStats.FpsDistribution, _previousFpsStats, StatsArrayLength);
		}

		// get packet stats on a per-second basis
		public void UpdatePacketsStats(int outgoingPackets, int incomingPackets, int resentPackets, int incomingPacketsLost, int jitteringPackets, int duplicatedPackets)
		{
			// For example, 1000 and then 1250 gives 250. The first call returns the whole total
			// because the baselines start at 0.
			OutgoingPackets = outgoingPackets - _prevOutgoingPackets;
			_prevOutgoingPackets = outgoingPackets;

			IncomingPackets = incomingPackets - _prevIncomingPackets;
			_prevIncomingPackets = incomingPackets;

			ResentPackets = resentPackets - _prevResentPackets;
			_prevResentPackets = resentPackets;

			IncomingPacketsLost = incomingPacketsLost - _prevIncomingPacketsLost;
			_prevIncomingPacketsLost = incomingPacketsLost;

			JitteringPackets = jitteringPackets - _prevJitteringPackets;
			_prevJitteringPackets = jitteringPackets;

			DuplicatedPackets = duplicatedPackets - _prevDuplicatedPackets;
			_prevDuplicatedPackets = duplicatedPackets;
		}

		public override string ToString()
		{
			// The builder comes from a pool and goes back to it in the final call, so it must not
			// be used afterwards.
			MTStringBuilder builder = MTString.GetBuilderFromPool();

			builder.AppendFormat("MaxKbps: {0} MaxKbpsReceived: {1} AverageFps: {2}\n", MaxKbps, MaxKbpsReceived, AverageFps);

			builder.AppendFormat("HitchMajorLevel1: {0} HitchMajorLevel2: {1} HitchMinorLevel1: {2} HitchMinorLevel2: {3}\n",
				HitchMajorLevel1, HitchMajorLevel2, HitchMinorLevel1, HitchMinorLevel2);

			builder.AppendFormat("OutgoingPackets: {0} IncomingPackets: {1} ResentPackets: {2}\n", OutgoingPackets, IncomingPackets, ResentPackets);
			builder.AppendFormat("IncomingPacketsLost: {0} JitteringPackets: {1} DuplicatedPackets: {2}", IncomingPacketsLost, JitteringPackets, DuplicatedPackets);

			return builder.ToStringAndReturnToPool(ref builder);
		}
	}
}
