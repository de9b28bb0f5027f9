// Stand-in for Epic Online Services' Auth service: sign-in with the credentials given, sign-in status and tokens.
using System.Collections.Generic;

namespace Epic.OnlineServices.Auth
{
    public enum LoginCredentialType
    {
        Password,
        ExchangeCode,
        PersistentAuth,
        DeviceCode,
        Developer,
        RefreshToken,
        AccountPortal,
        ExternalAuth,
    }

    [System.Flags]
    public enum AuthScopeFlags
    {
        NoFlags = 0,
        BasicProfile = 1,
        FriendsList = 2,
        Presence = 4,
    }

    public enum LinkAccountFlags
    {
        NoFlags = 0,
    }

    /// <summary>What a platform hands over to sign in with.</summary>
    public struct Credentials
    {
        public Utf8String Id { get; set; }
        public Utf8String Token { get; set; }
        public LoginCredentialType Type { get; set; }
        public ExternalCredentialType ExternalType { get; set; }
    }

    public struct Token
    {
        public Utf8String App { get; set; }
        public Utf8String ClientId { get; set; }
        public EpicAccountId AccountId { get; set; }
        public Utf8String AccessToken { get; set; }
    }

    public struct LoginOptions
    {
        public Credentials? Credentials { get; set; }
        public AuthScopeFlags ScopeFlags { get; set; }
    }

    public struct LoginCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
        public ContinuanceToken ContinuanceToken { get; set; }
    }

    public struct LinkAccountCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct LogoutOptions
    {
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct LogoutCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct AddNotifyLoginStatusChangedOptions
    {
    }

    public struct LoginStatusChangedCallbackInfo
    {
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
        public LoginStatus PrevStatus { get; set; }
        public LoginStatus CurrentStatus { get; set; }
    }

    public delegate void OnLoginCallback(ref LoginCallbackInfo data);
    public delegate void OnLogoutCallback(ref LogoutCallbackInfo data);
    public delegate void OnLoginStatusChangedCallback(ref LoginStatusChangedCallbackInfo data);

    /// <summary>
    /// Signs in whatever credentials it is given: the account id is made from the credentials' id or
    /// token. Signing out tells the status listeners.
    /// </summary>
    public sealed class AuthInterface
    {
        private readonly Dictionary<EpicAccountId, LoginStatus> _status = new Dictionary<EpicAccountId, LoginStatus>();
        private readonly Dictionary<ulong, (object, OnLoginStatusChangedCallback)> _listeners = new Dictionary<ulong, (object, OnLoginStatusChangedCallback)>();
        private ulong _nextId = 1;

        public void Login(ref LoginOptions options, object clientData, OnLoginCallback completionDelegate)
        {
            Credentials credentials = options.Credentials ?? default;
            string name = (string)credentials.Token ?? (string)credentials.Id ?? "local";
            var accountId = new EpicAccountId("epic-" + name);
            // ScopeFlags are ignored and no service is asked; the callback below always reports
            // Success and runs inside Login, while the EOS SDK delivers it later from the
            // platform's Tick.
            SetStatus(accountId, LoginStatus.LoggedIn);
            { var info = new LoginCallbackInfo { ResultCode = Result.Success, ClientData = clientData, LocalUserId = accountId }; completionDelegate?.Invoke(ref info); }
        }

        public void Logout(ref LogoutOptions options, object clientData, OnLogoutCallback completionDelegate)
        {
            Result result = options.LocalUserId != null && _status.ContainsKey(options.LocalUserId) ? Result.Success : Result.NotFound;
            if (result == Result.Success)
            {
                SetStatus(options.LocalUserId, LoginStatus.NotLoggedIn);
            }
            { var info = new LogoutCallbackInfo { ResultCode = result, ClientData = clientData, LocalUserId = options.LocalUserId }; completionDelegate?.Invoke(ref info); }
        }

        public LoginStatus GetLoginStatus(EpicAccountId localUserId)
        {
            return localUserId != null && _status.TryGetValue(localUserId, out LoginStatus status) ? status : LoginStatus.NotLoggedIn;
        }

        public Result CopyUserAuthToken(EpicAccountId localUserId, out Token? token)
        {
            token = null;
            if (GetLoginStatus(localUserId) != LoginStatus.LoggedIn)
            {
                return Result.NotFound;
            }
            // App, ClientId and AccessToken are built here from fixed text and the account id, not
            // issued by the Epic service.
            token = new Token { App = "game", ClientId = "client", AccountId = localUserId, AccessToken = "token-" + localUserId };
            return Result.Success;
        }

        public ulong AddNotifyLoginStatusChanged(ref AddNotifyLoginStatusChangedOptions options, object clientData, OnLoginStatusChangedCallback notification)
        {
            ulong id = _nextId++;
            _listeners[id] = (clientData, notification);
            return id;
        }

        public void RemoveNotifyLoginStatusChanged(ulong inId)
        {
            _listeners.Remove(inId);
        }

        private void SetStatus(EpicAccountId accountId, LoginStatus status)
        {
            LoginStatus previous = GetLoginStatus(accountId);
            _status[accountId] = status;
            if (previous == status)
            {
                return;
            }
            // Listeners are called at once inside Login or Logout, not later from Tick as in the
            // EOS SDK.
            foreach (var (clientData, callback) in new List<(object, OnLoginStatusChangedCallback)>(_listeners.Values))
            {
                { var info = new LoginStatusChangedCallbackInfo { ClientData = clientData, LocalUserId = accountId, PrevStatus = previous, CurrentStatus = status }; callback?.Invoke(ref info); }
            }
        }
    }
}
