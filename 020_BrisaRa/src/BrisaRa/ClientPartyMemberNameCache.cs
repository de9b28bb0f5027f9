/*
 * Maps network ids to the platform names fetched from PartyStateManager for party members. Caching
 * a name overwrites any earlier entry for that id and returns the fetched name. The readers only
 * consult the map, and clearing empties it.
 */
using System.Collections.Generic;
using FG.Common;

namespace BrisaRa
{
    public class ClientPartyMemberNameCache : IPartyMemberNameCache
    {
        private Dictionary<string, string> _partyMembersNames = new Dictionary<string, string>(4);

        public void CachePartyMemberPlatformName(string networkId, CrossPlatformMemberID memberId, out string platformName)
        {
            platformName = PartyStateManager.Instance.GetFriendPersonaName(memberId);
            _partyMembersNames[networkId] = platformName;
        }

        public string GetPartyMemberPlatformName(string networkId)
        {
            // An unknown id leaves result at its default, so this returns null.
            _partyMembersNames.TryGetValue(networkId, out string result);
            return result;
        }

        public bool TryGetPartyMemberPlatformName(string networkId, out string name)
        {
            return _partyMembersNames.TryGetValue(networkId, out name);
        }

        /// <summary>
        /// This is true only once the id has been cached; party membership itself is not checked
        /// here.
        /// </summary>
        public bool IsPartyMemberAndHasCachedName(string networkId)
        {
            return _partyMembersNames.ContainsKey(networkId);
        }

        public void ClearPartyNames()
        {
            _partyMembersNames.Clear();
        }
    }
}
