/*
 * Holds the current game mode, round ID and player count, and writes them as level.* report
 * attributes whenever GetAttributes is called, using the values from the latest SetLevelData.
 */
using System.Collections.Generic;

public class LevelAttributeProvider : IFGDynamicAttributeProvider
{
    private const string GameModeAttribute = "level.game.mode";
    private const string RoundIdAttribute = "level.game.roundId";
    private const string PlayerCountAttribute = "level.player.count";

    private string _gameMode;
    private string _roundId;
    private int? _playerCount;

    public void GetAttributes(IDictionary<string, string> attributes)
    {
        if (attributes == null)
            return;

        attributes[GameModeAttribute] = _gameMode;
        attributes[RoundIdAttribute] = _roundId;
        // Before SetLevelData runs, all three keys are still written, with null values.
        attributes[PlayerCountAttribute] = _playerCount.HasValue ? _playerCount.Value.ToString() : null;
    }

    public void SetLevelData(string gameMode, string roundId, int playerCount)
    {
        _gameMode = gameMode;
        _roundId = roundId;
        _playerCount = playerCount;
    }
}
