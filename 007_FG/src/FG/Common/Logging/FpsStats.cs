/*
 * Samples the frame rate about once per second from Unity's smoothed delta time. Each sample adds
 * to a running sum and count for averaging, is stored rounded with a Unix-seconds timestamp, and
 * goes into a five-band histogram. Any sample below 59 is also logged as a hitch line.
 */
using System;
using System.Collections.Generic;
using FG.Common.Utils;
using Rennelor.Strings;
using UnityEngine;

namespace FG.Common.Logging
{
	public struct FpsRecord
	{
		public int Fps;
		public long Timestamp;

		public FpsRecord(int fps)
		{
			Fps = fps;
			Timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
	}

	public class FpsStats
	{
		public float UpdateTimePassed { get; private set; }
		public float TotalGameTime { get; private set; }

		public float CurrentFps { get; private set; }
		public float TotalFps { get; private set; }
		public int FpsCount { get; private set; }

		/// <summary>
		/// The index bands are below 31, 31 to 51, 51 to 56, 56 to 59, and 59 or more, so 45 fps
		/// counts in index 1.
		/// </summary>
		public readonly int[] FpsDistribution = new int[5];
		public List<string> HitchSummary = new List<string>();

		public List<FpsRecord> TrackedFpsValues = new List<FpsRecord>();

		public void RecordFPS()
		{
			TotalGameTime = UnityEngine.Time.time;
			UpdateTimePassed += UnityEngine.Time.deltaTime;

			// The first call always samples because the count is 0. Subtracting one second keeps
			// any leftover time, so after a first frame of 0.016 the timer is -0.984 and the next
			// sample comes roughly one second later.
			if (UpdateTimePassed > 1.0f || FpsCount == 0)
			{
				CurrentFps = 1.0f / Time.smoothDeltaTime;

				UpdateTimePassed -= 1.0f;
				TotalFps += CurrentFps;
				FpsCount++;

				TrackedFpsValues.Add(new FpsRecord((int)Math.Round(CurrentFps)));

				// FPS is always capped at 60 by Fall Guys, so the distribution ranges differ based on game wide FPS cap.
				if (CurrentFps < 59f)
				{
					int range;

					if (CurrentFps < 31f)
					{
						range = 31;
						FpsDistribution[0]++;
					}
					else if (CurrentFps < 51f)
					{
						range = 51;
						FpsDistribution[1]++;
					}
					else if (CurrentFps < 56f)
					{
						range = 56;
						FpsDistribution[2]++;
					}
					else
					{
						range = 59;
						FpsDistribution[3]++;
					}

					var logLine = MTString.Format("Hitch Detected < {0} - {1:0.00} - {2:T}", range, CurrentFps, DateTime.UtcNow);
					HitchSummary.Add(logLine);
					Debug.Log(MTString.Format("[FpsStats] {0}", logLine));
				}
				else
					FpsDistribution[4]++;
			}
		}

		/// <summary>
		/// HitchSummary and the elapsed-time timer are not cleared here.
		/// </summary>
		public void ResetFps()
		{
			TotalFps = 0;
			FpsCount = 0;
			TrackedFpsValues.Clear();
			Array.Clear(FpsDistribution, 0, FpsDistribution.Length);
		}

		public float GetAverageFps()
		{
			// With no samples this is 0f divided by 0, which gives NaN.
			return TotalFps / FpsCount;
		}
	}
}
