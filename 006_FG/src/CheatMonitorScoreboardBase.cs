/*
 * Holds the shared machinery for cheat scoreboards: the constructor gathers every public instance
 * field of type CheatScoreCategory on the concrete type into ScoreCategories, and
 * MakeLeaderboardAsString turns a list of scoreboards plus their aggregate into a text report. The
 * report pairs categories by index, so every scoreboard and the aggregate's scoreboards must come
 * from the same concrete type. For each category with at least one hit, players are ordered for
 * that category, a header is written, and each player with hits gets a padded row.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public class CheatMonitorScoreboardBase
{
    /// <summary>
    /// Note: This should not be included when structurally comparing scoreboards for merging
    /// </summary>
    public readonly string ScoreboardName;
    public int NumScoreCategories { get; private set; }
    public CheatScoreCategory[] ScoreCategories { get; private set; }

    /// <summary>
    /// Reflection runs on GetType(), so it sees the derived class's fields; the filter keeps only
    /// fields whose declared type is exactly CheatScoreCategory.
    /// </summary>
    public CheatMonitorScoreboardBase(string scoreboardName = "(no name)")
    {
        // Reflection based for automatic support for new categories.
        MemberInfo[] memberInfos = GetType().FindMembers(
            MemberTypes.Field,
            BindingFlags.Public | BindingFlags.Instance,
            (MemberInfo field, object obj) => (field as FieldInfo).FieldType == typeof(CheatScoreCategory),
            null
        );

        ScoreboardName = scoreboardName;
        NumScoreCategories = memberInfos.Length;
        ScoreCategories = new CheatScoreCategory[NumScoreCategories];
        for (int i = 0; i < memberInfos.Length; i++)
        {
            ScoreCategories[i] = (CheatScoreCategory)((FieldInfo)memberInfos[i]).GetValue(this);
        }
    }

    /// <summary>
    /// Returns null when no category has any hits; otherwise the full report closed by a rule line.
    /// </summary>
    public static string MakeLeaderboardAsString(List<CheatMonitorScoreboard> scoreboards, CheatMonitorAggregateScoreboard aggregateScoreboard)
    {
        StringBuilder sb = new StringBuilder();

        // Note: don't mutate input data
        List<CheatMonitorScoreboard> sortedScoreboards = new List<CheatMonitorScoreboard>(scoreboards);

        int maxNameLen = 0;
        int pad = 160;
        foreach (CheatMonitorScoreboard scoreboard in scoreboards)
            maxNameLen = Mathf.Max(maxNameLen, scoreboard.ScoreboardName.Length);
        // Ten extra columns cover the " * " prefix and ": " suffix (five characters) plus spacing,
        // so the name column lines up; a longest name of 12 characters pads rows to 22.
        maxNameLen += 10;

        bool hadAnyValidCategories = false;

        sb.Append("==========[CheatMonitor] Leaderboard==========\n\n");
        for (int categoryIdx = 0; categoryIdx < aggregateScoreboard.AllPlayerTotals.NumScoreCategories; categoryIdx++)
        {
            // Skip empty categories
            bool hasScoresInCategory = false;
            foreach (CheatMonitorScoreboard scoreboard in sortedScoreboards)
            {
                if (scoreboard.ScoreCategories[categoryIdx].Num > 0)
                {
                    hasScoresInCategory = true;
                    break;
                }
            }
            // Categories where no player has Num above zero are left out of the report entirely.
            if (!hasScoresInCategory) { continue; }
            
            hadAnyValidCategories = true;

            var category = aggregateScoreboard.AllPlayerTotals.ScoreCategories[categoryIdx];

            // sort according to the category for this leaderboard.
            switch (category.LeaderboardSortOrder)
            {
                case CheatScoreCategory.SortOrder.Total:
                    // The comparator returns the sign of B minus A, giving descending order:
                    // Totals 5 and 3 give sign(3 - 5) = -1, so the 5 is listed first. The same
                    // list is re-sorted in place for each category, starting from the previous
                    // category's order.
                    sortedScoreboards.Sort((scoreboardA,scoreboardB) => (int)Mathf.Sign(scoreboardB.ScoreCategories[categoryIdx].Total - scoreboardA.ScoreCategories[categoryIdx].Total));
                    break;
                case CheatScoreCategory.SortOrder.Num:
                    sortedScoreboards.Sort((scoreboardA,scoreboardB) => (int)Mathf.Sign(scoreboardB.ScoreCategories[categoryIdx].Num - scoreboardA.ScoreCategories[categoryIdx].Num));
                    break;
                default:
                    break;
            }

            int sbLenBefore = sb.Length;
            sb.Append("===== ");
            sb.Append($"[{category.Severity}] ");
            sb.Append(category.DisplayName);
            sb.Append(": =====");
            // Right-aligns the value description so it ends near column pad (160, newline
            // included): a 40-character header pads this text to 120 characters, and an over-long
            // header gets no padding.
            sb.Append((@"{Values mean: " + category.ValueDescription + @"}" + "\n").PadLeft(Mathf.Max(pad - (sb.Length - sbLenBefore), 0)));
            // Column widths come from the largest aggregate values across players, so every
            // player's Total, Median and NumHits sections line up with the widest one.
            var maxTotal = aggregateScoreboard.AllPlayerTotals.ScoreCategories[categoryIdx].Max;
            var maxMedian = aggregateScoreboard.AllPlayerMedians.ScoreCategories[categoryIdx].Max;
            var maxNumHits = (int)aggregateScoreboard.AllPlayerNums.ScoreCategories[categoryIdx].Max;

            // Determine the length in characters of each individual line of text (whatever is, say, median, total, or num) so we can pad properly.
            int lenMaxTotalString = ("Total: " + maxTotal.ToString("F1") + category.ValueUnit).Length;
            int lenMaxMedianString = ("Median: " + maxMedian.ToString("F1") + category.ValueUnit).Length;
            int lenNumHitsString = ("NumHits: " + maxNumHits.ToString()).Length;

            foreach (var scoreboard in sortedScoreboards)
            {
                // Players with no hits in this category get no row.
                if (scoreboard.ScoreCategories[categoryIdx].Num <= 0)
                {
                    continue;
                }
                sb.Append((" * " + scoreboard.ScoreboardName + ": ").PadRight(maxNameLen));
                scoreboard.ScoreCategories[categoryIdx].ToReportString(sb, aggregateScoreboard, categoryIdx, lenNumHitsString, medianSectionWidth: lenMaxMedianString, totalSectionWidth: lenMaxTotalString);
                sb.Append("\n");
            }
            sb.Append("\n");
        }

        if (!hadAnyValidCategories)
        {
            // Nothing to report, so callers get null instead of an empty frame.
            return null;
        }

        sb.Append("==============================================");

        return sb.ToString();
    }
}
