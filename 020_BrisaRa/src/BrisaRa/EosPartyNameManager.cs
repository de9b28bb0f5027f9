/*
 * Resolves a party member's display name by requesting account info for members whose name status
 * is Unset, then reports the outcome through a caller-supplied delegate. The delegate must be
 * registered with SetUpdateNameCallback before a request completes, because both result handlers
 * invoke it directly. Results arrive asynchronously through a UniRx subscription.
 */
using System;
using FG.Common;
using UniRx;

namespace BrisaRa
{
	using static PartyDetails;

	public class EosPartyNameManager : IPartyNameManager
	{
		private SetMemberNameDelegate _setNameDelegate;

		public void SetUpdateNameCallback(SetMemberNameDelegate setNameDelegate)
		{
			_setNameDelegate = setNameDelegate;
		}

		public void RemoveUpdateNameCallback()
		{
			_setNameDelegate = null;
		}

		public void TryUpdatePartyMemberDisplayName(IPartyMember member, string providedPlatformAccountId)
		{
			switch (member.NameStatus)
			{
				case PartyDisplayNameStatus.Unset:
					// Only Unset starts a request. This method never changes NameStatus itself, so
					// the delegate's handling of Set or Failed is what stops repeat requests.
					PlatformAccountInfoService.RequestUserInfo(member, (CrossPlatformMemberID)providedPlatformAccountId)
						.Subscribe(info => HandleRequestUserInfoSucceeded(member, info), exception => HandleRequestUserInfoFailed(member, exception));
					break;
				case PartyDisplayNameStatus.Waiting:
				case PartyDisplayNameStatus.Set:
				case PartyDisplayNameStatus.Failed:
					// Nothing to do here, but they have been handled. Only break to not trigger the warning.
					break;
				default:
					UnityEngine.Debug.LogWarning($"[{nameof(EosPartyNameManager)}] Unhandled name status: {member.NameStatus.ToString()}");
					break;
			}
		}

		private void HandleRequestUserInfoSucceeded(IPartyMember member, PlatformAccountInfoService.AccountInfo info)
		{
			_setNameDelegate(member, PartyDisplayNameStatus.Set, info.DisplayName);
		}

		private void HandleRequestUserInfoFailed(IPartyMember member, System.Exception exception)
		{
			// The exception is discarded. Reporting Failed with a null name still lets the member
			// count as displayable through CanDisplayInMenu.
			_setNameDelegate(member, PartyDisplayNameStatus.Failed, null);
		}
	}
}
