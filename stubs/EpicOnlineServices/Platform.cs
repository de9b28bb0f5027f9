// Stand-in for Epic Online Services' platform: hands out one instance of each service, and gives the completions of the calls
// that answer as the platform ticks (the plugin's component ticks it each frame).
namespace Epic.OnlineServices.Platform
{
    public sealed class PlatformInterface
    {
        private readonly Auth.AuthInterface _auth = new Auth.AuthInterface();
        private readonly Connect.ConnectInterface _connect = new Connect.ConnectInterface();
        private readonly Friends.FriendsInterface _friends = new Friends.FriendsInterface();
        private readonly Presence.PresenceInterface _presence = new Presence.PresenceInterface();
        private readonly UserInfo.UserInfoInterface _userInfo;
        private readonly Ecom.EcomInterface _ecom = new Ecom.EcomInterface();
        private readonly UI.UIInterface _ui;
        private readonly Achievements.AchievementsInterface _achievements = new Achievements.AchievementsInterface();
        private readonly Stats.StatsInterface _stats = new Stats.StatsInterface();
        private readonly Lobby.LobbyInterface _lobby;
        private readonly RTC.RTCInterface _rtc = new RTC.RTCInterface();
        private readonly System.Collections.Generic.Queue<System.Action> _completions = new System.Collections.Generic.Queue<System.Action>();

        public string OverrideLocaleCode { get; private set; }

        public PlatformInterface()
        {
            _lobby = new Lobby.LobbyInterface(_connect);
            _ui = new UI.UIInterface(_lobby);
            _userInfo = new UserInfo.UserInfoInterface(this);
        }

        /// <summary>A call's completion, given at the next tick: the SDK calls a completion delegate only as the platform ticks, never within the call.</summary>
        internal void Complete(System.Action completion) => _completions.Enqueue(completion);

        /// <summary>Gives the completions due before this tick.</summary>
        public void Tick()
        {
            for (int due = _completions.Count; due > 0; due--) _completions.Dequeue()();
        }

        public Auth.AuthInterface GetAuthInterface() => _auth;
        public Connect.ConnectInterface GetConnectInterface() => _connect;
        public Friends.FriendsInterface GetFriendsInterface() => _friends;
        public Presence.PresenceInterface GetPresenceInterface() => _presence;
        public UserInfo.UserInfoInterface GetUserInfoInterface() => _userInfo;
        public Ecom.EcomInterface GetEcomInterface() => _ecom;
        public UI.UIInterface GetUIInterface() => _ui;
        public Achievements.AchievementsInterface GetAchievementsInterface() => _achievements;
        public Stats.StatsInterface GetStatsInterface() => _stats;
        public Lobby.LobbyInterface GetLobbyInterface() => _lobby;
        public RTC.RTCInterface GetRTCInterface() => _rtc;

        public Result SetOverrideLocaleCode(Utf8String localeCode)
        {
            OverrideLocaleCode = localeCode;
            return Result.Success;
        }

        // No account service here, so no country is known for any user.
        public Result GetActiveCountryCode(EpicAccountId localUserId, out Utf8String countryCode)
        {
            countryCode = null;
            return Result.NotFound;
        }
    }
}
