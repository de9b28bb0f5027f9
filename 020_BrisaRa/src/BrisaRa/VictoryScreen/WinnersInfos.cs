using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa.VictoryScreen
{
    /// <summary>
    /// The players on the victory stage, in the order they were added (the winner first), with the
    /// name tag layout for the squad size: squads and team games use the layout at squad size - 1,
    /// everything else the solo layout at 0 (a size past the last layout uses the last one).
    /// </summary>
    public class WinnersInfos
    {
        private readonly List<WinnerInfo> _winners = new List<WinnerInfo>();
        private readonly NameplateConfig _nameplateConfig;

        public WinnersInfos(uint squadSize, NameplateConfig[] nameplateConfigs, bool isSquad)
        {
            if (nameplateConfigs == null || nameplateConfigs.Length == 0)
            {
                return;
            }

            int index = isSquad && squadSize > 0 ? (int)squadSize - 1 : 0;
            _nameplateConfig = nameplateConfigs[Mathf.Min(index, nameplateConfigs.Length - 1)];
        }

        /// <summary>
        /// The player takes the layout's name tag at nameplateIndex; an index the layout does not
        /// have leaves the player without one.
        /// </summary>
        public WinnerInfo AddWinner(PlayerMetadata playerMetadata, NetworkPlayerDataClient networkPlayerDataClient, Animator animator, int nameplateIndex, Transform spawnTransform, bool isTheWinnerOfTheSquad)
        {
            NameTagViewModel[] nameTags = _nameplateConfig?.NameTags;
            NameTagViewModel nameTag = nameTags != null && nameplateIndex >= 0 && nameplateIndex < nameTags.Length ? nameTags[nameplateIndex] : null;

            var winnerInfo = new WinnerInfo(playerMetadata, networkPlayerDataClient, animator, nameTag, spawnTransform, isTheWinnerOfTheSquad);
            _winners.Add(winnerInfo);
            return winnerInfo;
        }

        public List<WinnerInfo> GetWinnersInfo()
        {
            return _winners;
        }

        public WinnerInfo GetFirstWinner()
        {
            return _winners.Count > 0 ? _winners[0] : null;
        }
    }
}
