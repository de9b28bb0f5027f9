using System;
using System.IO;
using System.Linq;
using System.Threading;
using BrisaRa.CatapultServices;
using BrisaRa.CatapultServices.SaveStores;
using Catapult.Network.Connections.Config;
using Catapult.Network.Content;
using Catapult.Network.Credentials;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using FG.Common.CatapultServices;
using GameServices;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    /// <summary>
    /// The game's services against the game-services stand-in, joined as the services manager joins them: the
    /// gateway login hands the services' loader (create, register, load) to the connection.
    /// </summary>
    public sealed class ServicesLayerTests : IDisposable
    {
        private readonly GameServicesHost _server = GameServicesHost.Start();
        private CatapultGatewayConnectionManager _manager;
        private CatapultServices _services;

        private static CatapultGatewayConnection Gateway => CatapultGatewayConnection.Instance;

        public ServicesLayerTests()
        {
            File.Delete(Path.Combine(PersistentDataPath.Location, "statestore"));
        }

        /// <summary>Logs in with a new device and waits until the services have loaded; returns the account.</summary>
        private string SignIn()
        {
            // The config the services manager builds (BuildCatapultConfig), its hosts pointed at the stand-in.
            var config = new CatapultGatewayConnection.Config
            {
                ClientVersion = ClientBuildDetails.AppVersion, Platform = ClientBuildDetails.Platform, ProtocolVersion = ClientBuildDetails.ProtocolVersion,
                EventSource = "client",
                LoginServerHost = new HttpNetworkHost(_server.Address, _server.Port),
                GatewayServerHost = new WebSocketNetworkHost(_server.Address, _server.Port, false),
                DefaultErrorHandlingPolicyProvider = CatapultServicesManager.CreateDefaultErrorHandlingPolicyBuilder,
                ConnectionConfig = CatapultServicesSettings.ConnectionConfig, HttpConfig = CatapultServicesSettings.HttpConfig,
                SaveStateStore = new FileIOCacheSaveStateStore(),
            };
            var details = new ContentDetailsStore(config.SaveStateStore);
            _services = new CatapultServices();
            var credential = new LoginCredential { CredentialTypeId = LoginCredential.DeviceIdCredentialTypeId, Value = Guid.NewGuid().ToString() };
            CatapultGatewayConnection.CreateInstance(config, new GamefuelContentService(details), details, _services, new BasicCredentialProvider(credential));
            _manager = new GameObject("gateway").AddComponent<CatapultGatewayConnectionManager>();
            _manager.Init();
            Assert.True(RunFramesUntil(() => Gateway.CurrentState == CatapultGatewayConnection.State.Connected), "gateway: " + Gateway.CurrentState);
            Assert.True(Gateway.TryGetAccountId(out string account));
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
            Gateway?.Dispose();
            _services?.Dispose();
            _server.Dispose();
        }

        [Fact]
        public void SignInLoadsTheProfileWalletAndOwnedCosmetics()
        {
            _server.StarterItems.Add(new GameServicesHost.Grant(GameServicesHost.Currencies, "kudos", 250));
            _server.StarterItems.Add(new GameServicesHost.Grant("costumes_upper", "upper_starter"));

            string account = SignIn();

            Assert.Equal(account, _services.PlayerProfileService.Profile.Id);
            Assert.Equal(250, _services.PlayerWalletService.Wallet.Kudos);
            Assert.Equal("upper_starter", Assert.Single(_services.PlayerCosmeticsService.CosmeticsCollection.UpperCostumePieces).Item.ContentId);
        }

        [Fact]
        public void ChallengeLiveEventAndSeasonRewardsAreShownAndClaimedAsTheServicesAnswer()
        {
            _server.SeasonTiers.Add((100, "tier_pattern"));
            _server.DefineReward("tier_pattern", new GameServicesHost.Grant("costumes_patterns", "pattern_tier"));
            _server.DefineReward("challenge_kudos", new GameServicesHost.Grant(GameServicesHost.Currencies, "kudos", 40));
            _server.DefineReward("milestone_upper", new GameServicesHost.Grant("costumes_upper", "upper_event"));
            string account = SignIn();
            // What the player earned in play, as the game server reports it to the services.
            _server.AddChallenge(account, "daily", "win_rounds", 2, "challenge_kudos", DateTime.UtcNow.AddHours(1));
            _server.ProgressChallenge(account, "win_rounds", 2);
            _server.StartLiveEvent(account, "event", DateTime.UtcNow.AddDays(1), (50, "milestone_upper"), (200, "milestone_upper"));
            _server.AddLiveEventXp(account, "event", 60);
            _server.AddFame(account, 120);

            // Shown as the services answer.
            Await(_services.ChallengesService.TryRefreshChallengeGroups());
            Assert.NotNull(_services.ChallengesService.LatestChallengeGroupsDto.ChallengeGroups[0].Challenges[0].CompletedAt);
            Await(_services.LiveEventsService.TryRefreshLiveEvents());
            Assert.Equal(new[] { true, false }, _services.LiveEventsService.LatestLiveEventsDto.CurrentLiveEvent.Milestones.Select(m => m.IsUnlocked));
            Await(_services.PlayerSeasonService.GetPlayerSeason());
            Assert.True(_services.PlayerSeasonService.PlayerSeason.CurrentSeason.FameTiers[0].IsUnlocked);

            // Claimed: the challenge and season rewards together, the reached milestone on its own.
            Await(_services.RewardService.ClaimAllUnclaimedRewards(true));
            Assert.Equal(40, _services.PlayerWalletService.Wallet.Kudos);
            Assert.Contains(_services.PlayerCosmeticsService.CosmeticsCollection.Patterns, p => p.Item.ContentId == "pattern_tier");
            Await(_services.LiveEventsService.ClaimLiveEventMilestoneReward("event", 50));
            Assert.Contains(_services.PlayerCosmeticsService.CosmeticsCollection.UpperCostumePieces, p => p.Item.ContentId == "upper_event");
            Assert.True(_services.LiveEventsService.LatestLiveEventsDto.CurrentLiveEvent.Milestones[0].IsClaimed);
        }

        [Fact]
        public void AClaimTheServicesRefuseReachesTheCallerAndAddsNothing()
        {
            _server.DefineReward("challenge_kudos", new GameServicesHost.Grant(GameServicesHost.Currencies, "kudos", 40));
            string account = SignIn();
            _server.AddChallenge(account, "daily", "win_rounds", 1, "challenge_kudos", DateTime.UtcNow.AddHours(1));
            _server.ProgressChallenge(account, "win_rounds", 1);
            string rewardId = Await(_services.RewardService.GetUnclaimedRewards()).Body.Rewards.Single().Id;
            Await(_services.RewardService.ClaimRewards(new[] { rewardId }));
            Assert.Equal(40, _services.PlayerWalletService.Wallet.Kudos);

            // The same reward a second time: the services refuse it and the wallet stays as it was.
            var refused = Assert.Throws<ErrorResultException>(() => Await(_services.RewardService.ClaimRewards(new[] { rewardId })));
            Assert.Equal(GameServicesHost.RewardNotFoundServerCode, refused.ServerCode);
            Assert.Equal(40, _services.PlayerWalletService.Wallet.Kudos);
        }
    }
}
