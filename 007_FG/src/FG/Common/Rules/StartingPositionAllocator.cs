/*
 * Hands out starting positions in Ranking order: callers Add every position, call SortByRanking,
 * optionally ShuffleWithinRankings to randomise order among equal rankings, then call
 * AllocateNextPosition once per player. Allocation walks the list and cycles back to the start
 * after the last entry, while recording the highest index handed out. GetRandomPosition uses that
 * index to limit UtilityList.Choice to positions ranked no worse than the furthest one allocated
 * so far.
 */
using System;
using System.Collections.Generic;

using MIVAREX.Utility;

using UnityEngine;

using Random = System.Random;

namespace FG.Common.Rules
{
    internal class StartingPositionAllocator
    {
        internal void Add(MultiplayerStartingPosition multiplayerStartingPosition)
        {
            _positions.Add(multiplayerStartingPosition);
        }

        internal void SortByRanking()
        {
            _positions.Sort((x, y) => x.Ranking.CompareTo(y.Ranking));
        }

        internal void ShuffleWithinRankings()
        {
            // Needs a sorted, non-empty list so equal rankings are adjacent. Example: rankings
            // 1,1,2,3,3 shuffle the index runs 0–2, 2–3 and 3–5, where each end is one past its
            // run.
            int rankingToShuffle = _positions[0].Ranking;
            int startIndex = 0, endIndex = 0;
            while (true)
            {
                while (endIndex < _positions.Count && _positions[endIndex].Ranking == rankingToShuffle)
                {
                    ++endIndex;
                }

                UtilityList.PartialShuffle(_positions, startIndex, endIndex);

                if(endIndex == _positions.Count)
                {
                    break;
                }

                startIndex = endIndex;
                rankingToShuffle = _positions[startIndex].Ranking;
            }
        }

        internal MultiplayerStartingPosition AllocateNextPosition()
        {
            // -1 marks that the previous call gave out the last entry; with three positions, the
            // fourth call logs this warning and returns index 0 again.
            if (_nextPlayerStartingPositionIndex == -1)
            {
                // We are basically just stacking characters. That is, we don't give anyone the same position as (try to waste as little spawn location as possible).
                Debug.LogWarning("[StartingPositionAllocator] We've wrapped around on the number of Multiplayer Starting Positions! You should probably define more!");
                _nextPlayerStartingPositionIndex = 0;
            }

            var result = _positions[_nextPlayerStartingPositionIndex];
            _maxPlayerStartingPositionIndex = Mathf.Max(_maxPlayerStartingPositionIndex, _nextPlayerStartingPositionIndex);
            if (++_nextPlayerStartingPositionIndex >= _positions.Count)
                _nextPlayerStartingPositionIndex = -1;

            result.IsAssigned = true;

            return result;
        }

        internal MultiplayerStartingPosition GetRandomPosition()
        {
            int rankingUpperBound = FindRankingUpperBound(_maxPlayerStartingPositionIndex);

            return UtilityList.Choice(_positions, rankingUpperBound);
        }

        private int FindRankingUpperBound(int numParticipantsOnTeam)
        {
            int resultIndex = -1;
            // Example: rankings 1,1,2,2,3 with furthest index 2 give ranking 2 and return index 3,
            // the last position of that ranking. With an empty list this branch is skipped and -1
            // is returned.
            if (numParticipantsOnTeam < _positions.Count)
            {
                int indexOfLastPlayer = Mathf.Min(numParticipantsOnTeam, _positions.Count - 1);
                int rankingOfLastPlayer = _positions[indexOfLastPlayer].Ranking;
                for (int i = 0; i < _positions.Count; i++)
                {
                    var nextPosition = _positions[i];
                    if (nextPosition.Ranking <= rankingOfLastPlayer)
                    {
                        resultIndex = i;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                resultIndex = _positions.Count - 1;
            }

            return resultIndex;
        }

        private readonly List<MultiplayerStartingPosition> _positions = new List<MultiplayerStartingPosition>(200);
        private int _nextPlayerStartingPositionIndex = 0;
        private int _maxPlayerStartingPositionIndex = 0;
    }
}
