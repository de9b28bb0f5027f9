using System;
using System.Linq;
using System.Reflection;
using BrisaRa;
using BrisaRa.CatapultServices;
using Catapult.Network.Exceptions;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Notifications;
using BrisaRa.Qos;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using FG.Common;
using FG.Common.CMS;
using FG.Common.CatapultServices;
using GameServices;
using UniRx;
using UnityEngine;
using Xunit;
using static Tests.Game.ServicesSession;
using static Tests.UI.Fields;

namespace Tests.Game
{
    /// <summary>
    /// Matchmaking and private lobbies through the services the services manager registers, against the game-services
    /// stand-in (its matchmaker and lobbies).
    /// </summary>
    public sealed partial class MatchmakingPartyTests : IDisposable
    {
        private readonly ServicesSession _session = new ServicesSession();
        private GameServicesHost _server => _session.Server;
        private CatapultServices _services => _session.Services;

        private string SignIn() => _session.SignIn();

        public void Dispose() => _session.Dispose();

        /// <summary>The player profile the global state is handed at PreStart (its graphics settings, which keep the chosen
        /// region, loaded as at the boot's PostLoad), and the services environment the build ships in its resources.</summary>
        private static GlobalGameStateClient GlobalState()
        {
            GlobalGameStateClient global = GlobalGameStateClient.Instance;
            if (global.PlayerProfile == null)
            {
                var profile = ScriptableObject.CreateInstance<PlayerProfile>();
                profile.serverSettings = new ServerSettings();
                Set(profile, "platformServicesSo", ScriptableObject.CreateInstance<PlatformServices>());
                typeof(PlayerProfile).GetProperty(nameof(PlayerProfile.GraphicsSettings)).SetValue(profile, new GraphicsSettings(null));
                profile.GraphicsSettings.LoadSettings();
                Set(global, "_playerProfile", profile);
            }
            var environment = ScriptableObject.CreateInstance<ServicesEnvironment>();
            environment.MatchStatusPollingFrequencySeconds = 0;
            Resources.Register(ServicesEnvironmentLoader.GetPathForEnvironment(ClientServicesEnvironmentLoader.FolderName, global.PlayerProfile.serverSettings.MatchmakingEnv), environment);
            return global;
        }

        [Fact]
        public void MatchmakingWithNoGameServerToPlaceTheMatchOnEndsWithTheMatchmakersError()
        {
            _server.GameServerPort = 0;
            var shown = new System.Collections.Generic.List<ModalMessageShowedEvent>();
            var handle = Events.Broadcaster.Instance.Register<ModalMessageShowedEvent>(shown.Add);
            try
            {
                // The matchmaking state finds no session for the show: it hands the error on for the main menu's popup.
                using (new StartScreens(typeof(ModalMessagePopupViewModel)))
                    MatchmakeTheChosenShow(() => shown.Count > 0, _ =>
                    {
                        ModalMessageData error = Assert.IsType<ModalMessageData>(Assert.Single(shown).Data);
                        Assert.Equal(("matchmaking_no_available_session_error_title", "matchmaking_no_available_session_error_message"), (error.Title, error.Message));
                        Assert.Equal("[matchmaking_no_available_session_error_title]", Assert.IsType<ModalMessagePopupViewModel>(PopupManager.Instance.ActivePopup).Title);
                        // Matchmaking stopped with an error.
                        Assert.Equal(PartyService.MemberGameState.MatchmakingError, PartyStateManager.Instance.LocalMemberGameState);
                    });
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
            }
        }

        [Fact]
        public void APopupShownWhileTheLastFadesOutKeepsItsPriorityOnceThatOneHasClosed()
        {
            static ModalMessageData Message(string title, PopupMessagePriority priority) => new ModalMessageData
                { Title = title, Message = "message", ModalType = UIModalMessage.ModalType.MT_OK, Priority = priority };
            PopupManager popups = PopupManager.Instance;
            using var input = new BootInput();
            using (new StartScreens(typeof(ModalMessagePopupViewModel)))
            {
                try
                {
                    Assert.True(popups.Show(PopupInteractionType.Info, Message("first", PopupMessagePriority.Default)));
                    ModalMessageBaseViewModel first = popups.ActivePopup;
                    popups.Hide(first);
                    Assert.True(popups.Show(PopupInteractionType.Info, Message("high", PopupMessagePriority.High)));
                    ModalMessageBaseViewModel high = popups.ActivePopup;
                    Assert.True(RunFramesUntil(() => first == null)); // faded out and closed

                    // A default popup still does not replace the high one on screen.
                    Assert.False(popups.Show(PopupInteractionType.Info, Message("default", PopupMessagePriority.Default)));
                    Assert.Same(high, popups.ActivePopup);
                }
                finally
                {
                    popups.HideActivePopup();
                }
            }
        }

