using System;
using System.Collections.Generic;
using System.Linq;
using BrisaRa.CatapultServices;
using Catapult.Network.Exceptions;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Store.Protocol.Client.Dtos;
using GameServices;
using Xunit;
using static Tests.Game.ServicesSession;

namespace Tests.Game
{
    /// <summary>
    /// The game's services against the game-services stand-in, joined as the services manager joins them: the
    /// gateway login hands the services' loader (create, register, load) to the connection.
    /// </summary>
    public sealed class ServicesLayerTests : IDisposable
    {
        private readonly ServicesSession _session = new ServicesSession();
        private GameServicesHost _server => _session.Server;
        private CatapultServices _services => _session.Services;

        public void Dispose() => _session.Dispose();

        [Fact]
        public void SignInLoadsTheProfileWalletAndOwnedCosmetics()
        {
            _server.StarterItems.Add(new GameServicesHost.Grant(GameServicesHost.Currencies, "kudos", 250));
            _server.StarterItems.Add(new GameServicesHost.Grant("costumes_upper", "upper_starter"));

            string account = _session.SignIn();

            Assert.Equal(account, _services.PlayerProfileService.Profile.Id);
            Assert.Equal(250, _services.PlayerWalletService.Wallet.Kudos);
            Assert.Equal("upper_starter", Assert.Single(_services.PlayerCosmeticsService.CosmeticsCollection.UpperCostumePieces).Item.ContentId);
        }

        [Fact]
        public void AFirstLoginGetsARandomNameThatTheAccountKeeps()
        {
            // The name manager the boot holds: the one a test before has already made, or one of its own.
            var names = UnityEngine.Object.FindObjectOfType<PlayerGeneratedNameManager>();
            bool own = names == null;
            if (own) names = new UnityEngine.GameObject("player names").AddComponent<PlayerGeneratedNameManager>();
            try
            {
                string account = _session.SignIn();
                Assert.Equal("", _services.PlayerProfileService.Profile.InternalAccountName.PlayerName);

                // The title screen tells of the login: a new account has no name, so the manager asks for a random one and confirms it.
                Events.Broadcaster.Instance.Broadcast(new LoginSuccessfulEvent(account, false));
                Assert.True(RunFramesUntil(() => _server.PlayerNames[account] != ""));
                Assert.Equal(names.GeneratedName, _server.PlayerNames[account]);
                Assert.True(RunFramesUntil(() => _services.PlayerProfileService.Profile.PlayerName == names.GeneratedName));
                // The account keeps the name: the profile answers it from then on.
                Assert.Equal(names.GeneratedName, Await(_services.PlayerProfileService.GetProfile()).Body.InternalAccountName.PlayerName);
            }
            finally
            {
                if (own)
                {
                    // A destroyed singleton marks the program as quitting (its instance is null from then on): put that back.
                    UnityEngine.Object.DestroyImmediate(names.gameObject);
                    typeof(MIVAREX.Utility.Singleton<PlayerGeneratedNameManager>).GetField("s_ApplicationIsQuitting", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
                }
            }
        }

        [Fact]
        public void ChallengeLiveEventAndSeasonRewardsAreShownAndClaimedAsTheServicesAnswer()
        {
            _server.SeasonTiers.Add((100, "tier_pattern"));
            _server.DefineReward("tier_pattern", new GameServicesHost.Grant("costumes_patterns", "pattern_tier"));
            _server.DefineReward("challenge_kudos", new GameServicesHost.Grant(GameServicesHost.Currencies, "kudos", 40));
            _server.DefineReward("milestone_upper", new GameServicesHost.Grant("costumes_upper", "upper_event"));
            string account = _session.SignIn();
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
            string account = _session.SignIn();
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

        [Fact]
        public void ACompletedRoundIsReportedToTheServices()
        {
            string account = _session.SignIn();

            Assert.True(Await(_services.EpisodeService.SendProcessCompletedRound("round_door_dash", 2, "content-7")).IsSuccess);
            ProcessCompletedRoundCommand round = Assert.Single(_server.CompletedRounds(account));
            Assert.Equal(("round_door_dash", 2, "content-7", true), (round.LevelId, round.FinishedInPositionBracket, round.ContentVersion, round.IsFinalRound));
        }

        [Fact]
        public void AnItemStoreBundleIsBoughtWithTheWalletAndTheReplyNamesTheBundleAndItsItems()
        {
            _server.StarterItems.Add(new GameServicesHost.Grant(GameServicesHost.Currencies, "kudos", 300));
            _server.AddStoreBundle("primary", "daily", "bundle_upper", "kudos", 200, new GameServicesHost.Grant("costumes_upper", "upper_knight"));
            string account = _session.SignIn();

            var price = new ItemPaymentDto { Items = new List<ItemPaymentLineDto> { new ItemPaymentLineDto { Type = GameServicesHost.Currencies, Id = "kudos", Quantity = 200 } } };
            CompletedPurchaseDto purchase = Await(_services.StoreService.BeginTransaction(new FGProduct("primary", "daily", "bundle_upper", price)));
            StoreBundleDto bundle = Assert.Single(purchase.PurchasedBundles);
            Assert.Equal("bundle_upper", bundle.Id);
            Assert.Equal(200, Assert.IsType<ItemPaymentDto>(Assert.Single(bundle.PaymentOptions)).Items[0].Quantity);
            Assert.Equal("upper_knight", Assert.Single(bundle.Reward.Items).ContentId);
            Assert.Equal("upper_knight", Assert.Single(purchase.Items).ContentId);
            // The services took the price; the client shows the wallet and collection the reply leaves.
            Assert.Equal(100, _server.WalletAmount(account, "kudos"));
            Assert.Equal(100, _services.PlayerWalletService.Wallet.Kudos);
            Assert.Contains(_services.PlayerCosmeticsService.CosmeticsCollection.UpperCostumePieces, p => p.Item.ContentId == "upper_knight");
        }
    }
}
