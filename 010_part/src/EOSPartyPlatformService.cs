/*
 * Runs party management on Epic Online Services lobbies. Creating, joining, leaving and inviting
 * go through EOSLobby helper calls, and their asynchronous results come back to handler methods
 * here, which update the single tracked lobby instance and raise the base class's party events.
 * The _requesting flags mark an outstanding create, join or leave request and hold back new
 * requests until the matching callback clears them. A join that arrives while in another lobby, or
 * while joining is not allowed yet, is parked in _cachedLobbyId and _cachedLobbyInvite and resumed
 * after the leave completes or through JoinLaunchInvite. Party and member attribute writes are
 * batched, and OnUpdate applies them once they are 0.5 seconds old. Setup must run first: the
 * first transition to logged in then subscribes to invite and lobby notifications, which Shutdown
 * removes again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Epic.OnlineServices;
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.Lobby;
using Events;
using FG.Common;
using BrisaRa;
using Rennelor.Logging;
using MIVAREX.Utility;
using PlayEveryWare.EpicOnlineServices;

public class EOSPartyPlatformService : PartyPlatformServiceBase
{
    /// <summary>
    /// When the region code is empty the bucket id is a random integer from 0 to 9 as text, because
    /// the int overload of UnityEngine.Random.Range excludes its upper bound.
    /// </summary>
    private const int NumFallbackBucketIds = 10;
    /// <summary>
    /// Seconds a cached modification batch waits, measured from its TimeStamp against
    /// UnityEngine.Time.time, before OnUpdate applies it.
    /// </summary>
    private const float _cachedLobbyModificationInterval = 0.5f;
    private const int _minimumPartySize = 2;
    /// <summary>
    /// Extra LeaveParty attempts allowed after Canceled or TimedOut results, counted in
    /// _currentCanceledLeavePartyRetries; with 3 a leave is tried at most four times before
    /// OnLobbyLeft gives up.
    /// </summary>
    private const int CanceledLeavePartyMaxRetries = 3;

    /// <summary>
    /// Built on first use by RetrieveCurrentUser, which throws while EOSManagerFG.UserID is null or
    /// invalid, so reading Value before login fails.
    /// </summary>
    private LazyNoExceptionCaching<EOSLobbyMemberId> _currentUser;
    /// <summary>
    /// The one lobby treated as the current party; null outside a party, and IsInParty also
    /// requires IsValid.
    /// </summary>
    private EOSLobby.LobbyInstance _instance;
    /// <summary>
    /// Pending lobby attribute changes, filled by EOSLobby.SetLobbyData through a ref argument and
    /// applied then set to null by ProcessCachedPartyModifications; the member batch below follows
    /// the same pattern.
    /// </summary>
    private EOSCachedLobbyModifications _cachedPartyModifications;
    private EOSCachedLobbyModifications _cachedLobbyMemberModifications;

    /// <summary>
    /// A join waiting for the current lobby to be left or for JoinLaunchInvite; when both are set
    /// OnLobbyLeft uses the invite rather than the id.
    /// </summary>
    private EOSLobby.LobbyInvite _cachedLobbyInvite = null;
    private string _cachedLobbyId = null;
    /// <summary>
    /// Known invites keyed by invite id: added when received or when an unknown one is accepted,
    /// removed on successful accept or on reject, and their Details released in Shutdown.
    /// </summary>
    private Dictionary<string, EOSLobby.LobbyInvite> _invites = new Dictionary<string, EOSLobby.LobbyInvite>();
    /// <summary>
    /// Notification registration ids; 0 means not registered, and
    /// UnsubscribeFromInviteAndLobbyNotifications only disables non-zero ids and sets them back to
    /// 0.
    /// </summary>
    private ulong _lobbyDataUpdateCallbackID = 0ul;
    private ulong _memberDataUpdateCallbackID = 0ul;
    private ulong _memberStatusUpdateCallbackID = 0ul;
    private ulong _inviteReceivedCallbackID = 0ul;
    private ulong _inviteAcceptedCallbackID = 0ul;
    private ulong _lobbyJoinedCallbackID = 0ul;
    private ulong _loginStatusChangedCallbackID = 0ul;
    private ulong _leaveLobbyRequestedCallbackID = 0ul;
    /// <summary>
    /// Set just before an asynchronous create, join or leave call and cleared in its result
    /// handler; while set, repeated requests of the same kind are refused.
    /// </summary>
    private bool _requestingLobbyCreation = false;
    private bool _requestingJoinLobby = false;
    private bool _requestingLeaveLobby = false;
    /// <summary>
    /// Limits the notification subscription to the first transition to LoggedIn; a later login
    /// after a logout does not subscribe again.
    /// </summary>
    private bool _firstLoginDone = false;
    private int _currentCanceledLeavePartyRetries = 0;
    /// <summary>
    /// Event registrations that Shutdown deregisters; the debug-menu ones are kept in their own
    /// list.
    /// </summary>
    private List<EventSystem.Handle> _broadcastHandles = new List<EventSystem.Handle>();
    /// <summary>
    /// Per-key statistics of attribute writes for the debug log, filled by SetPartyData and
    /// SetPartyMemberData and cleared by Reset.
    /// </summary>
    private Dictionary<string, DebugLobbyAttributeRecord> _debugPartyAttributesDictionary = new Dictionary<string, DebugLobbyAttributeRecord>();
    private Dictionary<string, DebugLobbyAttributeRecord> _debugMemberAttributesDictionary = new Dictionary<string, DebugLobbyAttributeRecord>();
    private StringBuilder _debugAttributesStringBuilder = new StringBuilder();
    private List<EventSystem.Handle> _srDebugBroadcastHandles = new List<EventSystem.Handle>();

    public override string PartyServiceId => "eos";
    public override bool CrossplayFlagSetDuringPartyCreation => false;
    protected override bool FiresLeaderChangedEvent => true;
    public override bool IsWaitingForPartyCreation => _requestingLobbyCreation;
    public override bool IsRequestingJoinParty => _requestingJoinLobby;
    /// <summary>
    /// Null whenever _instance is null, which TryJoinLobby relies on when comparing against the
    /// requested lobby id.
    /// </summary>
    public override string CurrentPartyId => _instance?.LobbyID;
    public override bool CanTriggerInviteFlowBeforePartyCreated => true;
    /// <summary>
    /// True whenever a deferred lobby id is stored, so it also holds after a join was parked by
    /// CheckCanJoinLobby or by TryJoinLobby while in another lobby.
    /// </summary>
    public override bool WasLaunchedWithInvite => !string.IsNullOrWhiteSpace(_cachedLobbyId);
    public override bool IsRequestingLeaveParty => _requestingLeaveLobby;

    /// <summary>
    /// Shape of the callback EOSLobby.CreateLobby reports through; the source is handed back so the
    /// created or failed events name the same origin.
    /// </summary>
    public delegate void OnLobbyCreatedCallback(Result res, EOSLobby.LobbyInstance instance, PartyService.CreatePartySource source);

    public EOSPartyPlatformService() : base("EOSPartyPlatformService")
    {
        // Deferred because RetrieveCurrentUser throws until EOSManagerFG.UserID is valid; the id
        // is only built when _currentUser.Value is first read.
        _currentUser = new LazyNoExceptionCaching<EOSLobbyMemberId>(RetrieveCurrentUser);
    }

    private EOSLobbyMemberId RetrieveCurrentUser()
    {
        if (EOSManagerFG.UserID == null || !EOSManagerFG.UserID.IsValid())
        {
            throw new Exception("User isn't logged into EOS yet!");
        }
        return new EOSLobbyMemberId(EOSManagerFG.UserID);
    }

    /// <summary>
    /// Tears down in order: notifications first so no lobby callbacks arrive during teardown, then
    /// invite handles, then the lobby, then local state and event registrations.
    /// </summary>
    public override void Shutdown()
    {
        UnsubscribeFromInviteAndLobbyNotifications();
        foreach (KeyValuePair<string, EOSLobby.LobbyInvite> invite in _invites)
        {
            invite.Value.Details.Release();
        }
        if (_instance != null && _instance.IsValid)
        {
            // LeaveParty only sends the request; Reset below clears _instance and the request
            // flags without waiting for OnLobbyLeft.
            LeaveParty(PartyService.LeaveReason.Shutdown);
        }
        Reset("Shutdown");
        foreach (EventSystem.Handle handle in _broadcastHandles)
        {
            ((EventSystem)Broadcaster.Instance).Deregister(handle);
        }
        _broadcastHandles.Clear();
        foreach (EventSystem.Handle handle in _srDebugBroadcastHandles)
        {
            ((EventSystem)Broadcaster.Instance).Deregister(handle);
        }
        _srDebugBroadcastHandles.Clear();
    }

    /// <summary>
    /// Applies each pending attribute batch once it is old enough; for a batch stamped at 10.2
    /// seconds, the first frame with Time.time at or above 10.7 sends it. Outside a party pending
    /// batches are left untouched.
    /// </summary>
    public override void OnUpdate()
    {
        if (!IsInParty())
        {
            return;
        }
        if (_cachedPartyModifications != null && _cachedPartyModifications.TimeStamp + _cachedLobbyModificationInterval <= UnityEngine.Time.time)
        {
            ProcessCachedPartyModifications();
        }
        if (_cachedLobbyMemberModifications != null && _cachedLobbyMemberModifications.TimeStamp + _cachedLobbyModificationInterval <= UnityEngine.Time.time)
        {
            ProcessCachedLobbyMemberModifications();
        }
    }

    /// <summary>
    /// Resolves the invite from _invites, or builds one from lobby details when the id is unknown,
    /// then reads the lobby id from the invite's details and hands it to CheckToAcceptInvite as
    /// coming from a known friend.
    /// </summary>
    private void AcceptInvite(string inviteID)
    {
        EOSLobby.LobbyInvite invite;
        if (!_invites.TryGetValue(inviteID, out invite))
        {
            if (!TryCreateLobbyInviteForUnknownAcceptedInvite(inviteID, out invite))
            {
                MTLog.Release.LogError(Category.Party, "Unable to accept invite {0} as it's not a known invite", inviteID);
                return;
            }
        }
        LobbyDetailsCopyInfoOptions copyInfoOptions = default(LobbyDetailsCopyInfoOptions);
        LobbyDetailsInfo? info;
        Result copyResult = invite.Details.CopyInfo(ref copyInfoOptions, out info);
        if (copyResult != Result.Success || !info.HasValue)
        {
            MTLog.Release.LogError(Category.Party, "Failed to copy LobbyDetailsInfo for lobby, result: {0}", copyResult);
        }
        else
        {
            CheckToAcceptInvite(invite, (string)info.Value.LobbyId, true);
        }
    }

    /// <summary>
    /// A blank id fails at once; a built invite is added to _invites so later accepts or rejects
    /// find it, and the Add cannot hit a duplicate because AcceptInvite only calls this after
    /// TryGetValue missed.
    /// </summary>
    private bool TryCreateLobbyInviteForUnknownAcceptedInvite(string inviteID, out EOSLobby.LobbyInvite outInvite)
    {
        outInvite = null;
        if (string.IsNullOrWhiteSpace(inviteID))
        {
            return false;
        }
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        Result result = EOSLobby.TryRetrieveLobbyDetailsAndCreateLobbyInvite(lobbyInterface, inviteID, out outInvite);
        if (result != Result.Success)
        {
            MTLog.Release.LogError(Category.Party, "Failed to create LobbyInvite: {0}", result);
            return false;
        }
        _invites.Add(inviteID, outInvite);
        return true;
    }

    /// <summary>
    /// The join starts asynchronously, so the analytics call below only records when _instance is
    /// still valid at this point, as when the invite is accepted while already in a lobby.
    /// </summary>
    private void CheckToAcceptInvite(EOSLobby.LobbyInvite invite, string lobbyId, bool isKnownFriend)
    {
        if (!isKnownFriend)
        {
            MTLog.Release.LogWarning(Category.Party, "Unable to accept invite {0} from user which is not a known friend", invite.InviteID);
        }
        else
        {
            TryJoinLobby(lobbyId, invite);
            base.RaiseInvitationAccepted("");
            TriggerLobbyInviteAcceptedAnalyticsEvent();
        }
    }

    private void HandleIsKnownFriendError(Exception e)
    {
        MTLog.Debug.LogWarning(Category.Party, "Received error when checking if a friend is known: {0}", e);
    }

    /// <summary>
    /// Without a lobby interface nothing happens; the invite stays in _invites until
    /// OnInviteRejected removes it.
    /// </summary>
    public void RejectInvite(string inviteID)
    {
        EOSLobby.LobbyInvite invite;
        if (!_invites.TryGetValue(inviteID, out invite))
        {
            MTLog.Release.LogError(Category.Party, "Unable to reject invite {0} as it's not a known invite", inviteID);
            return;
        }
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface != null)
        {
            EOSLobby.RejectInvite(lobbyInterface, invite, OnInviteRejected);
        }
    }

    /// <summary>
    /// Refuses while a creation is pending or while already in a party, then sends an asynchronous
    /// create whose result arrives in HandleCreateLobbyResult.
    /// </summary>
    public override void CreateParty(PartyService.CreatePartySource source)
    {
        if (_requestingLobbyCreation)
        {
            MTLog.Release.Log(Category.Party, "Tried to create FGParty while you already are creating a party");
            return;
        }
        if (IsInParty())
        {
            // A leader gets PartyAlreadyCreated, while a member of someone else's lobby gets
            // AlreadyInOtherParty.
            PartyService.CreateFailedReason failedReason = IsPartyLeader() ? PartyService.CreateFailedReason.PartyAlreadyCreated : PartyService.CreateFailedReason.AlreadyInOtherParty;
            base.RaiseCreatePartyError(source, failedReason, failedReason.ToString(), null);
            TriggerLobbyErrorAnalyticsEvent(failedReason.ToString(), failedReason.ToString());
            return;
        }
        bool enableRtc = !FGDebug.GlobalDebug.DisableRtcWhenCreatingParty;
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface != null)
        {
            // Lobbies are invite-only with presence, invites and join-by-id enabled and room for 4
            // players; Reset restores _currentMaxPartySize to the same 4.
            EOSLobby.LobbyDescriptor descriptor = new EOSLobby.LobbyDescriptor
            {
                CurrentUser = _currentUser.Value,
                PresenceEnabled = true,
                AllowInvites = true,
                EnableJoinById = true,
                EnableRtc = enableRtc,
                MaxPlayers = 4u,
                PermissionLevel = LobbyPermissionLevel.Inviteonly
            };
            // The region code groups lobbies when present; otherwise a random bucket from "0" to
            // "9" is used.
            string bucketId = !Singleton<RegionLockingManager>.Instance.RegionCode.IsNullOrEmpty()
                ? Singleton<RegionLockingManager>.Instance.RegionCode
                : UnityEngine.Random.Range(0, NumFallbackBucketIds).ToString();
            // Cleared again in HandleCreateLobbyResult; while it is set, CreateParty and
            // JoinLaunchInvite refuse to start anything.
            _requestingLobbyCreation = true;
            EOSLobby.CreateLobby(lobbyInterface, descriptor, bucketId, new OnLobbyCreatedCallback(HandleCreateLobbyResult), source);
        }
        else
        {
            MTLog.Release.LogError(Category.Party, "Tried creating a party but failed to get a valid lobby interface");
        }
    }

    /// <summary>
    /// Sends one asynchronous leave at a time; the result goes to OnLobbyLeft, which may retry,
    /// reset state or start a deferred join.
    /// </summary>
    public override void LeaveParty(PartyService.LeaveReason reason)
    {
        if (_instance == null || !_instance.IsValid)
        {
            MTLog.Release.LogError(Category.Party, "Tried leaving the party, while not in a party or the instance became invalid");
            return;
        }
        if (_requestingLeaveLobby)
        {
            MTLog.Release.LogError(Category.Party, "Tried leaving the party, but we are already leaving the party");
            return;
        }
        // The null-conditional lookup lets this run while the platform interface is already gone,
        // and for a Shutdown leave that case is not logged as an error.
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSPlatformInterface()?.GetLobbyInterface();
        if (lobbyInterface != null)
        {
            _requestingLeaveLobby = true;
            EOSLobby.LeaveLobby(lobbyInterface, _instance, _currentUser.Value.ProductUserId, reason, OnLobbyLeft);
        }
        else if (reason != PartyService.LeaveReason.Shutdown)
        {
            MTLog.Release.LogError(Category.Party, "Tried leaving a party but failed to get a valid lobby interface");
        }
    }

    /// <summary>
    /// Joins by id alone; TryJoinLobby takes the invite-less JoinLobbyById path when not already in
    /// a party.
    /// </summary>
    public override void JoinPartyWithId(string partyId)
    {
        TryJoinLobby(partyId, null);
    }

    /// <summary>
    /// Checks the delegate first, then chooses between an error, leaving the current lobby first,
    /// accepting the invite, or joining by id; each started join ends in OnJoinLobbyResult.
    /// </summary>
    private void TryJoinLobby(string lobbyId, EOSLobby.LobbyInvite invite = null)
    {
        if (!CheckCanJoinLobby(lobbyId, invite))
        {
            return;
        }
        LobbyInterface lobbyInterface = EOSManagerFG.GetLobbyInterface();
        if (lobbyInterface == null)
        {
            MTLog.Release.LogError(Category.Party, "Unable to join lobby, failed to get a valid lobby interface");
            PartyService.JoinFailedReason failedReason = PartyService.JoinFailedReason.Eos_NoLobbyInterface;
            base.RaiseJoinPartyError(failedReason, failedReason.ToString(), null);
            TriggerLobbyErrorAnalyticsEvent(failedReason.ToString(), failedReason.ToString());
        }
        else if (IsInParty())
        {
            // Asking to join the lobby we are already in is reported as AlreadyInThisParty instead
            // of leaving and rejoining it.
            if (lobbyId == CurrentPartyId)
            {
                PartyService.JoinFailedReason failedReason = PartyService.JoinFailedReason.AlreadyInThisParty;
                base.RaiseJoinPartyError(failedReason, failedReason.ToString(), null);
                TriggerLobbyErrorAnalyticsEvent(failedReason.ToString(), failedReason.ToString());
            }
            else
            {
                // Parked here because CheckCanJoinLobby cleared these fields; OnLobbyLeft resumes
                // the join once the leave succeeds, with the invite taking precedence over the id.
                _cachedLobbyInvite = invite;
                _cachedLobbyId = lobbyId;
                LeaveParty(PartyService.LeaveReason.JoiningOrCreatingDifferentParty);
                MTLog.Release.Log(Category.Party, "Invite Accepted while in a lobby, leaving now");
            }
        }
        else if (invite != null)
        {
            // The invite path raises InvitationAccepted right away, while the join result arrives
            // later in OnInviteAccepted.
            _requestingJoinLobby = true;
            base.RaiseInvitationAccepted("");
            EOSLobby.AcceptInvite(lobbyInterface, invite, OnInviteAccepted);
        }
        else
        {
            _requestingJoinLobby = true;
            EOSLobby.JoinLobbyById(lobbyInterface, lobbyId, OnJoinLobbyByIdResult);
        }
    }

    /// <summary>
    /// Adapter that drops the invite id, which has no meaning for a join by id.
    /// </summary>
    private void OnJoinLobbyByIdResult(Result result, EOSLobby.LobbyInstance instance, string inviteId)
    {
        OnJoinLobbyResult(result, instance);
    }

    private bool CheckCanJoinLobby(string lobbyId, EOSLobby.LobbyInvite invite = null)
    {
        // Stale queued joins are cleared first. Only a No_StoreInviteForLater answer stores the new id and invite,
        // which JoinLaunchInvite or a later leave can pick up.
        _cachedLobbyId = null;
        _cachedLobbyInvite = null;
        PartyService.CanJoinPartyResult canJoinResult = _canJoinPartyDelegate();
        switch (canJoinResult)
        {
            case PartyService.CanJoinPartyResult.Yes:
                return true;
            case PartyService.CanJoinPartyResult.No_StoreInviteForLater:
                MTLog.Release.Log(Category.Party, "Unable to join a party currently, store the invite/lobby id to try it later");
                _cachedLobbyId = lobbyId;
                _cachedLobbyInvite = invite;
                break;
            // Any result not listed, including ones added later to the enum, refuses the join and
            // leaves the cache empty.
            default:
                MTLog.Release.LogError(Category.Party, "Unhandled CanJoinPartyResult: {0}", canJoinResult);
                break;
        }
        return false;
    }

    /// <summary>
    /// Does nothing outside a party; the int is cast to uint, so a negative newSize wraps to a very
    /// large value.
    /// </summary>
    public override void SetPartyMaxSize(int newSize)
    {
        if (_instance == null)
        {
            return;
        }
        LobbyInterface lobbyInterface = EOSManagerFG.GetLobbyInterface();
        if (lobbyInterface != null)
        {
            EOSLobby.SetPartyMaxSize(lobbyInterface, _instance, _currentUser.Value.ProductUserId, (uint)newSize, OnPartySizeUpdated);
        }
    }

    private void OnPartySizeUpdated(Result res)
    {
        MTLog.Release.Log(Category.Party, "Party Max Size Updated Result {0}", res);
    }

    /// <summary>
    /// Searches for the given lobby id with a result limit of 1; results are handled in
    /// OnSearchedForLobbies.
    /// </summary>
    private void SearchForLobby(string id)
    {
        MTLog.Release.Log(Category.Party, "Searching for lobby - {0}", id);
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface != null)
        {
            EOSLobby.Search(lobbyInterface, _currentUser.Value.ProductUserId, id, 1u, OnSearchedForLobbies);
        }
        else
        {
            MTLog.Release.LogError(Category.Party, "Tried searching for a lobby, but failed to get a valid lobby interface");
        }
    }

    /// <summary>
    /// The cross-platform id is turned into a ProductUserId through its string form; the
    /// sent-invite analytics event only records inside a valid lobby and with a non-empty source.
    /// </summary>
    public override void SendInviteToPlayer(ulong uiEventId, CrossPlatformMemberID userId, string optionalCorePartyId = "", string source = "")
    {
        OnSendInvitation(uiEventId, ProductUserId.FromString((Utf8String)userId));
        TriggerLobbyInviteSentAnalyticsEvent((string)userId, source);
    }

    /// <summary>
    /// Does nothing outside a party; the kick result is only logged by OnKickMemberCallback.
    /// </summary>
    public override void KickMemberWithId(CrossPlatformMemberID userId)
    {
        if (_instance == null)
        {
            return;
        }
        LobbyInterface lobbyInterface = EOSManagerFG.GetLobbyInterface();
        if (lobbyInterface != null)
        {
            ProductUserId targetUserId = ProductUserId.FromString((Utf8String)userId);
            EOSLobby.KickUser(lobbyInterface, _instance, _currentUser.Value.ProductUserId, targetUserId, OnKickMemberCallback);
        }
    }

    public void OnKickMemberCallback(ref KickMemberCallbackInfo data)
    {
        MTLog.Release.Log(Category.Party, "Member kicked result: {0}", data.ResultCode);
    }

    /// <summary>
    /// Converts through the string form of the product user id, the same form SendInviteToPlayer
    /// and KickMemberWithId parse back.
    /// </summary>
    private CrossPlatformMemberID ConvertProductIDToMemberID(ProductUserId account)
    {
        Utf8String accountId;
        account.ToString(out accountId);
        return (CrossPlatformMemberID)accountId;
    }

    public override bool IsLocalMember(CrossPlatformMemberID memberId)
    {
        return memberId == _currentUser.Value.CrossPlatformMemberId;
    }

    public override CrossPlatformMemberID GetLocalPlayerId()
    {
        return _currentUser.Value.CrossPlatformMemberId;
    }

    /// <summary>
    /// False outside a party; otherwise asks the instance whether the local product user id owns
    /// it.
    /// </summary>
    public override bool IsPartyLeader()
    {
        return _instance != null && _instance.IsOwner(_currentUser.Value.ProductUserId);
    }

    public override bool IsPartyLeader(CrossPlatformMemberID memberId)
    {
        return _instance != null && _instance.IsOwner(memberId);
    }

    /// <summary>
    /// Returns CrossPlatformMemberID.Unknown, with a logged error, both outside a party and when
    /// the instance has no owner set.
    /// </summary>
    public override CrossPlatformMemberID GetLeaderId()
    {
        if (!IsInParty())
        {
            MTLog.Release.LogError(Category.Party, "Not in a party, can't check leader id");
            return CrossPlatformMemberID.Unknown;
        }
        if (_instance.Owner == null)
        {
            MTLog.Release.LogError(Category.Party, "No leader found on LobbyInstance");
            return CrossPlatformMemberID.Unknown;
        }
        return _instance.Owner.CrossPlatformMemberId;
    }

    public override bool IsInParty()
    {
        return _instance != null && _instance.IsValid;
    }

    /// <summary>
    /// Returns the immediate result of the request; once it succeeds, OnSetLobbyJoinable adjusts
    /// the lobby's player limit to match.
    /// </summary>
    public override bool SetPartyJoinable(bool joinable)
    {
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface == null)
        {
            MTLog.Release.LogError(Category.Party, "Tried calling EOSLobby.SetLobbyJoinable but failed to get a valid lobby interface");
            return false;
        }
        MTLog.Release.Log(Category.Party, "SetPartyJoinable: {0}", joinable);
        return EOSLobby.SetLobbyJoinable(lobbyInterface, _instance, joinable, OnSetLobbyJoinable);
    }

    /// <summary>
    /// Null when there is no lobby interface, no party, or no such key.
    /// </summary>
    public override bool? GetBoolPartyData(string key)
    {
        AttributeDataValue? partyData = GetPartyData(key);
        return partyData.HasValue ? partyData.Value.AsBool : null;
    }

    public override void SetBoolPartyData(string key, bool value)
    {
        AttributeData attributeData = new AttributeData { Key = key, Value = value };
        SetPartyData(attributeData);
    }

    /// <summary>
    /// The stored value is 64-bit and is cast to int without a range check, so 4294967297 comes
    /// back as 1.
    /// </summary>
    public override int GetIntPartyData(string key, int defaultValue = -1)
    {
        AttributeDataValue? partyData = GetPartyData(key);
        long? value = partyData.HasValue ? partyData.Value.AsInt64 : null;
        return value.HasValue ? (int)value.Value : defaultValue;
    }

    public override void SetIntPartyData(string key, int value)
    {
        AttributeData attributeData = new AttributeData { Key = key, Value = (long)value };
        SetPartyData(attributeData);
    }

    /// <summary>
    /// A missing or empty value gives defaultValue; since the setters store empty strings as a
    /// single space, writing "" and reading it back yields " ", not defaultValue.
    /// </summary>
    public override string GetStringPartyData(string key, string defaultValue = null)
    {
        AttributeDataValue? partyData = GetPartyData(key);
        Utf8String storedString = partyData.HasValue ? partyData.Value.AsUtf8 : null;
        return !string.IsNullOrEmpty((string)storedString) ? storedString?.ToString() : defaultValue;
    }

    public override void SetStringPartyData(string key, string value)
    {
        // Null or empty values are sent as a single space, so an empty string never reaches the
        // lobby attribute.
        if (string.IsNullOrEmpty(value))
        {
            value = " ";
        }
        AttributeData attributeData = new AttributeData { Key = key, Value = value };
        SetPartyData(attributeData);
    }

    /// <summary>
    /// Only adds the change to the pending party batch, which OnUpdate sends later; outside a party
    /// nothing is recorded, not even the debug statistics.
    /// </summary>
    private void SetPartyData(AttributeData attributeData)
    {
        if (_instance == null)
        {
            return;
        }
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface != null)
        {
            // Party attributes are written with public visibility.
            EOSLobby.SetLobbyData(lobbyInterface, _instance, _currentUser.Value.ProductUserId, attributeData, LobbyAttributeVisibility.Public, ref _cachedPartyModifications);
        }
        else
        {
            MTLog.Release.LogError(Category.Party, "Tried modifying a party's data but failed to get a valid lobby interface");
        }
        Debug_CheckToAddPartyAttributeKey(attributeData);
    }

    /// <summary>
    /// Reads one lobby attribute from the current instance.
    /// </summary>
    private AttributeDataValue? GetPartyData(string key)
    {
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface == null)
        {
            return null;
        }
        // Outside a party, as with no lobby interface, this returns null, which the typed getters
        // turn into their default.
        return _instance?.GetLobbyAttribute(lobbyInterface, key);
    }

    /// <summary>
    /// Same empty-to-space rule as SetStringPartyData, applied to the local member's attributes.
    /// </summary>
    public override void SetStringPartyMemberData(string key, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            value = " ";
        }
        AttributeData attributeData = new AttributeData { Key = key, Value = value };
        SetPartyMemberData(attributeData);
    }

    public override void SetIntPartyMemberData(string key, int value)
    {
        AttributeData attributeData = new AttributeData { Key = key, Value = (long)value };
        SetPartyMemberData(attributeData);
    }

    /// <summary>
    /// Same 64-bit to int cast and defaultValue rules as GetIntPartyData, for the given member.
    /// </summary>
    public override int GetIntPartyMemberData(CrossPlatformMemberID memberId, string key, int defaultValue = -1)
    {
        AttributeDataValue? memberData = GetPartyMemberData(key, memberId);
        long? value = memberData.HasValue ? memberData.Value.AsInt64 : null;
        return value.HasValue ? (int)value.Value : defaultValue;
    }

    public override string GetStringPartyMemberData(CrossPlatformMemberID memberId, string key, string defaultValue = null)
    {
        AttributeDataValue? memberData = GetPartyMemberData(key, memberId);
        Utf8String storedString = memberData.HasValue ? memberData.Value.AsUtf8 : null;
        return !string.IsNullOrEmpty((string)storedString) ? storedString?.ToString() : defaultValue;
    }

    /// <summary>
    /// Only the local user's member attributes are written, always into the separate member batch
    /// that ProcessCachedLobbyMemberModifications sends.
    /// </summary>
    private void SetPartyMemberData(AttributeData attributeData)
    {
        if (_instance == null)
        {
            return;
        }
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface != null)
        {
            EOSLobby.SetLobbyMemberData(lobbyInterface, _instance, _currentUser.Value.ProductUserId, attributeData, ref _cachedLobbyMemberModifications);
        }
        else
        {
            MTLog.Release.LogError(Category.Party, "Tried modifying a party member's attribute but failed to get a valid lobby interface");
        }
        Debug_CheckToAddMemberAttributeKey(attributeData);
    }

    /// <summary>
    /// Null when there is no lobby interface or no party; otherwise reads the given member's
    /// attribute from the instance.
    /// </summary>
    private AttributeDataValue? GetPartyMemberData(string key, CrossPlatformMemberID memberId)
    {
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface == null)
        {
            return null;
        }
        return _instance?.GetMemberAttribute(lobbyInterface, memberId, key);
    }

    /// <summary>
    /// Returns 0 outside a party or when the instance lists no members, so callers can loop without
    /// checks.
    /// </summary>
    public override int GetNumPartyMembers()
    {
        if (_instance != null && _instance.IsValid && _instance.HasMembers)
        {
            return _instance.Members.Count;
        }
        return 0;
    }

    /// <summary>
    /// Throws instead of returning Unknown: when the instance is invalid or empty, or when index is
    /// outside 0 to Members.Count - 1.
    /// </summary>
    public override CrossPlatformMemberID GetMemberIdByIndex(int index)
    {
        if (!_instance.IsValid || !_instance.HasMembers)
        {
            throw new Exception("[EOSPartyPlatformService] Can't get member ID, since we aren't in a party");
        }
        if (index < 0 || index >= _instance.Members.Count)
        {
            throw new Exception("[EOSPartyPlatformService] Member index out of range");
        }
        return _instance.Members[index].MemberId.CrossPlatformMemberId;
    }

    /// <summary>
    /// State is reset only when not already in a party, so a live lobby survives a repeated Setup;
    /// the invite and lobby notifications are not subscribed here but on the first login in
    /// OnLoginStatusChanged.
    /// </summary>
    public override void Setup(PartyService.IsCrossplayMatchmakingEnabled crossplayMatchmakingEnabledDelegate, PartyService.CanJoinParty canJoinPartyDelegate)
    {
        base.Setup(crossplayMatchmakingEnabledDelegate, canJoinPartyDelegate);
        if (!IsInParty())
        {
            Reset("Setup");
        }
        SetupDebugEvents();
        AddNotifyLoginStatusChangedOptions loginStatusOptions = default(AddNotifyLoginStatusChangedOptions);
        _loginStatusChangedCallbackID = EOSManager.Instance.GetEOSConnectInterface().AddNotifyLoginStatusChanged(ref loginStatusOptions, null, OnLoginStatusChanged);
        _broadcastHandles.Add(((EventSystem)Broadcaster.Instance).Register<EOSLobbyStartedMatchmakingEvent>(HandleLobbyStartedMatchmakingEvent));
        EOSFriendsService.CreateInstance();
    }

    /// <summary>
    /// Registers three debug-menu handlers: print the lobby id, open the social overlay, and dump
    /// the attribute statistics; their handles are deregistered in Shutdown.
    /// </summary>
    private void SetupDebugEvents()
    {
        _srDebugBroadcastHandles.Add(((EventSystem)Broadcaster.Instance).Register<SROptions.ShowLobbyIDEvent>(_ =>
        {
            if (_instance != null)
            {
                UnityEngine.Debug.Log("EOS Lobby ID: " + _instance.LobbyID);
            }
            else
            {
                UnityEngine.Debug.Log("EOS Lobby ID: invalid");
            }
        }));
        _srDebugBroadcastHandles.Add(((EventSystem)Broadcaster.Instance).Register<SROptions.DisplayDebugPartyUIEvent>(_ => TriggerInviteFlowInternal()));
        _srDebugBroadcastHandles.Add(((EventSystem)Broadcaster.Instance).Register<SROptions.PartyDebugLogAttributes>(Debug_LogAttributes));
    }

    /// <summary>
    /// Always returns an empty string; no persona names are looked up here.
    /// </summary>
    public override string GetFriendPersonaName(CrossPlatformMemberID memberId)
    {
        return string.Empty;
    }

    /// <summary>
    /// Leaves _requestingLobbyCreation set so HandleCreateLobbyResult still clears it, and keeps
    /// _cachedLobbyId, _cachedLobbyInvite and _invites, so a join parked before a leave survives
    /// the Reset in OnLobbyLeft.
    /// </summary>
    protected override void Reset(string reason)
    {
        _instance = null;
        if (_requestingLobbyCreation)
        {
            MTLog.Release.LogWarning(Category.Party, "Reset called while a lobby creation request is active");
        }
        _requestingJoinLobby = false;
        // Matches the MaxPlayers of 4 that CreateParty puts in the lobby descriptor.
        _currentMaxPartySize = 4;
        _requestingLeaveLobby = false;
        _cachedPartyModifications = null;
        _cachedLobbyMemberModifications = null;
        _debugPartyAttributesDictionary.Clear();
        _debugMemberAttributesDictionary.Clear();
        base.Reset(reason);
    }

    /// <summary>
    /// Refuses while a create or join is pending; with no stored lobby id it raises an InvalidId
    /// join error with a popup, otherwise it retries the stored join.
    /// </summary>
    protected override void JoinLaunchInvite()
    {
        if (_requestingLobbyCreation || _requestingJoinLobby)
        {
            MTLog.Release.Log(Category.Party, "Can't join a lobby as we're creating or joining one already");
        }
        else if (string.IsNullOrWhiteSpace(_cachedLobbyId))
        {
            MTLog.Release.LogWarning(Category.Party, "Unable to join launch invite, no cached lobby id exists");
            PartyService.JoinFailedReason failedReason = PartyService.JoinFailedReason.InvalidId;
            ErrorPopupInfo popupInfo = new ErrorPopupInfo(failedReason);
            base.RaiseJoinPartyError(failedReason, "NoLaunchLobbyIdSet", popupInfo);
            TriggerLobbyErrorAnalyticsEvent(failedReason.ToString(), "NoLaunchLobbyIdSet");
        }
        else
        {
            // The fields are read as arguments before CheckCanJoinLobby clears them, so the join
            // still gets the stored id and invite.
            TryJoinLobby(_cachedLobbyId, _cachedLobbyInvite);
        }
    }

    /// <summary>
    /// Inviting happens through the social overlay, which CanTriggerInviteFlowBeforePartyCreated
    /// allows even before a party exists.
    /// </summary>
    protected override void TriggerInviteFlowInternal()
    {
        EOSManagerFG.Instance.ShowSocialOverlay();
    }

    /// <summary>
    /// Needs a valid lobby; the result reaches OnLobbyInvitationSent with the same uiEventId so the
    /// caller can match it up.
    /// </summary>
    private void OnSendInvitation(ulong uiEventId, ProductUserId userId)
    {
        if (_instance == null || !_instance.IsValid)
        {
            MTLog.Release.LogError(Category.Party, "Lobby is null or invalid");
            return;
        }
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface != null)
        {
            EOSLobby.SendInvite(lobbyInterface, _instance, uiEventId, _currentUser.Value.ProductUserId, userId, OnLobbyInvitationSent);
            MTLog.Release.Log(Category.Party, "Sending Invite");
        }
        else
        {
            MTLog.Release.LogError(Category.Party, "Tried sending an invite but failed to get a valid lobby interface");
        }
    }

    /// <summary>
    /// Clears the creation flag first, then either drops a second lobby or adopts the new one, and
    /// only then checks the result code.
    /// </summary>
    private void HandleCreateLobbyResult(Result res, EOSLobby.LobbyInstance instance, PartyService.CreatePartySource source)
    {
        _requestingLobbyCreation = false;
        MTLog.Release.Log(Category.Party, "Creating Lobby Result {0}", res);
        // If a different lobby is already tracked, the new one is left with LimitToSingleParty and
        // its callback only logs, so no party events are raised for it.
        if (_instance != null && _instance.LobbyID != instance.LobbyID)
        {
            MTLog.Release.LogWarning(Category.Party, "Entered two different EOS lobbies!!! Quietly leaving the second one...");
            EOSLobby.LeaveLobby(EOSManager.Instance.GetEOSLobbyInterface(), instance, _currentUser.Value.ProductUserId, PartyService.LeaveReason.LimitToSingleParty,
                (leaveReason, leaveResult) => MTLog.Release.Log(Category.Party, "Quietly Leaving Second Lobby Result: {0}, Reason: {1}", leaveResult, leaveReason));
            return;
        }
        // The returned instance is adopted whenever one exists and none is tracked, before the
        // result code is checked.
        if (_instance == null && instance != null)
        {
            _instance = instance;
            // The local user is added to the member list by hand, so GetNumPartyMembers reports 1
            // right after creation.
            EOSLobby.LobbyMember localMember = new EOSLobby.LobbyMember(_currentUser.Value.ProductUserId);
            _instance.AddMember(localMember);
            RaiseLobbyTypeChangedEvent();
        }
        if (res != Result.Success)
        {
            PartyService.CreateFailedReason failedReason = PartyService.CreateFailedReason.ErrorReturnedByPlatform;
            base.RaiseCreatePartyError(source, failedReason, res.ToString(), new ErrorPopupInfo(ErrorArea.Eos_Party, res));
            TriggerLobbyErrorAnalyticsEvent(res.ToString(), failedReason.ToString());
            // A NoConnection failure also starts an auth refresh through EOSManagerFG.
            if (res == Result.NoConnection)
            {
                EOSManagerFG.Instance.RetryConnectAuthRefresh();
            }
        }
        else
        {
            base.RaisePartyCreated(source);
        }
    }

    /// <summary>
    /// A leave counts as done on Success, on NotFound, or for a logout leave whatever the result.
    /// Canceled and TimedOut are retried up to three times, AlreadyPending returns at once, and
    /// anything else gives up. After a completed leave any parked join is started.
    /// </summary>
    private void OnLobbyLeft(PartyService.LeaveReason reason, Result result)
    {
        MTLog.Release.Log(Category.Party, "Lobby Left Result: {0}, Reason: {1}", result, reason);
        bool partyLeft = false;
        bool retryLeave = false;
        bool leftLobby = result == Result.Success || result == Result.NotFound || reason == PartyService.LeaveReason.EOS_UserLoggedOut;
        if (leftLobby)
        {
            _currentCanceledLeavePartyRetries = 0;
            Reset("PartyLeft_" + reason.ToString());
            base.RaisePartyLeft(reason);
            partyLeft = true;
        }
        else
        {
            switch (result)
            {
                case Result.Canceled:
                case Result.TimedOut:
                    // For example, four Canceled results in a row: the first three raise the
                    // counter to 1, 2 and 3 and retry, and the fourth finds 3 not below 3 and
                    // gives up.
                    if (_currentCanceledLeavePartyRetries < CanceledLeavePartyMaxRetries)
                    {
                        retryLeave = true;
                        _currentCanceledLeavePartyRetries++;
                    }
                    break;
                // Returns before the flag below is cleared, so _requestingLeaveLobby and the
                // parked join stay as they are.
                case Result.AlreadyPending:
                    _currentCanceledLeavePartyRetries = 0;
                    return;
            }
        }
        // Cleared before a retry because LeaveParty refuses to start while this flag is set.
        _requestingLeaveLobby = false;
        if (retryLeave)
        {
            LeaveParty(reason);
        }
        else if (!partyLeft)
        {
            MTLog.Release.LogError(Category.Party, "Give up trying to join the lobby after result: {0}", result);
            // A failure is only reported as a join error when a parked join was waiting on this
            // leave; the parked join is dropped either way.
            if (!string.IsNullOrEmpty(_cachedLobbyId) || _cachedLobbyInvite != null)
            {
                ErrorPopupInfo popupInfo = new ErrorPopupInfo(ErrorArea.Eos_Party, result);
                base.RaiseJoinPartyError(PartyService.JoinFailedReason.Eos_FailedToLeaveOtherParty, result.ToString(), popupInfo);
            }
            _cachedLobbyId = null;
            _cachedLobbyInvite = null;
            _currentCanceledLeavePartyRetries = 0;
        }
        else if (_cachedLobbyInvite != null)
        {
            MTLog.Release.Log(Category.Party, "Joining cached lobby by invite");
            // The parked invite is accepted directly without asking CheckCanJoinLobby again,
            // whereas the parked id goes through JoinPartyWithId and so through that check.
            _requestingJoinLobby = true;
            EOSLobby.AcceptInvite(EOSManager.Instance.GetEOSLobbyInterface(), _cachedLobbyInvite, OnInviteAccepted);
        }
        else if (_cachedLobbyId != null)
        {
            MTLog.Release.Log(Category.Party, "Joining cached lobby by id");
            JoinPartyWithId(_cachedLobbyId);
        }
    }

    /// <summary>
    /// Maps any result other than Success to Failure and reports it with the uiEventId that
    /// SendInviteToPlayer received.
    /// </summary>
    private void OnLobbyInvitationSent(Result res, ulong uiEventId, ProductUserId invitedUserID)
    {
        MTLog.Release.Log(Category.Party, "Lobby Invitation Sent Result {0}", res);
        CorePartyInviteHookService.Result inviteResult = res == Result.Success ? CorePartyInviteHookService.Result.Success : CorePartyInviteHookService.Result.Failure;
        base.RaiseSendInviteToPlayerResult(uiEventId, inviteResult);
    }

    /// <summary>
    /// Adds the member to the tracked instance; OnMemberEnteredOrLeft raises the events afterwards.
    /// </summary>
    private void OnLobbyMemberJoined(ProductUserId invitedUserID)
    {
        EOSLobby.LobbyMember member = new EOSLobby.LobbyMember(invitedUserID);
        _instance.AddMember(member);
    }

    /// <summary>
    /// Without a lobby interface nothing is registered and every id stays 0; the data and status
    /// notifications are bound to _instance as it is at this moment.
    /// </summary>
    private void SubscribeToInviteAndLobbyNotifications()
    {
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface == null)
        {
            return;
        }
        _inviteReceivedCallbackID = EOSLobby.EnableInvitationNotifications(lobbyInterface, OnReceivedInvitation);
        _inviteAcceptedCallbackID = EOSLobby.EnableInvitationAcceptedNotifications(lobbyInterface, OnAcceptedInvitation);
        _lobbyJoinedCallbackID = EOSLobby.EnableJoinLobbyNotifications(lobbyInterface, OnJoinLobbyAccepted);
        _leaveLobbyRequestedCallbackID = EOSLobby.EnableLeaveLobbyRequestedNotifications(lobbyInterface, OnLeaveLobbyRequestedByOverlay);
        _lobbyDataUpdateCallbackID = EOSLobby.EnableLobbyDataReceivedNotifications(lobbyInterface, _instance, OnLobbyDataUpdated);
        _memberDataUpdateCallbackID = EOSLobby.EnableMemberDataReceivedNotifications(lobbyInterface, _instance, OnMemberDataUpdated);
        _memberStatusUpdateCallbackID = EOSLobby.EnableMemberStatusReceivedNotifications(lobbyInterface, _instance, OnMemberStatusUpdated);
    }

    /// <summary>
    /// Each id is disabled only when non-zero and then set to 0, so a second call does nothing; the
    /// login-status registration from Setup is removed here as well.
    /// </summary>
    private void UnsubscribeFromInviteAndLobbyNotifications()
    {
        if (EOSManager.Instance == null)
        {
            return;
        }
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSPlatformInterface()?.GetLobbyInterface();
        if (lobbyInterface == null)
        {
            return;
        }
        if (_inviteReceivedCallbackID != 0ul)
        {
            EOSLobby.DisableInvitationNotifications(lobbyInterface, _inviteReceivedCallbackID);
            _inviteReceivedCallbackID = 0ul;
        }
        if (_inviteAcceptedCallbackID != 0ul)
        {
            EOSLobby.DisableInvitationAcceptedNotifications(lobbyInterface, _inviteAcceptedCallbackID);
            _inviteAcceptedCallbackID = 0ul;
        }
        if (_lobbyJoinedCallbackID != 0ul)
        {
            EOSLobby.DisableJoinLobbyNotifications(lobbyInterface, _lobbyJoinedCallbackID);
            _lobbyJoinedCallbackID = 0ul;
        }
        if (_leaveLobbyRequestedCallbackID != 0ul)
        {
            EOSLobby.DisableLeaveLobbyRequestedNotifications(lobbyInterface, _leaveLobbyRequestedCallbackID);
            _leaveLobbyRequestedCallbackID = 0ul;
        }
        if (_lobbyDataUpdateCallbackID != 0ul)
        {
            EOSLobby.DisableLobbyDataReceivedNotifications(lobbyInterface, _lobbyDataUpdateCallbackID);
            _lobbyDataUpdateCallbackID = 0ul;
        }
        if (_memberDataUpdateCallbackID != 0ul)
        {
            EOSLobby.DisableMemberDataReceivedNotifications(lobbyInterface, _memberDataUpdateCallbackID);
            _memberDataUpdateCallbackID = 0ul;
        }
        if (_memberStatusUpdateCallbackID != 0ul)
        {
            EOSLobby.DisableMemberStatusReceivedNotifications(lobbyInterface, _memberStatusUpdateCallbackID);
            _memberStatusUpdateCallbackID = 0ul;
        }
        if (_loginStatusChangedCallbackID != 0ul)
        {
            EOSManager.Instance.GetEOSConnectInterface().RemoveNotifyLoginStatusChanged(_loginStatusChangedCallbackID);
            _loginStatusChangedCallbackID = 0ul;
        }
    }

    /// <summary>
    /// Invites already in _invites are ignored, so repeated notifications for one invite raise no
    /// second event.
    /// </summary>
    private void OnReceivedInvitation(ref LobbyInviteReceivedCallbackInfo data)
    {
        if (_invites.ContainsKey((string)data.InviteId))
        {
            return;
        }
        MTLog.Release.Log(Category.Party, "Invite Received - Lobby Invite: {0}", data.InviteId);
        if (!TryAddInviteToDict(data))
        {
            return;
        }
        // ReadOnlyDictionary wraps _invites instead of copying it, so listeners see later
        // additions and removals through the same view.
        ReadOnlyDictionary<string, EOSLobby.LobbyInvite> invites = new ReadOnlyDictionary<string, EOSLobby.LobbyInvite>(_invites);
        Broadcaster.Instance.Broadcast(new EOSEvents.InvitationsUpdatedEvent(invites));
        // The event carries TargetUserId, converted to a cross-platform id.
        base.RaiseInvitationReceived(ConvertProductIDToMemberID(data.TargetUserId));
    }

    /// <summary>
    /// Fetches the lobby details for the invite and stores the built invite; the Add cannot hit a
    /// duplicate because OnReceivedInvitation checked ContainsKey first.
    /// </summary>
    private bool TryAddInviteToDict(LobbyInviteReceivedCallbackInfo data)
    {
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface == null)
        {
            MTLog.Release.LogError(Category.Party, "Tried creating a LobbyInvite instance but failed to get a valid lobby interface");
            return false;
        }
        EOSLobby.LobbyInvite invite;
        Result result = EOSLobby.TryRetrieveLobbyDetailsAndCreateLobbyInvite(lobbyInterface, (string)data.InviteId, out invite);
        if (result != Result.Success)
        {
            MTLog.Release.LogError(Category.Party, "Failed to create LobbyInvite instance for invite, result: {0}", result);
            return false;
        }
        _invites.Add((string)data.InviteId, invite);
        return true;
    }

    /// <summary>
    /// An accept notification that arrives while a join is pending is only logged and dropped.
    /// </summary>
    private void OnAcceptedInvitation(ref LobbyInviteAcceptedCallbackInfo data)
    {
        MTLog.Release.Log(Category.Party, "Invite Accepted - Lobby Invite: {0}", data.InviteId);
        if (_requestingJoinLobby)
        {
            MTLog.Release.Log(Category.Party, "You are already joining a lobby, you can't accept an invite");
        }
        else
        {
            AcceptInvite((string)data.InviteId);
        }
    }

    /// <summary>
    /// Handles joins started from the overlay: the lobby is found through the UI event id and
    /// joined by id, with no invite object.
    /// </summary>
    private void OnJoinLobbyAccepted(ref JoinLobbyAcceptedCallbackInfo data)
    {
        CopyLobbyDetailsHandleByUiEventIdOptions copyHandleOptions = default(CopyLobbyDetailsHandleByUiEventIdOptions);
        copyHandleOptions.UiEventId = data.UiEventId;
        LobbyDetails lobbyDetails;
        Result copyHandleResult = EOSManager.Instance.GetEOSLobbyInterface().CopyLobbyDetailsHandleByUiEventId(ref copyHandleOptions, out lobbyDetails);
        if (copyHandleResult != Result.Success)
        {
            MTLog.Release.LogError(Category.Party, "CopyLobbyDetailsHandleByUiEventId failed");
            return;
        }
        LobbyDetailsCopyInfoOptions copyInfoOptions = default(LobbyDetailsCopyInfoOptions);
        LobbyDetailsInfo? info;
        Result copyInfoResult = lobbyDetails.CopyInfo(ref copyInfoOptions, out info);
        if (copyInfoResult == Result.Success && info.HasValue)
        {
            MTLog.Release.Log(Category.Party, "Joining Lobby {0}", info.Value.LobbyId);
            TryJoinLobby((string)info.Value.LobbyId, null);
        }
        else
        {
            MTLog.Release.LogError(Category.Party, "Failed to get LobbyDetailsInfo or info has no value. Result: {0}", copyInfoResult);
        }
    }

    /// <summary>
    /// Only leaves when the requested lobby id matches the current party, so a request for a lobby
    /// already left is only logged.
    /// </summary>
    private void OnLeaveLobbyRequestedByOverlay(ref LeaveLobbyRequestedCallbackInfo data)
    {
        if (!IsInParty())
        {
            UnityEngine.Debug.Log("[EOSPartyPlatformService] Not in a lobby to be able to leave it");
        }
        else if (data.LobbyId != (Utf8String)CurrentPartyId)
        {
            UnityEngine.Debug.Log(string.Format("[EOSPartyPlatformService] Unable to leave lobby with id '{0}', we aren't in it anymore", data.LobbyId));
        }
        else
        {
            LeaveParty(PartyService.LeaveReason.EOS_RequestedByOverlay);
        }
    }

    /// <summary>
    /// Maps lobby member status changes to party events; a Disconnected or Kicked status for the
    /// local user counts as the whole lobby closing.
    /// </summary>
    private void OnMemberStatusUpdated(ref LobbyMemberStatusReceivedCallbackInfo data)
    {
        MTLog.Release.Log(Category.Party, "Member Status Updated: - Status {0}", data.CurrentStatus);
        switch (data.CurrentStatus)
        {
            case LobbyMemberStatus.Promoted:
                OnMemberPromoted(data);
                break;
            case LobbyMemberStatus.Joined:
                OnMemberEnteredOrLeft(data, PartyService.RemoteMemberLoginState.Joined);
                break;
            case LobbyMemberStatus.Left:
                OnMemberEnteredOrLeft(data, PartyService.RemoteMemberLoginState.Left);
                break;
            case LobbyMemberStatus.Closed:
                OnLobbyClosed();
                break;
            case LobbyMemberStatus.Disconnected:
            case LobbyMemberStatus.Kicked:
                if (data.TargetUserId == _currentUser.Value.ProductUserId)
                {
                    OnLobbyClosed();
                }
                else
                {
                    OnMemberEnteredOrLeft(data, PartyService.RemoteMemberLoginState.Left);
                }
                break;
            default:
                MTLog.Release.LogWarning(Category.Party, "case: {0} ignored", data.CurrentStatus);
                break;
        }
    }

    /// <summary>
    /// Replaces the owner with the promoted user, raises a data update for every other member, then
    /// reports the new leader.
    /// </summary>
    private void OnMemberPromoted(LobbyMemberStatusReceivedCallbackInfo data)
    {
        if (_instance == null)
        {
            MTLog.Release.LogError(Category.Party, "Failed to update instance about the promoted member");
            return;
        }
        _instance.RemoveOwner();
        _instance.SetOwner(new EOSLobbyMemberId(data.TargetUserId));
        foreach (EOSLobby.LobbyMember member in _instance.Members)
        {
            if (member.MemberId.ProductUserId != data.TargetUserId)
            {
                CrossPlatformMemberID memberId = ConvertProductIDToMemberID(member.MemberId.ProductUserId);
                base.RaiseRemoteMemberDataUpdated(memberId);
            }
        }
        base.RaiseLeaderChanged(_instance.Owner.CrossPlatformMemberId);
    }

    /// <summary>
    /// A Left status for a member not in the list returns without any event. When the leader sees a
    /// member leave a non-joinable lobby, the player limit shrinks to the members left, so 3
    /// members minus one gives a limit of 2.
    /// </summary>
    private void OnMemberEnteredOrLeft(LobbyMemberStatusReceivedCallbackInfo data, PartyService.RemoteMemberLoginState state)
    {
        if (state == PartyService.RemoteMemberLoginState.Joined)
        {
            OnLobbyMemberJoined(data.TargetUserId);
        }
        else
        {
            bool removed = _instance.RemoveMember(data.TargetUserId);
            if (!removed)
            {
                return;
            }
            if (IsPartyLeader())
            {
                LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
                if (lobbyInterface == null)
                {
                    return;
                }
                if (!_instance.Joinable)
                {
                    EOSLobby.SetLobbyMaxPlayers(lobbyInterface, _instance.LobbyID, (uint)_instance.Members.Count);
                }
            }
        }
        CrossPlatformMemberID memberId = ConvertProductIDToMemberID(data.TargetUserId);
        base.RaiseRemoteMemberLoginStateUpdated(memberId, state);
        // Joining raises a data update as well as the login-state change, so the new member's
        // attributes are read right away.
        if (state == PartyService.RemoteMemberLoginState.Joined)
        {
            base.RaiseRemoteMemberDataUpdated(memberId);
        }
    }

    /// <summary>
    /// Routed through OnLobbyLeft as a successful NativePartyLeft leave, so the state is reset,
    /// PartyLeft is raised and any parked join is started before Reset runs again.
    /// </summary>
    private void OnLobbyClosed()
    {
        OnLobbyLeft(PartyService.LeaveReason.NativePartyLeft, Result.Success);
        Reset("LobbyClosed");
    }

    /// <summary>
    /// The instance is marked dirty only while valid, but PartyDataUpdated is raised in every case.
    /// </summary>
    private void OnLobbyDataUpdated(ref LobbyUpdateReceivedCallbackInfo data)
    {
        MTLog.Release.Log(Category.Party, "Lobby Data Updated");
        if (_instance.IsValid)
        {
            _instance.MarkDirty();
        }
        base.RaisePartyDataUpdated();
    }

    /// <summary>
    /// Updates to the local user's own member data are skipped, so only remote members raise
    /// data-updated events.
    /// </summary>
    private void OnMemberDataUpdated(ref LobbyMemberUpdateReceivedCallbackInfo data)
    {
        if (data.TargetUserId == _currentUser.Value.ProductUserId)
        {
            return;
        }
        MTLog.Release.Log(Category.Party, "Member Data Updated");
        if (_instance.IsValid)
        {
            _instance.MarkDirty();
        }
        base.RaiseRemoteMemberDataUpdated(ConvertProductIDToMemberID(data.TargetUserId));
    }

    /// <summary>
    /// Clears the parked invite, runs the shared join handling, and on success drops the used
    /// invite from _invites and broadcasts the new list.
    /// </summary>
    private void OnInviteAccepted(Result result, EOSLobby.LobbyInstance instance, string id)
    {
        _cachedLobbyInvite = null;
        MTLog.Release.Log(Category.Party, "Invite Accepted - Invite: {0}", id);
        OnJoinLobbyResult(result, instance);
        if (result == Result.Success)
        {
            _invites.Remove(id);
            ReadOnlyDictionary<string, EOSLobby.LobbyInvite> invites = new ReadOnlyDictionary<string, EOSLobby.LobbyInvite>(_invites);
            Broadcaster.Instance.Broadcast(new EOSEvents.InvitationsUpdatedEvent(invites));
        }
    }

    /// <summary>
    /// Clears the join flag and any parked join whatever the result. LobbyTooManyPlayers maps to
    /// PartyFull and NotFound to PartyNotFound without an analytics event; anything else is a
    /// platform error with a popup.
    /// </summary>
    private void OnJoinLobbyResult(Result result, EOSLobby.LobbyInstance instance)
    {
        _requestingJoinLobby = false;
        _cachedLobbyInvite = null;
        _cachedLobbyId = null;
        if (result != Result.Success)
        {
            MTLog.Release.Log(Category.Party, "Tried Joining The Lobby but failed - Result: {0}", result);
            if (result == Result.LobbyTooManyPlayers)
            {
                base.RaiseJoinPartyError(PartyService.JoinFailedReason.PartyFull, result.ToString(), null);
                TriggerLobbyErrorAnalyticsEvent(result.ToString(), PartyService.JoinFailedReason.PartyFull.ToString());
            }
            else if (result == Result.NotFound)
            {
                base.RaiseJoinPartyError(PartyService.JoinFailedReason.PartyNotFound, result.ToString(), null);
            }
            else
            {
                ErrorPopupInfo popupInfo = new ErrorPopupInfo(ErrorArea.Eos_Party, result);
                base.RaiseJoinPartyError(PartyService.JoinFailedReason.ErrorReturnedByPlatform, result.ToString(), popupInfo);
                TriggerLobbyErrorAnalyticsEvent(result.ToString(), PartyService.JoinFailedReason.ErrorReturnedByPlatform.ToString());
            }
        }
        else
        {
            // _instance is set before the events and the analytics call, which only record inside
            // a valid lobby.
            _instance = instance;
            base.RaisePartyJoined();
            base.RaisePartyDataUpdated();
            RaiseLobbyTypeChangedEvent();
            TriggerLobbyJoinedAnalyticsEvent();
        }
    }

    /// <summary>
    /// Removes the invite and broadcasts the updated list whatever the rejection outcome was.
    /// </summary>
    private void OnInviteRejected(string id)
    {
        MTLog.Release.Log(Category.Party, "Invite Rejected - Invite: {0}", id);
        _invites.Remove(id);
        ReadOnlyDictionary<string, EOSLobby.LobbyInvite> invites = new ReadOnlyDictionary<string, EOSLobby.LobbyInvite>(_invites);
        Broadcaster.Instance.Broadcast(new EOSEvents.InvitationsUpdatedEvent(invites));
    }

    /// <summary>
    /// On success the results are fetched with a null callback, so nothing here reacts to them.
    /// </summary>
    private void OnSearchedForLobbies(Result searchResult, LobbySearch lobbySearch)
    {
        MTLog.Release.Log(Category.Party, "Lobby Search Result - {0}", searchResult);
        if (searchResult != Result.Success)
        {
            return;
        }
        LobbyInterface lobbyInterface = EOSManagerFG.GetLobbyInterface();
        if (lobbyInterface != null)
        {
            EOSLobby.GetLobbySearchResults(lobbySearch, null);
        }
        else
        {
            MTLog.Release.LogError(Category.Party, "Tried getting lobby search results, but failed to get a valid lobby interface");
        }
    }

    /// <summary>
    /// Once the joinable change succeeds, the player limit follows it: joinable restores the
    /// descriptor's MaxPlayers, and not joinable caps it at the current member count, for example 2
    /// with two members.
    /// </summary>
    private void OnSetLobbyJoinable(Result result, bool joinable)
    {
        if (result != Result.Success)
        {
            return;
        }
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (lobbyInterface == null)
        {
            MTLog.Release.LogError(Category.Party, "Tried calling EOSLobby.SetLobbyMaxPlayers but failed to get a valid lobby interface");
        }
        else
        {
            EOSLobby.SetLobbyMaxPlayers(lobbyInterface, _instance.LobbyID, joinable ? _instance.Descriptor.MaxPlayers : (uint)_instance.Members.Count);
        }
    }

    /// <summary>
    /// Only a real transition counts: the first change to LoggedIn subscribes to notifications, and
    /// any change to NotLoggedIn leaves the party with EOS_UserLoggedOut, which OnLobbyLeft treats
    /// as left whatever the result.
    /// </summary>
    private void OnLoginStatusChanged(ref LoginStatusChangedCallbackInfo data)
    {
        MTLog.Release.Log(Category.Party, "OnLoginStatusChanged Current status: {0}", data.CurrentStatus);
        if (data.PreviousStatus != data.CurrentStatus && data.CurrentStatus == LoginStatus.LoggedIn && !_firstLoginDone)
        {
            SubscribeToInviteAndLobbyNotifications();
            _firstLoginDone = true;
        }
        else if (data.PreviousStatus != data.CurrentStatus && data.CurrentStatus == LoginStatus.NotLoggedIn)
        {
            LeaveParty(PartyService.LeaveReason.EOS_UserLoggedOut);
        }
    }

    /// <summary>
    /// Logs the live member count against the lobby's MaxMembers, both read from a fresh lobby
    /// details handle; it does nothing outside a valid lobby.
    /// </summary>
    private void ShowLobbyPlayerCount()
    {
        LobbyInterface lobbyInterface = EOSManager.Instance.GetEOSLobbyInterface();
        if (!(_instance != null && _instance.IsValid) || lobbyInterface == null)
        {
            return;
        }
        CopyLobbyDetailsHandleOptions copyHandleOptions = new CopyLobbyDetailsHandleOptions
        {
            LobbyId = _instance.LobbyID,
            LocalUserId = EOSManager.Instance.GetProductUserId()
        };
        LobbyDetails lobbyDetails;
        lobbyInterface.CopyLobbyDetailsHandle(ref copyHandleOptions, out lobbyDetails);
        LobbyDetailsCopyInfoOptions copyInfoOptions = default(LobbyDetailsCopyInfoOptions);
        LobbyDetailsInfo? info;
        lobbyDetails.CopyInfo(ref copyInfoOptions, out info);
        LobbyDetailsGetMemberCountOptions memberCountOptions = default(LobbyDetailsGetMemberCountOptions);
        MTLog.Release.Log(Category.Party, "ShowLobbyPlayerCount {0} / {1}", lobbyDetails.GetMemberCount(ref memberCountOptions), info?.MaxMembers);
    }

    /// <summary>
    /// The batch is cleared only after being applied; without a lobby interface it stays pending
    /// and OnUpdate tries again on a later frame.
    /// </summary>
    public void ProcessCachedPartyModifications()
    {
        LobbyInterface lobbyInterface = EOSManagerFG.GetLobbyInterface();
        if (lobbyInterface != null)
        {
            EOSLobby.ApplyLobbyModification(lobbyInterface, HandlePartyDataUpdated, _cachedPartyModifications);
            _cachedPartyModifications = null;
        }
    }

    private void HandlePartyDataUpdated(Result res)
    {
        MTLog.Release.Log(Category.Party, "Party Data Updated Result {0}", res);
    }

    /// <summary>
    /// Same as ProcessCachedPartyModifications, for the local member's attribute batch.
    /// </summary>
    public void ProcessCachedLobbyMemberModifications()
    {
        LobbyInterface lobbyInterface = EOSManagerFG.GetLobbyInterface();
        if (lobbyInterface != null)
        {
            EOSLobby.ApplyLobbyModification(lobbyInterface, HandleMemberAttributeUpdated, _cachedLobbyMemberModifications);
            _cachedLobbyMemberModifications = null;
        }
    }

    private void HandleMemberAttributeUpdated(Result res)
    {
        MTLog.Release.Log(Category.Party, "Member Attribute Updated Result {0}", res);
    }

    /// <summary>
    /// Records the matchmaking start together with lobby details, only while in a valid lobby.
    /// </summary>
    private void HandleLobbyStartedMatchmakingEvent(EOSLobbyStartedMatchmakingEvent eventData)
    {
        if (_instance != null && _instance.IsValid)
        {
            CatapultAnalytics.EOSLobby.EOSLobbyStartMatchmakingEvent.TrackEvent(
                eventData.IsLobbyHost,
                _instance.Owner?.ToString(),
                _instance.LobbyID,
                _instance.Descriptor?.PermissionLevel.ToString(),
                EOSManagerFG.UserID?.ToString(),
                GetNumPartyMembers(),
                eventData.DirectorId,
                eventData.MatchType,
                eventData.RegionId,
                eventData.SeasonId,
                eventData.ShowMaxPlayers,
                eventData.ShowMinPlayers,
                eventData.ShowId);
        }
    }

    /// <summary>
    /// Only records inside a valid lobby, so errors raised while not in a party are not tracked.
    /// </summary>
    private void TriggerLobbyErrorAnalyticsEvent(string errorCode, string errorReason)
    {
        if (_instance != null && _instance.IsValid)
        {
            CatapultAnalytics.EOSLobby.EOSLobbyErrorEvent.TrackEvent(CurrentPartyId, _instance.Owner?.ToString(), EOSManagerFG.UserID?.ToString(), errorCode, errorReason);
        }
    }

    private void TriggerLobbyJoinedAnalyticsEvent()
    {
        if (_instance != null && _instance.IsValid)
        {
            CatapultAnalytics.EOSLobby.EOSLobbyJoinEvent.TrackEvent(
                _instance.Owner?.ToString(),
                _instance.LobbyID,
                _instance.Descriptor?.PermissionLevel.ToString(),
                EOSManagerFG.UserID?.ToString(),
                GetNumPartyMembers(),
                "eos",
                AnalyticsUtilsClient.GetDirectorId(),
                AnalyticsUtilsClient.GetMatchType(),
                AnalyticsUtilsClient.GetPreferredRegionId(),
                AnalyticsUtilsClient.GetSeasonId(),
                AnalyticsUtilsClient.GetCurrentShowId());
        }
    }

    private void TriggerLobbyInviteAcceptedAnalyticsEvent()
    {
        if (_instance != null && _instance.IsValid)
        {
            CatapultAnalytics.EOSLobby.EOSLobbyInviteAcceptedEvent.TrackEvent(
                _instance.Owner?.ToString(),
                _instance.LobbyID,
                _instance.Descriptor?.PermissionLevel.ToString(),
                EOSManagerFG.UserID?.ToString(),
                "eos");
        }
    }

    /// <summary>
    /// Requires a valid lobby and a non-empty source; invites sent with the default empty source
    /// are not tracked.
    /// </summary>
    private void TriggerLobbyInviteSentAnalyticsEvent(string inviteReceiver, string source)
    {
        if (_instance != null && _instance.IsValid && !source.IsNullOrEmpty())
        {
            CatapultAnalytics.EOSLobby.EOSLobbyInviteSentEvent.TrackEvent(
                _instance.Owner?.ToString(),
                _instance.LobbyID,
                _instance.Descriptor?.PermissionLevel.ToString(),
                EOSManagerFG.UserID?.ToString(),
                inviteReceiver,
                source);
        }
    }

    /// <summary>
    /// Broadcasts the lobby's permission level as text, only while in a valid lobby.
    /// </summary>
    private void RaiseLobbyTypeChangedEvent()
    {
        if (_instance != null && _instance.IsValid)
        {
            Broadcaster.Instance.Broadcast(new EOSLobbyTypeChangedEvent(_instance.Descriptor?.PermissionLevel.ToString()));
        }
    }

    private void Debug_CheckToAddPartyAttributeKey(AttributeData attributeData)
    {
        Debug_CheckToAddAttributeKey(attributeData, _debugPartyAttributesDictionary);
    }

    private void Debug_CheckToAddMemberAttributeKey(AttributeData attributeData)
    {
        Debug_CheckToAddAttributeKey(attributeData, _debugMemberAttributesDictionary);
    }

    /// <summary>
    /// Counts every write to a key, counts and warns on repeats of the previous value, and keeps
    /// the largest value size. Writing 5 twice to one key leaves TimesSet 2 and
    /// TimesDuplicateValueSet 1; a new key starts from a zeroed record and is never counted as a
    /// duplicate.
    /// </summary>
    private void Debug_CheckToAddAttributeKey(AttributeData attributeData, Dictionary<string, DebugLobbyAttributeRecord> attributesDict)
    {
        DebugLobbyAttributeRecord record;
        if (attributesDict.TryGetValue((string)attributeData.Key, out record) && EOSLobby.LobbyInstance.AreAttributeValuesEqual(attributeData.Value, record.PreviousValue))
        {
            MTLog.Release.LogWarning(Category.Party, "Attribute with key '{0}' was set to the same value it already was (value will checked before sending anyway but make sure this isn't spamming)", attributeData.Key);
            record.TimesDuplicateValueSet++;
        }
        record.PreviousValue = attributeData.Value;
        record.TimesSet++;
        int valueSize = GetAttributeValueSize(attributeData.Value);
        // An unexpected value type has size -1, which never beats the stored maximum.
        if (valueSize > record.MaxSizeBytes)
        {
            record.MaxSizeBytes = valueSize;
        }
        // DebugLobbyAttributeRecord is a struct, so TryGetValue gave a copy and the changes only
        // stick once written back.
        attributesDict[(string)attributeData.Key] = record;
    }

    /// <summary>
    /// Sizes in bytes: 1 for bool, 8 for double and int64, and the UTF-8 length for strings, so
    /// "héllo" counts 6; any other type logs an error and gives -1.
    /// </summary>
    private int GetAttributeValueSize(AttributeDataValue value)
    {
        switch (value.ValueType)
        {
            case AttributeType.Boolean:
                return 1;
            case AttributeType.Double:
                return 8;
            case AttributeType.Int64:
                return 8;
            case AttributeType.String:
                byte[] bytes = Encoding.UTF8.GetBytes((string)value.AsUtf8);
                return bytes != null ? bytes.Length : 0;
            default:
                MTLog.Release.LogError(Category.Party, "Unexpected ValueType: {0}", value.ValueType);
                return -1;
        }
    }

    /// <summary>
    /// Builds one report and logs it at error level. Party attribute statistics are only listed for
    /// the leader; member statistics are always listed. The builder is cleared afterwards so it can
    /// be reused.
    /// </summary>
    private void Debug_LogAttributes(SROptions.PartyDebugLogAttributes evt)
    {
        _debugAttributesStringBuilder.AppendLine("Logging attribute records debug info");
        _debugAttributesStringBuilder.AppendLine("==================\nEOS lobby attributes:\n==================");
        if (IsPartyLeader())
        {
            foreach (KeyValuePair<string, DebugLobbyAttributeRecord> attribute in _debugPartyAttributesDictionary)
            {
                _debugAttributesStringBuilder.AppendLine(string.Format("{0}:\n{1}\n-----", attribute.Key, attribute.Value));
            }
        }
        else
        {
            _debugAttributesStringBuilder.AppendLine("- Not the leader, unable to record");
        }
        _debugAttributesStringBuilder.AppendLine("\n==================\nEOS member attributes:\n==================");
        foreach (KeyValuePair<string, DebugLobbyAttributeRecord> attribute in _debugMemberAttributesDictionary)
        {
            _debugAttributesStringBuilder.AppendLine(string.Format("{0}:\n{1}\n-----", attribute.Key, attribute.Value));
        }
        MTLog.Release.LogError(Category.Party, _debugAttributesStringBuilder.ToString());
        _debugAttributesStringBuilder.Clear();
    }

    /// <summary>
    /// Per-key debug statistics; PreviousValue is only used for the duplicate check and is not
    /// printed by ToString.
    /// </summary>
    private struct DebugLobbyAttributeRecord
    {
        public int MaxSizeBytes;
        public int TimesSet;
        public int TimesDuplicateValueSet;
        public AttributeDataValue PreviousValue;

        public override string ToString()
        {
            return string.Format("- {0} = {1}\n- {2} = {3}\n- {4} = {5} (note: duplicates won't be sent to server anyway)",
                nameof(MaxSizeBytes), MaxSizeBytes,
                nameof(TimesSet), TimesSet,
                nameof(TimesDuplicateValueSet), TimesDuplicateValueSet);
        }
    }
}
