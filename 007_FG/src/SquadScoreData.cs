/*
 * Holds the scores of one squad's players, keyed by remote player id, together with the squad's
 * elimination and qualification flags. The total, the pending count and the team id are computed
 * from the dictionary on each call, and CompareTo orders squads for ranking.
 */
using System;
using System.Collections.Generic;
using FG.Common;

public class SquadScoreData : IComparable<SquadScoreData>
{
    public uint squadID;
    public int entityID;
    public bool isSquadEliminatedBeforeRoundEnd;
    public bool nonQualifierThatCanQualify;
    public Dictionary<uint, PlayerScore> playerScores;

    /// <summary>
    /// Leaves playerScores null, so it must be assigned before any score method is used.
    /// </summary>
    public SquadScoreData()
    {
    }

    public SquadScoreData(uint sq, int entId, bool squadEliminated = false, bool nonQualifierCanQaulify = true)
    {
        squadID = sq;
        entityID = entId;
        isSquadEliminatedBeforeRoundEnd = squadEliminated;
        nonQualifierThatCanQualify = nonQualifierCanQaulify;
        playerScores = new Dictionary<uint, PlayerScore>();
    }

    /// <summary>
    /// Dictionary.Add throws if a score for the same remote player id is already present.
    /// </summary>
    public void AddPlayerScore(PlayerScore score)
    {
        playerScores.Add(score.Player.remotePlayerID, score);
    }

    public bool HasPlayerScore(uint remotePlayerID)
    {
        return playerScores.ContainsKey(remotePlayerID);
    }

    public bool TryGetPlayerScore(uint remotePlayerID, out PlayerScore playerScore)
    {
        return playerScores.TryGetValue(remotePlayerID, out playerScore);
    }

    public int GetTotalScore()
    {
        int totalScore = 0;
        foreach (KeyValuePair<uint, PlayerScore> entry in playerScores)
        {
            totalScore += entry.Value.Score;
        }
        return totalScore;
    }

    public int GetNumPendingScores()
    {
        int pendingScores = 0;
        foreach (KeyValuePair<uint, PlayerScore> entry in playerScores)
        {
            if (!entry.Value.IsFinal)
            {
                pendingScores++;
            }
        }
        return pendingScores;
    }

    /// <summary>
    /// Returns -1 for a squad that has no player scores.
    /// </summary>
    public int GetTeamId()
    {
        // all players in a squad share the team of the first one
        foreach (KeyValuePair<uint, PlayerScore> entry in playerScores)
        {
            return entry.Value.Player.TeamID;
        }
        return -1;
    }

    // higher total scores sort first, ties are broken by the higher squad id
    public int CompareTo(SquadScoreData squadScore)
    {
        // Example: totals of 10 against 7 give -1, placing this squad first; with equal totals,
        // squad 4 comes before squad 2.
        int otherScore = squadScore.GetTotalScore();
        int score = GetTotalScore();

        if (score > otherScore) return -1;
        if (score < otherScore) return 1;
        if (squadID > squadScore.squadID) return -1;
        if (squadID < squadScore.squadID) return 1;

        return 0;
    }
}
