/*
 * Analytics event recording the start of a publish test. TrackEvent fills the build session id,
 * publish attempt id and used budget from its caller and adds the current level details and
 * controller type. It then submits the struct to CatapultAnalytics, which reads it back through
 * ToDictionary.
 */
using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

public struct LevelEditorAnalyticStartPublishTest : IEvent
{
	public string EventType { get { return "creativeModeEditor:startPublishTest"; } }
	public EventPriority Priority { get { return EventPriority.Beacon; } }
	public string BuildSessionId { get; private set; }
	public AnalyticsLevelDetails LevelDetails { get; private set; }
	public string ControllerType { get; private set; }
	public string PublishAttemptID { get; private set; }
	public int BudgetUsed { get; private set; }

	/// <summary>
	/// Keys are added with Add, so a dictionary that already holds any of them throws.
	/// </summary>
	public void ToDictionary(Dictionary<string, object> dict)
	{
		dict.Add("buildSessionId", BuildSessionId);
		dict.Add("levelDetails", LevelDetails.ToDictionary());
		dict.Add("controllerType", ControllerType);
		dict.Add("publishAttemptId", PublishAttemptID);
		dict.Add("budgetUsed", BudgetUsed);
	}

	public static void TrackEvent(string buildSessionId,
		string publishAttemptId,
		int budgetUsed)
	{
		var analyticData = new LevelEditorAnalyticStartPublishTest
		{
			BuildSessionId = buildSessionId,
			LevelDetails = LevelEditorAnalyticsUtils.GetLevelDetails(),
			ControllerType = AnalyticsUtilsClient.GetControllerType(),
			PublishAttemptID = publishAttemptId,
			BudgetUsed = budgetUsed
		};

		CatapultAnalytics.TrackEvent(analyticData);
	}
}
