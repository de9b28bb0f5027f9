/*
 * Orders challenges for GetTopChallenges, with nulls last and incomplete challenges before
 * completed ones. Completed challenges that have a CompletedAt time come before those without,
 * newest first. Incomplete ones go by completion fraction, highest first, then by EndDate,
 * earliest first, with a missing EndDate last.
 */
using System;
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.Challenges;

namespace BrisaRa.Challenges
{
    public class MainMenuComparer : IComparer<ChallengeData>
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

            if (x.IsCompleted && y.IsCompleted)
            {
                if (!x.CompletedAt.HasValue && !y.CompletedAt.HasValue)
                {
                    return 0;
                }

                if (!x.CompletedAt.HasValue)
                {
                    return 1;
                }

                if (!y.CompletedAt.HasValue)
                {
                    return -1;
                }

                // Negating CompareTo reverses the order, so a later completion time sorts ahead of
                // an earlier one.
                return -x.CompletedAt.Value.CompareTo(y.CompletedAt.Value);
            }

            // Negated below so that 0.75 (3 of 4) sorts ahead of 0.5 (1 of 2).
            int comparePercentage = x.GetCompletionPercentage().CompareTo(y.GetCompletionPercentage());

            if (comparePercentage != 0)
            {
                return -comparePercentage;
            }

            if (!x.EndDate.HasValue && !y.EndDate.HasValue)
            {
                return 0;
            }

            if (!x.EndDate.HasValue)
            {
                return 1;
            }

            if (!y.EndDate.HasValue)
            {
                return -1;
            }

            return x.EndDate.Value.CompareTo(y.EndDate.Value);
        }
    }
}
