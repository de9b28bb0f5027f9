public partial class SROptions
{
    /// <summary>
    /// Payload-free marker events; the struct type alone identifies each request.
    /// </summary>
    public struct DebugAwardAllAchievementsEvent : Events.IEvent { }
    public struct DebugRefreshShowsEvent : Events.IEvent { }
    public struct DebugResetAchievementsEvent : Events.IEvent { }
}
