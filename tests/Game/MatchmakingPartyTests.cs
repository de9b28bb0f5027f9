using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.CatapultServices.SaveStores;
using Catapult.Network.Connections.Config;
using Catapult.Network.Content;
using Catapult.Network.Credentials;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using Catapult.Network.Http;
using Catapult.Network.Serialization;
using FallGuys.Lobby.Protocol.Client;
using FG.Common;
using FG.Common.CatapultServices;
using GameServices;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    /// <summary>
    /// Matchmaking and private lobbies through the services the services manager registers, against the game-services
    /// stand-in (its matchmaker and lobbies).
    /// </summary>
    public sealed partial class MatchmakingPartyTests : IDisposable
    {
        private readonly GameServicesHost _server = GameServicesHost.Start();
        private CatapultGatewayConnectionManager _manager;
        private CatapultServices _services;

        private string SignIn()
        {
            var config = new CatapultGatewayConnection.Config
            {
                ClientVersion = "1.0", Platform = "test", ProtocolVersion = "1.0.0", EventSource = "tests",
                LoginServerHost = new HttpNetworkHost(_server.Address, _server.Port),
                GatewayServerHost = new WebSocketNetworkHost(_server.Address, _server.Port, false),
                ConnectionConfig = new ConnectionConfig { SerializerProvider = () => new ProtobufMessageSerializer(new ClientGeneratedProtoSerializer()) },
                HttpConfig = new HttpConfig { AuthProvider = new HttpAuthProvider() },
            };
            var details = new ContentDetailsStore(new FileIOCacheSaveStateStore());
            _services = new CatapultServices();
            var credential = new LoginCredential { CredentialTypeId = LoginCredential.DeviceIdCredentialTypeId, Value = Guid.NewGuid().ToString() };
            CatapultGatewayConnection.CreateInstance(config, new GamefuelContentService(details), details, _services, new BasicCredentialProvider(credential));
            _manager = new GameObject("gateway").AddComponent<CatapultGatewayConnectionManager>();
            _manager.Init();
            Assert.True(RunFramesUntil(() => CatapultGatewayConnection.Instance.CurrentState == CatapultGatewayConnection.State.Connected));
            Assert.True(CatapultGatewayConnection.Instance.TryGetAccountId(out string account));
            return account;
        }

        private static T Await<T>(IObservable<T> request)
        {
            T value = default;
            Exception error = null;
            bool done = false;
            request.Subscribe(v => { value = v; done = true; }, e => { error = e; done = true; });
            Assert.True(RunFramesUntil(() => done));
            if (error != null) throw error;
            return value;
        }

        private static bool RunFramesUntil(Func<bool> condition)
        {
            for (DateTime end = DateTime.UtcNow.AddSeconds(10); !condition(); Thread.Sleep(5))
            {
                if (DateTime.UtcNow > end) return false;
                EngineLoop.RunFrame();
            }
            return true;
        }

        public void Dispose()
        {
            if (_manager != null) UnityEngine.Object.DestroyImmediate(_manager.gameObject);
            CatapultGatewayConnection.Instance?.Dispose();
            _services?.Dispose();
            _server.Dispose();
        }

        /// <summary>The player profile the global state is handed at PreStart, and the services environment the build
        /// ships in its resources.</summary>
        private static GlobalGameStateClient GlobalState()
        {
            GlobalGameStateClient global = GlobalGameStateClient.Instance;
            if (global.PlayerProfile == null)
            {
                var profile = ScriptableObject.CreateInstance<PlayerProfile>();
                profile.serverSettings = new ServerSettings();
                Set(profile, "platformServicesSo", ScriptableObject.CreateInstance<PlatformServices>());
                Set(global, "_playerProfile", profile);
            }
            var environment = ScriptableObject.CreateInstance<ServicesEnvironment>();
            environment.MatchStatusPollingFrequencySeconds = 0;
            Resources.Register(ServicesEnvironmentLoader.GetPathForEnvironment(ClientServicesEnvironmentLoader.FolderName, global.PlayerProfile.serverSettings.MatchmakingEnv), environment);
            return global;
        }

        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        [Fact]
        public void MatchmakingWithNoGameServerToPlaceTheMatchOnEndsWithTheMatchmakersError()
        {
            SignIn();
            GlobalState();
            _server.GameServerPort = 0;

            FailedMatchmakingResult? failed = null;
            // As the matchmaking state starts a solo match for the show it picked.
            var matchmaker = new FNMMSClientRemoteService(null, "eu", "show_solo");
            matchmaker.OnFailed += r => failed = r;
            matchmaker.Start(false, null, null);
            Assert.True(RunFramesUntil(() => failed != null));
            Assert.Equal(FailedMatchmakingResult.Reasons.FNNoAvailableSession, failed.Value.Reason);
            Assert.Equal("no game server session is available", failed.Value.FNMMSErrorCode);
        }

        [Fact]
        public void LobbyMembersJoinAreKickedAndLeaveThroughTheLobbyProtocol()
        {
            string me = SignIn();
            ILobbyService lobbies = _services.LobbyService;
            string code = _server.CreateLobbyAs("host", LobbyType.Private);

            Await(lobbies.ParticipantJoinLobby(code, false));
            Assert.Equal(new[] { "host", me }, lobbies.Lobby.Members.Select(m => m.Id));
            Assert.False(lobbies.IsLobbyHost);

            // Another player joins and the host kicks them: the members are told of each.
            _server.JoinLobbyAs("guest", code).Wait();
            Assert.True(RunFramesUntil(() => lobbies.Lobby.Members.Any(m => m.Id == "guest")));
            _server.KickAs("host", code, "guest").Wait();
            Assert.True(RunFramesUntil(() => lobbies.Lobby.Members.Count == 2));

            // Kicked itself, the client leaves the lobby for that reason.
            _server.KickAs("host", code, me).Wait();
            Assert.True(RunFramesUntil(() => !lobbies.IsInLobby));
            Assert.Equal(LeaveLobbyReason.KickedFromLobby, lobbies.ReasonLeftLastLobby);

            // Back in, then leaving: the lobby no longer holds the player.
            Await(lobbies.ParticipantJoinLobby(code, false));
            Await(lobbies.LeaveLobby(LeaveLobbyReason.QuitFromLobby));
            Assert.DoesNotContain(_server.GetLobbyState(code).Members, m => m.Id == me);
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
