/*
 * Orders challenges with nulls last and incomplete before completed. Next comes higher Priority,
 * and on equal Priority, higher RarityLevel. This matches the LINQ order
 * GetChallengesByChallengeList builds when sortByCompletion is set.
 */
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.Challenges;

namespace BrisaRa.Challenges
{
    public class ChallengesScreenComparer : IComparer<ChallengeData>
    {
        public int Compare(ChallengeData x, ChallengeData y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            if (x == null)
            {
                return 1;
            }

            if (y == null)
            {
                return -1;
            }

            if (x.IsCompleted && !y.IsCompleted)
            {
                return 1;
            }

            if (!x.IsCompleted && y.IsCompleted)
            {
                return -1;
            }

            if (x.Priority == y.Priority)
            {
                return y.RarityLevel - x.RarityLevel;
            }

            return y.Priority - x.Priority;
        }
    }
}
