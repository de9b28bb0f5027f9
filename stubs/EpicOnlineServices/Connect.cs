// Stand-in for Epic Online Services' Connect service: the product user id of a signed-in player and the id mappings it knows.
using System.Collections.Generic;

namespace Epic.OnlineServices.Connect
{
    public struct Credentials
    {
        public Utf8String Token { get; set; }
        public ExternalCredentialType Type { get; set; }
    }

    public struct LoginOptions
    {
        public Credentials? Credentials { get; set; }
    }

    public struct LoginCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public ContinuanceToken ContinuanceToken { get; set; }
    }

    public struct CreateUserCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
    }

    public struct AddNotifyLoginStatusChangedOptions { }

    public struct LoginStatusChangedCallbackInfo
    {
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public LoginStatus PreviousStatus { get; set; }
        public LoginStatus CurrentStatus { get; set; }
    }

    public struct AddNotifyAuthExpirationOptions { }

    public struct AuthExpirationCallbackInfo
    {
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
    }

    public struct QueryExternalAccountMappingsOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public ExternalAccountType AccountIdType { get; set; }
        public Utf8String[] ExternalAccountIds { get; set; }
    }

    public struct QueryExternalAccountMappingsCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
    }

    public struct GetExternalAccountMappingsOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public ExternalAccountType AccountIdType { get; set; }
        public Utf8String TargetExternalUserId { get; set; }
    }

    public struct QueryProductUserIdMappingsOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public ProductUserId[] ProductUserIds { get; set; }
    }

    public struct QueryProductUserIdMappingsCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
    }

    public struct GetProductUserIdMappingOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public ExternalAccountType AccountIdType { get; set; }
        public ProductUserId TargetProductUserId { get; set; }
    }

    public struct CopyProductUserExternalAccountByAccountIdOptions
    {
        public ProductUserId TargetUserId { get; set; }
        public Utf8String AccountId { get; set; }
    }

    public struct ExternalAccountInfo
    {
        public ProductUserId ProductUserId { get; set; }
        public Utf8String DisplayName { get; set; }
        public Utf8String AccountId { get; set; }
        public ExternalAccountType AccountIdType { get; set; }
    }

    public delegate void OnLoginCallback(ref LoginCallbackInfo data);
    public delegate void OnCreateUserCallback(ref CreateUserCallbackInfo data);
    public delegate void OnLoginStatusChangedCallback(ref LoginStatusChangedCallbackInfo data);
    public delegate void OnAuthExpirationCallback(ref AuthExpirationCallbackInfo data);
    public delegate void OnQueryExternalAccountMappingsCallback(ref QueryExternalAccountMappingsCallbackInfo data);
    public delegate void OnQueryProductUserIdMappingsCallback(ref QueryProductUserIdMappingsCallbackInfo data);

    /// <summary>
    /// Gives each Epic account the product user id "puid-" + its account id; queries answer at once.
    /// </summary>
    public sealed class ConnectInterface
    {
        private readonly Dictionary<ulong, (object, OnLoginStatusChangedCallback)> _statusListeners = new Dictionary<ulong, (object, OnLoginStatusChangedCallback)>();
        private readonly HashSet<ProductUserId> _loggedIn = new HashSet<ProductUserId>();
        private ulong _nextId = 1;

        internal bool IsLoggedIn(ProductUserId user) => user != null && _loggedIn.Contains(user);

        internal static ProductUserId ProductUserIdFor(string epicAccountId) => new ProductUserId("puid-" + epicAccountId);

        internal static string EpicAccountIdFor(ProductUserId productUserId)
        {
            string s = productUserId?.ToString();
            return s != null && s.StartsWith("puid-") ? s.Substring(5) : null;
        }

        /// <summary>
        /// Login finishes before it returns, but Epic Online Services delivers completions on a
        /// later platform tick. A token that does not start with "token-" gives InvalidUser and no
        /// ContinuanceToken. The service instead answers an unknown external account with
        /// InvalidUser and a continuance token, which is used to create or link a user. A good
        /// token maps directly: "token-abc" gives product user "puid-abc".
        /// </summary>
        public void Login(ref LoginOptions options, object clientData, OnLoginCallback completionDelegate)
        {
            string token = options.Credentials?.Token;
            var info = new LoginCallbackInfo { ClientData = clientData };
            if (string.IsNullOrEmpty(token) || !token.StartsWith("token-"))
            {
                info.ResultCode = Result.InvalidUser;
            }
            else
            {
                info.ResultCode = Result.Success;
                info.LocalUserId = ProductUserIdFor(token.Substring(6));
            }
            completionDelegate?.Invoke(ref info);
            // A user's first login changes their status, which the listeners are told.
            if (info.ResultCode != Result.Success || !_loggedIn.Add(info.LocalUserId)) return;
            foreach (var (listenerData, listener) in new List<(object, OnLoginStatusChangedCallback)>(_statusListeners.Values))
            {
                var status = new LoginStatusChangedCallbackInfo { ClientData = listenerData, LocalUserId = info.LocalUserId, PreviousStatus = LoginStatus.NotLoggedIn, CurrentStatus = LoginStatus.LoggedIn };
                listener?.Invoke(ref status);
            }
        }

        public ulong AddNotifyLoginStatusChanged(ref AddNotifyLoginStatusChangedOptions options, object clientData, OnLoginStatusChangedCallback notification)
        {
            _statusListeners.Add(_nextId, (clientData, notification));
            return _nextId++;
        }

        public void RemoveNotifyLoginStatusChanged(ulong inId) => _statusListeners.Remove(inId);

        /// <summary>
        /// The notification is never stored, so it is never called. The service calls it shortly
        /// before a user's Connect authentication expires.
        /// </summary>
        public ulong AddNotifyAuthExpiration(ref AddNotifyAuthExpirationOptions options, object clientData, OnAuthExpirationCallback notification)
        {
            return _nextId++;
        }

        public void QueryExternalAccountMappings(ref QueryExternalAccountMappingsOptions options, object clientData, OnQueryExternalAccountMappingsCallback completionDelegate)
        {
            var info = new QueryExternalAccountMappingsCallbackInfo { ResultCode = Result.Success, ClientData = clientData, LocalUserId = options.LocalUserId };
            completionDelegate?.Invoke(ref info);
        }

        /// <summary>
        /// Any non-empty Epic account id maps here even if QueryExternalAccountMappings was never
        /// called. The service returns only the mappings that its query has cached.
        /// </summary>
        public ProductUserId GetExternalAccountMapping(ref GetExternalAccountMappingsOptions options)
        {
            string id = options.TargetExternalUserId;
            return options.AccountIdType == ExternalAccountType.Epic && !string.IsNullOrEmpty(id) ? ProductUserIdFor(id) : null;
        }

        public void QueryProductUserIdMappings(ref QueryProductUserIdMappingsOptions options, object clientData, OnQueryProductUserIdMappingsCallback completionDelegate)
        {
            var info = new QueryProductUserIdMappingsCallbackInfo { ResultCode = Result.Success, ClientData = clientData, LocalUserId = options.LocalUserId };
            completionDelegate?.Invoke(ref info);
        }

        /// <summary>
        /// The mapping is worked out from the id itself ("puid-abc" gives "abc") and needs no
        /// QueryProductUserIdMappings first. The service answers only from mappings its query has
        /// cached. A type other than Epic gives NotFound.
        /// </summary>
        public Result GetProductUserIdMapping(ref GetProductUserIdMappingOptions options, out Utf8String outBuffer)
        {
            outBuffer = options.AccountIdType == ExternalAccountType.Epic ? EpicAccountIdFor(options.TargetProductUserId) : null;
            return outBuffer == null ? Result.NotFound : Result.Success;
        }

        public Result CopyProductUserExternalAccountByAccountId(ref CopyProductUserExternalAccountByAccountIdOptions options, out ExternalAccountInfo? outExternalAccountInfo)
        {
            string epicId = EpicAccountIdFor(options.TargetUserId);
            if (epicId == null || epicId != (string)options.AccountId)
            {
                outExternalAccountInfo = null;
                return Result.NotFound;
            }
            outExternalAccountInfo = new ExternalAccountInfo
            {
                ProductUserId = options.TargetUserId,
                AccountId = epicId,
                AccountIdType = ExternalAccountType.Epic,
                DisplayName = Friends.FriendsInterface.DisplayNameOf(epicId),
            };
            return Result.Success;
        }
    }
}
