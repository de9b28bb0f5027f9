// Stand-in for the game services' player requests: each account's profile (its name: empty until the account
// confirms a random name the services made for it), wallet, owned cosmetics, season,
// challenges, live event and unclaimed rewards are kept in memory; queries answer from them and claims move the
// rewards' items into the wallet and the collection. What a player earns in play (challenge progress, live event
// goals, fame) is handed in through the progress calls below, as the game server would after an episode. The rounds a
// client reports as completed are kept as they came.
using System;
using System.Collections.Generic;
using System.Linq;
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Protocol;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Player.Protocol.Client.Achievements;
using FallGuys.Player.Protocol.Client.Challenges;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.LiveEvents;
using FallGuys.Player.Protocol.Client.PlayerBoot;
using FallGuys.Player.Protocol.Client.PlayerLevel;
using FallGuys.Player.Protocol.Client.Profile;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Player.Protocol.Client.SeasonPasses;
using FallGuys.Player.Protocol.Client.Seasons;
using FallGuys.Player.Protocol.Client.Wallet;

namespace GameServices
{
    public sealed partial class GameServicesHost
    {
        public const string Currencies = "currencies";
        public const int RewardNotFoundServerCode = 300000004;
        public const int LiveEventNotFoundServerCode = 300000005;

        /// <summary>One item a reward or a new account hands out.</summary>
        public sealed class Grant
        {
            public string ContentType;
            public string ContentId;
            public int Quantity = 1;
            public Grant(string contentType, string contentId, int quantity = 1) { ContentType = contentType; ContentId = contentId; Quantity = quantity; }
        }

        private sealed class Player
        {
            public string AccountId;
            /// <summary>The name the account confirmed; empty until it confirms one.</summary>
            public PlayerNameDto Name = new PlayerNameDto { PlayerName = "" };
            public readonly Dictionary<string, int> Wallet = new Dictionary<string, int> { ["kudos"] = 0, ["crowns"] = 0, ["crown_shards"] = 0, ["gems"] = 0 };
            public readonly List<ItemDto> Cosmetics = new List<ItemDto>();
            public readonly HashSet<string> SeasonPassIds = new HashSet<string>();
            public readonly List<RewardDto> UnclaimedRewards = new List<RewardDto>();
            public readonly List<ChallengeGroupDto> ChallengeGroups = new List<ChallengeGroupDto>();
            public readonly List<LiveEventDto> LiveEvents = new List<LiveEventDto>();
            public readonly Dictionary<string, int> LiveEventXp = new Dictionary<string, int>();
            public SeasonHistoryDto Season;
        }

        private readonly Dictionary<string, Player> _players = new Dictionary<string, Player>();
        private readonly Dictionary<string, (string AccountId, PlayerNameDto Name)> _nameTokens = new Dictionary<string, (string, PlayerNameDto)>();
        private static readonly string[][] s_NameSegments =
        {
            new[] { "Jolly", "Brave", "Wobbly", "Speedy", "Sneaky", "Fuzzy" },
            new[] { "Jelly", "Pudding", "Noodle", "Sprout", "Pickle", "Muffin" },
            new[] { "Runner", "Hopper", "Tumbler", "Dasher", "Diver", "Bouncer" },
        };
        private readonly Dictionary<string, List<Grant>> _rewardContents = new Dictionary<string, List<Grant>>();
        private readonly List<(string AccountId, ProcessCompletedRoundCommand Round)> _completedRounds = new List<(string, ProcessCompletedRoundCommand)>();
        private int _nextId;

        /// <summary>What a new account starts with (currencies under content type "currencies").</summary>
        public List<Grant> StarterItems { get; } = new List<Grant>();

        /// <summary>The season a new account is in, as (fame required, reward content) per tier; none when empty.</summary>
        public string SeasonId { get; set; } = "season_1";
        public List<(int FameRequired, string RewardContent)> SeasonTiers { get; } = new List<(int, string)>();

        /// <summary>Told each new account as it is made (under the services' lock), to give it what it starts with.</summary>
        public event Action<string> NewAccount;

        /// <summary>The items a reward content hands out when claimed.</summary>
        public void DefineReward(string rewardContent, params Grant[] items)
        {
            lock (_lock) _rewardContents[rewardContent] = items.ToList();
        }

        public int WalletAmount(string accountId, string currency)
        {
            lock (_lock) return PlayerOf(accountId).Wallet[currency];
        }

