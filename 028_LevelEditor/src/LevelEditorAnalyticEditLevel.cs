using System.Collections.Generic;
using Catapult.Analytics;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;
using MIVAREX.Utility;

// Build Context Event
public struct LevelEditorAnalyticEditLevel : IEvent, IAnalyticsEvent
{
    /// <summary>
    /// Same fields as the build event, sent under the level list category instead of the editor
    /// one.
    /// </summary>
    public string EventType => "creativeModeLevels:editLevel";
    public EventPriority Priority => EventPriority.NORMAL;
    /// <summary>
    /// Unique ID assigned when entering build mode.
    /// If no LevelIO has been made (level is empty in editor) then this value is null
    /// </summary>
    public string BuildSessionId { get; private set; }
    public AnalyticsLevelDetails LevelDetails { get; private set; }
    public string ControllerType { get; private set; }
    public int BudgetUsed { get; private set; }
    
    public void ToDictionary(Dictionary<string, object> dict)
    {
        dict.Add("buildSessionId", BuildSessionId);
        dict.Add("levelDetails", LevelDetails.ToDictionary());
        dict.Add("controllerType", ControllerType);
        dict.Add("budgetUsed", BudgetUsed);
    }

    public static void TrackEvent(string buildSessionId, int budgetUsed)
    {
        LevelEditorAnalyticEditLevel editEvent = new()
        {
            BuildSessionId = buildSessionId,
            LevelDetails = LevelEditorAnalyticsUtils.GetLevelDetails(),
            ControllerType = AnalyticsUtilsClient.GetControllerType(),
            BudgetUsed = budgetUsed
        };
        CatapultAnalytics.TrackEvent(editEvent);
    }
}
