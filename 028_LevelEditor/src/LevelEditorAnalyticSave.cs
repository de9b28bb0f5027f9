/*
 * Analytics event sent when the player saves a level in the editor. TrackEvent takes the build
 * session id and budget from its caller and adds the level details, controller type and placed
 * creative-mode objects. It then hands the struct to CatapultAnalytics, and ToDictionary flattens
 * those fields into the payload under fixed keys.
 */
using System.Collections.Generic;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;
using Albenia.Framework;

/// <summary>
/// Analytics data for save event in the level editor activity - on player command.
/// </summary>
public struct LevelEditorAnalyticSave : IEvent
{
	public string EventType
	{
		get { return "creativeModeEditor:save"; }
	}

	public EventPriority Priority
	{
		get { return EventPriority.Beacon; }
	}

	public string BuildSessionId { get; private set; }
	public AnalyticsLevelDetails LevelDetails { get; private set; }
	public LevelEditorAnalyticCreativeModeObjects CreativeModeObjects { get; private set; }
	public string ControllerType { get; private set; }
	public int BudgetUsed { get; private set; }

	/// <summary>
	/// Uses Dictionary.Add, so the dictionary passed in must not already hold any of these five
	/// keys, or the call throws.
	/// </summary>
	public void ToDictionary(Dictionary<string, object> dict)
	{
		dict.Add("buildSessionId", BuildSessionId);
		dict.Add("levelDetails", LevelDetails.ToDictionary());
		dict.Add("controllerType", ControllerType);
		dict.Add("creativeModeObjects", CreativeModeObjects.ToDictionaryArray());
		dict.Add("budgetUsed", BudgetUsed);
	}

	public static void TrackEvent(string buildSessionId, int budgetUsed)
	{
		var analyticData = new LevelEditorAnalyticSave()
		{
			BuildSessionId = buildSessionId,
			LevelDetails = LevelEditorAnalyticsUtils.GetLevelDetails(),
			ControllerType = AnalyticsUtilsClient.GetControllerType(),
			CreativeModeObjects = LevelEditorAnalyticCreativeModeObjects.Create(),
			BudgetUsed = budgetUsed
		};

		CatapultAnalytics.TrackEvent(analyticData);
	}
}
