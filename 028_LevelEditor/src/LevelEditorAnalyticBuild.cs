using System.Collections.Generic;
using Catapult.Analytics;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;
using MIVAREX.Utility;

// Build Context Event
public struct LevelEditorAnalyticBuild : IEvent, IAnalyticsEvent
{
    /// <summary>
    /// Event name the analytics backend files this under; renaming it splits the data into a new
    /// stream.
    /// </summary>
    public string EventType => "creativeModeEditor:build";
    public EventPriority Priority => EventPriority.NORMAL;
    /// <summary>
    /// Unique ID assigned when entering build mode.
    /// If no LevelIO has been made (level is empty in editor) then this value is null
    /// </summary>
    public string BuildSessionId { get; private set; }
    public AnalyticsLevelDetails LevelDetails { get; private set; }
    public string ControllerType { get; private set; }
    public int BudgetUsed { get; private set; }
    
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each key here must stay unique and the dict
    /// passed in must not already hold them.
    /// </summary>
    public void ToDictionary(Dictionary<string, object> dict)
    {
        dict.Add("buildSessionId", BuildSessionId);
        // Level details go in as a nested dictionary rather than the struct itself.
        dict.Add("levelDetails", LevelDetails.ToDictionary());
        dict.Add("controllerType", ControllerType);
        dict.Add("budgetUsed", BudgetUsed);
    }

    /// <summary>
    /// Level details and controller type are read at call time, so this must be called while the
    /// editor still holds the level being built.
    /// </summary>
    public static void TrackEvent(string buildSessionId, int budgetUsed)
    {
        LevelEditorAnalyticBuild buildEvent = new()
        {
            BuildSessionId = buildSessionId,
            LevelDetails = LevelEditorAnalyticsUtils.GetLevelDetails(),
            ControllerType = AnalyticsUtilsClient.GetControllerType(),
            BudgetUsed = budgetUsed,
        };
        CatapultAnalytics.TrackEvent(buildEvent);
    }
}
