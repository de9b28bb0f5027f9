// Stand-in for Epic Online Services' Lobby service: lobbies are kept in memory on this machine; members, attributes, invites and searches work on them and listeners are told of changes; a test's own calls act as other accounts' clients.
using System.Collections.Generic;

namespace Epic.OnlineServices.Lobby
{
    internal sealed class LobbyState
    {
        public string Id;
        public ProductUserId Owner;
        public LobbyPermissionLevel PermissionLevel;
        public uint MaxMembers;
        public bool AllowInvites;
        public string BucketId;
        public bool RtcRoomEnabled;
        public bool PresenceEnabled;
        public readonly List<ProductUserId> Members = new List<ProductUserId>();
        public readonly Dictionary<string, Attribute> Attributes = new Dictionary<string, Attribute>();
        public readonly Dictionary<ProductUserId, Dictionary<string, Attribute>> MemberAttributes = new Dictionary<ProductUserId, Dictionary<string, Attribute>>();
    }

    /// <summary>A view of one lobby.</summary>
    public sealed class LobbyDetails
    {
        internal readonly LobbyState State;

        internal LobbyDetails(LobbyState state) { State = state; }

        public Result CopyInfo(ref LobbyDetailsCopyInfoOptions options, out LobbyDetailsInfo? outLobbyDetailsInfo)
        {
            outLobbyDetailsInfo = new LobbyDetailsInfo
            {
                LobbyId = State.Id,
                LobbyOwnerUserId = State.Owner,
                PermissionLevel = State.PermissionLevel,
                MaxMembers = State.MaxMembers,
                AvailableSlots = State.MaxMembers - (uint)State.Members.Count,
                AllowInvites = State.AllowInvites,
                BucketId = State.BucketId,
                RTCRoomEnabled = State.RtcRoomEnabled,
            };
            return Result.Success;
        }

        public ProductUserId GetLobbyOwner(ref LobbyDetailsGetLobbyOwnerOptions options) => State.Owner;

        public uint GetMemberCount(ref LobbyDetailsGetMemberCountOptions options) => (uint)State.Members.Count;

        public ProductUserId GetMemberByIndex(ref LobbyDetailsGetMemberByIndexOptions options)
        {
            return options.MemberIndex < State.Members.Count ? State.Members[(int)options.MemberIndex] : null;
        }

        public Result CopyAttributeByKey(ref LobbyDetailsCopyAttributeByKeyOptions options, out Attribute? outAttribute)
        {
            outAttribute = null;
            if (options.AttrKey == null || !State.Attributes.TryGetValue(options.AttrKey, out Attribute attribute)) return Result.NotFound;
            outAttribute = attribute;
            return Result.Success;
        }

        public Result CopyMemberAttributeByKey(ref LobbyDetailsCopyMemberAttributeByKeyOptions options, out Attribute? outAttribute)
        {
            outAttribute = null;
            if (options.TargetUserId == null || options.AttrKey == null
                || !State.MemberAttributes.TryGetValue(options.TargetUserId, out var attributes)
                || !attributes.TryGetValue(options.AttrKey, out Attribute attribute))
            {
                return Result.NotFound;
            }
            outAttribute = attribute;
            return Result.Success;
        }

        /// <summary>
        /// Release does nothing here, and the same holds for the modification and search handles,
        /// so a handle still works after it is released. The SDK frees the handle, and it must not
        /// be used after that.
        /// </summary>
        public void Release() { }
    }

    /// <summary>Changes to one lobby, made by one member; UpdateLobby applies them.</summary>
    public sealed class LobbyModification
    {
        internal readonly LobbyState State;
        internal readonly ProductUserId User;
        internal uint? MaxMembers;
        internal readonly List<Attribute> Attributes = new List<Attribute>();
        internal readonly List<Attribute> MemberAttributes = new List<Attribute>();

        internal LobbyModification(LobbyState state, ProductUserId user)
        {
            State = state;
            User = user;
        }

        public Result SetMaxMembers(ref LobbyModificationSetMaxMembersOptions options)
        {
            if (options.MaxMembers == 0) return Result.InvalidParameters;
            MaxMembers = options.MaxMembers;
            return Result.Success;
        }

        public Result AddAttribute(ref LobbyModificationAddAttributeOptions options)
        {
            if (options.Attribute?.Key == null) return Result.InvalidParameters;
            Attributes.Add(new Attribute { Data = options.Attribute, Visibility = options.Visibility });
            return Result.Success;
        }

