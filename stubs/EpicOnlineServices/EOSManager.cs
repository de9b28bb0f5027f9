// Stand-in for the engine plugin's EOSManager: signs the local user in through the Auth and Connect stand-ins and hands out the services.
using System;
using Epic.OnlineServices;
using Epic.OnlineServices.Auth;
using Epic.OnlineServices.Platform;

namespace PlayEveryWare.EpicOnlineServices
{
    public interface IEOSCoroutineOwner
    {
        void StartCoroutine(System.Collections.IEnumerator routine);
    }

    /// <summary>The plugin's component (the game adds it to its own object); the services are on the one EOSSingleton.</summary>
    public sealed class EOSManager : UnityEngine.MonoBehaviour
    {
        private static EOSSingleton _instance;

        public static EOSSingleton Instance => _instance ??= new EOSSingleton();

        /// <summary>The plugin ticks the platform each frame, which gives the completions due.</summary>
        private void Update() => Instance.GetEOSPlatformInterface().Tick();

        public sealed class EOSSingleton
        {
            private readonly PlatformInterface _platform = new PlatformInterface();
            private EpicAccountId _localUserId;
            private ProductUserId _localProductUserId;

            public PlatformInterface GetEOSPlatformInterface() => _platform;
            public AuthInterface GetEOSAuthInterface() => _platform.GetAuthInterface();
            public Epic.OnlineServices.Connect.ConnectInterface GetEOSConnectInterface() => _platform.GetConnectInterface();
            public Epic.OnlineServices.Friends.FriendsInterface GetEOSFriendsInterface() => _platform.GetFriendsInterface();
            public Epic.OnlineServices.Presence.PresenceInterface GetEOSPresenceInterface() => _platform.GetPresenceInterface();
            public Epic.OnlineServices.UserInfo.UserInfoInterface GetEOSUserInfoInterface() => _platform.GetUserInfoInterface();
            public Epic.OnlineServices.Ecom.EcomInterface GetEOSEcomInterface() => _platform.GetEcomInterface();
            public Epic.OnlineServices.UI.UIInterface GetEOSUIInterface() => _platform.GetUIInterface();
            public Epic.OnlineServices.Achievements.AchievementsInterface GetEOSAchievementInterface() => _platform.GetAchievementsInterface();
            public Epic.OnlineServices.Stats.StatsInterface GetEOSStatsInterface() => _platform.GetStatsInterface();
            public Epic.OnlineServices.Lobby.LobbyInterface GetEOSLobbyInterface() => _platform.GetLobbyInterface();
            public Epic.OnlineServices.RTC.RTCInterface GetEOSRTCInterface() => _platform.GetRTCInterface();

            public EpicAccountId GetLocalUserId() => _localUserId;
            public ProductUserId GetProductUserId() => _localProductUserId;
            /// <summary>
            /// This always returns "local", not the sandbox the platform was set up with.
            /// </summary>
            public string GetSandboxId() => "local";

            /// <summary>No overlay is ever shown.</summary>
            public bool IsOverlayOpenWithExclusiveInput() => false;

            public void RegisterForPlatformNotifications() { }

            public Token? GetUserAuthTokenForAccountId(EpicAccountId accountId)
            {
                return _platform.GetAuthInterface().CopyUserAuthToken(accountId, out Token? token) == Result.Success ? token : null;
            }

            public void StartLoginWithLoginOptions(LoginOptions loginOptions, Action<LoginCallbackInfo> onLoginCallback)
            {
                _platform.GetAuthInterface().Login(ref loginOptions, null, (ref LoginCallbackInfo data) =>
                {
                    if (data.ResultCode == Result.Success)
                    {
                        _localUserId = data.LocalUserId;
                    }
                    onLoginCallback?.Invoke(data);
                });
            }

            public void StartConnectLoginWithOptions(Epic.OnlineServices.Connect.LoginOptions connectLoginOptions, Action<Epic.OnlineServices.Connect.LoginCallbackInfo> onConnectLoginCallback)
            {
                _platform.GetConnectInterface().Login(ref connectLoginOptions, null, (ref Epic.OnlineServices.Connect.LoginCallbackInfo data) =>
                {
                    if (data.ResultCode == Result.Success)
                    {
                        _localProductUserId = data.LocalUserId;
                    }
                    onConnectLoginCallback?.Invoke(data);
                });
            }

            /// <summary>Every signed-in Epic account already has its product user, so there is none to create.</summary>
            public void CreateConnectUserWithContinuanceToken(ContinuanceToken token, Action<Epic.OnlineServices.Connect.CreateUserCallbackInfo> onCreateUserCallback)
            {
                onCreateUserCallback?.Invoke(new Epic.OnlineServices.Connect.CreateUserCallbackInfo { ResultCode = Result.NotFound });
            }

            /// <summary>Sign-in never asks for a link, so there is no account waiting to be linked.</summary>
            public void AuthLinkExternalAccountWithContinuanceToken(ContinuanceToken token, LinkAccountFlags linkAccountFlags, Action<LinkAccountCallbackInfo> callback)
            {
                callback?.Invoke(new LinkAccountCallbackInfo { ResultCode = Result.NotFound });
            }
        }
    }

    public static class EOSUtils
    {
        private const string Hidden = "...";

        public static bool IsLocalPlayerLoggedIn()
        {
            EpicAccountId id = EOSManager.Instance.GetLocalUserId();
            return id != null && EOSManager.Instance.GetEOSAuthInterface().GetLoginStatus(id) == LoginStatus.LoggedIn;
        }

        /// <summary>Ids are not to be logged: every form gives the same mask.</summary>
        public static string Obfuscate(this Handle id) => Hidden;

        public static string Obfuscate(this Utf8String value) => Hidden;
    }
}
