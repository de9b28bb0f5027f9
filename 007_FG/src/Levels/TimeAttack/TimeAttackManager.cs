/*
 * Tracks per-player time-attack stats keyed by remoteId and keeps a best-lap leaderboard, acting
 * only when the game rules select the time-attack mode. Players are registered in
 * OnParticipantAdded and dropped in OnParticipantRemoved. Each update from TryRegisterTime goes to
 * that player's stats object, and UpdateRankings then rebuilds SortedScores and writes a 1-based
 * Ranking back into every stats object. Update ticks every stats object with the frame delta while
 * the game is playing, and Init hands the current round's spawn data to the item manager.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using Levels.Progression;
using LiveOps.TimeAttack;
using MIVAREX.Utility;

namespace Levels.TimeAttack
{
    public class TimeAttackManager : GameSystem
    {
        [UnityEngine.SerializeField]
        protected CheckpointManager _checkpointManager;
        public CheckpointManager CheckpointManager => _checkpointManager;
        [UnityEngine.SerializeField]
        protected TimeAttackItemManager _timeAttackItemManager;
        public TimeAttackItemManager TimeAttackItemManager => _timeAttackItemManager;

        /// <summary>
        /// Both this dictionary and the sorted list are pre-sized for _MaxPlayers entries; more
        /// players still fit, because the capacity only sets the starting size.
        /// </summary>
        private readonly Dictionary<uint, TimeAttackPlayerStats> _allPlayers = new Dictionary<uint, TimeAttackPlayerStats>(_MaxPlayers);
        public Dictionary<uint, TimeAttackPlayerStats> PlayerScores => _allPlayers;

        private readonly List<TimeAttackTimes> _sortedTimeAttackTimes = new List<TimeAttackTimes>(_MaxPlayers);
        public List<TimeAttackTimes> SortedScores => _sortedTimeAttackTimes;

        private const int _MaxPlayers = 60;
        private const float _ZeroTimePrecisionThreshold = 0.001f;

        /// <summary>
        /// Treats anything within 0.001 of zero as zero, so 0.0004 or -0.0009 count as zero and
        /// 0.002 does not.
        /// </summary>
        public static bool IsTimeZero(float time)
        {
            return Math.Abs(time) < _ZeroTimePrecisionThreshold;
        }

        public override void Init(MIVAREXNetObjectManager netObjectManager, EntityVsGroupManager entityVsGroupManager, GameRules gameRules, CommonConfig commonConfig)
        {
            base.Init(netObjectManager, entityVsGroupManager, gameRules, commonConfig);
            if (gameRules.IsTimeAttackGameMode)
            {
                // The round is looked up by the round id from the current game options, and its
                // TimeAttackSpawns are passed on to the item manager.
                CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out Round round);
                if (_timeAttackItemManager != null)
                {
                    _timeAttackItemManager.Init(round.TimeAttackSpawns);
                }
                else
                {
                    MIVAREX.Utility.GDbg.DebugLogError("Attempting to load a time attack game mode but can not find the TimeAttackItemManager.");
                }
            }
        }
        public virtual void Update()
        {
            // Stats are ticked only while the game state exists and is playing in time-attack
            // mode, so no time is added before the start or after the end.
            if (GameState == null || !GameState.IsGamePlaying || !_gameRules.IsTimeAttackGameMode)
            {
                return;
            }
            
            foreach (var pair in PlayerScores)
            {
                pair.Value.Update(UnityEngine.Time.deltaTime);
            }
        }
        public void TryRegisterTime(uint remoteId,
            TimeAttackLapState lapState,
            TimeAttackUpdateType updateType,
            ushort lapIndex,
            float[] elapsedTimes,
            float[] deductions,
            float pauseTime,
            bool isFocused)
        {
            if (!_gameRules.IsTimeAttackGameMode)
            {
                return;
            }
            
            // An update for an unknown remoteId is ignored, but the rankings are still rebuilt.
            if (_allPlayers.TryGetValue(remoteId, out TimeAttackPlayerStats playerStat))
            {
                playerStat.RegisterTimeUpdate(lapState, updateType, lapIndex, elapsedTimes, deductions, pauseTime, isFocused);
            }
            
            UpdateRankings();
        }
        public void OnParticipantAdded(uint remoteId, FallGuysCharacterController fgcc, Action<uint, TimeAttackLapState, TimeAttackUpdateType, ushort, float[], float[], float> action)
        {
            if(!_gameRules.IsTimeAttackGameMode)
            {
                return;
            }
            
            GDbg.DebugLog($"[{nameof(TimeAttackManager)}] OnParticipantAdded for remoteId {remoteId}");
            // Dictionary.Add throws if the remoteId is already registered, so each participant
            // must be added only once. Grabbing is disabled for every time-attack participant.
            _allPlayers.Add(remoteId, new TimeAttackPlayerStats(remoteId, action));
            fgcc.DisablePlayerGrab();
        }
        public void OnParticipantRemoved(uint remoteId)
        {
            if (!_gameRules.IsTimeAttackGameMode)
            {
                return;
            }

            GDbg.DebugLog($"[{nameof(TimeAttackManager)}] OnParticipantRemoved for remoteId {remoteId}");
            if (_allPlayers.ContainsKey(remoteId))
            {
                _allPlayers.Remove(remoteId);
            }
            else
            {
                GDbg.DebugLogError($"[{nameof(TimeAttackManager)}] Could not find remoteId {remoteId}");
            }

            // Rankings are rebuilt even when the id was not found, so the ranks of the remaining
            // players close up over the gap.
            UpdateRankings();
        }

        public TimeAttackPlayerStats GetPlayerStats(uint remoteId)
        {
            if (_allPlayers.TryGetValue(remoteId, out TimeAttackPlayerStats playerStat))
            {
                return playerStat;
            }
            return null;
        }
        public float? GetTimeAttackTime(uint remoteId)
        {
            TimeAttackPlayerStats playerStat = GetPlayerStats(remoteId);
            if (playerStat != null)
            {
                // The best lap may be null; callers get that null, the same as for an unknown
                // player.
                return playerStat.GetBestLapTime;
            }
            return null;
        }
        public int GetPlayerRanking(uint remoteId)
        {
            TimeAttackPlayerStats playerStat = GetPlayerStats(remoteId);
            if (playerStat != null)
            {
                return playerStat.Ranking;
            }
            // A result of 0 means the player is not registered, since real ranks start at 1.
            return 0;
        }
        public TimeAttackDifficulty GetTimeAttackItemDifficulty(float value)
        {
            if (_timeAttackItemManager != null)
            {
                return _timeAttackItemManager.GetItemDifficulty(value);
            }

            // Without an item manager every value counts as Easy.
            return TimeAttackDifficulty.Easy;
        }

        /// <summary>
        /// Orders by best lap time, ascending, with a null time treated as float.MaxValue so that
        /// players without a lap sort last. Equal times fall back to each player's previous
        /// Ranking. For example, two players on 30.5 who held ranks 3 and 5 keep that order, which
        /// gives a fixed result even though List.Sort does not keep the order of equal items.
        /// </summary>
        private int StableTimeAttackTimeComparison(TimeAttackTimes x, TimeAttackTimes y)
        {
            float xScore = x.time ?? float.MaxValue;
            float yScore = y.time ?? float.MaxValue;

            int resultA = xScore.CompareTo(yScore);
            if (resultA != 0)
            {
                return resultA;
            }

            // The lookup is indexed, so both remoteIds must still be present in PlayerScores. Each
            // entry is built from that dictionary in UpdateRankings.
            var dictA = PlayerScores[y.remoteId];
            var dictB = PlayerScores[x.remoteId];
            
            return dictB.Ranking.CompareTo(dictA.Ranking);
        }

        /// <summary>
        /// Rebuilds the list from scratch, sorts it and assigns ranks by position. For example,
        /// best laps of 42.1, none and 39.8 get ranks 2, 3 and 1 in that order.
        /// </summary>
        public void UpdateRankings()
        {
            _sortedTimeAttackTimes.Clear();

            foreach (var pair in PlayerScores)
            {
                _sortedTimeAttackTimes.Add(new TimeAttackTimes
                {
                    time = pair.Value.GetBestLapTime,
                    remoteId = pair.Key
                });
            }
            _sortedTimeAttackTimes.Sort(StableTimeAttackTimeComparison);
            for (int index = 0; index < _sortedTimeAttackTimes.Count; index++)
            {
                int ranking = index + 1;
                TimeAttackTimes times = _sortedTimeAttackTimes[index];
                PlayerScores[times.remoteId].Ranking = ranking;
            }
        }
    }
}
