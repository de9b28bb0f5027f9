using FG.Common.CMS;

namespace BrisaRa.PlayerLevel.UI
{
  public class PlayerLevelRewardViewModel : RewardViewModel
  {
    // Player level starts at rank 2 (named index == 0), so we should have it in consideration when show it to the player
    public string PlayerLevelRankText => (PlayerLevelRank + 2).ToString();
    public int PlayerLevelRank { get; private set; } = 1;

    public void SetPlayerLevelReward(PlayerLevelTier playerLevelTier)
    {
      PlayerLevelRank = playerLevelTier.PlayerLevelIndex;
      RaisePropertyChanged(nameof(PlayerLevelRankText));
      // Null-conditional, so a tier with no level data or reward passes null contents to
      // SetReward.
      SetReward(playerLevelTier.PlayerLevelData?.Reward?.Contents);
    }
  }
}
