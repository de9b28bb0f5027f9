/*
 * Maps a crown count to the next player level in an ordered list.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	[CMSGroup("player_levels", false)]
	public class PlayerLevelsSchema : CMSDataGroup
	{
		[CMSField("player_levels")]
		public PlayerLevelCollection[] PlayerLevels { get; private set; }


		public bool TryGetPlayerLevelProgress(int crownCounts, out PlayerLevelTier playerLevel)
		{
			for (int i = 0; i < PlayerLevels.Length; i++)
			{
				PlayerLevelCollection playerLevelCollection = PlayerLevels[i];
				// Picks the first level not yet reached, or else the last level. With UnlocksAt
				// values 5, 10 and 20, a count of 7 gives index 1 beginning at 5, and a count of
				// 25 gives index 2 beginning at 10.
				if (playerLevelCollection.UnlocksAt > crownCounts || i == PlayerLevels.Length - 1)
				{
					playerLevel = new PlayerLevelTier()
					{
						PlayerLevelIndex = i,
						PlayerLevelData = playerLevelCollection,
						BeginsAt = i <= 0 ? 0 : PlayerLevels[i - 1].UnlocksAt
					};

					return true;
				}
			}

			// Reached only when the level list is empty.
			playerLevel = PlayerLevelTier.Empty;
			return false;
		}
	}
}
