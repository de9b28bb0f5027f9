/*
 * Sends a reloadAfterDisconnect analytics event using whatever build-session state is still
 * around. TrackEvent takes the session id stored on LevelEditorOptionsSingleton.
 * ExtractBuildSessionData then fills in level details, tool usage, budget and placed-object count,
 * falling back to fixed defaults for any piece it cannot reach.
 */
using System.Collections.Generic;
using Catapult.Analytics;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;
using MIVAREX.Utility;
using Albenia.Framework;

// Build Context Event
public struct LevelEditorAnalyticDisconnected : IEvent, IAnalyticsEvent
{
    public string EventType => "reloadAfterDisconnect";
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
    /// Takes no arguments, unlike the exit-build-mode event, because every value is read here
    /// rather than passed in by the caller.
    /// </summary>
    public static void TrackEvent()
    {
        // Just use old data from the last build since the editor is cleaned up.
        string buildSessionId = Singleton<LevelEditorOptionsSingleton>.Instance?.BuildSessionId;
        // The null-conditional above yields a null id when the singleton is missing, which makes
        // ExtractBuildSessionData return its defaults.
        ExtractBuildSessionData(buildSessionId, out int numObjectsPlacedInSession, out int budgetUsed,
            out AnalyticsLevelDetails levelDetails, out ToolUsageInSession toolUsageInSession);
        LevelEditorAnalyticDisconnected exitBuildModeEvent = new()
        {
            BuildSessionId = buildSessionId,
            LevelDetails = levelDetails,
            ToolUsageInSession = toolUsageInSession,
            ControllerType = AnalyticsUtilsClient.GetControllerType(),
            BudgetUsed = budgetUsed,
            ObjectsPlacedInSession = numObjectsPlacedInSession,
        };
        CatapultAnalytics.TrackEvent(exitBuildModeEvent);
    }
    
    private static void ExtractBuildSessionData(string buildSessionId, out int numObjectsPlacedInSession, 
        out int budgetUsed, out AnalyticsLevelDetails levelDetails, out ToolUsageInSession toolUsageInSession)
    {
        // These are the defaults reported when data is unavailable: budget -1, zero objects
        // placed, and default details and tool usage.
        budgetUsed = -1;
        numObjectsPlacedInSession = 0;
        levelDetails = default;
        toolUsageInSession = default;
        // With no session id nothing else is queried, so all four outputs keep their defaults.
        if (buildSessionId.IsNull())
            return;
        levelDetails = LevelEditorAnalyticsUtils.GetLevelDetails();
        toolUsageInSession = LevelEditorAnalyticsUtils.GetToolUsageAnalytic();
        // The manager and its CostManager are checked separately. A manager without a cost manager
        // still reports its placed-object count while the budget stays -1.
        bool manager = FG.Common.LevelEditorManager.Instance.IsNotNull();
        if (manager && FG.Common.LevelEditorManager.Instance.CostManager.IsNotNull())
            budgetUsed = FG.Common.LevelEditorManager.Instance.CostManager.UsedBuildPoints;
        if (manager)
            numObjectsPlacedInSession = FG.Common.LevelEditorManager.Instance.NumObjectsPlacedInSession;
    }
}