        public bool Owns(string accountId, string contentType, string contentId)
        {
            lock (_lock) return PlayerOf(accountId).Cosmetics.Any(i => i.ContentType == contentType && i.ContentId == contentId);
        }

        /// <summary>The rounds the account reported as completed, oldest first.</summary>
        public List<ProcessCompletedRoundCommand> CompletedRounds(string accountId)
        {
            lock (_lock) return _completedRounds.Where(r => r.AccountId == accountId).Select(r => r.Round).ToList();
        }

        /// <summary>Gives the player a challenge in a group that refreshes at the given time.</summary>
        public void AddChallenge(string accountId, string groupId, string challengeId, int goal, string rewardContent, DateTime nextRefresh)
        {
            lock (_lock)
            {
                Player player = PlayerOf(accountId);
                ChallengeGroupDto group = player.ChallengeGroups.Find(g => g.Id == groupId);
                if (group == null)
                {
                    group = new ChallengeGroupDto { Id = groupId, ChallengeGroupContentId = groupId, Challenges = new List<ChallengeDto>(), NextRefreshDate = nextRefresh };
                    player.ChallengeGroups.Add(group);
                }
                group.Challenges.Add(new ChallengeDto { Id = NewId("challenge"), ChallengeId = challengeId, Goal = goal, RewardContentId = rewardContent });
            }
        }

        /// <summary>Counts progress on a challenge; reaching its goal completes it and earns its reward.</summary>
        public void ProgressChallenge(string accountId, string challengeId, int amount)
        {
            lock (_lock)
            {
                Player player = PlayerOf(accountId);
                ChallengeDto challenge = player.ChallengeGroups.SelectMany(g => g.Challenges).First(c => c.ChallengeId == challengeId);
                if (challenge.CompletedAt != null) return;
                challenge.Progress = Math.Min(challenge.Goal, challenge.Progress + amount);
                if (challenge.Progress < challenge.Goal) return;
                challenge.CompletedAt = DateTime.UtcNow;
                challenge.RewardId = Earn(player, challenge.RewardContentId, "challenge").Id;
            }
        }

        /// <summary>Starts a live event for the player, with milestones as (xp required, reward content).</summary>
        public void StartLiveEvent(string accountId, string liveEventId, DateTime endsAt, params (int XpRequired, string RewardContent)[] milestones)
        {
            lock (_lock)
            {
                Player player = PlayerOf(accountId);
                player.LiveEvents.Add(new LiveEventDto
                {
                    Id = liveEventId, ContentId = liveEventId, StartsAt = DateTime.UtcNow, EndsAt = endsAt, Goals = new List<LiveEventChallengeDto>(),
                    Milestones = milestones.Select((m, i) => new LiveEventMilestoneDto { Index = i, XpRequired = m.XpRequired, RewardItemId = m.RewardContent }).ToList(),
                });
                player.LiveEventXp[liveEventId] = 0;
            }
        }

        /// <summary>Adds live event xp; milestones it reaches unlock and wait to be claimed.</summary>
        public void AddLiveEventXp(string accountId, string liveEventId, int xp)
        {
            lock (_lock)
            {
                Player player = PlayerOf(accountId);
                int total = player.LiveEventXp[liveEventId] += xp;
                LiveEventDto liveEvent = player.LiveEvents.First(e => e.Id == liveEventId);
                foreach (LiveEventMilestoneDto milestone in liveEvent.Milestones) milestone.IsUnlocked |= total >= milestone.XpRequired;
                liveEvent.IsCompleted = liveEvent.Milestones.All(m => m.IsUnlocked);
            }
        }

        /// <summary>Sets the progress of one of the live event's goals (added, unlocked, when new): the client counts the
        /// event's xp from the goals it completes.</summary>
        public void ProgressLiveEventGoal(string accountId, string liveEventId, string goalId, int progress)
        {
            lock (_lock)
            {
                LiveEventDto liveEvent = PlayerOf(accountId).LiveEvents.First(e => e.Id == liveEventId);
                LiveEventChallengeDto goal = liveEvent.Goals.Find(g => g.Id == goalId);
                if (goal == null) liveEvent.Goals.Add(goal = new LiveEventChallengeDto { Id = goalId, IsUnlocked = true });
                goal.Progress = progress;
            }
        }

