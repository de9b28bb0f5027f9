namespace FG.Common
{
	public static class FGConstants
	{
		/// <summary>
		/// Team ids as the client stores them; None is the -1 a player without a team has
		/// (ClientGameManager.LocalPlayerTeamId starts there and is compared with -1 elsewhere).
		/// </summary>
		public enum TeamColours
		{
			None = -1,
		}
	}
}
