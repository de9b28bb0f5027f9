/*
 * Estimates how fast a sender's clock runs from recorded pings. The offset, sender time minus
 * receive time, is sampled in one window at the start and one at the end of the analysis period. A
 * line is drawn between the largest start offset and the smallest end offset, and the spread of
 * every offset around that line bounds the sender's speed. Analyze reads the PingRecorder history
 * with the window sizes and thresholds from Inputs, and returns the line, its spread, the sample
 * counts and the speed range in a Result.
 */
using System.Collections.Generic;

using FallGuys.CheatMonitor;

using UnityEngine;

namespace FG.Common.CheatMonitoring;

public class PingTimeDriftAnalysisModule
{
	public struct Inputs
	{
		public float analysisPeriod;

		public float averagingPeriod;

		public int minSamplesPerAverage;

		public float detectionMarginPercentage;

		public static Inputs Recommended()
		{
			return new Inputs
			{
				analysisPeriod = 20f,
				averagingPeriod = 2.5f,
				detectionMarginPercentage = 0.3f,
				minSamplesPerAverage = 3
			};
		}
	}

	public struct Result
	{
		public bool HasSuspectedSpeedhack;

		public bool HasLineOfFit;

		public float SpeedhackDetectedGameSpeedPercentMin;

		public float SpeedhackDetectedGameSpeedPercentMax;

		public float LineStartTime;

		public float LineStartValue;

		public float LineEndTime;

		public float LineEndValue;

		public float MaxOffsetFromLine;

		public float MinOffsetFromLine;

		public int NumStartSamples;

		public int NumEndSamples;

		public string ToServerLogString()
		{
			// Variation is the width of the band of offsets around the fitted line.
			return $"MinSpeed: {SpeedhackDetectedGameSpeedPercentMin:F1} percent - MaxSpeed {SpeedhackDetectedGameSpeedPercentMax:F1} percent - " + $"Variation {MaxOffsetFromLine - MinOffsetFromLine}";
		}
	}

	public static Result Analyze(PingRecorder pingRecorder, float time, Inputs inputs)
	{
		float maxStartOffset = float.MinValue;
		float minEndOffset = float.MaxValue;
		float lineStartTime = 0f;
		float lineEndTime = 0f;
		Result result = default(Result);
		List<PingRecorder.PingTimePair> pingHistory = pingRecorder.PingHistory;
		for (int i = 0; i < pingHistory.Count; i++)
		{
			float offset = pingHistory[i].timeOfSender - pingHistory[i].timeReceived;
			// The start window is [time - analysisPeriod, time - analysisPeriod +
			// averagingPeriod]. With the recommended inputs and time 100 it is [80, 82.5], and the
			// end window is [97.5, 100]. Because of the continue, a ping in both windows counts
			// only toward the start.
			if (pingHistory[i].timeReceived >= time - inputs.analysisPeriod && pingHistory[i].timeReceived <= time - inputs.analysisPeriod + inputs.averagingPeriod)
			{
				result.NumStartSamples++;
				// Taking the largest offset at the start and the smallest at the end yields the
				// shallowest slope the two windows allow.
				if (offset > maxStartOffset)
				{
					maxStartOffset = offset;
					lineStartTime = pingHistory[i].timeReceived;
				}
				continue;
			}
			if (pingHistory[i].timeReceived >= time - inputs.averagingPeriod && pingHistory[i].timeReceived <= time)
			{
				result.NumEndSamples++;
				if (offset < minEndOffset)
				{
					minEndOffset = offset;
					lineEndTime = pingHistory[i].timeReceived;
				}
			}
		}
		// The count must be strictly greater than minSamplesPerAverage, so the recommended 3 needs
		// at least 4 pings in each window. Otherwise HasLineOfFit and HasSuspectedSpeedhack stay
		// false.
		bool hasEnoughSamples = result.NumStartSamples > inputs.minSamplesPerAverage && result.NumEndSamples > inputs.minSamplesPerAverage;
		if (hasEnoughSamples)
		{
			result.LineStartValue = maxStartOffset;
			result.LineEndValue = minEndOffset;
			result.LineStartTime = lineStartTime;
			result.LineEndTime = lineEndTime;
			result.HasLineOfFit = true;
			float slope = (result.LineEndValue - result.LineStartValue) / (result.LineEndTime - result.LineStartTime);
			result.MaxOffsetFromLine = float.MinValue;
			result.MinOffsetFromLine = float.MaxValue;
			foreach (PingRecorder.PingTimePair item in pingHistory)
			{
				// Only pings received between the two chosen endpoints measure the spread around
				// the line.
				if (item.timeReceived >= result.LineStartTime && item.timeReceived <= result.LineEndTime)
				{
					float offsetFromLine = item.timeOfSender - item.timeReceived - (result.LineStartValue + slope * (item.timeReceived - result.LineStartTime));
					result.MaxOffsetFromLine = Mathf.Max(result.MaxOffsetFromLine, offsetFromLine);
					result.MinOffsetFromLine = Mathf.Min(result.MinOffsetFromLine, offsetFromLine);
				}
			}
			// If no ping updated the bounds, both fall back to 0.
			if (result.MaxOffsetFromLine == float.MinValue || result.MinOffsetFromLine == float.MaxValue)
			{
				result.MaxOffsetFromLine = (result.MinOffsetFromLine = 0f);
			}
		}
		if (hasEnoughSamples)
		{
			// The minimum pairs the low end bound with the high start bound, and the maximum does
			// the reverse. For example, take a line from (80, 0.0) to (99, 1.9) with a spread of
			// +0.1/-0.1. The minimum is (1.9 - 0.1 - 0.1) / 19 * 100 + 100 ≈ 108.9, and the
			// maximum is 2.1 / 19 * 100 + 100 ≈ 111.1.
			float minGameSpeedPercent = (result.LineEndValue + result.MinOffsetFromLine - (result.LineStartValue + result.MaxOffsetFromLine)) / (result.LineEndTime - result.LineStartTime) * 100f + 100f;
			float maxGameSpeedPercent = (result.LineEndValue + result.MaxOffsetFromLine - (result.LineStartValue + result.MinOffsetFromLine)) / (result.LineEndTime - result.LineStartTime) * 100f + 100f;
			// A speedhack is flagged only when even the lowest estimate exceeds 100 plus the
			// margin, which with the recommended 0.3 means above 100.3 percent.
			result.HasSuspectedSpeedhack = minGameSpeedPercent > inputs.detectionMarginPercentage + 100f;
			result.SpeedhackDetectedGameSpeedPercentMin = minGameSpeedPercent;
			result.SpeedhackDetectedGameSpeedPercentMax = maxGameSpeedPercent;
		}
		return result;
	}
}