        [Fact]
        public void TheClientHostsALobbyWhereMembersJoinAreKickedAndLeaveThroughTheLobbyProtocolAndTheHostLeavesFromTheMainMenu()
        {
            string me = SignIn();
            ILobbyService lobbies = _services.LobbyService;
            using var scene = new PrivateLobbyScene();
            // The loaded content locks the player's matchmaking environment to one profile, so the stored one is not sent.
            scene.LoadContent(@"{ ""settings_environment"": [ { ""id"": ""dev"", ""environment_id"": 0, ""environment_name"": ""Dev"", ""client_environment_name"": ""Dev"",
                ""config"": { ""type"": ""locked"", ""profile"": { ""id"": ""dev_profile"", ""profile_id"": ""dev_profile"", ""profile_name"": ""Dev profile"" } } } ] }");
            scene.Profile.serverSettings.MatchmakingEnv = MatchmakingEnvironment.Dev;
            scene.Profile.serverSettings.MatchmakingEnvironmentProfile = "stored_profile";

            // The menu's choice (host a private lobby), then the state the main menu enters for it.
            ShowsManager.Instance.SetSelectedGameModeToPrivateLobby(true, null, false);
            scene.Enter(new StatePrivateLobby(scene.StateMachine, default, ShowsManager.Instance.CreatePrivateLobbyAsHost, ShowsManager.Instance.PrivateLobbyEntryCode));
            // The lobby part of the start's main menu gains focus as the lobby display shows it, before the reply: its private
            // lobby screen opens, and shows the count once the lobby comes.
            using var input = new BootInput();
            using var screens = new StartScreens(typeof(BrisaRa.UI.PrivateLobby.PrivateLobbyScreenViewModel));
            var lobbyPart = UnityEngine.Object.Instantiate(CustomiserStoreTests.StartPrefab<Prefab_UI_Lobby>("LobbyScreenPrefab"));
            lobbyPart.OnGainFocus();
            var count = (TMPro.TMP_Text)typeof(Prefab_UI_Lobby).GetField("_currentPlayersDynText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lobbyPart);
            Assert.True(RunFramesUntil(() => lobbies.IsInLobby && count.text == "1"));
            string code = lobbies.Lobby.Id;
            Assert.True(lobbies.IsLobbyHost);
            LobbyDto held = _server.GetLobbyState(code);
            Assert.Equal((me, LobbyMemberRole.Host, LobbyType.Private, (string)null), (held.Members.Single().Id, held.Members.Single().Role, held.LobbyType, held.ProfileId));

            // Another player joins: the host hears it through the lobby protocol.
            _server.JoinLobbyAs("guest", code).Wait();
            Assert.True(RunFramesUntil(() => lobbies.Lobby.Members.Any(m => m.Id == "guest") && count.text == "2"));

            // The host kicks them: the services drop them and tell them so.
            Await(lobbies.HostKickMember("guest"));
            Assert.Equal(new[] { me }, _server.GetLobbyState(code).Members.Select(m => m.Id));
            Assert.Equal(new[] { me }, lobbies.Lobby.Members.Select(m => m.Id));
            Assert.Contains(_server.NotificationsTo<MemberKickedNotificationDto>("guest"), n => n.LobbyId == code && n.MemberId == "guest");

            // A member who leaves is gone from the host's lobby too.
            _server.JoinLobbyAs("friend", code).Wait();
            Assert.True(RunFramesUntil(() => lobbies.Lobby.Members.Count == 2));
            _server.LeaveLobbyAs("friend", code).Wait();
            Assert.True(RunFramesUntil(() => lobbies.Lobby.Members.Count == 1));
            Assert.True(lobbies.IsInLobby);

            // The host leaves: the client returns to the start's main menu screen (here without the lobby state, whose
            // main menu state needs the whole client), and showing it updates its name plate (MainMenuManager.ShowMainMenu)
            // from the profile the content names (the game's one profile asset, its first instance), which holds the
            // player's selections. The host is gone on the services.
            scene.StateMachine.CurrentState.Teardown();
            var mainMenu = CustomiserStoreTests.StartPrefab<MainMenuViewModel>("MainMenuPrefab");
            PlayerProfile profile = Resources.FindObjectsOfTypeAll<PlayerProfile>()[0];
            CustomisationSelections selections = profile.CustomisationSelections;
            profile.CustomisationSelections ??= new CustomisationSelections();
            // The platform services that name the player, as the platform layer hands them to the global state's profile.
            FieldInfo platformServices = typeof(PlayerProfile).GetField("platformServicesSo", BindingFlags.NonPublic | BindingFlags.Instance);
            object platform = platformServices.GetValue(scene.Profile);
            platformServices.SetValue(scene.Profile, platform ?? ScriptableObject.CreateInstance<PlatformServices>());
            PlayerNameManager names = MIVAREX.Utility.Singleton<PlayerNameManager>.Instance;
            var nameLogic = (BasePlayerNameDisplayLogic)typeof(PlayerNameManager).GetField("_nameDisplayLogic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(names);
            IPartyMemberNameCache nameCache = names.PartyMemberNameCache;
            names.Init(new DesktopPlayerNameDisplayLogic(scene.Profile), new ClientPartyMemberNameCache()); // as the boot does
            var shown = Events.Broadcaster.Instance.Register<PrivateLobbyLeftEvent>(_ => mainMenu.UpdateNicknameDisplay());
            try
            {
                Await(lobbies.LeaveLobby(LeaveLobbyReason.QuitFromLobby));
                Assert.False(lobbies.IsInLobby);
                Assert.Null(_server.GetLobbyState(code));
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(shown);
                UnityEngine.Object.DestroyImmediate(lobbyPart.gameObject);
                profile.CustomisationSelections = selections;
                platformServices.SetValue(scene.Profile, platform);
                names.Init(nameLogic, nameCache);
            }
        }

        [Fact]
        public void AHostWhoseLobbyFoundNoMatchPressesStartAgainAndItIsSentAgain()
        {
            SignIn();
            using var scene = new PrivateLobbyScene();
            ShowsManager.Instance.SetSelectedGameModeToPrivateLobby(true, null, false);
            using var input = new BootInput();
            using var screens = new StartScreens(typeof(BrisaRa.UI.PrivateLobby.PrivateLobbyScreenViewModel));
            var lobbyPart = UnityEngine.Object.Instantiate(CustomiserStoreTests.StartPrefab<Prefab_UI_Lobby>("LobbyScreenPrefab"));
            int starts = 0;
            var handle = Events.Broadcaster.Instance.Register<StartMatchmakingPrivateLobbyEvent>(_ => starts++);
            try
            {
                lobbyPart.OnGainFocus();
                var screen = UIManager.Instance.GetScreen<BrisaRa.UI.PrivateLobby.PrivateLobbyScreenViewModel>();
                Assert.True(RunFramesUntil(() => screen.PlayerCountMessage != null)); // opened
                screen.OnStartButtonPressed();
                screen.OnStartButtonPressed();
                Assert.Equal(1, starts);

                // The services find no match for the lobby (their matchmaking-failed notification): the host's next press
                // starts again.
                Events.Broadcaster.Instance.Broadcast(StartMatchmakingFailedPrivateLobbyEvent.CreateFromServerNotification());
                screen.OnStartButtonPressed();
                Assert.Equal(2, starts);
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
                UnityEngine.Object.DestroyImmediate(lobbyPart.gameObject);
            }
        }

        // The settings loading content sets for the whole process: the global settings and the parser's logger.
        private static readonly FieldInfo[] s_ContentStatics = new[] { typeof(CMSGlobalSettings), typeof(Rennelor.Tools.ParsingUtils.ParsingUtils) }
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();

        /// <summary>The content as the CMS loader (a child of <paramref name="scene"/>) loads it: parsed into the client's data and handed to the game.</summary>
        private static CMSLoader LoadContent(GameObject scene, string json)
        {
            var holder = new GameObject("CMSLoader");
            holder.SetActive(false);
            holder.transform.SetParent(scene.transform, false);
            var loader = holder.AddComponent<CMSLoader>();
            // The loader's data assets, as its prefab holds them.
            foreach (FieldInfo f in typeof(CMSLoader).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (typeof(ScriptableObject).IsAssignableFrom(f.FieldType) && f.IsDefined(typeof(SerializeField), false)) f.SetValue(loader, ScriptableObject.CreateInstance(f.FieldType));
            typeof(CMSLoader).GetProperty("Instance").SetValue(null, null);
            holder.SetActive(true);
            Await(loader.ParseDataParallel("test", json, (data, log, asserts, pause) => new FallGuysCMSData(data, log, asserts, pause, false), null));
            return loader;
        }

        /// <summary>
        /// What the private lobby state finds around it in the client: the CMS loader with the content it loaded, the
        /// player profile and QoS manager the global state is handed at PreStart, and the party manager the boot loads.
        /// Everything it changes in the process is put back on Dispose.
        /// </summary>
        private sealed class PrivateLobbyScene : IDisposable
        {
            private readonly object[] _contentStatics = s_ContentStatics.Select(f => f.GetValue(null)).ToArray();
            private readonly CMSLoader _previousLoader = CMSLoader.Instance;
            private readonly PartyStateManager _previousParty = PartyStateManager.Instance;
            private readonly PlayerProfile _previousProfile = GlobalGameStateClient.Instance.PlayerProfile;
            private readonly string _previousEnvironmentProfile;
            private readonly MatchmakingEnvironment _previousEnvironment;
            private readonly GameObject _scene = new GameObject("private lobby scene");
            private GameStateMachine.IGameState _state;
            public readonly GameStateMachine StateMachine = new GameStateMachine();
            public readonly PlayerProfile Profile;

            public PrivateLobbyScene()
            {
                GlobalGameStateClient global = GlobalGameStateClient.Instance;
                Profile = _previousProfile ?? ScriptableObject.CreateInstance<PlayerProfile>();
                Profile.serverSettings ??= new ServerSettings();
                (_previousEnvironment, _previousEnvironmentProfile) = (Profile.serverSettings.MatchmakingEnv, Profile.serverSettings.MatchmakingEnvironmentProfile);
                typeof(GlobalGameStateClient).GetField("_playerProfile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(global, Profile);
                typeof(GlobalGameStateClient).GetProperty("QosManager").SetValue(global, new QosManager(Profile));
                // Only the party manager's instance is wanted (the lobby state listens for a party join); the
                // component is kept from starting, which would join it to a services manager there is none of.
                var party = _scene.AddComponent<PartyStateManager>();
                party.enabled = false;
            }

            public void LoadContent(string json) => MatchmakingPartyTests.LoadContent(_scene, json);

            public void Enter(GameStateMachine.IGameState state)
            {
                _state = state;
                StateMachine.ReplaceCurrentState(state);
            }

            public void Dispose()
            {
                _state?.Teardown();
                ILobbyService lobbies = BrisaRa.CatapultServices.CatapultServices.Instance.LobbyService;
                if (lobbies.IsInLobby) Await(lobbies.LeaveLobby(LeaveLobbyReason.QuitFromLobby));
                ShowsManager.Instance.SetSelectedGameModeToPublic();
                GlobalGameStateClient global = GlobalGameStateClient.Instance;
                global.QosManager.Dispose();
                typeof(GlobalGameStateClient).GetProperty("QosManager").SetValue(global, null);
                (Profile.serverSettings.MatchmakingEnv, Profile.serverSettings.MatchmakingEnvironmentProfile) = (_previousEnvironment, _previousEnvironmentProfile);
                typeof(GlobalGameStateClient).GetField("_playerProfile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(global, _previousProfile);
                UnityEngine.Object.DestroyImmediate(_scene);
                typeof(PartyStateManager).GetProperty("Instance").SetValue(null, _previousParty);
                typeof(CMSLoader).GetProperty("Instance").SetValue(null, _previousLoader);
                for (int i = 0; i < s_ContentStatics.Length; i++) s_ContentStatics[i].SetValue(null, _contentStatics[i]);
            }
        }

        [Fact]
        public void AMembersLobbyEndsWhenItIsKickedWhenItLeavesAndWhenTheHostLeaves()
        {
            string me = SignIn();
            ILobbyService lobbies = _services.LobbyService;
            string code = _server.CreateLobbyAs("host", LobbyType.Private);
            Await(lobbies.ParticipantJoinLobby(code, false));
            Assert.False(lobbies.IsLobbyHost);

            _server.KickAs("host", code, me).Wait();
            Assert.True(RunFramesUntil(() => !lobbies.IsInLobby));
            Assert.Equal(LeaveLobbyReason.KickedFromLobby, lobbies.ReasonLeftLastLobby);

            // Back in, then leaving.
            Await(lobbies.ParticipantJoinLobby(code, false));
            Await(lobbies.LeaveLobby(LeaveLobbyReason.QuitFromLobby));
            Assert.DoesNotContain(_server.GetLobbyState(code).Members, m => m.Id == me);

            // Back in, then the host leaves: the lobby closes for its members.
            Await(lobbies.ParticipantJoinLobby(code, false));
            _server.LeaveLobbyAs("host", code).Wait();
            Assert.True(RunFramesUntil(() => !lobbies.IsInLobby));
            Assert.Equal(LeaveLobbyReason.LobbyClosed, lobbies.ReasonLeftLastLobby);
        }

        [Fact]
        public void WhenTheHostStartsTheLobbysMatchEachMemberIsSentToTheGameServerWithItsOwnEntry()
        {
            string me = SignIn();
            string code = _server.CreateLobbyAs("host", LobbyType.Private);
            Await(_services.LobbyService.ParticipantJoinLobby(code, false));
            var starts = new System.Collections.Generic.List<LobbyEpisodeStartingEvent>();
            var handle = Events.Broadcaster.Instance.Register<LobbyEpisodeStartingEvent>(starts.Add);
            try
            {
                _server.GameServerPort = 7791;
                _server.StartMatchmakingAs("host", code).Wait();

                Assert.True(RunFramesUntil(() => starts.Count > 0));
                LobbyEpisodeStartingEvent start = Assert.Single(starts);
                Assert.Equal(("127.0.0.1", (int?)7791), (start.ServerIp, start.ServerPort));
                Assert.Equal(me, _server.EntryTokenAccount(start.ServerEntryToken));
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
            }
        }

        [Fact]
        public void WhenAPlaylistLobbysMatchStartsWithAPlaylistThatNamesNoLevelTheMemberIsToldToLeaveTheLobby()
        {
            SignIn();
            string code = _server.CreateLobbyAs("host", LobbyType.Private);
            // A playlist show whose playlist holds no level.
            var config = _server.GetLobbyState(code).PrivateLobbyConfig;
            config.ShowType = LobbyShowType.Playlist;
            config.PlaylistShowConfig = new FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto
            {
                PlaylistJson = new RawJsonDto { Value = "{\"id\":\"playlist_empty\",\"levels\":[]}" },
            };
            Await(_services.LobbyService.ParticipantJoinLobby(code, false));
            var leaves = new System.Collections.Generic.List<LeavePrivateLobbyEvent>();
            var handle = Events.Broadcaster.Instance.Register<LeavePrivateLobbyEvent>(leaves.Add);
            try
            {
                _server.StartMatchmakingAs("host", code).Wait();

                Assert.True(RunFramesUntil(() => leaves.Count > 0));
                Assert.Equal(LeaveLobbyReason.ErrorGettingUGCLevelData, Assert.Single(leaves).Reason);
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
            }
        }

        [Fact]
        public void AJoinTheServicesRefuseLeavesTheClientFreeToJoinAnotherButOnlyOneAtATime()
        {
            SignIn();
            ILobbyService lobbies = _services.LobbyService;

            var refused = Assert.Throws<ErrorResultException>(() => Await(lobbies.ParticipantJoinLobby("NOSUCH", false)));
            Assert.Equal(GameServicesHost.LobbyNotFoundServerCode, refused.ServerCode);
            Assert.False(lobbies.IsInLobbyOrWaitingToCreateOrJoin);

            string code = _server.CreateLobbyAs("host", LobbyType.Private);
            Await(lobbies.ParticipantJoinLobby(code, false));
            // In a lobby, joining another is refused before anything is sent.
            string other = _server.CreateLobbyAs("other", LobbyType.Private);
            Assert.ThrowsAny<Exception>(() => Await(lobbies.ParticipantJoinLobby(other, false)));
            Assert.Equal(code, lobbies.Lobby.Id);
            Assert.Single(_server.GetLobbyState(other).Members);
        }
    }
}
