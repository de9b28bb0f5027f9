/*
 * Defines the contract that each platform party integration fills in. It declares abstract queries
 * and operations for party state, party and member key/value data, membership and invites, plus
 * events that subclasses fire through the protected Raise helpers. Subclasses pass a logging tag
 * to the constructor. Setup stores two delegates that subclasses can consult for the crossplay
 * setting and for whether joining is allowed. TryToJoinLaunchInvite and TriggerInviteFlow are
 * public entry points that route into subclass hooks, the first only when WasLaunchedWithInvite is
 * true.
 */
using System;
using System.Collections.Generic;
using static FG.Common.PlatformServices;
using UnityEngine;

namespace FG.Common
{
	public abstract class PartyPlatformServiceBase : IService
	{
		// Const properties
		public abstract string PartyServiceId { get; }
		public abstract bool CrossplayFlagSetDuringPartyCreation { get; }

		// Events
		public event PartyService.PartyCreated OnPartyCreated;
		/// <summary>
		/// C# lets only this class invoke these events, so subclasses fire them through the
		/// protected Raise helpers further down.
		/// </summary>
		public event PartyService.PartyJoined OnPartyJoined;
		public event PartyService.PartyLeft OnPartyLeft;
		public event PartyService.CreatePartyFailed OnCreatePartyError;
		public event PartyService.JoinPartyFailed OnPartyJoinError;
		public event PartyService.PartyDataUpdated OnPartyDataUpdated;
		public event PartyService.RemoteMemberLoginStateUpdated OnPlayerJoinedOrLeft;
		public event PartyService.RemoteMemberDataUpdated OnRemoteMemberDataUpdated;
		public event PartyService.LeaderChanged OnLeaderChanged
		{
			add
			{
				// Subscribing throws NotImplementedException unless FiresLeaderChangedEvent is
				// true; removing a handler never throws, even if it was never added.
				if(FiresLeaderChangedEvent)
				{
					_onLeaderChanged += value;
				}
				else
				{
					throw new NotImplementedException($"[{_classLoggingTag}] The OnLeaderChanged event is not added yet on this implementation");
				}
			}
			remove => _onLeaderChanged -= value;
		}
		public event PartyService.InvitationAccepted OnInvitationAccepted;
		public event PartyService.InvitationReceived OnInvitationReceived;
        public event PartyService.PartyCreatedRequestedByUser OnPartyCreatedRequestedByUser;
        public event PartyService.SendInviteResultCallback OnSendInviteToPlayerResult; 
		/// <summary>
		/// Backing delegate for OnLeaderChanged; an event with custom accessors can't be invoked by
		/// name, so RaiseLeaderChanged calls this field directly.
		/// </summary>
		event PartyService.LeaderChanged _onLeaderChanged;

		// Properties
		public abstract bool WasLaunchedWithInvite { get; }
		public abstract string CurrentPartyId { get; }
		public abstract bool IsWaitingForPartyCreation { get; }
		public abstract bool IsRequestingJoinParty { get; }
		public abstract bool IsRequestingLeaveParty { get; }
		/// <summary>
		/// Defaults to false, so OnLeaderChanged subscriptions throw unless a subclass overrides
		/// this.
		/// </summary>
		protected virtual bool FiresLeaderChangedEvent => false;
		public virtual bool CanTriggerInviteFlowBeforePartyCreated => false;
        public PartyService.MemberGameState? LocalMemberGameState { get; private set; }
		protected bool HasCatapultConnection
		{
			get
			{
				var connection = Catapult.Network.Gateway.CatapultGatewayConnection.Instance;
				// A missing gateway singleton counts as not connected; otherwise only the
				// Connected state gives true.
				return connection != null && connection.CurrentState == Catapult.Network.Gateway.CatapultGatewayConnection.State.Connected;
			}
		}

		/// <summary>
		/// Starts at PartyService.MaxPartySize (4); it is protected, so subclasses can read and
		/// change it.
		/// </summary>
		protected int _currentMaxPartySize = PartyService.MaxPartySize;

