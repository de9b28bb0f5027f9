/*
 * Declares the name-type enum and a service that stores player details under string keys, grouped
 * by name source. Entries can be cleared per source.
 */
namespace FG.Common
{
	public enum PlayerNameType
	{
		PlayerGeneratedName,
		PlatformAccountName
	}
	
	public interface IPlayerDetailsService
	{
		void Update();
		/// <summary>
		/// Returns a string, whereas AddOrUpdatePlayerWithKey takes its key from the caller. In
		/// both, networkId defaults to null.
		/// </summary>
		string AddOrUpdatePlayer(PlayerDetailsService.NameSource nameSource, string platformId, string platformAccountName, string generatedName, bool isLocalPlayer, string networkId = null);
		void AddOrUpdatePlayerWithKey(string key, PlayerDetailsService.NameSource nameSource, string platformId, string platformAccountName, string generatedName, bool isLocalPlayer, string networkId = null);
		bool ContainsPlayerWithKey(string key);
		bool TryGetPlayerDetails(string key, out PlayerDetailsService.PlayerDetails playerDetails, bool warnIfNotFound = true);
		void ClearEntries(PlayerDetailsService.NameSource source);
	}
}