        public Result AddMemberAttribute(ref LobbyModificationAddMemberAttributeOptions options)
        {
            if (options.Attribute?.Key == null) return Result.InvalidParameters;
            MemberAttributes.Add(new Attribute { Data = options.Attribute, Visibility = options.Visibility });
            return Result.Success;
        }

        public void Release() { }
    }

    /// <summary>A search over the lobbies kept here, by lobby id or by a member.</summary>
    public sealed class LobbySearch
    {
        private readonly LobbyInterface _owner;
        private uint _maxResults;
        private string _lobbyId;
        private ProductUserId _targetUserId;
        private readonly List<LobbyState> _results = new List<LobbyState>();

        internal LobbySearch(LobbyInterface owner, uint maxResults)
        {
            _owner = owner;
            _maxResults = maxResults;
        }

        public Result SetLobbyId(ref LobbySearchSetLobbyIdOptions options)
        {
            if (options.LobbyId == null) return Result.InvalidParameters;
            _lobbyId = options.LobbyId;
            return Result.Success;
        }

        public Result SetMaxResults(ref LobbySearchSetMaxResultsOptions options)
        {
            if (options.MaxResults == 0) return Result.InvalidParameters;
            _maxResults = options.MaxResults;
            return Result.Success;
        }

        public Result SetTargetUserId(ref LobbySearchSetTargetUserIdOptions options)
        {
            if (options.TargetUserId == null) return Result.InvalidParameters;
            _targetUserId = options.TargetUserId;
            return Result.Success;
        }

        /// <summary>
        /// PermissionLevel is stored but neither Find nor Join checks it, so an invite-only lobby
        /// is found and joined like any other. The service lets searches find only publicly
        /// advertised lobbies and lets only invited users join an invite-only one. With no lobby id
        /// or target user set, every lobby is a result, up to the maximum.
        /// </summary>
        public void Find(ref LobbySearchFindOptions options, object clientData, LobbySearchOnFindCallback completionDelegate)
        {
            _results.Clear();
            foreach (LobbyState lobby in _owner.Lobbies.Values)
            {
                if (_results.Count >= _maxResults) break;
                if (_lobbyId != null && lobby.Id != _lobbyId) continue;
                if (_targetUserId != null && !lobby.Members.Contains(_targetUserId)) continue;
                _results.Add(lobby);
            }
            var info = new LobbySearchFindCallbackInfo { ResultCode = Result.Success, ClientData = clientData };
            completionDelegate?.Invoke(ref info);
        }

        public uint GetSearchResultCount(ref LobbySearchGetSearchResultCountOptions options) => (uint)_results.Count;

        public Result CopySearchResultByIndex(ref LobbySearchCopySearchResultByIndexOptions options, out LobbyDetails outLobbyDetailsHandle)
        {
            outLobbyDetailsHandle = options.LobbyIndex < _results.Count ? new LobbyDetails(_results[(int)options.LobbyIndex]) : null;
            return outLobbyDetailsHandle == null ? Result.NotFound : Result.Success;
        }

        public void Release() { }
    }

    /// <summary>
    /// Every completion here runs before its call returns. The service delivers completions on a
    /// later platform tick.
    /// </summary>
    public sealed class LobbyInterface
    {
        internal readonly Dictionary<string, LobbyState> Lobbies = new Dictionary<string, LobbyState>();
        private readonly Connect.ConnectInterface _connect;
        private readonly Dictionary<string, (string LobbyId, ProductUserId Target)> _invites = new Dictionary<string, (string, ProductUserId)>();
        private readonly Dictionary<ulong, System.Delegate> _listeners = new Dictionary<ulong, System.Delegate>();
        private ulong _nextNotificationId = 1;
        private int _nextLobby = 1;
        private int _nextInvite = 1;

        internal LobbyInterface(Connect.ConnectInterface connect) => _connect = connect;

        /// <summary>
        /// Only the delegate is kept and the clientData given at registration is dropped, so every
        /// lobby notification has a null ClientData. The service passes that clientData back with
        /// each notification.
        /// </summary>
        private ulong AddListener(System.Delegate listener)
        {
            ulong id = _nextNotificationId++;
            _listeners[id] = listener;
            return id;
        }

        private void RemoveListener(ulong id) => _listeners.Remove(id);

        private IEnumerable<T> Listeners<T>() where T : System.Delegate
        {
            foreach (System.Delegate listener in new List<System.Delegate>(_listeners.Values))
            {
                if (listener is T typed) yield return typed;
            }
        }

