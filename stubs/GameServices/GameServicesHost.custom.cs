// Stand-in for the game services' loadout saves and store: each account's saved loadout (only items the account owns),
// the features targeted at players, and one store whose bundles are bought with the account's own currency (the item
// store sees each storefront as a store of its own). A bundle paid with real money is never paid here: the services
// refuse it as unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Protocol;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Commands.Retrieve;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;

namespace GameServices
{
    public sealed partial class GameServicesHost
    {
        public const int ItemNotOwnedServerCode = 300000010;
        public const int BundleNotFoundServerCode = 301000001;
        public const int NotEnoughCurrencyServerCode = 301000002;
        public const int PaymentNotReceivedServerCode = 301000003;
        public const string StoreId = "store";

        private readonly Dictionary<string, LoadoutDto> _loadouts = new Dictionary<string, LoadoutDto>();
        private readonly List<StoreBundle> _storeBundles = new List<StoreBundle>();

        /// <summary>The content references (feature switches) whose targeting every player meets.</summary>
        public HashSet<string> TargetsMet { get; } = new HashSet<string>();

        private sealed class StoreBundle
        {
            public string StorefrontId, SectionId, BundleId;
            public Grant Price;   // currency and amount; null when paid with real money
            public string IapId;  // the real-money product; null when paid with currency
            public List<Grant> Items;
        }

        /// <summary>Lists a bundle in the store, paid with an amount of a currency.</summary>
        public void AddStoreBundle(string storefrontId, string sectionId, string bundleId, string currency, int price, params Grant[] items)
        {
            lock (_lock) _storeBundles.Add(new StoreBundle { StorefrontId = storefrontId, SectionId = sectionId, BundleId = bundleId, Price = new Grant(Currencies, currency, price), Items = items.ToList() });
        }

        /// <summary>Lists a bundle in the store, paid with real money through the platform's store.</summary>
        public void AddStoreIapBundle(string storefrontId, string sectionId, string bundleId, string iapId, params Grant[] items)
        {
            lock (_lock) _storeBundles.Add(new StoreBundle { StorefrontId = storefrontId, SectionId = sectionId, BundleId = bundleId, IapId = iapId, Items = items.ToList() });
        }

        /// <summary>Takes currency from the account's wallet, as spending it on another device does.</summary>
        public void SpendElsewhere(string accountId, string currency, int amount)
        {
            lock (_lock) PlayerOf(accountId).Wallet[currency] -= amount;
        }

        /// <summary>Takes an owned cosmetic back from the account, as a refund does (the client hears of it on its next refresh).</summary>
        public void Revoke(string accountId, string contentType, string contentId)
        {
            lock (_lock) PlayerOf(accountId).Cosmetics.RemoveAll(i => i.ContentType == contentType && i.ContentId == contentId);
        }

        /// <summary>The loadout the account saved last (an empty one before any save).</summary>
        public LoadoutDto SavedLoadout(string accountId)
        {
            lock (_lock) return LoadoutOf(accountId);
        }

        /// <summary>A new account wears the first starter cosmetic of each kind it was given.</summary>
        private LoadoutDto LoadoutOf(string accountId)
        {
            if (_loadouts.TryGetValue(accountId, out LoadoutDto loadout)) return loadout;
            Player player = PlayerOf(accountId);
            T Worn<T>(string contentType) where T : class, IOwnedCosmeticDto, new() =>
                player.Cosmetics.Find(i => i.ContentType == contentType) is ItemDto item ? new T { Item = item, EarnedAt = DateTime.UtcNow } : null;
            return _loadouts[accountId] = new LoadoutDto
            {
                Upper = Worn<UpperCostumePieceDto>("costumes_upper"), Lower = Worn<LowerCostumePieceDto>("costumes_lower"),
                ColourScheme = Worn<ColourSchemeDto>("costumes_colour_schemes"), Pattern = Worn<PatternDto>("costumes_patterns"),
                Faceplate = Worn<FaceplateDto>("costumes_faceplates"), Emotes = new Dictionary<int, EmoteDto>(),
            };
        }

        private TargetingResultsDto Targeting(ResolveTargetedItemsCommand command)
        {
            var window = new AvailabilityWindowDto { StartsAt = DateTime.UtcNow.AddDays(-1), EndsAt = DateTime.UtcNow.AddDays(1) };
            return new TargetingResultsDto
            {
                TargetingResults = (command.ContentIds ?? new List<string>())
                    .Select(id => new TargetingResultDto { ContentReference = id, IsTargetMet = TargetsMet.Contains(id), AvailabilityWindow = window }).ToList(),
            };
        }

