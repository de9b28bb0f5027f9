/*
 * Caches party members' platform names by network ID. Caching also returns the name through an out
 * parameter.
 */
namespace FG.Common
{
	public interface IPartyMemberNameCache
	{
		void CachePartyMemberPlatformName(string networkId, CrossPlatformMemberID memberId, out string platformName);

		string GetPartyMemberPlatformName(string networkId);

		bool TryGetPartyMemberPlatformName(string networkId, out string name);

		bool IsPartyMemberAndHasCachedName(string networkId);

		void ClearPartyNames();
	}
}
