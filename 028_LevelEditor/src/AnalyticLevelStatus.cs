/// <summary>
/// Used for analytics, information on where the level designer is within the flow to getting their level published.
/// </summary>
public enum AnalyticLevelStatus
{
    /// <summary>
    /// Default case that should never happen.
    /// </summary>
    Unknown = 0,           

    /// <summary>
    /// The values are explicit and out of declaration order; keep the numbers when moving members.
    /// </summary>
    Published = 4,

    /// <summary>
    /// Logged when a new level has been generated.
    /// </summary>
    New = 1,

    /// <summary>
    /// Logged when a new or updated level has successfully been saved by a level designer.
    /// </summary>
    Saved = 2,

    /// <summary>
    /// Logged when the level has changed after being saved.
    /// </summary>
    UnsavedChanges = 3,

    UnpublishedChanges = 5,

    RequiresChanges = 6,

    Banned = 7,
}
