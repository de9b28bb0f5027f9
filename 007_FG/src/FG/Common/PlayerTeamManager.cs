/*
 * Keeps teams in an indexed list, each team with its members and a score, and ranks them. Team ids
 * follow creation order, and lookups scan every team while asserting that a player sits in at most
 * one. Each score change through AwardTeamPoints, RemoveTeamPoints or SetTeamScore runs
 * UpdateRankings. That rebuilds _sortedTeamScores highest first, writes ranks back onto the teams
 * and flags the teams in danger of elimination. The ranking and danger queries only read that
 * cached state.
 */
using Events;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace FG.Common
{
    internal class PlayerTeam
    {
        /// <summary>
        /// Members hands out this same list, so any caller that shuffles or edits it changes the
        /// team itself.
        /// </summary>
        private readonly List<NetworkPlayerDataCommon> _members = new List<NetworkPlayerDataCommon>(100);

        internal List<NetworkPlayerDataCommon> Members => _members;
        public int Score { get; private set; } = 0;
        public int Ranking { get; internal set; } = 1;

        public int Size => _members.Count;

        internal void AddPlayer(NetworkPlayerDataCommon player) => _members.Add(player);
        internal void RemovePlayer(NetworkPlayerDataCommon player) => _members.Remove(player);
        internal bool ContainsPlayer(NetworkPlayerDataCommon player) => _members.Contains(player);
        public void RemoveAllPlayers() => _members.Clear();

        internal void AwardPoints(int amount)
        {
            Score += amount;
            CheckForNegativeScore();
        }

        internal void RemovePoints(int amount)
        {
            Score -= amount;
            CheckForNegativeScore();
        }

        internal void SetPoints(int value)
        {
            Score = value;
            CheckForNegativeScore();
        }

        /// <summary>
        /// Clamping makes removal lossy: a score of 3 minus 5 becomes 0, and awarding 5 afterwards
        /// gives 5, not 3.
        /// </summary>
        internal void CheckForNegativeScore()
        {
            if (Score < 0)
            {
                Score = 0;
            }
        }
    }

    public class PlayerTeamManager
    {
        public const int NoTeam = -1;
        public const int MaxTeams = 4;

        /// <summary>
        /// GetTeamScores returns this reused buffer and overwrites its contents on each call, so
        /// copy it to keep a snapshot.
        /// </summary>
        private List<int> _teamScores = new List<int>(MaxTeams);
        /// <summary>
        /// Only UpdateRankings fills this list. It stays empty until the first score change and is
        /// not refreshed when teams are created or cleared.
        /// </summary>
        private List<TeamScore> _sortedTeamScores = new List<TeamScore>(MaxTeams);
        public struct SetTeamScoreEvent : IEvent
        {
            public int teamId;
            public int score;

            public SetTeamScoreEvent(int teamId, int value)
            {
                this.teamId = teamId;
                score = value;
            }
        }

        public struct TeamScore
        {
            public int teamId;
            public int score;
            public bool isInDanger;
        }

        /// <summary>
        /// A team's id is its index here. Teams are only appended or all cleared, so ids stay
        /// stable until Reset.
        /// </summary>
        private readonly List<PlayerTeam> _allTeams = new List<PlayerTeam>(MaxTeams);

        /// <summary>
        /// Returns the amount of teams which have been created.
        /// (May or may not have participating players)
        /// </summary>
        public int TeamCount => _allTeams.Count;

        public List<TeamScore> GetSortedTeamScores()
        {
            return _sortedTeamScores;
        }

        public List<int> GetTeamScores()
        {
            _teamScores.Clear();
            foreach (var team in _allTeams)
            {
                _teamScores.Add(team.Score);
            }
            return _teamScores;
        }

        /// <summary>
        /// Clears the output list. For each team it then shuffles the team's own member list in
        /// place and takes the first amountPerTeam members. A smaller team contributes all its
        /// members and logs a warning. For example, teams of 5 and 2 with amountPerTeam 3 yield 3 +
        /// 2 = 5 players.
        /// </summary>
        public void GetRandomMembersFromEachTeam(int amountPerTeam, List<NetworkPlayerDataCommon> listToPopulate)
        {
            listToPopulate.Clear();
            for (int teamIndex = 0; teamIndex < _allTeams.Count; teamIndex++)
            {
                var team = _allTeams[teamIndex];
                var teamMembers = team.Members;
                int teamSize = teamMembers.Count;

                // Make sure we're iterating through a freshly shuffled list so it's semi-random.
                teamMembers.Shuffle();
                if (teamSize >= amountPerTeam)
                {
                    for (int i = 0; i < amountPerTeam; i++)
                    {
                        listToPopulate.Add(teamMembers[i]);
                    }
                }
                else
                {
                    Debug.LogWarning($"[PlayerTeamManager] Unable to select {amountPerTeam} members from team {teamIndex}, as there were only {teamSize} members.");
                    listToPopulate.AddRange(teamMembers);
                }
            }
        }

        /// <summary>
        /// Returns int.MaxValue when no teams exist.
        /// </summary>
        public int SmallestTeamSize
        {
            get
            {
                int size = int.MaxValue;
                for (int i = 0; i < _allTeams.Count; i++)
                {
                    PlayerTeam team = _allTeams[i];
                    if (team.Size < size) size = team.Size;
                }
                return size;
            }
        }

        /// <summary>
        /// The strict comparison keeps the lowest index on ties, so sizes 3, 2, 2 give team 1.
        /// Returns NoTeam when there are no teams.
        /// </summary>
        public int SmallestTeam
        {
            get
            {
                int team = NoTeam;
                int size = int.MaxValue;
                for (int i = 0; i < _allTeams.Count; i++)
                {
                    PlayerTeam playerTeam = _allTeams[i];
                    if (playerTeam.Size < size)
                    {
                        size = playerTeam.Size;
                        team = i;
                    }
                }

                return team;
            }
        }

        /// <summary>
        /// The first pass finds the minimum score and the second counts the teams that have it, so
        /// scores 4, 1, 1, 7 give 2. Returns 0 when there are no teams.
        /// </summary>
        public int NumTeamsWithLowestScore
        {
            get
            {
                int lowestScore = int.MaxValue;
                for (int i = 0; i < TeamCount; i++)
                {
                    lowestScore = Mathf.Min(lowestScore, GetTeamScore(i));
                }

                int numTeamsWithLowestScore = 0;
                for (int i = 0; i < TeamCount; i++)
                {
                    if (lowestScore == GetTeamScore(i))
                    {
                        ++numTeamsWithLowestScore;
                    }
                }
                return numTeamsWithLowestScore;
            }
        }

        /// <summary>
        /// Fills the caller's list with the index of every team whose size equals the minimum and
        /// returns how many there are: sizes 3, 2, 2 give [1, 2] and 2. The in modifier only stops
        /// the reference being reassigned; the list itself is still cleared and filled.
        /// </summary>
        public int SmallestTeams(in List<int> smallestTeams)
        {
            smallestTeams.Clear();
            int smallestTeamSize = SmallestTeamSize;
            for (int i = 0; i < _allTeams.Count; i++)
            {
                PlayerTeam team = _allTeams[i];
                if (team.Size <= smallestTeamSize)
                {
                    smallestTeams.Add(i);
                }
            }

            return smallestTeams.Count;
        }

        public void GetBestAndWorstScoreTeamScores(out int worstScore, out int bestScore)
        {
            worstScore = int.MaxValue;
            bestScore = int.MinValue;
            for (int i = 0; i < TeamCount; i++)
            {
                int score = GetTeamScore(i);
                worstScore = Mathf.Min(worstScore, score);
                bestScore = Mathf.Max(bestScore, score);
            }

        }

        /// <summary>
        /// Returns the new team's id, which is its index. The team does not appear in
        /// _sortedTeamScores until the next score change.
        /// </summary>
        public int CreateTeam()
        {
            PlayerTeam newTeam = new PlayerTeam();
            _allTeams.Add(newTeam);
            return _allTeams.Count - 1;
        }

        public void CreateTeams(int numTeams)
        {
            Debug.Log($"[PlayerTeamManager] Creating {numTeams} teams.");

            for (int teamIndex = 0; teamIndex < numTeams; teamIndex++)
            {
                CreateTeam();
            }
        }

        /// <summary>
        /// teamId must be an existing index, or the list indexer throws. This does not set the
        /// player's TeamID; callers keep that in step, as AssignBotToTeam and SwitchTeamColours do.
        /// </summary>
        public void AssignPlayerToTeam(NetworkPlayerDataCommon player, int teamId)
        {
            GDbg.assert(FindTeamForPlayer(player) == NoTeam);
            PlayerTeam team = _allTeams[teamId];
            team.AddPlayer(player);
            GDbg.assert(FindTeamForPlayer(player) == teamId);
        }

        /// <summary>
        /// Picks the team with the fewest members, lowest index on ties, so bots even out team
        /// sizes. Both reads of SmallestTeam return the same team because nothing changes in
        /// between.
        /// </summary>
        public void AssignBotToTeam(NetworkPlayerDataCommon botPlayerData)
        {
            botPlayerData.TeamID = SmallestTeam;
            AssignPlayerToTeam(botPlayerData, SmallestTeam);
        }

        /// <summary>
        /// Throws KeyNotFoundException when the player is in no team.
        /// </summary>
        public void RemovePlayerFromTeam(NetworkPlayerDataCommon player)
        {
            GDbg.assert(FindTeamForPlayer(player) != NoTeam);
            int teamId = FindTeamForPlayer(player);
            if (teamId == NoTeam)
            {
                throw new KeyNotFoundException("Player was not in a team, but we tried to remove them");
            }
            PlayerTeam team = _allTeams[teamId];
            team.RemovePlayer(player);
            GDbg.assert(FindTeamForPlayer(player) == NoTeam);
        }

        /// <summary>
        /// Removal must come first, because AssignPlayerToTeam asserts that the player is in no
        /// team. Updating TeamID is left to the caller.
        /// </summary>
        public void MovePlayerToNewTeam(NetworkPlayerDataCommon player, int newTeamId)
        {
            GDbg.assert(FindTeamForPlayer(player) != NoTeam);

            RemovePlayerFromTeam(player);
            AssignPlayerToTeam(player, newTeamId);

            GDbg.assert(FindTeamForPlayer(player) == newTeamId);
        }

        /// <summary>
        /// Scans every team's members in order and returns the first team that contains the player.
        /// </summary>
        public int FindTeamForPlayer(NetworkPlayerDataCommon player)
        {
            for (int teamIndex = 0; teamIndex < _allTeams.Count; teamIndex++)
            {
                PlayerTeam team = _allTeams[teamIndex];
                if (team.ContainsPlayer(player))
                {
                    // We've finally found the team the player is in!
                    return teamIndex;
                }
            }
            return NoTeam;
        }

        /// <summary>
        /// Builds a shuffled permutation of team ids, then moves each listed participant from its
        /// TeamID to the mapped team and updates TeamID to match. With three teams shuffled to [2,
        /// 0, 1], team 0 goes to 2, team 1 to 0 and team 2 to 1. Every participant's TeamID must be
        /// a valid id that matches its actual team. Scores stay with the team index, not with the
        /// players who moved.
        /// </summary>
        public void SwitchTeamColours(IEnumerable<NetworkPlayerDataCommon> participants)
        {
            int[] newTeamIndices = new int[TeamCount];
            for (int i = 0; i < TeamCount; i++)
            {
                newTeamIndices[i] = i;
            }
            newTeamIndices.Shuffle();

            foreach (NetworkPlayerDataCommon participant in participants)
            {
                int oldTeamId = participant.TeamID;
                int newTeamId = newTeamIndices[oldTeamId];

                GDbg.assert(FindTeamForPlayer(participant) == oldTeamId, "Player TeamID wasn't set correctly!");

                MovePlayerToNewTeam(participant, newTeamId);
                participant.TeamID = newTeamId;
            }
        }

        /// <summary>
        /// Returns the live member list, not a copy.
        /// </summary>
        public List<NetworkPlayerDataCommon> PlayersInTeam(int teamId)
        {
            return _allTeams[teamId].Members;
        }

        public int TeamSize(int teamId)
        {
            return _allTeams[teamId].Size;
        }

        /// <summary>
        /// Unlike TeamSize, this counts only members that have a valid network id and are
        /// participants.
        /// </summary>
        public int CurrentTeamSize(int teamId)
        {
            int size = 0;
            if (_allTeams[teamId].Members != null)
            {
                for (int i = 0; i < _allTeams[teamId].Members.Count; i++)
                {
                    if (_allTeams[teamId].Members[i].objectNetID != null && _allTeams[teamId].Members[i].objectNetID != MIVAREXNetID.Invalid && _allTeams[teamId].Members[i].isParticipant)
                    {
                        size++;
                    }
                }
            }
            return size;
        }

        /// <summary>
        /// Two players with no team count as not on the same team.
        /// </summary>
        public bool AreOnSameTeam(NetworkPlayerDataCommon player1, NetworkPlayerDataCommon player2)
        {
            return FindTeamForPlayer(player1) != NoTeam && FindTeamForPlayer(player1) == FindTeamForPlayer(player2);
        }

        /// <summary>
        /// Drops every team, so TeamCount becomes 0. _sortedTeamScores keeps its last contents
        /// until the next score change.
        /// </summary>
        public void Reset()
        {
            ClearAllTeams();
        }

        /// <summary>
        /// Only compares against NoTeam, so any other value counts as a team, in range or not.
        /// </summary>
        public static bool IsTeamOutfit(int teamId)
        {
            return (teamId != NoTeam);
        }

        public void LogTeamAssignments()
        {
        }

        /// <summary>
        /// The team clamps its score at zero, then all rankings are rebuilt. Unlike SetTeamScore,
        /// this broadcasts no event.
        /// </summary>
        public void AwardTeamPoints(int teamId, int amount)
        {
            GDbg.assert(teamId < _allTeams.Count, "Invalid team ID, cannot award points.");
            _allTeams[teamId].AwardPoints(amount);
            UpdateRankings();
        }

        public void RemoveTeamPoints(int teamId, int amount)
        {
            GDbg.assert(teamId < _allTeams.Count, "Invalid team ID, cannot remove points.");
            _allTeams[teamId].RemovePoints(amount);
            UpdateRankings();
        }

        /// <summary>
        /// Returns early when the score is unchanged, so neither the ranking rebuild nor the
        /// SetTeamScoreEvent happens.
        /// </summary>
        public void SetTeamScore(int teamId, int value)
        {
            GDbg.assert(teamId < _allTeams.Count, "Invalid team ID, cannot update points.");
            if (_allTeams[teamId].Score == value)
                return;

            _allTeams[teamId].SetPoints(value);
            UpdateRankings();

            SetTeamScoreEvent ev = new SetTeamScoreEvent(teamId, value);
            Broadcaster.Instance.Broadcast(ev);
        }

        public int GetTeamScore(int teamId)
        {
            GDbg.assert(teamId < _allTeams.Count, "Invalid team ID, cannot get team score.");
            return _allTeams[teamId].Score;
        }

        /// <summary>
        /// Every team holds rank 1 until UpdateRankings first runs.
        /// </summary>
        public int GetTeamRanking(int teamId)
        {
            return _allTeams[teamId].Ranking;
        }

        /// <summary>
        /// Counts the teams flagged by the last UpdateRankings. Overtime is needed when a tie makes
        /// flagged teams outnumber the required eliminations, or when none are flagged, as before
        /// any score change. Sorted scores 5, 3, 3 with one elimination flag both 3s, giving 2 &gt;
        /// 1 and overtime. Scores 5, 4, 3 flag only the 3 and need no overtime.
        /// </summary>
        public bool RequireOvertime(int requiredTeamEliminations)
        {
            int teamsInDanger = 0;
            foreach (TeamScore team in _sortedTeamScores)
            {
                if (team.isInDanger)
                {
                    ++teamsInDanger;
                }
            }

            return teamsInDanger > requiredTeamEliminations || teamsInDanger == 0;
        }

        /// <summary>
        /// List.Find returns a default TeamScore when the id is absent, so an unknown team reads as
        /// not in danger.
        /// </summary>
        public bool IsCurrentTeamInDanger(int teamId)
        {
            return _sortedTeamScores.Find(team => team.teamId == teamId).isInDanger;
        }

        /// <summary>
        /// Expects more teams than requiredTeamEliminations, so that safeTeamIndex is valid; the
        /// team at that index has the lowest surviving score. Walking up from the last-ranked team,
        /// any team below that score is flagged and counted. A team tied with it is flagged while
        /// fewer than requiredTeamEliminations teams have been counted. Ties are not counted, so
        /// every team in the tie is flagged together.
        /// </summary>
        public void UpdateTeamsInDanger(int requiredTeamEliminations)
        {
            int noDangerTeamsRequired = _sortedTeamScores.Count - requiredTeamEliminations;
            int safeTeamIndex = noDangerTeamsRequired - 1;
            int safeTeamScore = _sortedTeamScores[safeTeamIndex].score;
            int teamsInDanger = 0;
            for (int numTeamsSearched = _sortedTeamScores.Count - 1; numTeamsSearched >= 0; numTeamsSearched--)
            {
                bool isInDanger = false;
                if (_sortedTeamScores[numTeamsSearched].score < safeTeamScore)
                {
                    isInDanger = true;
                    ++teamsInDanger;
                }
                else if (_sortedTeamScores[numTeamsSearched].score == safeTeamScore)
                {
                    if(teamsInDanger < requiredTeamEliminations)
                    {
                        isInDanger = true;
                    }
                }

                // TeamScore is a struct and the list indexer returns a copy, so the whole entry is
                // replaced instead of setting isInDanger in place.
                _sortedTeamScores[numTeamsSearched] = new TeamScore
                {
                    score = _sortedTeamScores[numTeamsSearched].score,
                    teamId = _sortedTeamScores[numTeamsSearched].teamId,
                    isInDanger = isInDanger
                };
            }
        }

        /// <summary>
        /// Sorts highest score first. List.Sort is not stable, so ties fall back to the previous
        /// Ranking to keep tied teams in their earlier order.
        /// </summary>
        private int StableTeamScoreComparison(TeamScore x, TeamScore y)
        {
            int scoreComparison = y.score.CompareTo(x.score);

            // If scores are the same, sort based on ranking to retain order sent from server.
            if (scoreComparison != 0)
            {
                return scoreComparison;
            }
            else
            {
                return _allTeams[x.teamId].Ranking.CompareTo(_allTeams[y.teamId].Ranking);
            }
        }

        /// <summary>
        /// Sorting happens before ranks are written, so tie-breaks use the previous ranks. For
        /// example, scores 2, 5, 5 with earlier ranks 1, 2, 3 give team 1 rank 1, team 2 rank 2 and
        /// team 0 rank 3.
        /// </summary>
        private void UpdateRankings()
        {
            _sortedTeamScores.Clear();
            for (int i = 0; i < _allTeams.Count; i++)
            {
                PlayerTeam team = _allTeams[i];
                _sortedTeamScores.Add(new TeamScore
                {
                    score = team.Score,
                    teamId = i,
                    isInDanger = false
                });
            }

            _sortedTeamScores.Sort(StableTeamScoreComparison);

            for (int i = 0; i < _sortedTeamScores.Count; i++)
            {
                int ranking = i + 1;
                TeamScore team = _sortedTeamScores[i];
                _allTeams[team.teamId].Ranking = ranking;
            }

            // Max(1, ...) makes at least one elimination count even when the option is 0 or
            // negative.
            UpdateTeamsInDanger(Mathf.Max(1, NetworkGameData.currentGameOptions_.RequiredTeamEliminations));
        }

        /// <summary>
        /// Member lists are cleared before the teams are dropped, so lists returned earlier by
        /// PlayersInTeam end up empty too.
        /// </summary>
        private void ClearAllTeams()
        {
            foreach (PlayerTeam team in _allTeams)
            {
                team.RemoveAllPlayers();
            }
            _allTeams.Clear();
        }
    }
}