        /// <summary>Told to the clients of the lobby's members signed in here (and to a kicked one); a member who left
        /// hears no more of the lobby.</summary>
        private void MemberStatus(LobbyState lobby, ProductUserId user, LobbyMemberStatus status)
        {
            if (!lobby.Members.Exists(_connect.IsLoggedIn) && !(status == LobbyMemberStatus.Kicked && _connect.IsLoggedIn(user))) return;
            foreach (var listener in Listeners<OnLobbyMemberStatusReceivedCallback>())
            {
                var info = new LobbyMemberStatusReceivedCallbackInfo { LobbyId = lobby.Id, TargetUserId = user, CurrentStatus = status };
                listener(ref info);
            }
        }

        private bool TryGetMemberLobby(string lobbyId, ProductUserId user, out LobbyState lobby)
        {
            if (lobbyId != null && Lobbies.TryGetValue(lobbyId, out lobby) && user != null && lobby.Members.Contains(user))
            {
                return true;
            }
            lobby = null;
            return false;
        }

        public void CreateLobby(ref CreateLobbyOptions options, object clientData, OnCreateLobbyCallback completionDelegate)
        {
            var info = new CreateLobbyCallbackInfo { ClientData = clientData };
            if (options.LocalUserId == null || options.MaxLobbyMembers == 0)
            {
                info.ResultCode = Result.InvalidParameters;
            }
            else
            {
                var lobby = new LobbyState
                {
                    Id = "lobby-" + _nextLobby++,
                    Owner = options.LocalUserId,
                    PermissionLevel = options.PermissionLevel,
                    MaxMembers = options.MaxLobbyMembers,
                    AllowInvites = options.AllowInvites,
                    BucketId = options.BucketId,
                    RtcRoomEnabled = options.EnableRTCRoom,
                    PresenceEnabled = options.PresenceEnabled,
                };
                lobby.Members.Add(options.LocalUserId);
                Lobbies[lobby.Id] = lobby;
                info.ResultCode = Result.Success;
                info.LobbyId = lobby.Id;
            }
            completionDelegate?.Invoke(ref info);
        }

        public void LeaveLobby(ref LeaveLobbyOptions options, object clientData, OnLeaveLobbyCallback completionDelegate)
        {
            var info = new LeaveLobbyCallbackInfo { ClientData = clientData, LobbyId = options.LobbyId };
            if (!TryGetMemberLobby(options.LobbyId, options.LocalUserId, out LobbyState lobby))
            {
                info.ResultCode = Result.NotFound;
            }
            else
            {
                RemoveMember(lobby, options.LocalUserId, LobbyMemberStatus.Left);
                info.ResultCode = Result.Success;
            }
            completionDelegate?.Invoke(ref info);
        }

        private void RemoveMember(LobbyState lobby, ProductUserId user, LobbyMemberStatus status)
        {
            lobby.Members.Remove(user);
            lobby.MemberAttributes.Remove(user);
            MemberStatus(lobby, user, status);
            if (lobby.Members.Count == 0)
            {
                Lobbies.Remove(lobby.Id);
                MemberStatus(lobby, user, LobbyMemberStatus.Closed);
            }
            else if (lobby.Owner == user)
            {
                lobby.Owner = lobby.Members[0];
                MemberStatus(lobby, lobby.Owner, LobbyMemberStatus.Promoted);
            }
        }

        private Result Join(LobbyState lobby, ProductUserId user)
        {
            if (lobby == null || !Lobbies.ContainsKey(lobby.Id)) return Result.NotFound;
            if (user == null) return Result.InvalidParameters;
            if (lobby.Members.Contains(user)) return Result.NoChange;
            if (lobby.Members.Count >= lobby.MaxMembers) return Result.LobbyTooManyPlayers;
            lobby.Members.Add(user);
            MemberStatus(lobby, user, LobbyMemberStatus.Joined);
            return Result.Success;
        }

        public void JoinLobby(ref JoinLobbyOptions options, object clientData, OnJoinLobbyCallback completionDelegate)
        {
            LobbyState lobby = options.LobbyDetailsHandle?.State;
            var info = new JoinLobbyCallbackInfo { ClientData = clientData, LobbyId = lobby?.Id, ResultCode = Join(lobby, options.LocalUserId) };
            completionDelegate?.Invoke(ref info);
        }