        /// <summary>Adds fame in the current season; each tier it reaches unlocks and earns its reward.</summary>
        public void AddFame(string accountId, int fame)
        {
            lock (_lock)
            {
                Player player = PlayerOf(accountId);
                SeasonHistoryDto season = player.Season;
                season.AccruedFame += fame;
                foreach (SeasonFameTierDto tier in season.FameTiers.Where(t => !t.IsUnlocked && season.AccruedFame >= t.FameRequired))
                {
                    tier.IsUnlocked = true;
                    LockedRewardDto locked = tier.LockedRewards[0];
                    tier.RewardId = Earn(player, locked.RewardContentId, "season").Id;
                    tier.UnlockedRewards = new List<UnlockedRewardDto> { new UnlockedRewardDto { RewardId = tier.RewardId, RewardContentId = locked.RewardContentId } };
                    tier.LockedRewards = null;
                }
            }
        }

        private string NewId(string kind) => kind + "-" + (++_nextId);

        /// <summary>Each account's name, as the profile answers it (empty before the account confirms one).</summary>
        public IReadOnlyDictionary<string, string> PlayerNames
        {
            get { lock (_lock) return _players.Values.ToDictionary(p => p.AccountId, p => p.Name.PlayerName); }
        }

        /// <summary>A name of one word from each segment list, and the token that confirms it for the account it was made for.</summary>
        private RandomNameDto RandomName(Player player, PlayerNameLanguage language)
        {
            int[] picks = s_NameSegments.Select(segment => _random.Next(segment.Length)).ToArray();
            var name = new PlayerNameDto
            {
                FirstSegmentIndex = picks[0], SecondSegmentIndex = picks[1], ThirdSegmentIndex = picks[2], Language = language,
                PlayerName = string.Concat(picks.Select((pick, segment) => s_NameSegments[segment][pick])),
            };
            string token = Guid.NewGuid().ToString("N");
            _nameTokens[token] = (player.AccountId, name);
            return new RandomNameDto { PlayerNameDto = name, TokenisedName = token };
        }

        private Message ConfirmName(Player player, string token)
        {
            if (token == null || !_nameTokens.TryGetValue(token, out var named) || named.AccountId != player.AccountId)
                return Error(400, "InvalidNameToken", "no name was made for this account with token " + token, 0);
            _nameTokens.Remove(token);
            player.Name = named.Name;
            return new Result();
        }

        private Player PlayerOf(string accountId)
        {
            if (_players.TryGetValue(accountId, out Player player)) return player;
            player = new Player { AccountId = accountId };
            foreach (Grant item in StarterItems) GrantItem(player, item);
            player.Season = new SeasonHistoryDto
            {
                SeasonId = SeasonId, SeasonPassIds = player.SeasonPassIds,
                FameTiers = SeasonTiers.Select((t, i) => new SeasonFameTierDto
                {
                    Index = i, FameRequired = t.FameRequired, LockedRewards = new List<LockedRewardDto> { new LockedRewardDto { RewardContentId = t.RewardContent } },
                }).ToList(),
            };
            _players[accountId] = player;
            NewAccount?.Invoke(accountId);
            return player;
        }

        private RewardDto Earn(Player player, string rewardContent, string context)
        {
            var reward = new RewardDto { Id = NewId("reward"), ContentReference = rewardContent, EarnedAt = DateTime.UtcNow, Context = context };
            player.UnclaimedRewards.Add(reward);
            return reward;
        }

        /// <summary>Puts one item in the wallet or the collection; the answer carries the quantity held after it.</summary>
        private ItemAddedDto GrantItem(Player player, Grant grant)
        {
            int after;
            ItemDto item;
            if (grant.ContentType == Currencies)
            {
                after = player.Wallet[grant.ContentId] += grant.Quantity;
                item = new ItemDto { Id = grant.ContentId, ContentType = grant.ContentType, ContentId = grant.ContentId, Quantity = after };
            }
            else
            {
                item = player.Cosmetics.Find(i => i.ContentType == grant.ContentType && i.ContentId == grant.ContentId);
                if (item == null) player.Cosmetics.Add(item = new ItemDto { Id = NewId("item"), ContentType = grant.ContentType, ContentId = grant.ContentId });
                after = item.Quantity = 1;
            }
            return new ItemAddedDto
            {
                ContentType = grant.ContentType, ContentId = grant.ContentId,
                Changes = new List<ItemChangedDto> { new ItemChangedDto { Item = item, DesiredQty = grant.Quantity, GivenQty = grant.Quantity, QtyAfterChange = after } },
            };
        }

