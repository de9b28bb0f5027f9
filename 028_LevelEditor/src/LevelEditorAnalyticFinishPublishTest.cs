using System.Collections.Generic;
using Catapult.Analytics;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;

// Build Context Event
public struct LevelEditorAnalyticFinishPublishTest : IEvent, IAnalyticsEvent
{
    public string EventType => "creativeModeEditor:finishPublishTest";
    public EventPriority Priority => EventPriority.NORMAL;
    /// <summary>
    /// Sent as the enum value; renaming or reordering members may change what the backend receives.
    /// </summary>
    public enum ExpectedResult
    {
        Success,
        Failed,
        Quit,
    }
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
    public ExpectedResult Result { get; private set; }
    public int BudgetUsed { get; private set; }
    
    public void ToDictionary(Dictionary<string, object> dict)
    {
        dict.Add("buildSessionId", BuildSessionId);
        dict.Add("levelDetails", LevelDetails.ToDictionary());
        dict.Add("controllerType", ControllerType);
        dict.Add("publishAttemptId", PublishAttemptID);
        dict.Add("result", Result);
        dict.Add("budgetUsed", BudgetUsed);
    }

    /// <summary>
    /// The publish attempt ID should match the one later passed to the attempt, error, success and
    /// cancel events so they can be joined.
    /// </summary>
    public static void TrackEvent(string buildSessionId, string publishAttemptId, ExpectedResult result, int budgetUsed)
    {
        LevelEditorAnalyticFinishPublishTest testEvent = new()
        {
            BuildSessionId = buildSessionId,
            LevelDetails = LevelEditorAnalyticsUtils.GetLevelDetails(),
            ControllerType = AnalyticsUtilsClient.GetControllerType(),
            PublishAttemptID = publishAttemptId,
            Result = result,
            BudgetUsed = budgetUsed,
        };
        CatapultAnalytics.TrackEvent(testEvent);
    }
}
