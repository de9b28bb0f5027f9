using System.Collections.Generic;
using Catapult.Analytics;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;

// Build Context Event
public struct LevelEditorAnalyticPlay : IEvent, IAnalyticsEvent
{
    /// <summary>
    /// Unlike the other editor events this one sends no controller type.
    /// </summary>
    public string EventType => "creativeModeEditor:play";
    public EventPriority Priority => EventPriority.NORMAL;
    /// <summary>
    /// Unique ID assigned when entering build mode.
    /// If no LevelIO has been made (level is empty in editor) then this value is null
    /// </summary>
    public string BuildSessionId { get; private set; }
    public AnalyticsLevelDetails LevelDetails { get; private set; }
    public int BudgetUsed { get; private set; }
    
    public void ToDictionary(Dictionary<string, object> dict)
    {
        dict.Add("buildSessionId", BuildSessionId);
        dict.Add("levelDetails", LevelDetails.ToDictionary());
        dict.Add("budgetUsed", BudgetUsed);
    }

    public static void TrackEvent(string buildSessionId, int budgetUsed)
    {
        LevelEditorAnalyticPlay playEvent = new()
        {
            BuildSessionId = buildSessionId,
            LevelDetails = LevelEditorAnalyticsUtils.GetLevelDetails(),
            BudgetUsed = budgetUsed,
        };
        CatapultAnalytics.TrackEvent(playEvent);
    }
}
