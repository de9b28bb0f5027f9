/*
 * Immutable holder for a crown count, the only input the player level view works from; Zero holds
 * 0.
 */
using FG.Common.CMS;

namespace BrisaRa.PlayerLevel.UI
{
    public readonly struct PlayerLevelData
    {
        public int CrownCount { get; }

        public PlayerLevelData(int crownCount)
        {
            CrownCount = crownCount;
        }
        
        
        public static PlayerLevelData Zero => new PlayerLevelData(0);
    }
}
