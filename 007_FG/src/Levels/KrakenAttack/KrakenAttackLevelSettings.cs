/*
 * Holds the designer-tuned data for the kraken level: how starting tile health depends on player
 * count, the tentacle cap, the opening and closing curves, the timings shared by every phase, and
 * an array with one entry per phase. The manager reads this asset through read-only properties to
 * build its phase schedule once, and every raft is handed the same asset.
 */
using UnityEngine;

namespace Levels.KrakenAttack
{
    [CreateAssetMenu(fileName = "KrakenAttackLevelSettings", menuName = "Scriptable Objects/Levels/Kraken Attack/Level Settings")]
    public class KrakenAttackLevelSettings : ScriptableObject
    {
        [System.Serializable]
        public class PhaseData
        {
            /// <summary>
            /// Number of rafts picked in this phase; CreatePhase asserts that at least this many
            /// raft indices exist, or one more when the previous phase's last raft must be skipped.
            /// </summary>
            public int RaftsToPivot;
            /// <summary>
            /// When false, the raft picked last in the previous phase is skipped during this
            /// phase's selection.
            /// </summary>
            public bool CanUseLastRaft;
            public Vector2 PivotOffsetRange;  // X = min delay | Y = max delay
            /// <summary>
            /// X and Y bound a random extra delay that is added to the phase's end time.
            /// </summary>
            public Vector2 EndDelayRange;
        }

        /// <summary>
        /// If there are X or fewer players, assign color 'Red' (meaning full health) to the tiles. If there are Y or fewer -> 'Orange'. Else -> 'Green'.
        /// </summary>
        [System.Serializable]
        public struct StartingTileHealthBrackets
        {
            public int RedIfNumPlayersOrLess;
            public int OrangeIfNumPlayersOrLess;
        }
        
        /// <summary>
        /// With these defaults, up to 5 players gives health 2, 6 to 10 players gives 1, and more
        /// than 10 gives 0.
        /// </summary>
        [SerializeField] private StartingTileHealthBrackets _startingTileHealthBrackets = new()
        {
            RedIfNumPlayersOrLess = 5,
            OrangeIfNumPlayersOrLess = 10
        };
        
        /// <summary>
        /// Compared on the server against active plus pending tentacles before another one is
        /// allowed.
        /// </summary>
        [SerializeField] private float _maxTentacleCount;
        [SerializeField] private AnimationCurve _openingCurve;
        [SerializeField] private AnimationCurve _closingCurve;
        
        [SerializeField] private float _initialDelay;
        [SerializeField] private float _openingTransitionTime;
        [SerializeField] private float _closingTransitionTime;
        [SerializeField] private float _initialWaitTime;
        [SerializeField] private float _pivotedWaitTime;
        [SerializeField] private float _endWaitTime;
        [SerializeField] private PhaseData[] _phases;

        public StartingTileHealthBrackets StartingTileHealth => _startingTileHealthBrackets;
        public float MaxTentacleCount => _maxTentacleCount;
        public AnimationCurve OpeningCurve => _openingCurve;
        public AnimationCurve ClosingCurve => _closingCurve;
        
        public float InitialDelay => _initialDelay;
        public float OpeningTransitionTime => _openingTransitionTime;
        public float ClosingTransitionTime => _closingTransitionTime;
        public float InitialWaitTime => _initialWaitTime;
        public float PivotedWaitTime => _pivotedWaitTime;
        public float EndWaitTime => _endWaitTime;
        public PhaseData[] Phases => _phases;
    }
}
