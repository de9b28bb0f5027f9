/// <summary>
/// Parameter keys used for analytics events.
/// </summary>
public static class EventParameters
{
    /// <summary>
    /// All fifteen keys are spelled the same as their constant names, so each key string matches
    /// the identifier that holds it.
    /// </summary>
    public const string buildSessionId = "buildSessionId";
    public const string levelDetails = "levelDetails";
    public const string toolUsageInSession = "toolUsageInSession";
    public const string controllerType = "controllerType";
    public const string budgetUsed = "budgetUsed";
    public const string roundMode = "roundMode";
    public const string theme = "theme";
    public const string publishAttemptId = "publishAttemptId";
    public const string result = "result";
    public const string creativeModeObjects = "creativeModeObjects";
    public const string readyToPublish = "readyToPublish";
    public const string readyToPublishCriteria = "readyToPublishCriteria";
    /// <summary>
    /// The code and its description are separate keys, so each becomes its own event parameter.
    /// </summary>
    public const string errorCode = "errorCode";
    public const string errorDescription = "errorDescription";
    public const string objectsPlacedInSession = "objectsPlacedInSession";
}