        private RewardClaimedDto Claim(Player player, RewardDto reward)
        {
            player.UnclaimedRewards.Remove(reward);
            List<Grant> items = _rewardContents.TryGetValue(reward.ContentReference, out List<Grant> defined) ? defined : new List<Grant>();
            foreach (ChallengeDto challenge in player.ChallengeGroups.SelectMany(g => g.Challenges).Where(c => c.RewardId == reward.Id)) challenge.IsAcknowledged = true;
            foreach (SeasonFameTierDto tier in player.Season.FameTiers.Where(t => t.RewardId == reward.Id)) tier.IsAcknowledged = true;
            return new RewardClaimedDto { ItemsGained = items.Select(i => GrantItem(player, i)).ToList(), ItemsLost = new List<ItemRemovedDto>() };
        }

        private LiveEventsDto LiveEventsOf(Player player)
        {
            DateTime now = DateTime.UtcNow;
            return new LiveEventsDto
            {
                CurrentLiveEvent = player.LiveEvents.FirstOrDefault(e => e.StartsAt <= now && now < e.EndsAt),
                LiveEventsWithUnclaimedRewards = player.LiveEvents.Where(e => e.EndsAt <= now && e.Milestones.Any(m => m.IsUnlocked && !m.IsClaimed)).ToList(),
            };
        }

        private Message ClaimLiveEvent(Player player, ClaimPendingLiveEventRewardsCommand command)
        {
            LiveEventDto liveEvent = player.LiveEvents.Find(e => e.Id == command.LiveEventId);
            if (liveEvent == null) return Error(404, "LiveEventNotFound", "no live event " + command.LiveEventId, LiveEventNotFoundServerCode);
            var earned = new List<ItemAddedDto>();
            foreach (LiveEventMilestoneDto milestone in liveEvent.Milestones)
            {
                if (!milestone.IsUnlocked || milestone.IsClaimed || (command.MilestoneXp != null && command.MilestoneXp != milestone.XpRequired)) continue;
                milestone.IsClaimed = true;
                if (_rewardContents.TryGetValue(milestone.RewardItemId, out List<Grant> items)) earned.AddRange(items.Select(i => GrantItem(player, i)));
            }
            return new Result<LiveEventClaimResultDto>(new LiveEventClaimResultDto { LiveEvent = liveEvent, ItemsEarned = earned, LiveEvents = LiveEventsOf(player) });
        }

