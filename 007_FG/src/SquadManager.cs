/*
 * Groups the players of a round into squads, keeps a sorted list of squad score records, and
 * decides which squads qualify or win under the current GameRules. SetupSquadsForThisRound builds
 * the squad map from eligible players and then calls the virtual SetupScoresForThisRound, which by
 * default creates a zero-score record for each player. UpdateSquadScores and UpdateSquadScoresNow
 * change player points and re-sort the list; position, winner and elimination queries read that
 * order, treating index 0 as first place. A subclass must assign _instance, and GameRules must be
 * set before any rule-based query runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

public abstract class SquadManager
{
    /// <summary>
    /// Squad id 0 means no squad. Setup skips such players, and failed lookups return this value.
    /// </summary>
    public const uint INVALID_SQUAD = 0;

    protected static SquadManager _instance;
    public static SquadManager Instance
    {
        get
        {
            return GetInstance();
        }
    }

    private static SquadManager GetInstance()
    {
        // Instance reads whatever a subclass stored in _instance; the assert flags a read that
        // comes before that.
        GDbg.assert(_instance != null, "[SquadManager] - Squad manager has not been created yet.");
        return _instance;
    }

    // for facilitate multiple data time, the score list can be created all at once here instead of adding one by one the scores while the players finished the race
    private readonly Dictionary<uint, List<NetworkPlayerDataCommon>> _roundSquads = new Dictionary<uint, List<NetworkPlayerDataCommon>>();
    /// <summary>
    /// Re-sorted after every score change. A squad's position is its index plus one.
    /// </summary>
    protected readonly List<SquadScoreData> _sortedSquadScoresList = new List<SquadScoreData>();

    public List<SquadScoreData> GetSquadScores()
    {
        return _sortedSquadScoresList;
    }

    /// <summary>
    /// Counts the players accepted into squads during setup, not the squads themselves.
    /// </summary>
    protected int _highestAvailablePosition = 0;

    public FG.Common.GameRules GameRules;

    protected SquadManager() 
    {
    }

    public void SetupSquadsForThisRound(System.Collections.Generic.IEnumerable<NetworkPlayerDataCommon> roundPlayers)
    {
        _roundSquads.Clear();
        _highestAvailablePosition = 0;

        foreach (NetworkPlayerDataCommon roundPlayer in roundPlayers)
        {
            // A player joins a squad only with a valid squad id, the participant flag and a valid
            // network id. Non-participants are dropped without any log.
            if(roundPlayer.SquadID != INVALID_SQUAD && roundPlayer.isParticipant && roundPlayer.objectNetID.IsValid())
            {
                if (_roundSquads.TryGetValue(roundPlayer.SquadID, out List<NetworkPlayerDataCommon> squadPlayers))
                {
                    squadPlayers.Add(roundPlayer);
                }
                else
                {
                    _roundSquads[roundPlayer.SquadID] = new List<NetworkPlayerDataCommon> {roundPlayer};
                }
                _highestAvailablePosition++;
            }
            else if(!roundPlayer.objectNetID.IsValid() && roundPlayer.isParticipant)
            {
                Debug.Log($"[SquadManager] SetupSquadsForThisRound: playerId:{roundPlayer.remotePlayerID} squadId:{roundPlayer.SquadID} with invalid objectNetID");
            }
            else if (roundPlayer.SquadID == INVALID_SQUAD && roundPlayer.isParticipant)
            {
                Debug.LogError($"[SquadManager] SetupSquadsForThisRound: playerId:{roundPlayer.remotePlayerID} with invalid squadId");
            }
        }

        // Score records are rebuilt only after the squad map is complete, through a virtual hook
        // that subclasses can replace.
        SetupScoresForThisRound(_roundSquads);
    }

    public int ActiveSquadsCount => _roundSquads.Keys.Count;

    public IReadOnlyCollection<NetworkPlayerDataCommon> GetSquadPlayers(uint squadId)
    {
        GDbg.assert(ActiveSquadsCount > 0, "[SquadManager] Squads has not been configured yet.");

        if (_roundSquads.TryGetValue(squadId, out List<NetworkPlayerDataCommon> squadPlayers))
        {
            // This returns the live list held by the map, not a copy.
            return squadPlayers;
        }

        return null;
    }

    public uint GetSquadId(uint _remotePlayerId)
    {
        // Linear search through every squad. A player that is not found trips the assert and gets
        // INVALID_SQUAD.
        foreach (var kvp in _roundSquads)
        {
            foreach (NetworkPlayerDataCommon player in kvp.Value)
            {
                if (player.remotePlayerID == _remotePlayerId)
                {
                    return player.SquadID;
                }
            }
        }

        GDbg.assert(false, $"[SquadManager] playerRemoteId:{_remotePlayerId} not found in any squad.");
        return INVALID_SQUAD;
    }
    
    public uint GetSquadId(MIVAREXNetID _netId)
    {
        foreach (var kvp in _roundSquads)
        {
            foreach (NetworkPlayerDataCommon player in kvp.Value)
            {
                if (player.objectNetID == _netId)
                {
                    return player.SquadID;
                }
            }
        }

        GDbg.assert(false, $"[SquadManager] objectNetID:{_netId} not found in any squad.");
        return INVALID_SQUAD;
    }

    public IEnumerable<uint> EnumerateActiveSquads()
    {
        return _roundSquads.Keys;
    }

    public bool IsSquadPlayingTheCurrentRound(uint squadID)
    {
        return _roundSquads.ContainsKey(squadID);
    }

    public List<uint> GetWinnerSquads(uint squadSize = 0)
    {
        var winners = new List<uint>(_sortedSquadScoresList.Count);

        // The sorted list must hold at least this many entries, since the score at the last
        // qualifying index is read directly. For example, 10 squads at 50% give 5 qualifiers, and
        // the score at index 4 becomes the tie threshold.
        int numOfQualifiedSquads = GetNumQualifyingSquads();
        
        //in the last round take the last option winners because maybe lost in the ranking
        int lastWinningSquadScore = _sortedSquadScoresList[numOfQualifiedSquads - 1].GetTotalScore();

        for (int i = 0; i < _sortedSquadScoresList.Count; i++)
        {
            // squadSize only matters in solo scoring mode, where it selects the score target.
            if(CheckIfSquadIsWinner(_sortedSquadScoresList[i], i, numOfQualifiedSquads, lastWinningSquadScore, squadSize))
            {
                winners.Add(_sortedSquadScoresList[i].squadID);
            }
        }
        return winners;
    }

    public int GetNumPlayingSquads()
    {
        var numOfPlayingSquads = 0;

        foreach (KeyValuePair<uint, List<NetworkPlayerDataCommon>> kvp in _roundSquads)
        {
            foreach (NetworkPlayerDataCommon player in kvp.Value)
            {
                // A squad counts as playing if any one of its players is neither eliminated nor
                // succeeded. The break makes sure each squad is counted at most once.
                if(!(GameRules.IsPlayerEliminated(player.remotePlayerID) || GameRules.IsPlayerSucceeded(player.remotePlayerID)))
                {
                    numOfPlayingSquads += 1;
                    break;
                }
            }
        }
        return numOfPlayingSquads;
    }

    private bool CheckIfSquadIsWinner(SquadScoreData squadScoreData, int squadIndex, int numOfQualifiedSquads, int lastWinningSquadScore, uint squadSize)
    {
        // for points games, if the winner score is 0, no one is the winner 
        // (unless this is a scoring game: then someone needs to be declared winner in all cases except if eliminated)
        bool hasZero = squadScoreData.GetTotalScore() <= 0;
        // they also won if there are no players qualifiying or awarding them
        bool everyoneElseEliminated = GetNumPlayingSquads() <= GetNumQualifyingSquads();
        bool squadIsEliminated = IsSquadEliminated(squadScoreData.squadID);
        
        // This zero-score rejection comes before every mode branch except vs scoring. A squad with
        // no points can still win only when the playing squads are no more than the qualifying
        // count and it is not itself eliminated.
        if (hasZero && !GameRules.IsVsScoringGameMode && (!everyoneElseEliminated || squadIsEliminated))
        {
            // they are not the winner!
            return false;
        }

        // The mode checks run in priority order, and the first that applies decides: solo target,
        // timed free-for-all, vs scoring, team success, then ranking.
        if (GameRules.IsSoloScoringGameMode)
        {
            return squadScoreData.GetTotalScore() >= GameRules.GetScoreTarget(squadSize);
        }

        // The qualification rules for this mode are special, where the final round has 0 score target, 
        // to match New Pathways XP, but relies on timer expiry for qualification, as the players are all dead
        bool isTimedFreeForAll = GameRules.RoundEndLeniencyMs > 0 && GameRules.IsRaceRound && GameRules.IsFinalRound;
        if (isTimedFreeForAll)
        {
            // any score is a winner when the timer expires
            return squadScoreData.GetTotalScore() > 0;
        }

        if (GameRules.IsVsScoringGameMode)
        {
            return GameRules.IsEntitySuccessful(squadScoreData.entityID);
        }

        if (GameRules.IsTeamGameMode)
        {
            return GameRules.IsTeamSuccessful(squadScoreData.GetTeamId()); 
        }

        // squads within the qualifying positions are winners
        bool isInQualifyingPosition = squadIndex < numOfQualifiedSquads;
        // in the final survival round, any squad that still has points is a winner
        bool isFinalSurvivalWithScore = GameRules.IsFinalRound && GameRules.IsSurvivalRound && squadScoreData.GetTotalScore() > 0;
        // anyone tied with the last winning squad is valid too
        bool isTie = squadScoreData.GetTotalScore() == lastWinningSquadScore;
        
        // Example: sorted scores 30, 20, 20 with 2 qualifiers give a threshold of 20, so the squad
        // at index 2 wins through the tie.
        return isInQualifyingPosition || isFinalSurvivalWithScore || isTie;
    }

    public List<uint> GetPointsSquadRoundsCurrentlyQualified(uint squadSize)
    {
        var currentQualifiedSquadIds = new List<uint>();
        
        // Iterate over each currently active squad
        foreach (var kvp in _roundSquads)
        {
            uint squadId = kvp.Key;
            
            // Every active squad is checked against the same target, which depends only on
            // squadSize.
            int squadScore = GetSquadScore(squadId);
            var scoreTarget = GameRules.GetScoreTarget(squadSize);
            
            if (squadScore >= scoreTarget)
            {
                currentQualifiedSquadIds.Add(squadId);
            }
            
        }
        
        return currentQualifiedSquadIds;
    }

    public int GetNumQualifyingSquads()
    {
        if (GameRules.IsVsScoringGameMode)
        {
            return GameRules.NumVsGroupsWanted(ActiveSquadsCount);
        }
        
        return GetNumQualifyingSquads(ActiveSquadsCount, GameRules.SquadsQualificationPercentage);
    }
    
    /// <summary>
    /// Example: 7 squads at 50% is 3.5, which rounds away from zero to 4. Three squads at 10% is
    /// 0.3, which rounds to 0 and is clamped up to 1. With zero squads the lower bound wins and the
    /// result is 1.
    /// </summary>
    public static int GetNumQualifyingSquads(int squadsCount, int squadsQualificationPercentage)
    {
        // ensure at least one squad is considered to qualify in survival
        float qualifyingSquadsFraction = squadsCount * (squadsQualificationPercentage / 100.0f);
        int numQualifyingSquads = System.Convert.ToInt32(System.Math.Round(qualifyingSquadsFraction, 0, MidpointRounding.AwayFromZero));
        numQualifyingSquads = Mathf.Clamp(numQualifyingSquads, 1, squadsCount);
        return numQualifyingSquads;
    }

    public void UpdateSquadScores(PlayerScore newPlayerScore, float successTime)
    {
        uint squadID = newPlayerScore.Player.SquadID;

        // The player's squad must have a score record from setup, because the result is used
        // without a null check.
        var squadScoreData = GetSquadFromSortedList(squadID);
        if (squadScoreData.TryGetPlayerScore(newPlayerScore.Player.remotePlayerID, out var playerScore))
        {
            // this is the final score for the player, so ignore it if it comes later.
            if(playerScore.IsFinal)
            {
                Debug.Log($"[Squad Manager] UpdateSquadScores::Player {newPlayerScore.Player.remotePlayerID} disconnected we keep the latest final points:{playerScore.Score}");
                return;
            }

            // In scoring games the score stays non-final, so later updates keep overwriting it
            // until the round ends. In other games the first score recorded locks.
            playerScore.SetPoints(newPlayerScore.Score);
            // The point scoring games are evaluated at the end of the round
            playerScore.IsFinal = !GameRules.IsScoringGame;
        }
        else
        {
            Debug.LogError($"[Squad Manager] cant find playerscore for the player id:{newPlayerScore.Player.remotePlayerID}");
        }
        
        // we allow the player to continue to earn points until the final round
        if (GameRules.IsSurvivalRound && !GameRules.IsFinalRound)
        {
            UpdateSquadScoresNow(GameRules.RoundPlayingTime(successTime));
        }

        //resort 
        _sortedSquadScoresList.Sort();
    }
    
    /// <summary>
    /// Calls to this method, and the evaluation of their arguments, are removed unless
    /// SQUAD_SCORES_VERBOSE_LOG is defined.
    /// </summary>
    [System.Diagnostics.Conditional("SQUAD_SCORES_VERBOSE_LOG")]
    protected void PrintPlayerScoresLog(string title)
    {
        if (_sortedSquadScoresList.Count == 0)
        {
            return;
        }

        var squadTxt = new StringBuilder("[Squad Manager] ////" + title + " Squads Positions:////////\n");
        foreach(var squadScore in _sortedSquadScoresList)
        {
            squadTxt.Append($"SquadId:{squadScore.squadID} TotalPoints:{squadScore.GetTotalScore()} numPendingScores:{squadScore.GetNumPendingScores()}\n");
            foreach(KeyValuePair<uint, PlayerScore> pair in squadScore.playerScores)
            {
                squadTxt.Append($" -playerId:{pair.Value.Player.remotePlayerID} points:{pair.Value.Score} isfinal:{pair.Value.IsFinal}\n");
            }
        }
        GDbg.DebugLog(squadTxt);
    }

    protected void UpdateSquadScoresNow(int simulatedTime)
    {
        bool isSorted = false;

        // Each non-final player's points are set to the simulated time. The flag records whether
        // anything changed, and the list is re-sorted only then.
        foreach(var squadScore in _sortedSquadScoresList)
        {
            foreach(KeyValuePair<uint, PlayerScore> pair in squadScore.playerScores)
            {
                // the points are final till the end of the round
                if (!pair.Value.IsFinal)
                {
                    pair.Value.SetPoints(simulatedTime);
                    isSorted = true;
                }
            }
        }

        if(isSorted)
        {
            _sortedSquadScoresList.Sort();
        }
    }

    /// <summary>
    /// Returns null for an unknown squad, so callers have to check the result.
    /// </summary>
    protected SquadScoreData GetSquadFromSortedList(uint squadID)
    {
        //linear search, list is expected to have a few items
        foreach(var squadScore in _sortedSquadScoresList)
        {
            if(squadScore.squadID == squadID)
            {
                return squadScore;
            }
        }

        //this should not happen
        return null;
    }

    public bool GetPlayerQualifiedInSquads(uint squadID)
    {
        //helper method to check if the sessions would qualify
        var qualifiedSquadIDs = GetWinnerSquads();
        return qualifiedSquadIDs?.Contains(squadID) ?? false; 
    }
    public int GetSquadPlayerScore(NetworkPlayerDataCommon networkPlayerDataCommon)
    {
        var squadScore = GetSquadFromSortedList(networkPlayerDataCommon.SquadID);
        if(null != squadScore) 
        {
            if(squadScore.TryGetPlayerScore(networkPlayerDataCommon.remotePlayerID, out var playerScore))
            {
                return playerScore.Score;
            }
        }

        // A missing squad or player also gives 0, which looks the same as a real score of 0.
        return 0;
    }
    public int GetSquadScore(uint squadID)
    {
        var squadScore = GetSquadFromSortedList(squadID);
        if (squadScore != null)
        {
            return squadScore.GetTotalScore();
        }

        Debug.Log($"SquadManager::GetSquadScore squadId{squadID} not found return 0");
        return 0;
    }

    public int GetSquadScore(MIVAREXNetID netID)
    {
        // An unknown net id resolves to INVALID_SQUAD, so after the assert the score comes out as
        // 0.
        uint squadID = GetSquadId(netID);
        return GetSquadScore(squadID);
    }
    
    public void GetBestAndWorstScores(IEnumerable<VsGroup.Entity> entities, out int worstScore, out int bestScore)
    {
        worstScore = int.MaxValue;
        bestScore = int.MinValue;
        // Each entity is scored by the squad of its first valid player. If no entity is counted,
        // the outputs keep their starting values of int.MaxValue and int.MinValue.
        foreach(var entity in entities)
        {
            if(entity.Players.Count == 0)
            {
                continue;
            }

            var player = entity.GetFirstValidPlayer();
            if(null == player) 
            {
                continue;
            }

            var team = GetSquadScore(player.SquadID);
            worstScore = Mathf.Min(worstScore, team);
            bestScore = Mathf.Max(bestScore, team); 
        }
    }

    public int GetSquadPosition(uint squadID)
    {
        // linear search in the list (small number of items)
        for(int i = 0; i < _sortedSquadScoresList.Count; ++i)
        {
            if(_sortedSquadScoresList[i].squadID == squadID)
            {
                // Positions start at 1. An unknown squad gets Count, the same value as last place.
                return i +1;
            }
        }
        Debug.Log($"SquadManager::GetSquadPosition squadId{squadID} not found return {_sortedSquadScoresList.Count}");
        return _sortedSquadScoresList.Count;
    }

    public virtual void Reset()
    {
        // Only the squad map is cleared. Score records stay until the next setup rebuilds them.
        _roundSquads.Clear();
    }

    protected virtual void SetupScoresForThisRound(Dictionary<uint, List<NetworkPlayerDataCommon>> roundSquads)
    {
        SetSquadsInitialScores(roundSquads);
    }

    void SetSquadsInitialScores(Dictionary<uint, List<NetworkPlayerDataCommon>> roundSquads)
    {
        _sortedSquadScoresList.Clear();

        foreach (KeyValuePair<uint, List<NetworkPlayerDataCommon>> roundSquad in roundSquads)
        {
            SquadScoreData squadScoreData = null;
            
            foreach (NetworkPlayerDataCommon roundPlayer in roundSquad.Value)
            {
                if(null == squadScoreData)
                {
                    // The record takes its entity id from the squad's first player. Every player
                    // then starts at 0 points, not final.
                    squadScoreData = new SquadScoreData(roundSquad.Key, roundPlayer.EntityID);
                }

                // adding a player with 0 score to be sorted the first of the squad scores to get in the squad
                squadScoreData.AddPlayerScore(new PlayerScore(roundPlayer, 0, false));
            }
            if(squadScoreData != null)
            {
                _sortedSquadScoresList.Add(squadScoreData);
            }
            else
            {
                Debug.LogError("[SquadManager] SetSquadsInitialScores this should not happen, squad without players!");
            }
        }

        //sort the initial scores just in case (not really needed, all of them  in 0  )
        _sortedSquadScoresList.Sort();
    }

    public bool IsSquadEliminated(uint squadID)
    {
        // Rebuilds the full eliminated list on every call.
        var eliminatedSquads = GetFullyEliminatedSquads();
        foreach(var squad in eliminatedSquads)
        {
            if(squad.squadID == squadID)
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateSquadsEliminatedState(uint squadID)
    {
        var squadPlayers = GetSquadPlayers(squadID);
        int numOfEliminated = 0;
        if(null == squadPlayers)
        {
            Debug.LogError($"[SquadManager] UpdateSquadsEliminatedStateForRaces - Invalid squadID: {squadID}");
        }
        else
        {
            foreach(var player in squadPlayers)
            {
                if(GameRules.IsPlayerEliminated(player.remotePlayerID))
                {
                    numOfEliminated++;
                }
            }
            // The flag is set only once every player in the squad is eliminated, and nothing in
            // this class clears it again.
            if(numOfEliminated == squadPlayers.Count)
            {
                //check if we can allow removing him as possible winner  
                //for survival rounds we wait until the end of the round to remove the player

                SquadScoreData squadScore = GetSquadFromSortedList(squadID);
                if(false == squadScore.isSquadEliminatedBeforeRoundEnd)
                {
                    squadScore.isSquadEliminatedBeforeRoundEnd = true;
                }
            }
        }
    }

    protected List<SquadScoreData> GetFullyEliminatedSquads()
    {
        List<SquadScoreData> allEliminatedSquads = _sortedSquadScoresList.FindAll(x => x.isSquadEliminatedBeforeRoundEnd);
        // In final and race rounds, every flagged squad counts as eliminated. In other rounds a
        // flagged squad counts only if it sits outside the qualifying positions.
        if (GameRules.IsFinalRound || GameRules.IsRaceRound)
        {
            return allEliminatedSquads;
        }
        
        var eliminatedSquads = new List<SquadScoreData>();
        for (int i = 0; i < allEliminatedSquads.Count; i++)
        {
            for (int j = 0; j < _sortedSquadScoresList.Count; j++)
            {
                // The walk stops at the flagged squad's own position. Example: with 2 qualifiers,
                // a flagged squad at index 1 is found with j + 1 = 2, so it is kept. At index 2
                // the check fails first with 3 > 2, so it is added.
                if ((j + 1) > GetNumQualifyingSquads())
                {
                    eliminatedSquads.Add(allEliminatedSquads[i]);
                    break;
                }
                
                if (allEliminatedSquads[i].squadID == _sortedSquadScoresList[j].squadID)
                {
                    break;
                }
            }
        }

        return eliminatedSquads;
    }
}
