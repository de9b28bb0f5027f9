// Stand-in for Epic Online Services' UserInfo service: the display names of the accounts it knows (the friends held by the Friends stand-in).
namespace Epic.OnlineServices.UserInfo
{
    public struct UserInfoData
    {
        public EpicAccountId UserId { get; set; }
        public Utf8String DisplayName { get; set; }
        public Utf8String DisplayNameSanitized { get; set; }
    }

    public struct ExternalUserInfo
    {
        public ExternalAccountType AccountType { get; set; }
        public Utf8String AccountId { get; set; }
        public Utf8String DisplayName { get; set; }
        public Utf8String DisplayNameSanitized { get; set; }
    }

    public struct QueryUserInfoOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public struct QueryUserInfoCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public struct QueryUserInfoByExternalAccountOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public Utf8String ExternalAccountId { get; set; }
        public ExternalAccountType AccountType { get; set; }
    }

    public struct QueryUserInfoByExternalAccountCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
        public Utf8String ExternalAccountId { get; set; }
        public ExternalAccountType AccountType { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public struct CopyUserInfoOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public struct CopyExternalUserInfoByAccountTypeOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
        public ExternalAccountType AccountType { get; set; }
    }

    public delegate void OnQueryUserInfoCallback(ref QueryUserInfoCallbackInfo data);
    public delegate void OnQueryUserInfoByExternalAccountCallback(ref QueryUserInfoByExternalAccountCallbackInfo data);

    /// <summary>Knows the accounts the Friends stand-in holds; no account has an external (console) account. A user's info
    /// query answers as the platform next ticks.</summary>
    public sealed class UserInfoInterface
    {
        private readonly Platform.PlatformInterface _platform;

        internal UserInfoInterface(Platform.PlatformInterface platform) => _platform = platform;

        public void QueryUserInfo(ref QueryUserInfoOptions options, object clientData, OnQueryUserInfoCallback completionDelegate)
        {
            string name = options.TargetUserId == null ? null : Friends.FriendsInterface.DisplayNameOf(options.TargetUserId.ToString());
            var info = new QueryUserInfoCallbackInfo
            {
                ResultCode = name == null ? Result.NotFound : Result.Success,
                ClientData = clientData,
                LocalUserId = options.LocalUserId,
                TargetUserId = options.TargetUserId,
            };
            _platform.Complete(() => completionDelegate?.Invoke(ref info));
        }

        public void QueryUserInfoByExternalAccount(ref QueryUserInfoByExternalAccountOptions options, object clientData, OnQueryUserInfoByExternalAccountCallback completionDelegate)
        {
            var info = new QueryUserInfoByExternalAccountCallbackInfo
            {
                ResultCode = Result.NotFound,
                ClientData = clientData,
                LocalUserId = options.LocalUserId,
                ExternalAccountId = options.ExternalAccountId,
                AccountType = options.AccountType,
            };
            // Unlike QueryUserInfo, this answers before returning rather than on the platform's
            // next tick, and always with NotFound.
            completionDelegate?.Invoke(ref info);
        }

        public Result CopyUserInfo(ref CopyUserInfoOptions options, out UserInfoData? outUserInfo)
        {
            string name = options.TargetUserId == null ? null : Friends.FriendsInterface.DisplayNameOf(options.TargetUserId.ToString());
            // DisplayNameSanitized is the same name unchanged, where the SDK may give a different
            // sanitized form.
            outUserInfo = name == null ? null : new UserInfoData { UserId = options.TargetUserId, DisplayName = name, DisplayNameSanitized = name };
            return name == null ? Result.NotFound : Result.Success;
        }

        public Result CopyExternalUserInfoByAccountType(ref CopyExternalUserInfoByAccountTypeOptions options, out ExternalUserInfo? outExternalUserInfo)
        {
            outExternalUserInfo = null;
            return Result.NotFound;
        }
    }
}
