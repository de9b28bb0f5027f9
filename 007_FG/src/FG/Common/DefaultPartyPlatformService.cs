/*
 * Implements the party platform base as a service that never holds a party. Queries report no
 * party, no members, no leader and Unknown ids, setters and party operations do nothing, and data
 * getters hand back the caller's default. The one action with an outcome is SendInviteToPlayer,
 * which at once reports Success through the base class's invite-result event, so a listener still
 * gets an answer for each uiEventId. It opts in to the leader-changed event, so subscribing does
 * not throw, but nothing here raises it.
 */
using UnityEngine;

namespace FG.Common
{
	public class DefaultPartyPlatformService : PartyPlatformServiceBase
	{
		public override string PartyServiceId => "default";
		public override bool CrossplayFlagSetDuringPartyCreation => false;
		/// <summary>
		/// True lets code subscribe to OnLeaderChanged; with the base default of false, the base
		/// class throws NotImplementedException on subscription.
		/// </summary>
		protected override bool FiresLeaderChangedEvent => true;

		public override bool WasLaunchedWithInvite => false;
		public override bool IsWaitingForPartyCreation => false;
		public override bool IsRequestingJoinParty => false;
		public override string CurrentPartyId => null;
		public override bool IsRequestingLeaveParty => false;

		/// <summary>
		/// The base turns this tag into "DefaultPartyPlatformService.Base" for its log lines.
		/// </summary>
		public DefaultPartyPlatformService() : base(nameof(DefaultPartyPlatformService))
		{
			
		}

		public override void CreateParty(PartyService.CreatePartySource source)
		{
			// Not supported
		}
        
		public override void LeaveParty(PartyService.LeaveReason reason)
		{
			// Not supported
		}

		/// <summary>
		/// Reports every id as local, including the CrossPlatformMemberID.Unknown that
		/// GetLocalPlayerId and GetLeaderId return.
		/// </summary>
		public override bool IsLocalMember(CrossPlatformMemberID memberId)
		{
			return true;
		}

		public override bool IsInParty()
		{
			return false;
		}

		public override bool SetPartyJoinable(bool joinable)
		{
			return false;
		}


		public override bool IsPartyLeader(CrossPlatformMemberID memberId)
		{
			return false;
		}

		public override CrossPlatformMemberID GetLeaderId()
		{
			return CrossPlatformMemberID.Unknown;
		}

		public override void SetStringPartyData(string key, string value)
		{
			// Not supported
		}

		public override string GetStringPartyData(string key, string defaultValue = null)
		{
			// Not supported
			return defaultValue;
		}

		public override void SetIntPartyData(string key, int value)
		{
			// Not supported
		}

		public override int GetIntPartyData(string key, int defaultValue = -1)
		{
			// Not supported
			return defaultValue;
		}

		public override void SetBoolPartyData(string key, bool value) 
		{
			// Not supported
		}

		/// <summary>
		/// Returns false rather than null, so a caller checking HasValue sees a value even though
		/// nothing is stored.
		/// </summary>
		public override bool? GetBoolPartyData(string key) {
			// Not supported
			return false;
		}

		public override void SetStringPartyMemberData(string key, string value)
		{
			// Not supported
		}

		public override string GetStringPartyMemberData(CrossPlatformMemberID memberId, string key, string defaultValue = null)
		{
			// Not supported
			return defaultValue;
		}

		public override void SetIntPartyMemberData(string key, int value)
		{
			// Not supported
		}

		public override int GetIntPartyMemberData(CrossPlatformMemberID memberId, string key, int defaultValue = -1)
		{
			// Not supported
			return defaultValue;
		}

		/// <summary>
		/// Zero, in line with IsInParty being false; GetMemberIdByIndex returns Unknown for any
		/// index, out of range or not.
		/// </summary>
		public override int GetNumPartyMembers()
		{
			return 0;
		}

		public override CrossPlatformMemberID GetMemberIdByIndex(int index)
		{
			return CrossPlatformMemberID.Unknown;
		}

		public override void OnUpdate()
		{
			// Not supported
		}

		public override void Shutdown()
		{
			// Not supported
		}

		public override string GetFriendPersonaName(CrossPlatformMemberID memberId)
		{
			return "";
		}

		protected override void JoinLaunchInvite()
		{
			// Not supported
		}
		
		protected override void TriggerInviteFlowInternal()
		{
			// Not supported
		}
		
		public override void JoinPartyWithId(string partyId)
		{
			// Not supported
		}

		/// <summary>
		/// The userId, optionalCorePartyId and source arguments are ignored; if no handler is
		/// subscribed, the result goes nowhere.
		/// </summary>
		public override void SendInviteToPlayer(ulong uiEventId, CrossPlatformMemberID userId, string optionalCorePartyId = "", string source = "")
		{
            RaiseSendInviteToPlayerResult(uiEventId, CorePartyInviteHookService.Result.Success);
		}

		public override void SetPartyMaxSize(int newSize)
		{
			// Not supported
		}

		public override void KickMemberWithId(CrossPlatformMemberID userId)
		{
			// Not supported
		}

		public override bool IsPartyLeader()
		{
			return false;
		}

		public override CrossPlatformMemberID GetLocalPlayerId()
		{
			return CrossPlatformMemberID.Unknown;
		}
	}
}
