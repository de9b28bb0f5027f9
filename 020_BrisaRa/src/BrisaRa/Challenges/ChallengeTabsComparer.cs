/*
 * Orders challenge groups by OrderPriority from highest to lowest, with null groups last. For
 * example, priorities 5 and 2 give 2 - 5 = -3, so the group with 5 comes first.
 */
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.Challenges;

namespace BrisaRa.Challenges
{
    public class ChallengeTabsComparer : IComparer<ChallengeGroupData>
    {
        public int Compare(ChallengeGroupData x, ChallengeGroupData y)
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

            return y.OrderPriority - x.OrderPriority;
        }
    }
}
