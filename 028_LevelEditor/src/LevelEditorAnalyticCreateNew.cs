using System.Collections.Generic;
using Catapult.Analytics;
using static FG.Common.CatapultAnalyticsService;
using MIVAREX.Utility;

// Build Context Event
public struct LevelEditorAnalyticCreateNew : IEvent, IAnalyticsEvent
{
    /// <summary>
    /// Key names sent differ from the property names: GameModeType goes out as roundMode and
    /// LevelTheme as theme.
    /// </summary>
    public string EventType => "creativeModeLevels:createNew";
    public EventPriority Priority => EventPriority.NORMAL;
    /// <summary>
    /// Unique ID assigned when entering build mode.
    /// If no LevelIO has been made (level is empty in editor) then this value is null
    /// </summary>
    public string BuildSessionId { get; private set; }
    public string GameModeType { get; private set; }
    public string LevelTheme { get; private set; }
    public string ControllerType { get; private set; }
    
    public void ToDictionary(Dictionary<string, object> dict)
    {
        dict.Add("buildSessionId", BuildSessionId);
        dict.Add("roundMode", GameModeType);
        dict.Add("theme", LevelTheme);
        dict.Add("controllerType", ControllerType);
    }

    /// <summary>
    /// Game mode and theme come from the options singleton, so they must be set before this is
    /// called or the previous level's values are sent.
    /// </summary>
    public static void TrackEvent(string buildSessionId)
    {
        LevelEditorAnalyticCreateNew createNewData = new()
        {
            BuildSessionId = buildSessionId,
            GameModeType = Singleton<LevelEditorOptionsSingleton>.Instance.GameModeID,
            LevelTheme = Singleton<LevelEditorOptionsSingleton>.Instance.ThemeID,
            ControllerType = AnalyticsUtilsClient.GetControllerType(),
        };
        CatapultAnalytics.TrackEvent(createNewData);
    }
}