        private bool TryAnswerCustom(Client client, Message message, out Message reply)
        {
            lock (_lock)
            {
                Player player = PlayerOf(client.Session.AccountId);
                switch (message)
                {
                    case Message<ConfigureLoadoutCommand> configure:
                        reply = ConfigureLoadout(player, configure.Body);
                        return true;
                    case Message<ConfigureEmotesCommand> emotes:
                        reply = ConfigureEmotes(player, emotes.Body);
                        return true;
                    case Message<GetAllSymphonyStoresQuery> _:
                        reply = new Result<SymphonyStoresDto>(new SymphonyStoresDto { Stores = new List<SymphonyStoreDto> { StoreFor(player) } });
                        return true;
                    case Message<SyncEntitlementsForEpicCommand> _:
                        // Nothing is ever paid on the platform's store here, so there are no entitlements to sync.
                        reply = new Result<SyncEntitlementsResult>(new SyncEntitlementsResult { ItemsGained = new List<ItemAddedDto>(), ItemsLost = new List<ItemRemovedDto>() });
                        return true;
                    case Message<PurchaseSymphonyBundleCommand> purchase:
                        reply = Purchase(player, purchase.Body.Payment);
                        return true;
                    case Message<PurchaseBundleCommand> itemStorePurchase:
                        reply = PurchaseFromItemStore(player, itemStorePurchase.Body.Payment);
                        return true;
                }
            }
            reply = null;
            return false;
        }

        /// <summary>The owned item a loadout id ("content type.content id") names; null when the account does not own it.</summary>
        private static ItemDto Owned(Player player, string fullId) =>
            player.Cosmetics.Find(i => i.ContentType + "." + i.ContentId == fullId);

        private static T Piece<T>(Player player, string fullId, List<string> notOwned) where T : class, IOwnedCosmeticDto, new()
        {
            if (fullId == null) return null;
            ItemDto item = Owned(player, fullId);
            if (item == null) notOwned.Add(fullId);
            return new T { Item = item, EarnedAt = DateTime.UtcNow };
        }

        private Message ConfigureLoadout(Player player, ConfigureLoadoutCommand command)
        {
            var notOwned = new List<string>();
            var saved = new LoadoutDto
            {
                Upper = Piece<UpperCostumePieceDto>(player, command.UpperPieceId, notOwned),
                Lower = Piece<LowerCostumePieceDto>(player, command.LowerPieceId, notOwned),
                MonolithicCostume = Piece<MonolithicCostumeDto>(player, command.MonolithicCostumeId, notOwned),
                ColourScheme = Piece<ColourSchemeDto>(player, command.ColourSchemeId, notOwned),
                Pattern = Piece<PatternDto>(player, command.PatternId, notOwned),
                Faceplate = Piece<FaceplateDto>(player, command.FaceplateId, notOwned),
                Punchline = Piece<PunchlineDto>(player, command.PunchlineId, notOwned),
                Nickname = Piece<NicknameDto>(player, command.NicknameId, notOwned),
                Nameplate = Piece<NameplateDto>(player, command.NameplateId, notOwned),
                Plinth = Piece<PlinthDto>(player, command.PlinthId, notOwned),
            };
            if (notOwned.Count > 0) return Error(400, "ItemNotOwned", "not owned: " + string.Join(", ", notOwned), ItemNotOwnedServerCode);
            saved.Emotes = LoadoutOf(player.AccountId).Emotes;
            _loadouts[player.AccountId] = saved;
            return new Result<LoadoutDto>(saved);
        }

        private Message ConfigureEmotes(Player player, ConfigureEmotesCommand command)
        {
            var notOwned = new List<string>();
            var emotes = (command.Slots ?? new Dictionary<int, string>()).ToDictionary(s => s.Key, s => Piece<EmoteDto>(player, s.Value, notOwned));
            if (notOwned.Count > 0) return Error(400, "ItemNotOwned", "not owned: " + string.Join(", ", notOwned), ItemNotOwnedServerCode);
            LoadoutDto loadout = LoadoutOf(player.AccountId);
            loadout.Emotes = emotes;
            return new Result<LoadoutDto>(loadout);
        }

        private SymphonyStoreDto StoreFor(Player player)
        {
            var window = new TargetingResultDto
            {
                ContentReference = StoreId, IsTargetMet = true,
                AvailabilityWindow = new AvailabilityWindowDto { StartsAt = DateTime.UtcNow.AddDays(-1), EndsAt = DateTime.UtcNow.AddDays(1) },
            };
            SymphonyStoreBundleDto Bundle(StoreBundle b, int index) => new DefaultBundleDto
            {
                BundleId = b.BundleId, BundleSlotId = b.BundleId, Index = index, HasStock = true, Stock = 1, TargetingResult = window,
                PurchaseOption = b.IapId != null
                    ? new IapPurchaseDto { IapId = b.IapId }
                    : new ItemPurchaseDto { Item = new ItemPaymentLineDto { Type = b.Price.ContentType, Id = b.Price.ContentId, Quantity = b.Price.Quantity } },
                Cosmetics = b.Items.Select(i => new SymphonyStoreBundleItemDto
                {
                    ContentType = i.ContentType, ContentId = i.ContentId, Quantity = i.Quantity, IsOwned = Owned(player, i.ContentType + "." + i.ContentId) != null,
                }).ToList(),
            };
            return new SymphonyStoreDto
            {
                Id = StoreId, TargetingResult = window,
                Storefronts = _storeBundles.GroupBy(b => b.StorefrontId).Select(front => new SymphonyStorefrontDto
                {
                    Id = front.Key, TargetingResult = window,
                    Sections = front.GroupBy(b => b.SectionId).Select(section => new SymphonyStoreSectionDto
                    {
                        Id = section.Key, TargetingResult = window, Bundles = section.Select(Bundle).ToList(),
                    }).ToList(),
                }).ToList(),
            };
        }

