/*
 * Pools per-player scoreboards: for each category, a player's Total, Median and Num each become
 * one score in AllPlayerTotals, AllPlayerMedians and AllPlayerNums.
 */
using FallGuys.CheatMonitor;

public class CheatMonitorAggregateScoreboard
{
    public CheatMonitorScoreboard AllPlayerTotals = new CheatMonitorScoreboard();
    public CheatMonitorScoreboard AllPlayerMedians = new CheatMonitorScoreboard();
    public CheatMonitorScoreboard AllPlayerNums = new CheatMonitorScoreboard();

    public void AddScoreboard(CheatMonitorScoreboard scoreboard)
    {
        // Categories are paired by index, so each added scoreboard must share this layout.
        for (int i = 0; i < scoreboard.NumScoreCategories; i++)
        {
            AllPlayerTotals.ScoreCategories[i].AddScore(scoreboard.ScoreCategories[i].Total);
            AllPlayerMedians.ScoreCategories[i].AddScore(scoreboard.ScoreCategories[i].Median);
            AllPlayerNums.ScoreCategories[i].AddScore(scoreboard.ScoreCategories[i].Num);
        }
    }
}
