/*
 * Chooses the patterns for a match and starts every board. Init picks the small or large squad
 * config, collects the boards under the holder, caches the fanfare wait and builds the pattern
 * list; BeginGame then starts each board. PickPatterns counts how many rounds ask for each
 * difficulty and draws that many distinct random patterns of each difficulty. It shuffles them,
 * then walks the rounds in order, taking one pattern of each round's difficulty at a time. Boards
 * read PatternList, FanfareWait and FanfareDuration, so Init must run before BeginGame.
 */
using FG.Common;
using FG.Common.CMS;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace Levels.PixelPerfect
{
    // Manage round selection

    [System.Serializable]
    public class PixelPerfectConfig
    {
        public PixelPerfectPatternGroupScriptableObject PatternGroup;
        public Difficulty[] Rounds;
        /// <summary>
        /// Zero when Rounds was never assigned.
        /// </summary>
        public int NumRounds { get => Rounds?.Length ?? 0; }
    }

    public class PixelPerfectManager : GameSystem
    {
        private class DifficultyGroup
        {
            /// <summary>
            /// Starts at 1 because a group is only created by the first round that uses its
            /// difficulty.
            /// </summary>
            public int RequiredCount;
            public List<PixelPerfectPatternScriptableObject> PatternList;

            public DifficultyGroup()
            {
                RequiredCount = 1;
                PatternList = new List<PixelPerfectPatternScriptableObject>();
            }
        };

        [Header("Setup")]
        [SerializeField] private GameObject _boardHolder;
        [SerializeField] private PixelPerfectConfig _smallSquadConfig;
        [SerializeField] private PixelPerfectConfig _largeSquadConfig;

        /// <summary>
        /// Inclusive: Init uses the small config when the squad size is at most this value.
        /// </summary>
        [Tooltip("When the squad size exceeds this number the large config will be used."), SerializeField]
        private int _smallSquadPlayerLimit = 2;

        [Min(0), SerializeField]
        private float _fanfareDuration = 3;

        private List<BitString> _patternList;
        public List<BitString> PatternList { get => _patternList; }

        public WaitForSeconds FanfareWait;
        public float FanfareDuration { get => _fanfareDuration; }
        public int SmallSquadPlayerLimit { get => _smallSquadPlayerLimit; }

        private PixelPerfectConfig _config;

        private PixelPerfectBoard[] _boards;

        /// <summary>
        /// Example: rounds Easy, Easy, Hard give Easy a count of 2 and Hard a count of 1. Two
        /// distinct Easy patterns are drawn and shuffled, rounds 0 and 1 take them in turn, and
        /// round 2 takes the Hard one.
        /// </summary>
        private void PickPatterns()
        {
            Debug.Assert(_config.Rounds != null, $"No rounds. Check the {typeof(PixelPerfectManager)} in the scene and assign some values to the array in each config.");

            // Split the patterns in the group by difficulty
            Dictionary<Difficulty, List<PixelPerfectPatternScriptableObject>> patternByDifficultyDict = _config.PatternGroup.GeneratePatternsByDifficultyDict();

            // Work out how many of each difficulty we need
            Dictionary<Difficulty, DifficultyGroup> requiredCounts = new Dictionary<Difficulty, DifficultyGroup>();

            for (int i = 0; i < _config.Rounds.Length; i++)
            {
                if (!requiredCounts.ContainsKey(_config.Rounds[i]))
                    requiredCounts.Add(_config.Rounds[i], new DifficultyGroup());
                else
                    requiredCounts[_config.Rounds[i]].RequiredCount++;
            }

            // Generate the list of given difficulties
            foreach (Difficulty difficulty in requiredCounts.Keys)
            {
                // Check we have enough
                if (patternByDifficultyDict[difficulty].Count < requiredCounts[difficulty].RequiredCount)
                    Debug.LogError($"[PixelPerfect][Setup] Not enough patterns of difficulty \"{difficulty}\" in the pattern group \"{_config.PatternGroup}\" to fulfill the amount requested.");

                // Get a list of completely random, unique indexes for this difficulty
                int[] indexes = RandomUtils.GetRandomUniqueIntsInRange(requiredCounts[difficulty].RequiredCount, 0, patternByDifficultyDict[difficulty].Count - 1);

                // Build up our list of patterns from all the indexes
                foreach(int index in indexes)
                {
                    requiredCounts[difficulty].PatternList.Add(patternByDifficultyDict[difficulty][index]);
                }

                // Shuffle the new PatternList once it's all been built up, so the order is actually random now
                requiredCounts[difficulty].PatternList.Shuffle();
            }
            _patternList = new List<BitString>();
            // Finally build up the patterns in order of the rounds
            for (int i = 0; i < _config.NumRounds; i++)
            {
                // Each round takes the head of its difficulty's list and removes it, so two rounds
                // of one difficulty never share a pattern.
                List<PixelPerfectPatternScriptableObject> patterns = requiredCounts[_config.Rounds[i]].PatternList;

                // Grab the pattern
                BitString pattern = patterns[0].PatternID;

                GDbg.DebugLog($"[PixelPerfect][Setup] {typeof(PixelPerfectBoard)} has chosen pattern {patterns[0]} " +
                    $"with ID {patterns[0].PatternID} " +
                    $"and difficulty {patterns[0].Difficulty}");

                // Remove the first element of the total difficulty list
                patterns.RemoveAt(0);

                // Add this pattern to our patterns list
                _patternList.Add(pattern);
            }
        }

        #region Game System

        public void Init()
        {
            // The board picks its screen size with the same comparison in Start.
            _config = GameState.SquadSize <= _smallSquadPlayerLimit ? _smallSquadConfig : _largeSquadConfig;
            GDbg.DebugLog($"[PixelPerfect][Setup] Using squad size: {GameState.SquadSize}. Using pattern group: {_config.PatternGroup.name}");

            // Boards are found under the holder rather than registered, so only boards placed
            // beneath it are started.
            _boards = _boardHolder.GetComponentsInChildren<PixelPerfectBoard>();

            // Cached once so every board's PatternComplete state can yield the same wait object.
            FanfareWait = CoroutineUtils.WaitForSeconds.Get(_fanfareDuration);

            PickPatterns();
        }

        public void BeginGame()
        {
            foreach (PixelPerfectBoard board in _boards)
            {
                board.Begin();
            }
        }

        #endregion
    }
}
