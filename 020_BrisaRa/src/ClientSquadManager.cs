/*
 * Client-side squad manager singleton that turns the base class's sorted squad scores into UI
 * rows. SetupScoresForThisRound creates one SquadScoreEntryUI per squad, keyed by zero-based
 * position. GetAllSquadsScoresForUI then rewrites those same entries in place with localised
 * position strings, "=" tie prefixes, and danger and tie-elimination flags. It indexes the entries
 * by position without adding any, so setup must run first. GetSquadScoresOrderedAroundLocalSquad
 * can trim a long table around the local squad. Localised positions are cached on first use and
 * cleared by Reset.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using BrisaRa;
using UnityEngine;
using MIVAREX.Utility;
using Random = UnityEngine.Random;

public class ClientSquadManager : SquadManager
{
    /// <summary>
    /// Positions 1 to 30 are cached. Positions past that show "+30". The value is also the initial
    /// capacity of both sorted lists.
    /// </summary>
    private const int MaxLocalisedPositions = 30;
    private const string PrefixLocPosition = "squads_position_";

    public const int MaxNumberOfSquadsScores = 30;
    /// <summary>
    /// Trimming applies only when there are more than 7 entries. It keeps up to
    /// MaxPositionReference (2) neighbours on each side of the local squad.
    /// </summary>
    public const int MaxNumberOfSquadsScoresToShow = 7;
    public const int MaxPositionReference = 2;

    private readonly Dictionary<int, string> _cacheLocalisedPositions = new Dictionary<int, string>();
    /// <summary>
    /// Entries are reused between calls and mutated in place, so callers holding the returned list
    /// see later updates.
    /// </summary>
    private readonly SortedList<int, SquadScoreEntryUI> _allSquadScores = new SortedList<int, SquadScoreEntryUI>(MaxLocalisedPositions);
    /// <summary>
    /// This scratch list is cleared on every trimming call, so an earlier trimmed result is emptied
    /// and refilled.
    /// </summary>
    private readonly SortedList<int, SquadScoreEntryUI> _playerFilterSquadScores = new SortedList<int, SquadScoreEntryUI>(MaxLocalisedPositions);

    /// <summary>
    /// 0 means no squad, matching IsValidSquad.
    /// </summary>
    public uint LocalPlayerSquadId = 0;
    private static ClientSquadManager _clientinstance;
    private SquadStatusPipViewModel _squadStatusPipViewModel;

    /// <summary>
    /// Hides the base Instance so callers get the client type through the lazy getter.
    /// </summary>
    public new static ClientSquadManager Instance { get { return GetInstance(); } }

    public bool IsLocalSquadValid { get { return LocalPlayerSquadId != 0; } }

    public ClientSquadManager()
    {

    }

    public bool IsValidSquad(uint squadId)
    {
        return squadId != 0; // Temporary hardcoded solution for 0 as invalid.
    }

    private static ClientSquadManager GetInstance()
    {
        if (_clientinstance == null)
        {
            _clientinstance = new ClientSquadManager();
            // The base-class static is pointed at the same object, so base code sees this instance
            // too.
            _instance = _clientinstance; //to avoid runtime exception in "OnAllPlayersLeftSquad"
        }

        return _clientinstance;
    }

    public override void Reset()
    {
        _cacheLocalisedPositions.Clear();
        base.Reset();
    }

    public NetworkPlayerDataCommon GetPlayer(MIVAREXNetID netID)
    {
        // Searches only the local squad's players. A netID from any other squad returns null.
        IReadOnlyCollection<NetworkPlayerDataCommon> squadList = GetSquadPlayers(LocalPlayerSquadId);

        foreach (NetworkPlayerDataCommon player in squadList)
        {
            if (player.objectNetID == netID)
            {
                return player;
            }
        }

        return null;
    }

    public IReadOnlyCollection<NetworkPlayerDataCommon> GetLocalPlayerSquad()
    {
        return GetSquadPlayers(LocalPlayerSquadId);
    }

    public bool AreAllSquadsQualified()
    {
        return GetWinnerSquads(0).Count == ActiveSquadsCount;
    }

    public SquadScoreEntryUI GetSquadScoreEntryUI(SortedList<int, SquadScoreEntryUI> squadScoresUI, uint squadId)
    {
        // Linear scan by squadId. If it is missing, this asserts and returns null.
        foreach (KeyValuePair<int, SquadScoreEntryUI> p in squadScoresUI)
        {
            if (p.Value.squadId == squadId)
                return p.Value;
        }
        GDbg.assert(false, $"[ClientSquadManager:GetSquadScoreEntryUI] - No scores for the squadId:{squadId}");
        return null;
    }

    public SortedList<int, SquadScoreEntryUI> GetAllSquadsScoresForUI(LocalisedStrings localisedStrings)
    {
        // Uses the base class's qualifying count and its sorted score list.
        return GetAllSquadsScoresForUI(GetNumQualifyingSquads(), _sortedSquadScoresList, localisedStrings);
    }

    public SortedList<int, SquadScoreEntryUI> GetAllSquadsScoresForUI(int lastQualifyPosition, List<SquadScoreData> squadOrderedScores, LocalisedStrings localisedStrings)
    {
        // If every total is zero, or the list is empty, the entries are returned as setup left
        // them: "-", 0 points, in danger.
        bool allSquadScoresAreZero = true;
        foreach (var squadScore in squadOrderedScores)
        {
            if (squadScore.GetTotalScore() > 0)
            {
                allSquadScoresAreZero = false;
                break;
            }
        }
        if (allSquadScoresAreZero)
        {//all squads are losers because no squad has scored 
            //nothing to change
            return _allSquadScores;
        }
        int previousSquadSquadScore = -1; //negative invalid value (positive values are going to be used)
        // Zero-based index of the last qualifying squad. Example: 4 qualifying gives 3, and 0 or 1
        // gives 0.
        int dangerLimitPosition = Mathf.Max(0, lastQualifyPosition-1);
        // Score at the cut position, used later to find squads below the cut that tie with it.
        int minScorePointForDangerPosition = -1; //negative invalid value (positive values are going to be used)
        string positionString = ""; //default squad position

        for(int i=0;i<squadOrderedScores.Count;i++)
        {
            int totalSquadScore = squadOrderedScores[i].GetTotalScore();
            
            // Equal totals share one string. Example with 50, 40, 40: entry 1 gets the string for
            // position 2, then entry 2 turns it into "=" plus that string and also overwrites
            // entry 1. A third 40 keeps the single "=".
            if (totalSquadScore==previousSquadSquadScore)
            {
                positionString = positionString.StartsWith("=", StringComparison.Ordinal) ?
                  positionString :
                  "=" + positionString;

                //change the current position of the previous team:
                _allSquadScores[i - 1].positionString = positionString;
                
            }
            else
            {
                // Positions are one-based for display, so index 0 looks up position 1.
                positionString = GetCacheLocalisedPosition(i + 1, localisedStrings);
            }

            _allSquadScores[i].squadId = squadOrderedScores[i].squadID;
            _allSquadScores[i].positionString=positionString;
            _allSquadScores[i].position = i;
            _allSquadScores[i].points = totalSquadScore;
            // Every index after the cut starts as in danger; the loop below may change this.
            _allSquadScores[i].isInDangerPosition=i>dangerLimitPosition;

            previousSquadSquadScore = totalSquadScore;

            if (i == dangerLimitPosition)
            {
                minScorePointForDangerPosition = totalSquadScore;
            }
        }

        bool eliminationBasedOnTimer = false;

        // Zero-point squads are always in danger and never tie-eliminated. Squads below the cut
        // whose points equal the cut score are tie-eliminated instead of in danger.
        foreach (var squadScoreEntryUi in _allSquadScores)
        {
            if(squadScoreEntryUi.Value.points==0)
            {
                squadScoreEntryUi.Value.isInDangerPosition = true;
                squadScoreEntryUi.Value.isInTieEliminatedPosition = false;
            }
           
            else if (squadScoreEntryUi.Key>dangerLimitPosition && 
                minScorePointForDangerPosition==squadScoreEntryUi.Value.points)
            {//need to change all TIEd positions up to danger zone
                squadScoreEntryUi.Value.isInTieEliminatedPosition = true;
                squadScoreEntryUi.Value.isInDangerPosition = false;
                eliminationBasedOnTimer = true;
            }
            else
            {
                squadScoreEntryUi.Value.isInTieEliminatedPosition = false;
            }
        }
        // When such a tie exists, the cut entry itself is tie-eliminated too. Example with 3
        // qualifying and 90, 80, 70, 70, 60: indexes 2 and 3 are tie-eliminated and index 4 stays
        // in danger.
        if (eliminationBasedOnTimer)
        {
            _allSquadScores[dangerLimitPosition].isInDangerPosition = false;
            _allSquadScores[dangerLimitPosition].isInTieEliminatedPosition = true;
        }
        return _allSquadScores;
    }

    public SortedList<int, SquadScoreEntryUI> GetSquadScoresOrderedAroundLocalSquad(SortedList<int, SquadScoreEntryUI> allSquadScores,uint squadId)
    {
        _playerFilterSquadScores.Clear();
        int localentryposition = -1;
        //first find the local entry position:
        int entryNum = 0;
        // Keys run 0..n-1, so the iteration count equals the position key. The value stays -1 if
        // the squad is absent.
        foreach (KeyValuePair<int, SquadScoreEntryUI> p in allSquadScores)
        {
            if (p.Value.squadId == squadId)
            {
                localentryposition = entryNum;
            }
            entryNum++;
        }
        //move before the main 3 and the squad
        if (localentryposition<2 //not before the main 3
            || !(MaxNumberOfSquadsScoresToShow < _allSquadScores.Count) //if the max item is the same the filter
            )
        {
            return allSquadScores;
        }

        int numAfter = 0;
        int numBefore = 0;
        // The local entry and the top entry are added first. Since the local index is at least 2,
        // they never collide.
        _playerFilterSquadScores.Add(localentryposition, allSquadScores[localentryposition]);
        _playerFilterSquadScores.Add(0, allSquadScores[0]);
        //add until the max num or until the end:
        for (int i= localentryposition+1;i< allSquadScores.Count&&numAfter<MaxPositionReference; i++)
        {
            _playerFilterSquadScores.Add(i, allSquadScores[i]);
            numAfter++;
        }
        // Stops before index 0, which is already added. Example with the local squad at 5 of 10:
        // keys 0, 3, 4, 5, 6, 7. SortedList keeps them in position order.
        for (int i = localentryposition - 1; i > 0 && numBefore < MaxPositionReference; i--)
        {
            _playerFilterSquadScores.Add(i, allSquadScores[i]);
            numBefore++;
        }
        return _playerFilterSquadScores;
    }

    private void CacheLocalisedPositions(LocalisedStrings localisedStrings)
    {
        for (int i = 1; i <= MaxLocalisedPositions; i++)
        {
            // Keys are "squads_position_" plus 1 to 30.
            _cacheLocalisedPositions[i] = localisedStrings.GetString(PrefixLocPosition + i);
        }
    }

    private string GetCacheLocalisedPosition(int position, LocalisedStrings localisedStrings)
    {
        // Without localised strings this returns the bare number and does not fill the cache.
        if (localisedStrings == null)
        {
            GDbg.DebugLogWarning("[ClientSquadManager] GetCacheLocalisedPosition:: localisedStrings is null, return string position");
            return position.ToString();
        }
        // The cache fills once, from the first non-null strings given, until Reset clears it.
        if (_cacheLocalisedPositions.Count==0)
        {
        CacheLocalisedPositions(localisedStrings);
        }
        if (_cacheLocalisedPositions.TryGetValue(position, out var entry))
        {
            return entry;
        }
        GDbg.DebugLogWarning($"[ClientSquadManager] GetCacheLocalisedPosition:: not found localise string for position:{position}");
        return "+"+MaxLocalisedPositions;
    }

    public bool AreAllSquadPlayersWithFinalScore()
    {
        // True when no squad has pending scores, including when the list is empty.
        foreach (SquadScoreData squadScoreData in _sortedSquadScoresList)
        {
            if (squadScoreData.GetNumPendingScores() > 0)
            {
                return false;
            }
        }
        return true;
    }

    public void UpdateSquadSurvivalInfo(float playingTime)
    {
        // Playing time is rounded by GameRules before the base update is run.
        int roundPlayingTime = GameRules.RoundPlayingTime(playingTime);
        UpdateSquadScoresNow(roundPlayingTime);
    }

    public List<SquadScoreData> GetOrderedSquadScores()
    {
        // Returns the base list itself, not a copy.
        return _sortedSquadScoresList;
    }
    
    /// <summary>
    /// Rebuilds the UI entries after the base setup. Each squad in base sorted order gets one,
    /// starting at "-" with 0 points and in danger.
    /// </summary>
    protected override void SetupScoresForThisRound(Dictionary<uint, List<NetworkPlayerDataCommon>> _roundSquads)
    {
        base.SetupScoresForThisRound(_roundSquads);
        _allSquadScores.Clear();
        for (int i = 0; i < _sortedSquadScoresList.Count; i++)
        {
            _allSquadScores.Add(i,
                new SquadScoreEntryUI 
                {
                    squadId = _sortedSquadScoresList[i].squadID,
                    positionString = "-",
                    position = i,
                    points = 0,
                    isInDangerPosition=true
                }
                );
        }
    }

    public List<SquadScoreData> GetRandomTestScores()
    {
        uint squadID = 1;
        int maxPlayers = 40;
        List<SquadScoreData> testScores = new List<SquadScoreData>();

        // Player ids 0 to 40 make 41 players. The id increments after each multiple of 4, so squad
        // 1 holds only player 0 and squads 2 to 11 hold four each. Scores come from
        // Random.Range(190, 200), giving 190 to 199.
        for (int playerID = 0; playerID <= maxPlayers; playerID++)
        {
            NetworkPlayerDataCommon localPlayer = new NetworkPlayerDataCommon
            {
                SquadID = squadID,
                remotePlayerID = (uint)playerID
            };

            SquadScoreData scoreData = testScores.Find(_id => _id.squadID == localPlayer.SquadID);

            if (scoreData == null)
            {
                scoreData =
                    new SquadScoreData(localPlayer.SquadID, -1);
                testScores.Add(scoreData);
            }

            scoreData.AddPlayerScore(new PlayerScore(localPlayer, Random.Range(190, 200), false));

            if (playerID % 4 == 0)
            {
                squadID++;
            }
        }

        // Ordering comes from SquadScoreData's own comparison.
        testScores.Sort(); // prepare the squad values for testing

        return testScores;
    }
    /// <summary>
    /// Calls are compiled in only when SQUAD_SCORES_VERBOSE_LOG is defined.
    /// </summary>
    [System.Diagnostics.Conditional("SQUAD_SCORES_VERBOSE_LOG")]

    private void PrintAllScores()
    {
        string scoresstring = "TOTAL SCORES\n";
        foreach (KeyValuePair<int, SquadScoreEntryUI> p in _allSquadScores)
        {
            
            scoresstring +=  $"RealPosition:{p.Value.position} PositionString:{p.Value.positionString} " +
                $"points:{p.Value.points} tie:{p.Value.isInTieEliminatedPosition} " +
                $"danger:{p.Value.isInDangerPosition} squadId:{p.Value.squadId}\n";
        }
        GDbg.DebugLog(scoresstring);
    }

    /// <summary>
    /// One row of the score table. position is the zero-based key, and positionString is the
    /// display text, which may carry "=".
    /// </summary>
    public class SquadScoreEntryUI
    { 
        public uint squadId;
        public string positionString;
        public int position;
        public int points;
        public bool isInDangerPosition;
        public bool isInTieEliminatedPosition;
    }
}