		// Members
		string _classLoggingTag;
		// Services
		protected PartyService.IsCrossplayMatchmakingEnabled _crossplayMatchmakingEnabledDelegate;
		protected PartyService.CanJoinParty			 	   _canJoinPartyDelegate;

		// Constructor

		protected PartyPlatformServiceBase(string classLoggingTag)
		{
			// Appends ".Base", e.g. "DefaultPartyPlatformService" logs as
			// [DefaultPartyPlatformService.Base].
			_classLoggingTag = $"{classLoggingTag}.Base";
		}

		/// <summary>
		/// Each call overwrites the delegates stored by an earlier call; a null argument is stored
		/// as given.
		/// </summary>
		public virtual void Setup(PartyService.IsCrossplayMatchmakingEnabled crossplayMatchmakingEnabledDelegate, PartyService.CanJoinParty canJoinPartyDelegate)
		{
			_crossplayMatchmakingEnabledDelegate = crossplayMatchmakingEnabledDelegate;
			_canJoinPartyDelegate = canJoinPartyDelegate;
		}

		// Operations
		public abstract void CreateParty(PartyService.CreatePartySource source);
		public abstract void LeaveParty(PartyService.LeaveReason reason);
        public abstract bool IsLocalMember(CrossPlatformMemberID memberId);
		public abstract CrossPlatformMemberID GetLocalPlayerId();
		public abstract bool IsPartyLeader();
		public abstract bool IsPartyLeader(CrossPlatformMemberID memberId);
		public abstract CrossPlatformMemberID GetLeaderId();
		public abstract bool IsInParty();
		public abstract bool SetPartyJoinable(bool joinable);
		public abstract void SetStringPartyData(string key, string value);
		public abstract void SetIntPartyData(string key, int value);
		public abstract void SetBoolPartyData(string key, bool value);
		public abstract string GetStringPartyData(string key, string defaultValue = null);
		public abstract int GetIntPartyData(string key, int defaultValue = -1);
		public abstract bool? GetBoolPartyData(string key);
		public abstract void SetStringPartyMemberData(string key, string value);
		public abstract void SetIntPartyMemberData(string key, int value);
		public abstract int GetIntPartyMemberData(CrossPlatformMemberID memberId, string key, int defaultValue = -1);
		public abstract string GetStringPartyMemberData(CrossPlatformMemberID memberId, string key, string defaultValue = null);
		public abstract int GetNumPartyMembers();
		public abstract CrossPlatformMemberID GetMemberIdByIndex(int index);
		public abstract void OnUpdate();
		public abstract void Shutdown();

		public abstract string GetFriendPersonaName(CrossPlatformMemberID memberId);
		public abstract void JoinPartyWithId(string partyId);
		public abstract void SendInviteToPlayer(ulong uiEventId, CrossPlatformMemberID userId, string optionalCorePartyId = "", string source = "");
		public abstract void SetPartyMaxSize(int newSize);
		public abstract void KickMemberWithId(CrossPlatformMemberID userId);
		/// <summary>
		/// Checks neither IsInParty nor CanTriggerInviteFlowBeforePartyCreated; any such gating is
		/// left to the caller or to the subclass hook.
		/// </summary>
		public void TriggerInviteFlow() => TriggerInviteFlowInternal();
		/// <summary>
		/// True only means that JoinLaunchInvite was called, not that the join succeeded; false
		/// means no join was attempted.
		/// </summary>
		public bool TryToJoinLaunchInvite()
		{
			if (!WasLaunchedWithInvite)
			{
				Debug.Log($"[{_classLoggingTag}] Game was not launched with an invite");
				return false;
			}

			Debug.Log($"[{_classLoggingTag}] Game was launched with an invite");
			JoinLaunchInvite();
			return true;
		}

		// Each implementation can be launched with an invitation.
		protected abstract void JoinLaunchInvite();
		protected abstract void TriggerInviteFlowInternal();
		
