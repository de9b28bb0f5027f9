/*
 * Level lookup result holding the index, the level data and the starting value.
 */
namespace FG.Common.CMS
{
	public struct PlayerLevelTier
	{
		private static readonly PlayerLevelTier _empty = new PlayerLevelTier();

		public static PlayerLevelTier Empty => _empty;
		
		public int PlayerLevelIndex { get; set; }
		public PlayerLevelCollection PlayerLevelData { get; set; }
		public int BeginsAt { get; set; }

		/// <summary>
		/// Falls back to 0 when no level data is set, as in Empty.
		/// </summary>
		public int UnlocksAt => PlayerLevelData?.UnlocksAt ?? 0;
	}
}
