/*
 * Tracks solo-mode scores per player, keyed by network id. Players are registered first; awarding,
 * removing or setting points updates their PlayerScore, re-sorts everyone into rankings and
 * broadcasts a SetSoloScoreEvent carrying the new total and the change. GetAllSoloScoresForUI
 * turns the last sorted order into UI entries with localised positions, "=" tie markers and danger
 * or tie-elimination flags. GetSoloScoresOrderedAroundLocalPlayer cuts that result to a window
 * around one player. Returned lists and sorted lists are reused fields that are cleared on the
 * next call.
 */
using System.Collections.Generic;
using Events;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public class SoloScoreManager
    {
        /// <summary>
        /// delta is the change applied, negative for removals, so listeners can animate it.
        /// </summary>
        public struct SetSoloScoreEvent : IEvent
        {
            public MIVAREXNetID netId;
            public int score;
            public int delta;
            public SetSoloScoreEvent(MIVAREXNetID netId, int value, int delta)
            {
                this.netId  = netId;
                score       = value;
                this.delta  = delta;
            }
        }

        /// <summary>
        /// SOLO-GAMEMODE SPECIFIC CODE
        /// </summary>
        public const int MaxPlayers = 60;               // maximum number of players
        public const int MaxNumberOfSoloScores = 4;     // max number of highscores displayed during a solo game

        /// <summary>
        /// How many entries above and below the local player the filtered view keeps.
        /// </summary>
        public const int MaxPositionReference = 2;
        /// <summary>
        /// Index of the last qualifying UI entry; at 0 only the top entry is outside danger.
        /// </summary>
        public const int LastQualifyPosition = 0;
        
        private LocalisedStrings _localisedStrings;
        /// <summary>
        /// Buffer reused by GetSoloScores.
        /// </summary>
        private List<int> _soloScores = new List<int>(MaxPlayers);
        /// <summary>
        /// Filled only by UpdateRankings, highest score first.
        /// </summary>
        private List<SoloScore> _sortedSoloScores = new List<SoloScore>(MaxPlayers);
        /// <summary>
        /// Owns one PlayerScore per network id; Dictionary.Add makes a duplicate id throw.
        /// </summary>
        private readonly Dictionary<MIVAREXNetID, PlayerScore> _allPlayers = new Dictionary<MIVAREXNetID, PlayerScore>(MaxPlayers);
        private readonly SortedList<int, SoloScoreEntryUI> _allSoloScores = new SortedList<int, SoloScoreEntryUI>(MaxNumberOfSoloScores);
        private readonly SortedList<int, SoloScoreEntryUI> _playerFilterSoloScores = new SortedList<int, SoloScoreEntryUI>(MaxNumberOfSoloScores);

        public int PlayerCount => _allPlayers.Count;
        public Dictionary<MIVAREXNetID, PlayerScore> PlayerScores { get => _allPlayers; }

        public void SetLocalisedStrings(LocalisedStrings localisedStrings)
        {
            _localisedStrings = localisedStrings;
        }

        /// <summary>
        /// Values follow dictionary enumeration order, not ranking order.
        /// </summary>
        public List<int> GetSoloScores()
        {
            _soloScores.Clear();
            foreach (KeyValuePair<MIVAREXNetID, PlayerScore> playerScore in _allPlayers)
            {
                _soloScores.Add(playerScore.Value.Score);
            }
            return _soloScores;
        }

        /// <summary>
        /// _sortedSoloScores stays empty until a score change or GetWinners runs UpdateRankings, so
        /// before that this returns no entries.
        /// </summary>
        public SortedList<int, SoloScoreEntryUI> GetAllSoloScoresForUI()
        {
            return GetAllSoloScoresForUI(_sortedSoloScores);
        }

        public SortedList<int, SoloScoreEntryUI> GetAllSoloScoresForUI(List<SoloScore> soloOrderedScores)
        {
            _allSoloScores.Clear();
            var currentPlayerScore = -1;
            // Max(0, -1) is 0, so this is the index of the cut entry, not a score.
            var lastQualifyScore = Mathf.Max(LastQualifyPosition, currentPlayerScore);
            string stringToUseForPosition = "";
            int posScore = -1;
            for (int i = 0; i < soloOrderedScores.Count; i++)
            {
                var score = GetSoloScore(soloOrderedScores[i].netId);
                // A score equal to the previous entry's shares its position text. For 10, 8, 8, 5
                // the second and third entries both get "=" plus the position-2 text, and the
                // fourth gets the position-4 text.
                if(score == currentPlayerScore)
                {
                    if (!stringToUseForPosition.StartsWith("="))
                    {
                        stringToUseForPosition = "=" + stringToUseForPosition;
                    }
                    // The earlier entry is rewritten too, so every member of a tie shows the "="
                    // form.
                    _allSoloScores[i - 1].positionString = stringToUseForPosition;
                }
                else
                {
                    stringToUseForPosition = GetLocalisedString(i + 1);
                }
                _allSoloScores.Add(i, new SoloScoreEntryUI
                {
                    netId                = soloOrderedScores[i].netId,
                    positionString       = stringToUseForPosition,
                    position             = i,
                    points               = score,
                    isInDangerPosition   = i > lastQualifyScore
                });

                currentPlayerScore = score;
                
                // Remembers the score at the cut so the next pass can find ties that straddle it.
                if(i == lastQualifyScore)
                {
                    posScore = score;
                }
            }

            bool hasTie = false;
            foreach (KeyValuePair<int, SoloScoreEntryUI> soloScore in _allSoloScores)
            {
                // Entries below the cut that match the cut score become tie-eliminated rather than
                // in danger; with 10, 10, 3 the second entry is flagged this way.
                if(soloScore.Key > lastQualifyScore)
                {
                    if(posScore == soloScore.Value.points)
                    {
                        soloScore.Value.isInTieEliminatedPosition = true;
                        soloScore.Value.isInDangerPosition = false;
                        hasTie = true;
                    }
                }
            }

            // The cut entry itself joins the tie, so both sides of the straddling tie share the
            // flag.
            if(hasTie)
            {
                _allSoloScores[lastQualifyScore].isInDangerPosition = false;
                _allSoloScores[lastQualifyScore].isInTieEliminatedPosition = true;
            }
            
            return _allSoloScores;
        }

        /// <summary>
        /// Looks up the player's index in key order. It returns the input unchanged if the player
        /// is at index 0 or 1, is not found (-1), or the cached UI list has at most
        /// MaxNumberOfSoloScores entries. Otherwise it keeps entry 0, the player and up to two
        /// neighbours each side above index 0. A player at index 5 of 10 yields keys 0, 3, 4, 5, 6
        /// and 7.
        /// </summary>
        public SortedList<int, SoloScoreEntryUI> GetSoloScoresOrderedAroundLocalPlayer(SortedList<int, SoloScoreEntryUI> allSoloScores, MIVAREXNetID netId)
        {
            _playerFilterSoloScores.Clear();
            var playerPosition = -1;
            var index = 0;
            foreach (var playerData in allSoloScores)
            {
                if(playerData.Value.netId == netId)
                {
                    playerPosition = index;
                }
                index++;
            }

            if(playerPosition < MaxPositionReference || MaxNumberOfSoloScores >= _allSoloScores.Count)
            {
                return allSoloScores;
            }

            var lastPlayerGreaterPosition = 0;
            var lastPlayerSmallerPosition = 0;
            // Keys are indexes into the input, which GetAllSoloScoresForUI numbers 0 to n-1. The
            // early return keeps the player off key 0, so these two adds never collide.
            _playerFilterSoloScores.Add(playerPosition, allSoloScores[playerPosition]);
            _playerFilterSoloScores.Add(LastQualifyPosition, allSoloScores[LastQualifyPosition]);
            for (int i=playerPosition + 1; i < allSoloScores.Count && lastPlayerGreaterPosition < MaxPositionReference; i++)
            {
                _playerFilterSoloScores.Add(i, allSoloScores[i]);
                lastPlayerGreaterPosition++;
            }
            for (int i =playerPosition - 1; i > LastQualifyPosition && lastPlayerSmallerPosition < MaxPositionReference; i--)
            {
                _playerFilterSoloScores.Add(i, allSoloScores[i]);
                lastPlayerSmallerPosition++;
            }
            return _playerFilterSoloScores;
        }

        private string GetLocalisedString(int position)
        {
            // Position 3 looks up "squads_position_3".
            return _localisedStrings.GetString("squads_position_" + position.ToString());
        }

        public SoloScoreEntryUI GetSoloScoreEntryUI(MIVAREXNetID netId)
        {
            // Searches only the list from the last GetAllSoloScoresForUI call.
            foreach (KeyValuePair<int, SoloScoreEntryUI> soloScores in _allSoloScores)
            {
                if(soloScores.Value.netId == netId)
                {
                    return soloScores.Value;
                }
            }
            GDbg.DebugLogWarning($"[SoloScoreManager:GetSoloScoreEntryUI] - No scores for the netId:{netId}");
            return null;
        }

        public int CreatePlayer(NetworkPlayerDataCommon player)
        {
            GDbg.DebugLog($"[SoloScoreManager] CreatePlayer for objectNetID {player.objectNetID}");
            PlayerScore newPlayerScore = new PlayerScore();
            newPlayerScore.SetPlayer(player);
            _allPlayers.Add(player.objectNetID, newPlayerScore);

            // Returns the count minus one after adding. Rankings are not recomputed here, so the
            // new player's Ranking waits for the next score change.
            return _allPlayers.Count - 1;
        }

        public void CreatePlayers(IEnumerable<NetworkPlayerDataCommon> players)
        {
            GDbg.DebugLog("SoloScoreManager CreatePlayers");
            foreach (var player in players) 
                CreatePlayer(player);
        }
        
        public void Reset()
        {
            ClearAllPlayers();
        }

        public void AwardSoloPoints(MIVAREXNetID netId, int amount)
        {
            // Unknown ids are ignored with no event; the same holds for removal and setting.
            if(_allPlayers.TryGetValue(netId, out var score))
            {
                score.AwardPoints(amount);
                UpdateRankings();

                Broadcaster.Instance.Broadcast(new SetSoloScoreEvent(netId, score.Score, amount));
            }
        }

        public void RemoveSoloPoints(MIVAREXNetID netId, int amount)
        {
            if (_allPlayers.TryGetValue(netId, out var score))
            {
                score.RemovePoints(amount);
                UpdateRankings();
                
                Broadcaster.Instance.Broadcast(new SetSoloScoreEvent(netId, score.Score, -amount));
            }
        }

        public void SetSoloScore(MIVAREXNetID netId, int value)
        {
            if (_allPlayers.TryGetValue(netId, out var score))
            {
                // An unchanged value skips re-ranking and the event; setting 10 over 7 broadcasts
                // delta 3.
                if (score.Score == value) return;   // no changes
                int delta = value - score.Score;
                score.SetPoints(value);
                UpdateRankings();
                
                Broadcaster.Instance.Broadcast(new SetSoloScoreEvent(netId, value, delta));
            }
        }

        public int GetSoloScore(MIVAREXNetID netId)
        {
            if (_allPlayers.TryGetValue(netId, out var score))
            {
                return score.Score;
            }

            // Unknown ids read as 0, the same as a real zero score.
            return 0;
        }

        public NetworkPlayerDataCommon GetPlayerData(MIVAREXNetID netId)
        {
            if (_allPlayers.TryGetValue(netId, out var score))
            {
                return score.Player;
            }
            else
            {
                Debug.LogError("[SoloScoreManager] Player with MIVAREXNetID: " + netId.ToString() + " not found");
                return null;
            }
        }
        /// <summary>
        /// With no valid players, worstScore stays int.MaxValue and bestScore stays int.MinValue.
        /// </summary>
        public void GetBestAndWorstScores(IEnumerable<NetworkPlayerDataCommon> players, out int worstScore, out int bestScore)
        {
            worstScore  = int.MaxValue;
            bestScore   = int.MinValue;

            foreach (var player in players)
            {
                if (player == null || player.objectNetID.IsValid() == false) continue;

                var score   = GetSoloScore(player.objectNetID);

                worstScore  = Mathf.Min(worstScore, score);
                bestScore   = Mathf.Max(bestScore, score);
            }
        }

        /// <summary>
        /// Each entity is scored by its first valid player's score.
        /// </summary>
        public void GetBestAndWorstScores(IEnumerable<VsGroup.Entity> entities, out int worstScore, out int bestScore)
        {
            worstScore  = int.MaxValue;
            bestScore   = int.MinValue;

            foreach (var entity in entities)
            {
                if (entity.Players.Count == 0) continue;

                var player      = entity.GetFirstValidPlayer();

                if (player == null) continue;

                var score       = GetSoloScore(player.objectNetID);

                worstScore      = Mathf.Min(worstScore, score);
                bestScore       = Mathf.Max(bestScore, score);
            }
        }

        public int GetPlayerRanking(MIVAREXNetID netId)
        {
            if (_allPlayers.TryGetValue(netId, out var score))
            {
                return score.Ranking;
            }

            // Unknown ids return 0; UpdateRankings assigns real rankings starting at 1.
            return 0;
        }

        public struct SoloScore
        {
            public MIVAREXNetID netId;
            public int score;
        }

        public class SoloScoreEntryUI
        {
            public MIVAREXNetID netId;
            public string positionString;
            public int position;
            public int points;
            public bool isInDangerPosition;
            public bool isInTieEliminatedPosition;
        }
        
        /// <summary>
        /// Sorts by descending score, then ties by descending previous Ranking value: with equal
        /// scores, a player ranked 3 sorts ahead of one ranked 2.
        /// </summary>
        private int StableSoloScoreComparison(SoloScore x, SoloScore y)
        {
            int scoreComparison = y.score.CompareTo(x.score);
            if (scoreComparison != 0)
            {
                return scoreComparison;
            }

            PlayerScore yPlayer = _allPlayers[y.netId];
            PlayerScore xPlayer = _allPlayers[x.netId];
            return yPlayer.Ranking.CompareTo(xPlayer.Ranking);
        }

        /// <summary>
        /// Rebuilds the sorted list from every player and writes rankings 1 to n in that order.
        /// </summary>
        private void UpdateRankings()
        {
            _sortedSoloScores.Clear();

            foreach (var kvp in _allPlayers)
            {
                _sortedSoloScores.Add(new SoloScore { score = kvp.Value.Score, netId = kvp.Key });
            }

            _sortedSoloScores.Sort(StableSoloScoreComparison);

            for (int i = 0; i < _sortedSoloScores.Count; i++)
            {
                int playerRanking = i + 1;
                var playerScore = _sortedSoloScores[i];
                _allPlayers[playerScore.netId].Ranking = playerRanking;
            }
        }

        private void ClearAllPlayers()
        {
            _allPlayers.Clear();
            _sortedSoloScores.Clear();
            _allSoloScores.Clear();
            _playerFilterSoloScores.Clear();
        }

        /// <summary>
        /// Scores 9, 7, 7, 4, 0 with qualifiedAmount 2 set the cut at 7, so the first three
        /// qualify. Zero scores never qualify, even inside the top slots. qualifiedAmount must be
        /// between 1 and the player count, or the index throws.
        /// </summary>
        public List<MIVAREXNetID> GetWinners(int qualifiedAmount)
        {
            var winnersList = new List<MIVAREXNetID>();
            
            UpdateRankings();

            var lastQualifyScore = _sortedSoloScores[qualifiedAmount - 1].score;

            for (int i = 0; i < _sortedSoloScores.Count; i++)
            {
                if ((i < qualifiedAmount || _sortedSoloScores[i].score == lastQualifyScore)
                    // ignore 0 points players
                    && (_sortedSoloScores[i].score != 0))
                {
                    winnersList.Add(_sortedSoloScores[i].netId);
                }
            }

            return winnersList;
        }
    }
}