		protected void RaiseSendInviteToPlayerResult(ulong uiEventId, CorePartyInviteHookService.Result result) => OnSendInviteToPlayerResult?.Invoke(uiEventId, result);
		/// <summary>
		/// Maps true to Success and false to Failure; both overloads do nothing when there are no
		/// subscribers.
		/// </summary>
		protected void RaiseSendInviteToPlayerResult(ulong uiEventId, bool succeeded) => OnSendInviteToPlayerResult?.Invoke(uiEventId, succeeded ? CorePartyInviteHookService.Result.Success : CorePartyInviteHookService.Result.Failure);
		// Raising events
		protected virtual void Reset(string reason) => Debug.Log($"[{_classLoggingTag}] Reset, reason: {reason}");

		protected void RaisePartyCreated(PartyService.CreatePartySource source) => OnPartyCreated?.Invoke(source);
		protected void RaisePartyJoined() => OnPartyJoined?.Invoke();
		/// <summary>
		/// Logs before invoking, so the reason is recorded even when nobody listens.
		/// </summary>
		protected void RaisePartyLeft(PartyService.LeaveReason reason)
		{
			Debug.Log($"[{_classLoggingTag}] RaisePartyLeft, reason: {reason}");
			OnPartyLeft?.Invoke(reason);
		}
		protected void RaiseCreatePartyError(PartyService.CreatePartySource source, PartyService.CreateFailedReason reason, string error, ErrorPopupInfo errorInfo = null) => OnCreatePartyError?.Invoke(source, reason, error, errorInfo);
		/// <summary>
		/// Like RaisePartyLeft, it logs first; errorInfo defaults to null for callers without popup
		/// details.
		/// </summary>
		protected void RaiseJoinPartyError(PartyService.JoinFailedReason reason, string error, ErrorPopupInfo errorInfo = null)
		{
			Debug.Log($"[{_classLoggingTag}] RaiseJoinPartyError, reason: {reason}");
			OnPartyJoinError?.Invoke(reason, error, errorInfo);
		}

		protected void RaiseInvitationAccepted(string optionalCorePartyId = "") => OnInvitationAccepted?.Invoke(optionalCorePartyId);
		protected void RaiseInvitationReceived(CrossPlatformMemberID invitationSenderMemberID) => OnInvitationReceived?.Invoke(invitationSenderMemberID);

		protected void RaisePartyDataUpdated() => OnPartyDataUpdated?.Invoke();
		protected void RaiseRemoteMemberLoginStateUpdated(CrossPlatformMemberID memberId, PartyService.RemoteMemberLoginState state) => OnPlayerJoinedOrLeft?.Invoke(memberId, state);
		protected void RaiseRemoteMemberDataUpdated(CrossPlatformMemberID memberId) => OnRemoteMemberDataUpdated?.Invoke(memberId);
		/// <summary>
		/// If FiresLeaderChangedEvent is false, every add threw, the field stays null and this call
		/// does nothing.
		/// </summary>
		protected void RaiseLeaderChanged(CrossPlatformMemberID newLeaderId) => _onLeaderChanged?.Invoke(newLeaderId);


		/// <summary>
		/// By default CanSendInvite is the same as IsInParty, so on DefaultPartyPlatformService it
		/// is false even though its SendInviteToPlayer reports Success.
		/// </summary>
		public virtual bool CanSendInvite()
		{
			return IsInParty();
		}

		/// <summary>
		/// Empty hook; subclasses override it to react when a member joins the core party.
		/// </summary>
		public virtual void OnCorePartyMemberJoined(IPartyMember partyMember)
		{
			
		}

		/// <summary>
		/// Empty hook; it receives the core party's current member list for subclasses that need
		/// it.
		/// </summary>
		public virtual void OnNotifyExistingCorePartyMembers(List<IPartyMember> partyMembers)
		{
			
		}
	}
}
