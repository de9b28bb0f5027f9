/*
 * Pairs a CMS level collection with its 1-based rank position. Both values are set once by the
 * constructor and cannot be changed from outside.
 */
using FG.Common.CMS;

namespace BrisaRa
{
    public class CrownRankRewardData
    {
        public PlayerLevelCollection LevelCollection { get; private set; }
        public int CrownRankLevelRequired { get; private set; }

        public CrownRankRewardData(int crownRankLevelRequired, PlayerLevelCollection playerLevelCollection)
        {
            CrownRankLevelRequired = crownRankLevelRequired;
            LevelCollection = playerLevelCollection;
        }
    }
}
