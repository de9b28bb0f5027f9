// Stand-in for Epic Online Services' Lobby service: attribute values, enums, options and callback data.
namespace Epic.OnlineServices.Lobby
{
    public enum AttributeType
    {
        Boolean,
        Int64,
        Double,
        String,
    }

    public enum LobbyAttributeVisibility
    {
        Public,
        Private,
    }

    public enum LobbyPermissionLevel
    {
        Publicadvertised,
        Joinviapresence,
        Inviteonly,
    }

    public enum LobbyMemberStatus
    {
        Joined,
        Left,
        Disconnected,
        Kicked,
        Promoted,
        Closed,
    }

    /// <summary>One attribute value: a bool, a whole number, a double or a string.</summary>
    public struct AttributeDataValue
    {
        public AttributeType ValueType { get; private set; }
        /// <summary>
        /// In this stub the value properties can be filled only through the implicit conversions
        /// below, and each conversion sets just one of them along with ValueType. In the EOS SDK,
        /// each of AsBool, AsInt64, AsDouble and AsUtf8 also has a public setter that switches
        /// ValueType to match the value written.
        /// </summary>
        public bool? AsBool { get; private set; }
        public long? AsInt64 { get; private set; }
        public double? AsDouble { get; private set; }
        public Utf8String AsUtf8 { get; private set; }

        public static implicit operator AttributeDataValue(bool value) => new AttributeDataValue { ValueType = AttributeType.Boolean, AsBool = value };
        public static implicit operator AttributeDataValue(long value) => new AttributeDataValue { ValueType = AttributeType.Int64, AsInt64 = value };
        public static implicit operator AttributeDataValue(double value) => new AttributeDataValue { ValueType = AttributeType.Double, AsDouble = value };
        public static implicit operator AttributeDataValue(Utf8String value) => new AttributeDataValue { ValueType = AttributeType.String, AsUtf8 = value };
        public static implicit operator AttributeDataValue(string value) => new AttributeDataValue { ValueType = AttributeType.String, AsUtf8 = value };
    }

    public struct AttributeData
    {
        public Utf8String Key { get; set; }
        public AttributeDataValue Value { get; set; }
    }

    public struct Attribute
    {
        public AttributeData? Data { get; set; }
        public LobbyAttributeVisibility Visibility { get; set; }
    }

    public struct LobbyDetailsInfo
    {
        public Utf8String LobbyId { get; set; }
        public ProductUserId LobbyOwnerUserId { get; set; }
        public LobbyPermissionLevel PermissionLevel { get; set; }
        public uint AvailableSlots { get; set; }
        public uint MaxMembers { get; set; }
        public bool AllowInvites { get; set; }
        public Utf8String BucketId { get; set; }
        public bool RTCRoomEnabled { get; set; }
    }

