/*
 * Contract for setting or removing a name callback and updating a party member's display name.
 */
using FG.Common;

namespace BrisaRa
{
	public interface IPartyNameManager
	{
		void SetUpdateNameCallback(PartyDetails.SetMemberNameDelegate setNameDelegate);

		void RemoveUpdateNameCallback();

		void TryUpdatePartyMemberDisplayName(IPartyMember member, string providedPlatformAccountId);
	}
}