        public void JoinLobbyById(ref JoinLobbyByIdOptions options, object clientData, OnJoinLobbyByIdCallback completionDelegate)
        {
            LobbyState lobby = null;
            if (options.LobbyId != null) Lobbies.TryGetValue(options.LobbyId, out lobby);
            var info = new JoinLobbyByIdCallbackInfo { ClientData = clientData, LobbyId = options.LobbyId, ResultCode = Join(lobby, options.LocalUserId) };
            completionDelegate?.Invoke(ref info);
        }

        public void KickMember(ref KickMemberOptions options, object clientData, OnKickMemberCallback completionDelegate)
        {
            var info = new KickMemberCallbackInfo { ClientData = clientData, LobbyId = options.LobbyId };
            if (!TryGetMemberLobby(options.LobbyId, options.LocalUserId, out LobbyState lobby) || options.TargetUserId == null || !lobby.Members.Contains(options.TargetUserId))
            {
                info.ResultCode = Result.NotFound;
            }
            else if (lobby.Owner != options.LocalUserId)
            {
                info.ResultCode = Result.InvalidUser;
            }
            else
            {
                RemoveMember(lobby, options.TargetUserId, LobbyMemberStatus.Kicked);
                info.ResultCode = Result.Success;
            }
            completionDelegate?.Invoke(ref info);
        }

        public void SendInvite(ref SendInviteOptions options, object clientData, OnSendInviteCallback completionDelegate)
        {
            var info = new SendInviteCallbackInfo { ClientData = clientData, LobbyId = options.LobbyId };
            if (!TryGetMemberLobby(options.LobbyId, options.LocalUserId, out LobbyState lobby) || options.TargetUserId == null)
            {
                info.ResultCode = Result.NotFound;
                completionDelegate?.Invoke(ref info);
                return;
            }
            string inviteId = "invite-" + _nextInvite++;
            _invites[inviteId] = (lobby.Id, options.TargetUserId);
            info.ResultCode = Result.Success;
            completionDelegate?.Invoke(ref info);
            // The invite reaches the target's own client: the listeners here hear only of invites to a user signed in here.
            if (!_connect.IsLoggedIn(options.TargetUserId)) return;
            foreach (var listener in Listeners<OnLobbyInviteReceivedCallback>())
            {
                var received = new LobbyInviteReceivedCallbackInfo { InviteId = inviteId, LocalUserId = options.TargetUserId, TargetUserId = options.LocalUserId };
                listener(ref received);
            }
        }

        /// <summary>The friends overlay's invite: to the lobby the user is in that its presence shows.</summary>
        internal Result SendPresenceInvite(ProductUserId user, ProductUserId target)
        {
            foreach (LobbyState lobby in Lobbies.Values)
            {
                if (!lobby.PresenceEnabled || !lobby.Members.Contains(user)) continue;
                var options = new SendInviteOptions { LobbyId = lobby.Id, LocalUserId = user, TargetUserId = target };
                Result result = Result.NotFound;
                SendInvite(ref options, null, (ref SendInviteCallbackInfo info) => result = info.ResultCode);
                return result;
            }
            return Result.NotFound;
        }

        /// <summary>Stand-in only: another account accepts the last invite sent to it and joins its lobby, as its own client
        /// would, then sets the member data given, as that client sets its own on joining; the lobby's id, or null when it
        /// has no invite or cannot join.</summary>
        public string AcceptInviteAs(ProductUserId user, params AttributeData[] memberData)
        {
            string inviteId = null;
            foreach (var invite in _invites)
            {
                if (invite.Value.Target == user) inviteId = invite.Key;
            }
            if (inviteId == null) return null;
            string lobbyId = _invites[inviteId].LobbyId;
            _invites.Remove(inviteId);
            if (!Lobbies.TryGetValue(lobbyId, out LobbyState lobby) || Join(lobby, user) != Result.Success) return null;
            if (memberData.Length == 0) return lobbyId;
            var modification = new LobbyModification(lobby, user);
            foreach (AttributeData data in memberData)
            {
                var attribute = new LobbyModificationAddMemberAttributeOptions { Attribute = data, Visibility = LobbyAttributeVisibility.Public };
                modification.AddMemberAttribute(ref attribute);
            }
            var update = new UpdateLobbyOptions { LobbyModificationHandle = modification };
            UpdateLobby(ref update, null, null);
            return lobbyId;
        }