    public struct CreateLobbyOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public uint MaxLobbyMembers { get; set; }
        public LobbyPermissionLevel PermissionLevel { get; set; }
        public bool PresenceEnabled { get; set; }
        public bool AllowInvites { get; set; }
        public Utf8String BucketId { get; set; }
        public bool EnableJoinById { get; set; }
        public bool EnableRTCRoom { get; set; }
    }

    public struct CreateLobbyCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct LeaveLobbyOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct LeaveLobbyCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct JoinLobbyOptions
    {
        public LobbyDetails LobbyDetailsHandle { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public bool PresenceEnabled { get; set; }
    }

    public struct JoinLobbyCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct JoinLobbyByIdOptions
    {
        public Utf8String LobbyId { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public bool PresenceEnabled { get; set; }
    }

    public struct JoinLobbyByIdCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct KickMemberOptions
    {
        public Utf8String LobbyId { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public ProductUserId TargetUserId { get; set; }
    }

    public struct KickMemberCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct SendInviteOptions
    {
        public Utf8String LobbyId { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public ProductUserId TargetUserId { get; set; }
    }

    public struct SendInviteCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct RejectInviteOptions
    {
        public Utf8String InviteId { get; set; }
        public ProductUserId LocalUserId { get; set; }
    }

    public struct RejectInviteCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public Utf8String InviteId { get; set; }
    }

    public struct UpdateLobbyModificationOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct UpdateLobbyOptions
    {
        public LobbyModification LobbyModificationHandle { get; set; }
    }

    public struct UpdateLobbyCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct LobbyModificationSetMaxMembersOptions
    {
        public uint MaxMembers { get; set; }
    }

    public struct LobbyModificationAddAttributeOptions
    {
        public AttributeData? Attribute { get; set; }
        public LobbyAttributeVisibility Visibility { get; set; }
    }

    public struct LobbyModificationAddMemberAttributeOptions
    {
        public AttributeData? Attribute { get; set; }
        public LobbyAttributeVisibility Visibility { get; set; }
    }

    public struct CopyLobbyDetailsHandleOptions
    {
        public Utf8String LobbyId { get; set; }
        public ProductUserId LocalUserId { get; set; }
    }

    public struct CopyLobbyDetailsHandleByInviteIdOptions
    {
        public Utf8String InviteId { get; set; }
    }

    public struct CopyLobbyDetailsHandleByUiEventIdOptions
    {
        public ulong UiEventId { get; set; }
    }

    public struct LobbyDetailsCopyInfoOptions { }
    public struct LobbyDetailsGetLobbyOwnerOptions { }
    public struct LobbyDetailsGetMemberCountOptions { }

    public struct LobbyDetailsGetMemberByIndexOptions
    {
        public uint MemberIndex { get; set; }
    }

    public struct LobbyDetailsCopyAttributeByKeyOptions
    {
        public Utf8String AttrKey { get; set; }
    }

    public struct LobbyDetailsCopyMemberAttributeByKeyOptions
    {
        public ProductUserId TargetUserId { get; set; }
        public Utf8String AttrKey { get; set; }
    }

    public struct CreateLobbySearchOptions
    {
        public uint MaxResults { get; set; }
    }

    public struct LobbySearchSetLobbyIdOptions
    {
        public Utf8String LobbyId { get; set; }
    }

    public struct LobbySearchSetMaxResultsOptions
    {
        public uint MaxResults { get; set; }
    }

    public struct LobbySearchSetTargetUserIdOptions
    {
        public ProductUserId TargetUserId { get; set; }
    }

    public struct LobbySearchFindOptions
    {
        public ProductUserId LocalUserId { get; set; }
    }

    public struct LobbySearchFindCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
    }

    public struct LobbySearchGetSearchResultCountOptions { }

    public struct LobbySearchCopySearchResultByIndexOptions
    {
        public uint LobbyIndex { get; set; }
    }

    public struct GetRTCRoomNameOptions
    {
        public Utf8String LobbyId { get; set; }
        public ProductUserId LocalUserId { get; set; }
    }

    public struct AddNotifyLobbyUpdateReceivedOptions { }
    public struct AddNotifyLobbyMemberUpdateReceivedOptions { }
    public struct AddNotifyLobbyMemberStatusReceivedOptions { }
    public struct AddNotifyLobbyInviteReceivedOptions { }
    public struct AddNotifyLobbyInviteAcceptedOptions { }
    public struct AddNotifyJoinLobbyAcceptedOptions { }
    public struct AddNotifyLeaveLobbyRequestedOptions { }
    public struct AddNotifySendLobbyNativeInviteRequestedOptions { }
    public struct AddNotifyRTCRoomConnectionChangedOptions { }

    public struct RTCRoomConnectionChangedCallbackInfo
    {
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public bool IsConnected { get; set; }
    }

    public struct LobbyUpdateReceivedCallbackInfo
    {
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct LobbyMemberUpdateReceivedCallbackInfo
    {
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
        public ProductUserId TargetUserId { get; set; }
    }

    public struct LobbyMemberStatusReceivedCallbackInfo
    {
        public object ClientData { get; set; }
        public Utf8String LobbyId { get; set; }
        public ProductUserId TargetUserId { get; set; }
        public LobbyMemberStatus CurrentStatus { get; set; }
    }

    public struct LobbyInviteReceivedCallbackInfo
    {
        public object ClientData { get; set; }
        public Utf8String InviteId { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public ProductUserId TargetUserId { get; set; }
    }

    public struct LobbyInviteAcceptedCallbackInfo
    {
        public object ClientData { get; set; }
        public Utf8String InviteId { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public ProductUserId TargetUserId { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct JoinLobbyAcceptedCallbackInfo
    {
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public ulong UiEventId { get; set; }
    }

    public struct LeaveLobbyRequestedCallbackInfo
    {
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public struct SendLobbyNativeInviteRequestedCallbackInfo
    {
        public object ClientData { get; set; }
        public ulong UiEventId { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public Utf8String TargetNativeAccountType { get; set; }
        public Utf8String TargetUserNativeAccountId { get; set; }
        public Utf8String LobbyId { get; set; }
    }

    public delegate void OnCreateLobbyCallback(ref CreateLobbyCallbackInfo data);
    public delegate void OnLeaveLobbyCallback(ref LeaveLobbyCallbackInfo data);
    public delegate void OnJoinLobbyCallback(ref JoinLobbyCallbackInfo data);
    public delegate void OnJoinLobbyByIdCallback(ref JoinLobbyByIdCallbackInfo data);
    public delegate void OnKickMemberCallback(ref KickMemberCallbackInfo data);
    public delegate void OnSendInviteCallback(ref SendInviteCallbackInfo data);
    public delegate void OnRejectInviteCallback(ref RejectInviteCallbackInfo data);
    public delegate void OnUpdateLobbyCallback(ref UpdateLobbyCallbackInfo data);
    public delegate void LobbySearchOnFindCallback(ref LobbySearchFindCallbackInfo data);
    public delegate void OnLobbyUpdateReceivedCallback(ref LobbyUpdateReceivedCallbackInfo data);
    public delegate void OnLobbyMemberUpdateReceivedCallback(ref LobbyMemberUpdateReceivedCallbackInfo data);
    public delegate void OnLobbyMemberStatusReceivedCallback(ref LobbyMemberStatusReceivedCallbackInfo data);
    public delegate void OnLobbyInviteReceivedCallback(ref LobbyInviteReceivedCallbackInfo data);
    public delegate void OnLobbyInviteAcceptedCallback(ref LobbyInviteAcceptedCallbackInfo data);
    public delegate void OnJoinLobbyAcceptedCallback(ref JoinLobbyAcceptedCallbackInfo data);
    public delegate void OnLeaveLobbyRequestedCallback(ref LeaveLobbyRequestedCallbackInfo data);
    public delegate void OnRTCRoomConnectionChangedCallback(ref RTCRoomConnectionChangedCallbackInfo data);
    public delegate void OnSendLobbyNativeInviteRequestedCallback(ref SendLobbyNativeInviteRequestedCallbackInfo data);
}
