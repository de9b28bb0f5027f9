namespace Rennelor.Logging
{
    /// <summary>
    /// The area a log line belongs to; it is written in front of the message.
    /// </summary>
    public enum Category
    {
        None,
        Default,
        Universal,
        Debug,
        CMS,
        Customiser,
        LevelEditor,
        Matchmaking,
        NetworkFSS,
        Party,
        RendererUI,
        Store,
        UGCNetworking,
        UI
    }
}
