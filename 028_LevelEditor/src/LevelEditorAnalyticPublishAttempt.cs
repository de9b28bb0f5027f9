using System.Collections.Generic;
using Catapult.Analytics;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;

// Build Context Event
public struct LevelEditorAnalyticPublishAttempt : IEvent, IAnalyticsEvent
{
    public string EventType => "creativeModeEditor:publishAttempt";
    public EventPriority Priority => EventPriority.NORMAL;
    /// <summary>
    /// One readiness check and whether it passed; Condition becomes a key in the criteria
    /// dictionary.
    /// </summary>
    public struct Criteria
    {
        public string Condition;
        public bool Value;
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
    public LevelEditorAnalyticCreativeModeObjects CreativeModeObjects { get; private set; }
    public bool ReadyToPublish { get; private set; }
    public List<Criteria> ReadyToPublishCriteria { get; private set; }
    public int BudgetUsed { get; private set; }
    
    public void ToDictionary(Dictionary<string, object> dict)
    {
        Dictionary<string, object> criteriaDict = new Dictionary<string, object>();
        // Throws if criteria list is null or if two criteria share a Condition, since
        // Dictionary.Add rejects duplicate keys.
        foreach (var criteria in ReadyToPublishCriteria)
        {
            criteriaDict.Add(criteria.Condition, criteria.Value);
        }
        
        dict.Add("buildSessionId", BuildSessionId);
        dict.Add("levelDetails", LevelDetails.ToDictionary());
        dict.Add("controllerType", ControllerType);
        dict.Add("publishAttemptId", PublishAttemptID);
        dict.Add("creativeModeObjects", CreativeModeObjects.ToDictionaryArray());
        dict.Add("readyToPublish", ReadyToPublish);
        dict.Add("readyToPublishCriteria", criteriaDict);
        dict.Add("budgetUsed", BudgetUsed);
    }

    /// <summary>
    /// Creates an object snapshot of the whole level, so cost grows with the number of placed
    /// objects and their parameters.
    /// </summary>
    public static void TrackEvent(string buildSessionId, string publishAttemptId, bool readyToPublish, 
        List<Criteria> criteriaList, int budgetUsed)
    {
        LevelEditorAnalyticPublishAttempt attemptEvent = new()
        {
            BuildSessionId = buildSessionId,
            LevelDetails = LevelEditorAnalyticsUtils.GetLevelDetails(),
            ControllerType = AnalyticsUtilsClient.GetControllerType(),
            PublishAttemptID = publishAttemptId,
            CreativeModeObjects = LevelEditorAnalyticCreativeModeObjects.Create(),
            ReadyToPublish = readyToPublish,
            ReadyToPublishCriteria = criteriaList,
            BudgetUsed = budgetUsed,
        };
        CatapultAnalytics.TrackEvent(attemptEvent);
    }
}