        /// <summary>Stand-in only: another account leaves the lobby, as its own client would.</summary>
        public void LeaveLobbyAs(ProductUserId user, string lobbyId)
        {
            var options = new LeaveLobbyOptions { LocalUserId = user, LobbyId = lobbyId };
            LeaveLobby(ref options, null, null);
        }

        public void RejectInvite(ref RejectInviteOptions options, object clientData, OnRejectInviteCallback completionDelegate)
        {
            bool removed = options.InviteId != null && _invites.Remove(options.InviteId);
            var info = new RejectInviteCallbackInfo { ClientData = clientData, InviteId = options.InviteId, ResultCode = removed ? Result.Success : Result.NotFound };
            completionDelegate?.Invoke(ref info);
        }

        public Result CopyLobbyDetailsHandle(ref CopyLobbyDetailsHandleOptions options, out LobbyDetails outLobbyDetailsHandle)
        {
            outLobbyDetailsHandle = TryGetMemberLobby(options.LobbyId, options.LocalUserId, out LobbyState lobby) ? new LobbyDetails(lobby) : null;
            return outLobbyDetailsHandle == null ? Result.NotFound : Result.Success;
        }

        public Result CopyLobbyDetailsHandleByInviteId(ref CopyLobbyDetailsHandleByInviteIdOptions options, out LobbyDetails outLobbyDetailsHandle)
        {
            outLobbyDetailsHandle = null;
            if (options.InviteId == null || !_invites.TryGetValue(options.InviteId, out var invite) || !Lobbies.TryGetValue(invite.LobbyId, out LobbyState lobby))
            {
                return Result.NotFound;
            }
            outLobbyDetailsHandle = new LobbyDetails(lobby);
            return Result.Success;
        }

        /// <summary>No overlay raises events here, so no event id names a lobby.</summary>
        public Result CopyLobbyDetailsHandleByUiEventId(ref CopyLobbyDetailsHandleByUiEventIdOptions options, out LobbyDetails outLobbyDetailsHandle)
        {
            outLobbyDetailsHandle = null;
            return Result.NotFound;
        }

        public Result UpdateLobbyModification(ref UpdateLobbyModificationOptions options, out LobbyModification outLobbyModificationHandle)
        {
            outLobbyModificationHandle = TryGetMemberLobby(options.LobbyId, options.LocalUserId, out LobbyState lobby) ? new LobbyModification(lobby, options.LocalUserId) : null;
            return outLobbyModificationHandle == null ? Result.NotFound : Result.Success;
        }

        /// <summary>Lobby-wide changes need the owner; a member may always change its own attributes.</summary>
        public void UpdateLobby(ref UpdateLobbyOptions options, object clientData, OnUpdateLobbyCallback completionDelegate)
        {
            LobbyModification modification = options.LobbyModificationHandle;
            var info = new UpdateLobbyCallbackInfo { ClientData = clientData, LobbyId = modification?.State.Id };
            if (modification == null || !Lobbies.ContainsKey(modification.State.Id) || !modification.State.Members.Contains(modification.User))
            {
                info.ResultCode = Result.NotFound;
                completionDelegate?.Invoke(ref info);
                return;
            }
            LobbyState lobby = modification.State;
            bool lobbyChange = modification.MaxMembers.HasValue || modification.Attributes.Count > 0;
            if (lobbyChange && lobby.Owner != modification.User)
            {
                info.ResultCode = Result.InvalidUser;
                completionDelegate?.Invoke(ref info);
                return;
            }
            if (modification.MaxMembers.HasValue) lobby.MaxMembers = modification.MaxMembers.Value;
            foreach (Attribute attribute in modification.Attributes) lobby.Attributes[attribute.Data.Value.Key] = attribute;
            if (modification.MemberAttributes.Count > 0)
            {
                if (!lobby.MemberAttributes.TryGetValue(modification.User, out var own))
                {
                    lobby.MemberAttributes[modification.User] = own = new Dictionary<string, Attribute>();
                }
                foreach (Attribute attribute in modification.MemberAttributes) own[attribute.Data.Value.Key] = attribute;
            }
            info.ResultCode = Result.Success;
            completionDelegate?.Invoke(ref info);
            if (lobbyChange)
            {
                foreach (var listener in Listeners<OnLobbyUpdateReceivedCallback>())
                {
                    var update = new LobbyUpdateReceivedCallbackInfo { LobbyId = lobby.Id };
                    listener(ref update);
                }
            }
            if (modification.MemberAttributes.Count > 0)
            {
                foreach (var listener in Listeners<OnLobbyMemberUpdateReceivedCallback>())
                {
                    var update = new LobbyMemberUpdateReceivedCallbackInfo { LobbyId = lobby.Id, TargetUserId = modification.User };
                    listener(ref update);
                }
            }
        }

