/*
 * Reports leaving build mode as a creativeModeEditor:exitBuildMode analytics event. The caller
 * supplies the session id, budget and placed-object count. Level details, tool usage and
 * controller type are read when TrackEvent runs, so they reflect the editor state at that moment.
 */
using System.Collections.Generic;
using Catapult.Analytics;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;

// Build Context Event
public struct LevelEditorAnalyticExitBuildMode : IEvent, IAnalyticsEvent
{
    public string EventType => "creativeModeEditor:exitBuildMode";
    public EventPriority Priority => EventPriority.NORMAL;
    /// <summary>
    /// Unique ID assigned when entering build mode.
    /// If no LevelIO has been made (level is empty in editor) then this value is null
    /// </summary>
    public string BuildSessionId { get; private set; }
    public AnalyticsLevelDetails LevelDetails { get; private set; }
    public ToolUsageInSession ToolUsageInSession { get; private set; }
    public string ControllerType { get; private set; }
    public int BudgetUsed { get; private set; }
    public int ObjectsPlacedInSession { get; private set; }
    
    /// <summary>
    /// The key names and their order match the disconnect event's payload, so both events share one
    /// shape.
    /// </summary>
    public void ToDictionary(Dictionary<string, object> dict)
    {
        dict.Add("buildSessionId", BuildSessionId);
        dict.Add("levelDetails", LevelDetails.ToDictionary());
        dict.Add("toolUsageInSession", ToolUsageInSession.ToDictionary());
        dict.Add("controllerType", ControllerType);
        dict.Add("budgetUsed", BudgetUsed);
        dict.Add("objectsPlacedInSession", ObjectsPlacedInSession);
    }

    /// <summary>
    /// Values are stored exactly as given; no null or range check is applied to the session id or
    /// the counts.
    /// </summary>
    public static void TrackEvent(string buildSessionId, int budgetUsed, int numObjectsPlacedInSession)
    {
        LevelEditorAnalyticExitBuildMode exitBuildModeEvent = new()
        {
            BuildSessionId = buildSessionId,
            LevelDetails = LevelEditorAnalyticsUtils.GetLevelDetails(),
            ToolUsageInSession = LevelEditorAnalyticsUtils.GetToolUsageAnalytic(),
            ControllerType = AnalyticsUtilsClient.GetControllerType(),
            BudgetUsed = budgetUsed,
            ObjectsPlacedInSession = numObjectsPlacedInSession,
        };
        CatapultAnalytics.TrackEvent(exitBuildModeEvent);
    }
}
