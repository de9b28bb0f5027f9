namespace FG.Common
{
	/// <summary>
	/// Localisation keys of the CMS strings the in-game banners show; each key is its member's name, as the banner
	/// screens' own default keys ("round_over", "qualified", "eliminated", "winner") are.
	/// </summary>
	public static class FGCMSLangKeys
	{
		public const string round_over = nameof(round_over);
		public const string timeattack_time_up = nameof(timeattack_time_up);
		public const string qualified = nameof(qualified);
		public const string eliminated = nameof(eliminated);
		public const string winner = nameof(winner);
	}
}