        public Result CreateLobbySearch(ref CreateLobbySearchOptions options, out LobbySearch outLobbySearchHandle)
        {
            outLobbySearchHandle = options.MaxResults == 0 ? null : new LobbySearch(this, options.MaxResults);
            return outLobbySearchHandle == null ? Result.InvalidParameters : Result.Success;
        }

        public Result GetRTCRoomName(ref GetRTCRoomNameOptions options, out Utf8String outBuffer)
        {
            outBuffer = null;
            if (!TryGetMemberLobby(options.LobbyId, options.LocalUserId, out LobbyState lobby) || !lobby.RtcRoomEnabled) return Result.NotFound;
            // The room name is always "room-" plus the lobby id, not a name chosen by the service.
            outBuffer = "room-" + lobby.Id;
            return Result.Success;
        }

        public ulong AddNotifyLobbyUpdateReceived(ref AddNotifyLobbyUpdateReceivedOptions options, object clientData, OnLobbyUpdateReceivedCallback notificationFn) => AddListener(notificationFn);
        public ulong AddNotifyLobbyMemberUpdateReceived(ref AddNotifyLobbyMemberUpdateReceivedOptions options, object clientData, OnLobbyMemberUpdateReceivedCallback notificationFn) => AddListener(notificationFn);
        public ulong AddNotifyLobbyMemberStatusReceived(ref AddNotifyLobbyMemberStatusReceivedOptions options, object clientData, OnLobbyMemberStatusReceivedCallback notificationFn) => AddListener(notificationFn);
        public ulong AddNotifyLobbyInviteReceived(ref AddNotifyLobbyInviteReceivedOptions options, object clientData, OnLobbyInviteReceivedCallback notificationFn) => AddListener(notificationFn);
        /// <summary>
        /// Nothing here raises invite-accepted, join-accepted, leave-requested or
        /// native-invite-requested events, so these listeners are stored but never called. The
        /// service raises them when the user acts in the overlay or in the platform's own
        /// interface.
        /// </summary>
        public ulong AddNotifyLobbyInviteAccepted(ref AddNotifyLobbyInviteAcceptedOptions options, object clientData, OnLobbyInviteAcceptedCallback notificationFn) => AddListener(notificationFn);
        public ulong AddNotifyJoinLobbyAccepted(ref AddNotifyJoinLobbyAcceptedOptions options, object clientData, OnJoinLobbyAcceptedCallback notificationFn) => AddListener(notificationFn);
        public ulong AddNotifyLeaveLobbyRequested(ref AddNotifyLeaveLobbyRequestedOptions options, object clientData, OnLeaveLobbyRequestedCallback notificationFn) => AddListener(notificationFn);
        public ulong AddNotifySendLobbyNativeInviteRequested(ref AddNotifySendLobbyNativeInviteRequestedOptions options, object clientData, OnSendLobbyNativeInviteRequestedCallback notificationFn) => AddListener(notificationFn);

        /// <summary>No voice room ever connects here, so the listener is never called.</summary>
        public ulong AddNotifyRTCRoomConnectionChanged(ref AddNotifyRTCRoomConnectionChangedOptions options, object clientData, OnRTCRoomConnectionChangedCallback notificationFn) => AddListener(notificationFn);
        public void RemoveNotifyRTCRoomConnectionChanged(ulong inId) => RemoveListener(inId);

        public void RemoveNotifyLobbyUpdateReceived(ulong inId) => RemoveListener(inId);
        public void RemoveNotifyLobbyMemberUpdateReceived(ulong inId) => RemoveListener(inId);
        public void RemoveNotifyLobbyMemberStatusReceived(ulong inId) => RemoveListener(inId);
        public void RemoveNotifyLobbyInviteReceived(ulong inId) => RemoveListener(inId);
        public void RemoveNotifyLobbyInviteAccepted(ulong inId) => RemoveListener(inId);
        public void RemoveNotifyJoinLobbyAccepted(ulong inId) => RemoveListener(inId);
        public void RemoveNotifyLeaveLobbyRequested(ulong inId) => RemoveListener(inId);
        public void RemoveNotifySendLobbyNativeInviteRequested(ulong inId) => RemoveListener(inId);
    }
}
