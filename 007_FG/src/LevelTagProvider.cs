using Sentry;
using UnityEngine;

/// <summary>
/// This tag provider returns information on the level.
/// </summary>
public class LevelTagProvider : IFGDynamicTagProvider
{
    const string GameModeAttribute = "level.game.mode";
    const string RoundIdAttribute = "level.game.roundId";
    const string PlayerCountAttribute = "level.player.count";

    /// <summary>
    /// Set by SetLevelData and read on every GetTags call, so events carry the latest level values
    /// until new ones are set.
    /// </summary>
    private string _gameMode;
    private string _roundId;
    private int? _playerCount;

    /// <summary>
    /// Gets the tags for the given event.
    /// Note: The event can be null.
    /// </summary>
    public void GetTags(SentryEvent sentryEvent)
    {
        if (sentryEvent == null) return;
        sentryEvent.SetTag(GameModeAttribute, _gameMode);
        sentryEvent.SetTag(RoundIdAttribute, _roundId);
        // An unset player count sends null rather than a number.
        sentryEvent.SetTag(PlayerCountAttribute,_playerCount.HasValue ? _playerCount.Value.ToString() : null);
    }

    /// <summary>
    /// Sets the tags on the ongoing scope. Unlike the event this is a copy on write scope which affects the event created
    /// after it and stays for the lifetime of the scope. You don't want to remove the tags so instead this should be used for
    /// timed availability tags such as being in the lobby, being in a level, having an ongoing transaction. Doing this at the
    /// incorrect time (after an exception) can make events appear to have data which is not applicable. The current scope is
    /// promoted on a fatal crash and removing the tags later is also not advised.
    /// Note: Scope can be null.
    /// </summary>
    public void SetTags(Scope scope)
    {
        if (scope == null) return;
        // The scope gets empty placeholders only; the real level values are added per event in
        // GetTags.
        scope.SetTag(GameModeAttribute, "");
        scope.SetTag(RoundIdAttribute, "");
        scope.SetTag(PlayerCountAttribute, "");
    }

    /// <summary>
    /// Removes the tags on the ongoing scope. Unlike the event this is a copy on write scope which affects the event created
    /// after it and stays for the lifetime of the scope. You don't want to remove the tags so instead this should be used for
    /// timed availability tags such as being in the lobby, being in a level, having an ongoing transaction. Doing this at the
    /// incorrect time (after an exception) can make events appear to have data which is not applicable. The current scope is
    /// promoted on a fatal crash and removing the tags later is also not advised.
    /// Note: Scope can be null.
    /// </summary>
    public void RemoveTags(Scope scope)
    {
        if (scope == null) return;
        scope.UnsetTag(GameModeAttribute);
        scope.UnsetTag(RoundIdAttribute);
        scope.UnsetTag(PlayerCountAttribute);
    }

    /// <summary>
    /// No scope is touched here. The values reach events only through GetTags, which reads them at
    /// the time it runs.
    /// </summary>
    public void SetLevelData(string gameMode, string roundId, int playerCount)
    {
        _gameMode = gameMode;
        _roundId = roundId;
        _playerCount = playerCount;
    }
}