        /// <summary>
        /// Currency payments are checked against the bundle's price and the account's wallet, then the price is taken and
        /// the bundle's items given; every other payment (real money) has not reached these services and is refused.
        /// </summary>
        private Message Purchase(Player player, PaymentOption payment)
        {
            if (!(payment is SymphonyItemPaymentOption paid))
                return Error(402, "PaymentNotReceived", "no payment received for " + payment?.GetType().Name, PaymentNotReceivedServerCode);
            StoreBundle bundle = _storeBundles.Find(b => b.StorefrontId == paid.StorefrontId && b.SectionId == paid.SectionId && b.BundleId == paid.BundleId);
            if (bundle == null || paid.StoreId != StoreId)
                return Error(404, "BundleNotFound", "no bundle " + paid.BundleId, BundleNotFoundServerCode);
            Message refused = Charge(player, bundle, paid.Line?.ItemId, paid.Line?.Quantity);
            if (refused != null) return refused;
            return new Result<SymphonyCompletedPurchaseDto>(new SymphonyCompletedPurchaseDto
            {
                Items = bundle.Items.Select(i => GrantItem(player, i)).ToList(),
                PurchasedBundles = StoreFor(player).Storefronts.SelectMany(f => f.Sections).SelectMany(s => s.Bundles).Where(b => b.BundleId == bundle.BundleId).ToList(),
            });
        }

        /// <summary>Takes the bundle's price when the payment is its price in currency the account has; else the refusal.</summary>
        private Message Charge(Player player, StoreBundle bundle, string itemId, int? quantity)
        {
            if (bundle.Price == null || itemId != Currencies + "." + bundle.Price.ContentId || quantity != bundle.Price.Quantity)
                return Error(402, "PaymentNotReceived", "bundle " + bundle.BundleId + " is not paid this way", PaymentNotReceivedServerCode);
            if (player.Wallet[bundle.Price.ContentId] < bundle.Price.Quantity)
                return Error(400, "NotEnoughCurrency", "not enough " + bundle.Price.ContentId, NotEnoughCurrencyServerCode);
            player.Wallet[bundle.Price.ContentId] -= bundle.Price.Quantity;
            return null;
        }

        /// <summary>
        /// The item store's purchase, paid as the symphony store's is: the reply names the bundle bought (its price and
        /// reward) and the items given.
        /// </summary>
        private Message PurchaseFromItemStore(Player player, PaymentOption payment)
        {
            if (!(payment is ItemPaymentOption paid))
                return Error(402, "PaymentNotReceived", "no payment received for " + payment?.GetType().Name, PaymentNotReceivedServerCode);
            StoreBundle bundle = _storeBundles.Find(b => b.StorefrontId == paid.StoreId && b.SectionId == paid.StoreSectionId && b.BundleId == paid.StoreBundleId);
            if (bundle == null)
                return Error(404, "BundleNotFound", "no bundle " + paid.StoreBundleId, BundleNotFoundServerCode);
            ItemPaymentLine line = paid.Lines?.Length == 1 ? paid.Lines[0] : null;
            Message refused = Charge(player, bundle, line?.ItemId, line?.Quantity);
            if (refused != null) return refused;
            return new Result<CompletedPurchaseDto>(new CompletedPurchaseDto
            {
                Items = bundle.Items.Select(i => GrantItem(player, i)).ToList(),
                PurchasedBundles = new List<StoreBundleDto>
                {
                    new StoreBundleDto
                    {
                        Id = bundle.BundleId,
                        PaymentOptions = new List<PaymentDto> { new ItemPaymentDto { Items = new List<ItemPaymentLineDto> { new ItemPaymentLineDto { Type = Currencies, Id = bundle.Price.ContentId, Quantity = bundle.Price.Quantity } } } },
                        Reward = new StoreBundleRewardDto { Items = bundle.Items.Select(i => new StoreBundleItemDto { ContentType = i.ContentType, ContentId = i.ContentId, Quantity = i.Quantity }).ToList() },
                    },
                },
            });
        }
    }
}
