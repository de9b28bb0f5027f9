/*
 * Holds ping timing pairs, each a receive time and a sender clock time, in a list presized for
 * kMaxPings entries.
 */
using System.Collections.Generic;

namespace FG.Common.CheatMonitoring;

public class PingRecorder
{
	public struct PingTimePair
	{
		public float timeReceived;

		public float timeOfSender;
	}

	public const int kMaxPings = 240;

	public float kMaxHistoryDuration;

	public readonly List<PingTimePair> PingHistory = new List<PingTimePair>(kMaxPings);
}
