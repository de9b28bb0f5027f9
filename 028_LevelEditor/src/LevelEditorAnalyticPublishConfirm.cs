using System.Collections.Generic;
using Catapult.Analytics;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;

// Build Context Event
public struct LevelEditorAnalyticPublishConfirm : IEvent, IAnalyticsEvent
{
    public string EventType => "creativeModeEditor:publishConfirm";
    public EventPriority Priority => EventPriority.NORMAL;
    /// <summary>
    /// Unique ID assigned when entering build mode.
    /// If no LevelIO has been made (level is empty in editor) then this value is null
    /// </summary>
    public string BuildSessionId { get; private set; }
    public AnalyticsLevelDetails LevelDetails { get; private set; }
    public string ControllerType { get; private set; }
    /// <summary>
    /// Unique ID that is shared between publish test, publish attempt, publish error / success / cancel
    /// Please DO NOT guess the range of this value for analysis purposes
    /// </summary>
    public string PublishAttemptID { get; private set; }
    public int BudgetUsed { get; private set; }
    
    public void ToDictionary(Dictionary<string, object> dict)
    {
        dict.Add("buildSessionId", BuildSessionId);
        dict.Add("levelDetails", LevelDetails.ToDictionary());
        dict.Add("controllerType", ControllerType);
        dict.Add("publishAttemptId", PublishAttemptID);
        dict.Add("budgetUsed", BudgetUsed);
    }

    /// <summary>
    /// Same payload as the cancel event; it is told apart only by the event name.
    /// </summary>
    public static void TrackEvent(string buildSessionId, string publishAttemptId, int budgetUsed)
    {
        LevelEditorAnalyticPublishConfirm confirmEvent = new()
        {
            BuildSessionId = buildSessionId,
            PublishAttemptID = publishAttemptId,
            LevelDetails = LevelEditorAnalyticsUtils.GetLevelDetails(),
            ControllerType = AnalyticsUtilsClient.GetControllerType(),
            BudgetUsed = budgetUsed,
        };
        CatapultAnalytics.TrackEvent(confirmEvent);
    }
}