        private bool TryAnswerPlayer(Client client, Message message, out Message reply)
        {
            lock (_lock)
            {
                Player player = PlayerOf(client.Session.AccountId);
                switch (message)
                {
                    case Message<PlayerBootRequest> _:
                        reply = new Result();
                        return true;
                    case Message<GetProfileQuery> _:
                        reply = new Result<ProfileDto>(new ProfileDto { Id = player.AccountId, PlayerName = player.Name.PlayerName, InternalAccountName = player.Name, Tags = new List<string>() });
                        return true;
                    case Message<GetRandomNameQuery> random:
                        reply = new Result<RandomNameDto>(RandomName(player, random.Body.Language));
                        return true;
                    case Message<UpdatePlayerNameCommand> update:
                        reply = ConfirmName(player, update.Body.RandomNameToken);
                        return true;
                    case Message<ResolveTargetedItemsCommand> resolve:
                        reply = new Result<TargetingResultsDto>(Targeting(resolve.Body));
                        return true;
                    case Message<GetWalletQuery> _:
                        reply = new Result<WalletDto>(new WalletDto
                        {
                            Kudos = player.Wallet["kudos"], Crowns = player.Wallet["crowns"], CrownShards = player.Wallet["crown_shards"],
                            GemsGranted = player.Wallet["gems"], CurrencyAmounts = new Dictionary<string, int>(player.Wallet),
                        });
                        return true;
                    case Message<GetCosmeticsCollectionQuery> _:
                        reply = new Result<CosmeticsCollectionDto>(Collection(player));
                        return true;
                    case Message<GetLoadoutQuery> _:
                        reply = new Result<LoadoutDto>(LoadoutOf(player.AccountId));
                        return true;
                    case Message<GetSeasonPassesQuery> _:
                        reply = new Result<SeasonPassesDto>(new SeasonPassesDto { SeasonPassIds = new HashSet<string>(player.SeasonPassIds) });
                        return true;
                    case Message<GetPlayerSeasonQuery> _:
                        reply = new Result<PlayerSeasonDto>(new PlayerSeasonDto { CurrentSeason = player.Season, AccumulatedFame = player.Season.AccruedFame, PreviousSeasons = new List<SeasonHistoryDto>() });
                        return true;
                    case Message<GetUnclaimedRewardsQuery> _:
                        reply = new Result<UnclaimedRewardsDto>(new UnclaimedRewardsDto { Rewards = player.UnclaimedRewards.ToList() });
                        return true;
                    case Message<ClaimRewardsCommand> _:
                        reply = new Result<ClaimedRewardsDto>(new ClaimedRewardsDto
                        {
                            ClaimedRewards = player.UnclaimedRewards.ToList().ToDictionary(r => r.Id, r => Claim(player, r)),
                            UnclaimedRewards = new UnclaimedRewardsDto { Rewards = new List<RewardDto>() },
                        });
                        return true;
                    case Message<ClaimRewardCommand> claim:
                        RewardDto reward = player.UnclaimedRewards.Find(r => r.Id == claim.Body.RewardId);
                        reply = reward == null
                            ? Error(404, "RewardNotFound", "no unclaimed reward " + claim.Body.RewardId, RewardNotFoundServerCode)
                            : new Result<RewardClaimedDto>(Claim(player, reward));
                        return true;
                    case Message<ProcessCompletedRoundCommand> round:
                        _completedRounds.Add((player.AccountId, round.Body));
                        reply = new Result();
                        return true;
                    case Message<GetCompletedAchievementsQuery> _:
                        reply = new Result<AchievementsDto>(new AchievementsDto { Achievements = new List<AchievementDto>() });
                        return true;
                    case Message<GetPlayerLevelQuery> _:
                        reply = new Result<PlayerLevelDto>(new PlayerLevelDto { EarnedCrowns = player.Wallet["crowns"], Levels = new List<PlayerLevelStateDto>() });
                        return true;
                    case Message<GetPlayerChallengeGroupsQuery> _:
                    case Message<TryRefreshChallengeGroupsCommand> _:
                        reply = new Result<ChallengeGroupsDto>(new ChallengeGroupsDto
                        {
                            ChallengeGroups = player.ChallengeGroups.ToList(),
                            NextRefreshAt = player.ChallengeGroups.Select(g => g.NextRefreshDate).Min(),
                        });
                        return true;
                    case Message<MarkChallengeGroupAsSeenCommand> seen:
                        ChallengeGroupDto group = player.ChallengeGroups.Find(g => g.Id == seen.Body.ChallengeGroupId);
                        if (group != null) group.IsSeen = true;
                        reply = new Result();
                        return true;
                    case Message<GetLiveEventsQuery> _:
                    case Message<TryRefreshLiveEventCommand> _:
                        reply = new Result<LiveEventsDto>(LiveEventsOf(player));
                        return true;
                    case Message<ClaimPendingLiveEventRewardsCommand> claimEvent:
                        reply = ClaimLiveEvent(player, claimEvent.Body);
                        return true;
                }
            }
            reply = null;
            return false;
        }

        private static CosmeticsCollectionDto Collection(Player player)
        {
            List<T> Owned<T>(string contentType) where T : IOwnedCosmeticDto, new() =>
                player.Cosmetics.Where(i => i.ContentType == contentType).Select(i => new T { Item = i, EarnedAt = DateTime.UtcNow }).ToList();
            return new CosmeticsCollectionDto
            {
                UpperCostumePieces = Owned<UpperCostumePieceDto>("costumes_upper"),
                LowerCostumePieces = Owned<LowerCostumePieceDto>("costumes_lower"),
                ColourSchemes = Owned<ColourSchemeDto>("costumes_colour_schemes"),
                Patterns = Owned<PatternDto>("costumes_patterns"),
                Faceplates = Owned<FaceplateDto>("costumes_faceplates"),
                MonolithicCostumes = Owned<MonolithicCostumeDto>("costumes_monolithic"),
                Emotes = Owned<EmoteDto>("cosmetics_emotes"),
                Punchlines = Owned<PunchlineDto>("cosmetics_punchlines"),
                Nameplates = Owned<NameplateDto>("cosmetics_nameplates"),
                Nicknames = Owned<NicknameDto>("cosmetics_nicknames"),
                Plinths = Owned<PlinthDto>("cosmetics_plinths"),
            };
        }
    }
}
