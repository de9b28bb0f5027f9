/*
 * Collects float scores for one named category, keeps a running total, and sorts the values lazily
 * so that percentiles and ranks can be read from them. AddScore appends a score and marks the list
 * unsorted, and the next percentile or placement read sorts it again. ToReportString writes the
 * hit count, median and total. When it is given an aggregate scoreboard, it also asks the category
 * at the same index in that scoreboard's per-player counts, medians and totals for the rank of
 * this category's figures.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using FallGuys.CheatMonitor;

public class CheatScoreCategory
{
	public enum SortOrder
	{
		Total,
		Num
	}

	[Flags]
	public enum DisplayFlags
	{
		None = 0,
		Median = 1,
		Total = 2,
		All = -1
	}

	public const string MedianStringFormat = "F1";

	public const string TotalStringFormat = "F1";

	private string _shortName;

	/// <summary>
	/// Scores stay in insertion order until SortIfNeeded sorts them ascending in place, so the
	/// indexer returns whichever order the list holds at that moment.
	/// </summary>
	private List<float> _values = new List<float>(128);

	private bool _isSorted = false;

	public AnomalySeverity Severity { get; private set; }

	public string DisplayName { get; private set; }

	private string ShortName
	{
		set
		{
			_shortName = value;
		}
	}

	public string ValueDescription { get; set; }

	public string ValueUnit { get; set; }

	public float Total { get; private set; }

	public float Median => GetValueAtPercentile(50f);

	public float Max => GetValueAtPercentile(100f);

	public DisplayFlags ReportDisplayFlags { get; set; } = DisplayFlags.All;


	public SortOrder LeaderboardSortOrder { get; set; } = SortOrder.Total;


	public int Num => _values.Count;

	public float this[int index] => _values[index];

	public CheatScoreCategory(AnomalySeverity severity, string displayName, string valueDescription, string valueUnit, SortOrder leaderboardSortOrder = SortOrder.Total, DisplayFlags reportDisplayFlags = DisplayFlags.All)
	{
		Severity = severity;
		DisplayName = displayName;
		ShortName = Regex.Replace(displayName, "\\s", "");
		ValueDescription = valueDescription;
		ValueUnit = valueUnit;
		ReportDisplayFlags = reportDisplayFlags;
		LeaderboardSortOrder = leaderboardSortOrder;
	}

	public void AddScore(float score)
	{
		_values.Add(score);
		_isSorted = false;
		Total += score;
	}

	public float GetValueAtPercentile(float percentile)
	{
		if (_values.Count > 0)
		{
			SortIfNeeded();
			// The index is truncated, not interpolated. With 5 values, 50 gives (int)(0.5*4) = 2,
			// the middle value. With 4 values, (int)1.5 = 1, the lower of the two middle values.
			// 100 gives the last, largest value.
			return _values[(int)(percentile / 100f * (_values.Count - 1))];
		}
		// An empty category reports 0 for both Median and Max.
		return 0f;
	}

	public string GetPlacementOfValue(float value)
	{
		SortIfNeeded();
		// Ranks count down from the top: in an ascending list of n values, index i is placed n -
		// i, so the largest value is 1st.
		for (int i = 0; i < _values.Count; i++)
		{
			if (_values[i] == value)
			{
				int tiedCount = 0;
				for (int j = i + 1; j < _values.Count; j++)
				{
					if (_values[j] == value)
					{
						tiedCount++;
						continue;
					}
					break;
				}
				if (tiedCount == 0)
				{
					return PlacementPositionToString(_values.Count - i);
				}
				// For [1, 3, 3, 5] and value 3, the match is at i = 1 with tiedCount 1, giving
				// "Tied 2nd-3rd" (4-1-1 = 2 and 4-1 = 3).
				return "Tied " + PlacementPositionToString(_values.Count - i - tiedCount) + "-" + PlacementPositionToString(_values.Count - i);
			}
			if (_values[i] > value)
			{
				// The value is absent and the first larger entry sits at i. For [1, 3, 5] and
				// value 4, i = 2, so the result is "<1st".
				return "<" + PlacementPositionToString(_values.Count - i);
			}
		}
		// A value larger than every entry, or an empty list, gets 1st.
		return PlacementPositionToString(1);
	}

	private void SortIfNeeded()
	{
		if (!_isSorted)
		{
			_values.Sort();
			_isSorted = true;
		}
	}

	private string PlacementPositionToString(int placement)
	{
		int lastDigit = placement % 10;
		int lastTwoDigits = placement % 100;
		// Endings 11, 12 and 13 take "th": 112 gives 112th, while 22 gives 22nd and 101 gives
		// 101st.
		if (lastDigit == 3 && lastTwoDigits != 13)
		{
			return $"{placement}rd";
		}
		if (lastDigit == 2 && lastTwoDigits != 12)
		{
			return $"{placement}nd";
		}
		if (lastDigit == 1 && lastTwoDigits != 11)
		{
			return $"{placement}st";
		}
		return $"{placement}th";
	}

	public void ToReportString(StringBuilder sb, CheatMonitorAggregateScoreboard optionalAggregateScoreboard = null, int categoryIndex = 0, int hitsSectionWidth = 12, int medianSectionWidth = 23, int totalSectionWidth = 23)
	{
		sb.Append(("NumHits: " + Num).PadRight(hitsSectionWidth));
		// categoryIndex must be a valid index in each of the aggregate scoreboard's category
		// lists, and the hits rank is only looked up when there is at least one hit.
		if (optionalAggregateScoreboard != null && Num > 0)
		{
			string hitsPlacement = optionalAggregateScoreboard.AllPlayerNums.ScoreCategories[categoryIndex].GetPlacementOfValue(Num);
			sb.Append((" (" + hitsPlacement + ")").PadRight(17));
		}
		// With no hits, only the hit count section is written.
		if (Num <= 0)
		{
			return;
		}
		float total = Total;
		float median = Median;
		// DisplayFlags.All is -1, so it sets every bit and shows both the median and total
		// sections.
		if ((ReportDisplayFlags & DisplayFlags.Median) != DisplayFlags.None)
		{
			sb.Append(("Median: " + median.ToString("F1") + ValueUnit).PadRight(medianSectionWidth));
			if (optionalAggregateScoreboard != null)
			{
				string medianPlacement = optionalAggregateScoreboard.AllPlayerMedians.ScoreCategories[categoryIndex].GetPlacementOfValue(median);
				sb.Append((" (" + medianPlacement + ")").PadRight(17));
			}
		}
		if ((ReportDisplayFlags & DisplayFlags.Total) != DisplayFlags.None)
		{
			sb.Append(("Total: " + total.ToString("F1") + ValueUnit).PadRight(totalSectionWidth));
			if (optionalAggregateScoreboard != null)
			{
				string totalPlacement = optionalAggregateScoreboard.AllPlayerTotals.ScoreCategories[categoryIndex].GetPlacementOfValue(total);
				sb.Append((" (" + totalPlacement + ")").PadRight(17));
			}
		}
	}
}
