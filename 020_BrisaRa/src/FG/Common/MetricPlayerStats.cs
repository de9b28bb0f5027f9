/*
 * Holds a player's metric totals as public mutable fields with no methods, so any code holding the
 * instance reads and writes the same state directly. Numeric totals start at zero and keyed
 * tallies start as empty dictionaries.
 */
using System.Collections.Generic;

namespace FG.Common
{
	public class MetricPlayerStats
	{
        public float _fallTime = 0f;
        public float _fallDistance = 0f;
        public float _moveTime = 0f;
        public float _moveDistance = 0f;
        public float _diveTime = 0f;
        public float _diveDistance = 0f;
        public float _timeInvisible = 0f;
        public float _slideTime = 0f;
        public float _slideDistance = 0f;
        public int _playerGrabbedCount = 0;
        public int _playerHuggedCount = 0;
        public int _playerTailStolenCount = 0;
        public int _playersInfectedCount = 0;
        public int _playerGrabbedOtherTeamCount = 0;
        public int _playerRespawnCount = 0;
        /// <summary>
        /// Unlike the float times above, these time values are whole integers.
        /// </summary>
        public int _qualifyTime = 0;
        public int _teamGoalsScored = 0;
        public int _hoopsDivedThrough = 0;
        public int _timeSurvived = 0;
        /// <summary>
        /// Starts at -1 rather than 0, so its initial value stays distinguishable from a recorded
        /// zero.
        /// </summary>
        public int _timeAttackTime = -1;
        public int _playerManualRestartCount = 0;
        public int _playerRoundSoloScore = 0;
        public int _playerRoundTeamScore = 0;
        public bool _fellInSlime = false;
        /// <summary>
        /// Each dictionary is created empty for every instance, so instances never share tallies. A
        /// key is missing until something adds it, and the plain indexer throws
        /// KeyNotFoundException for a missing key, so readers need TryGetValue or ContainsKey.
        /// </summary>
        public Dictionary<string, int> _playerHitMetric = new Dictionary<string, int>();
        public Dictionary<string, int> _collectables = new Dictionary<string, int>();
        public Dictionary< LiveOps.Challenges.CarryType, float> _carryTimes = new Dictionary<LiveOps.Challenges.CarryType, float>();
        public Dictionary< LiveOps.Challenges.CarryType, float> _carryDistances = new Dictionary<LiveOps.Challenges.CarryType, float>();
        public Dictionary< LiveOps.Challenges.CarryType, int> _carryThrows = new Dictionary<LiveOps.Challenges.CarryType, int>();
        public Dictionary< LiveOps.Challenges.ExplosionType, int> _playerHitByExplosionMetric = new Dictionary<LiveOps.Challenges.ExplosionType, int>();
        /// <summary>
        /// System.Tuple compares by its items, so two separately created tuples with the same carry
        /// type and action state map to one count.
        /// </summary>
        public Dictionary<System.Tuple< LiveOps.Challenges.CarryType, CMS.PlayerActionStateType>, int> _wormholeStateMetric = new Dictionary<System.Tuple<LiveOps.Challenges.CarryType, CMS.PlayerActionStateType>, int>();
        public Dictionary< LiveOps.TimeAttack.TimeAttackDifficulty, int> _timeAttackItemCollectedMetric = new Dictionary<LiveOps.TimeAttack.TimeAttackDifficulty, int>();
        public Dictionary< LiveOps.Challenges.ButtonType, int> _buttonPressMetric = new Dictionary<LiveOps.Challenges.ButtonType, int>();
        public Dictionary< CMS.PlayerActionStateType, int> _hitTopSpeedMetric = new Dictionary<CMS.PlayerActionStateType, int>();
        /// <summary>
        /// Stays None until something assigns a carry type.
        /// </summary>
        public LiveOps.Challenges.CarryType _qualifiedCarryType = LiveOps.Challenges.CarryType.None;
    }
}
