// This differs from the CommandName enum
public enum AutomationServerCommands
{
    /// <summary>
    /// Members have no explicit values, so each takes its declaration position as its underlying
    /// int, starting from zero.
    /// </summary>
    SetEndRoundTime,
    MoveObject,
    MoveCharacterObject,
    SetSpawnerDelay,
    TriggerTag,
    GrabObjective,
    ResetProfiler,
    GetProfilerStats,
    DisconnectTarget,
    DisableLava,
    ChangeTrapezeAutoDropTimer,
    GetServerLoadingTimes,
    AddGameTime
}
