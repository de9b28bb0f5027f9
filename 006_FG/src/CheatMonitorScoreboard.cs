/*
 * Declares the fixed set of cheat score categories tracked by one scoreboard, one public
 * CheatScoreCategory field per kind of anomaly, each given a severity, display name, value
 * description, unit, sort order and display flags. The base constructor finds these fields by
 * reflection, so adding a category means only adding a field here.
 */
using FallGuys.CheatMonitor;

/// <summary>
/// Note: This class should not have any dynamically sized member types or classes.
/// ScoreboardBase instances must be structurally identical for different instances.
/// </summary>
public class CheatMonitorScoreboard : CheatMonitorScoreboardBase
{
    /// <summary>
    /// Units are appended straight after the number in the leaderboard, so those that need a gap
    /// carry a leading space, as in " metres", while "s" and "%" do not.
    /// </summary>
    public CheatScoreCategory LongTeleport = new CheatScoreCategory(AnomalySeverity.Major, "Long Teleport", "The distance teleported", " metres", CheatScoreCategory.SortOrder.Num, CheatScoreCategory.DisplayFlags.All);
    public CheatScoreCategory ShortTeleportNoObstacle = new CheatScoreCategory(AnomalySeverity.Medium, "Short Teleport No Obstacle", "The distance teleported", " metres", CheatScoreCategory.SortOrder.Num, CheatScoreCategory.DisplayFlags.All);
    public CheatScoreCategory ShortTeleportNearObstacle = new CheatScoreCategory(AnomalySeverity.Minor, "Short Teleport Near Obstacle", "The distance teleported", " metres", CheatScoreCategory.SortOrder.Num, CheatScoreCategory.DisplayFlags.All);
    public CheatScoreCategory FallRate = new CheatScoreCategory(AnomalySeverity.Medium, "Fall Rate", "The difference in Y axis acceleration (expected vs actual)", " acceleration", CheatScoreCategory.SortOrder.Num, CheatScoreCategory.DisplayFlags.All);
    /// <summary>
    /// Time-based categories such as this one pass SortOrder.Total, so the leaderboard ranks
    /// players by accumulated value rather than by number of hits.
    /// </summary>
    public CheatScoreCategory ManualPositioning = new CheatScoreCategory(AnomalySeverity.Terminal, "Manual Positioning", "Time in seconds", "s", CheatScoreCategory.SortOrder.Total, CheatScoreCategory.DisplayFlags.Total);
    public CheatScoreCategory DisabledGravity = new CheatScoreCategory(AnomalySeverity.Major, "Disabled Gravity", "Time in seconds", "s", CheatScoreCategory.SortOrder.Total, CheatScoreCategory.DisplayFlags.Total);
    public CheatScoreCategory IllegalJump = new CheatScoreCategory(AnomalySeverity.Major, "Illegal Jump", "# of in-air jumps", "", CheatScoreCategory.SortOrder.Num, CheatScoreCategory.DisplayFlags.None);
    public CheatScoreCategory SuperJump = new CheatScoreCategory(AnomalySeverity.Major, "Super Jump", "The difference in Y velocity (expected vs actual)", " velocity", CheatScoreCategory.SortOrder.Num, CheatScoreCategory.DisplayFlags.Median);
    public CheatScoreCategory FastSimulation = new CheatScoreCategory(AnomalySeverity.Medium, "Fast Simulation", "Time in seconds having timestamps ahead of the server", "s", CheatScoreCategory.SortOrder.Total, CheatScoreCategory.DisplayFlags.Total);
    public CheatScoreCategory SpeedhackUpTo105 = new CheatScoreCategory(AnomalySeverity.Medium, "Speedhack Up To 105% (ping method)", "The speed that the game was estimated to be running at", "%", CheatScoreCategory.SortOrder.Total, CheatScoreCategory.DisplayFlags.Median);
    public CheatScoreCategory SpeedhackAbove105 = new CheatScoreCategory(AnomalySeverity.Major, "Speedhack Above 105% (ping method)", "The speed that the game was estimated to be running at", "%", CheatScoreCategory.SortOrder.Total, CheatScoreCategory.DisplayFlags.Median);

    /// <summary>
    /// C# runs the field initializers above before the base constructor body, so when the base
    /// reflects over this instance every category field already holds its object and no slot in
    /// ScoreCategories is null.
    /// </summary>
    public CheatMonitorScoreboard(string scoreboardName = "(no name)") : base(scoreboardName) { }
}
