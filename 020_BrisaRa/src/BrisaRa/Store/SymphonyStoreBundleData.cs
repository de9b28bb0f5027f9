/*
 * Turns one store bundle DTO plus its resolved item lists into the bundle state the store shows:
 * type, currency, price, discount, ownership and sold-out state. The constructor stores its
 * inputs, then SetupData picks a setup path from the bundle DTO's runtime type. That path sets
 * availability and discount fields and passes the purchase option to SetupPurchaseData, which
 * picks the currency and price from the purchase DTO's runtime type. When items are granted later,
 * HandlePurchasedItemsInBundles marks matching bundle items owned and, for discount and
 * costume-set bundles, recomputes the price. ShouldDisplayRibbon and IsBundleItemDataInvalid read
 * the state these steps leave behind.
 */
using System;
using System.Collections.Generic;
using Catapult.Modules.Items.Protocol.Dtos;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using NoPaymentDto = FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto;
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;

namespace BrisaRa.Store
{
	public class SymphonyStoreBundleData
	{
		/// <summary>
		/// Same text as the IapPrice fallback written by both IAP setup paths when no native price
		/// can be read.
		/// </summary>
		public const string DefaultInvalidIapText = "IAP";

		public enum CurrencyType
		{
			None,
			Kudos,
			Gems,
			InAppPurchase
		}

		public class BundleItem
		{
			public IItemDefinition Item;

			public SymphonyStoreBundleItemDto ItemDto;

			/// <summary>
			/// A null ownership flag counts as not owned, and a null quantity counts as zero.
			/// </summary>
			public bool IsOwned => ItemDto.DoesPlayerOwnItem ?? false;

			public int Quantity => ItemDto.Quantity ?? 0;

			public BundleItem(IItemDefinition item, SymphonyStoreBundleItemDto itemDto)
			{
				Item = item;
				ItemDto = itemDto;
			}
		}

		public class PurchaseData
		{
			public PurchaseDto PurchaseDto;
		}

		/// <summary>
		/// SetupPurchaseData uses the region-price overload of SetupIapPurchaseData only when it
		/// receives this subtype.
		/// </summary>
		public class IapRegionPurchaseData : PurchaseData
		{
			public IapRegionPriceDto RegionPriceDto;
		}

		public SymphonyStoreBundleDto BundleDto;

		public BundleItem SingleItem;

		public List<BundleItem> Cosmetics;

		public List<BundleItem> Extras;

		public CMSStoreSymphonyBundlesSchema BundleCMS;

		public SymphonyBundleType BundleType;

		public CurrencyType Currency;

		public string CurrencyId;

		public string CurrencyName;

		public PurchaseDto PurchaseDto;

		public ItemPaymentLineDto PurchaseOptionPayment;

		/// <summary>
		/// Amount in the bundle's currency. It is set to 0 for IAP and no-payment bundles, where
		/// the displayed price is IapPrice instead.
		/// </summary>
		public int Price;

		public int BeforeDiscountPrice;

		public int Discount;

		public bool IsSoldOut;

		public bool IsOwned;

		public string ContentType;

		public string StoreId;

		public string StorefrontId;

		public string StoreSectionId;

		public string IapId;

		public string IapPrice;

		public bool ContainsCurrency;

		public DateTime? RefreshTime;

		public bool ShowRefreshTimer;

		public IapRegionPriceDto IapRegionPriceDto;

		public SymphonyStoreBundleSlotLayout SlotLayout;

		/// <summary>
		/// Set by HandleConvertBundleToFree. ShouldDisplayRibbon reads it to hide the ribbon on
		/// bundles that are not costume sets.
		/// </summary>
		private bool _convertedToFree;

		public DlcImagesSchema OverrideDlcImage => BundleCMS?.TileImage;

		public CMSStoreSymphonyCustomisableImageSchema CustomPatternBackground => BundleCMS?.CustomPatternBackground;

		public CMSStoreSymphonyCustomisableImageSchema CustomGradientBackground => BundleCMS?.CustomGradientBackground;

		public CMSColour BackgroundColour => BundleCMS?.BackgroundColour;

		public bool IsCurrencyReward => ContentType == "currencies";

		public bool IsHardCurrency
		{
			get
			{
				if (IsCurrencyReward)
				{
					// Reads SingleItem, so this needs at least one cosmetic or extra to have been
					// supplied.
					return SingleItem.Item.ItemId == "gems";
				}
				return false;
			}
		}

		public bool IsNameTagContent
		{
			get
			{
				if (!(ContentType == "cosmetics_nicknames"))
				{
					return ContentType == "cosmetics_nameplates";
				}
				return true;
			}
		}

		public SymphonyStoreBundleData(SymphonyStoreBundleDto bundleDto, List<BundleItem> cosmetics, List<BundleItem> extras, string contentType, CMSStoreSymphonyBundlesSchema bundleCMS, string storeId, string storefrontId, string storeSectionId, bool containsCurrency, DateTime? nextRefreshTime, bool showRefreshTimer, SymphonyStoreBundleSlotLayout slotLayout)
		{
			BundleDto = bundleDto;
			Cosmetics = cosmetics;
			Extras = extras;
			ContentType = contentType;
			BundleCMS = bundleCMS;
			StoreId = storeId;
			StorefrontId = storefrontId;
			StoreSectionId = storeSectionId;
			ContainsCurrency = containsCurrency;
			RefreshTime = nextRefreshTime;
			ShowRefreshTimer = showRefreshTimer;
			SlotLayout = slotLayout;
			// The first cosmetic wins over the first extra. SingleItem stays null when both lists
			// are null or empty.
			if (cosmetics != null && cosmetics.Count > 0)
			{
				SingleItem = cosmetics[0];
			}
			else if (extras != null && extras.Count > 0)
			{
				SingleItem = extras[0];
			}
			// Runs last because the ownership checks read Cosmetics and Extras. For default,
			// discount and costume-set bundles, both lists must be non-null, because
			// SetupAvailability iterates them.
			SetupData();
		}

		private void SetupData()
		{
			SymphonyStoreBundleDto symphonyStoreBundleDto = BundleDto;
			// Dispatches on the runtime DTO type. A subtype matching none of the four cases leaves
			// every pricing and availability field at its default.
			if (!(symphonyStoreBundleDto is DefaultBundleDto bundleDto))
			{
				if (!(symphonyStoreBundleDto is DiscountBundleDto bundleDto2))
				{
					if (!(symphonyStoreBundleDto is SeasonPassBundleDto bundleDto3))
					{
						if (symphonyStoreBundleDto is CostumeSetBundleDto bundleDto4)
						{
							SetupCostumeSetBundleData(bundleDto4);
						}
					}
					else
					{
						SetupSeasonPassBundleData(bundleDto3);
					}
				}
				else
				{
					SetupDiscountBundleData(bundleDto2);
				}
			}
			else
			{
				SetupDefaultBundleData(bundleDto);
			}
		}

		private void SetupDefaultBundleData(DefaultBundleDto defaultBundle)
		{
			BundleType = SymphonyBundleType.Default;
			BeforeDiscountPrice = 0;
			Discount = 0;
			SetupAvailability(defaultBundle);
			PurchaseData purchaseData = new PurchaseData
			{
				PurchaseDto = defaultBundle.PurchaseOption
			};
			SetupPurchaseData(purchaseData);
		}

		private void SetupDiscountBundleData(DiscountBundleDto discountBundle)
		{
			BundleType = SymphonyBundleType.Discount;
			BeforeDiscountPrice = discountBundle.CostWithoutDiscount;
			Discount = discountBundle.Discount;
			SetupAvailability(discountBundle);
			PurchaseData purchaseData = new PurchaseData
			{
				PurchaseDto = discountBundle.PurchaseOption
			};
			// Starts from CostWithoutDiscount and subtracts the Cost of each owned cosmetic. For
			// example, 1000 with one owned cosmetic costing 300 gives 700. An owned cosmetic with
			// a null Cost throws here. Extras are not deducted.
			DeductOwnedItemsFromBasePrice(Cosmetics);
			SetupPurchaseData(purchaseData);
		}

		private void SetupSeasonPassBundleData(SeasonPassBundleDto passBundle)
		{
			// A season pass is never marked owned. Sold out means Stock is null or 0. When there
			// is no purchase option, the pricing fields stay at their defaults.
			BundleType = ((passBundle.CategoryName == "fame_tier_skip") ? SymphonyBundleType.TierSkip : SymphonyBundleType.SeasonPass);
			IsOwned = false;
			IsSoldOut = !passBundle.Stock.HasValue || passBundle.Stock.Value == 0;
			PurchaseDto bundlePurchaseOption = SymphonyDtoUtils.GetBundlePurchaseOption(passBundle);
			if (bundlePurchaseOption != null)
			{
				PurchaseData purchaseData = new PurchaseData
				{
					PurchaseDto = bundlePurchaseOption
				};
				SetupPurchaseData(purchaseData);
			}
		}

		private void SetupCostumeSetBundleData(CostumeSetBundleDto costumeSetBundle)
		{
			BundleType = SymphonyBundleType.CostumeSet;
			SetupAvailability(costumeSetBundle);
			PurchaseData purchaseData = new PurchaseData
			{
				PurchaseDto = costumeSetBundle.PurchaseOption
			};
			SetupPurchaseData(purchaseData);
			// Must follow SetupPurchaseData, because it reads the Price set there. For example,
			// Price 800 with Discount 200 gives BeforeDiscountPrice 1000.
			BeforeDiscountPrice = Price + costumeSetBundle.Discount;
			Discount = costumeSetBundle.Discount;
		}

		private void SetupPurchaseData(PurchaseData purchaseData)
		{
			// Stored for every purchase subtype, including ones the checks below do not match.
			PurchaseDto = purchaseData.PurchaseDto;
			PurchaseDto purchaseDto = purchaseData.PurchaseDto;
			if (!(purchaseDto is ItemPurchaseDto itemPurchaseDto))
			{
				if (!(purchaseDto is IapPurchaseDto iapPurchaseDto))
				{
					if (purchaseDto is NoPaymentDto)
					{
						SetupNoPaymentData();
					}
				}
				else if (purchaseData is IapRegionPurchaseData iapRegionPurchaseData)
				{
					SetupIapPurchaseData(iapPurchaseDto, iapRegionPurchaseData.RegionPriceDto);
				}
				else
				{
					SetupIapPurchaseData(iapPurchaseDto);
				}
			}
			else
			{
				SetupItemPurchaseData(itemPurchaseDto);
			}
		}

		private void SetupItemPurchaseData(ItemPurchaseDto itemPurchaseDto)
		{
			PurchaseOptionPayment = itemPurchaseDto.Item;
			// If both kudos and gems costs are present, gems wins because it is applied second. If
			// neither is present, Currency and Price keep their earlier values.
			int? kudosCost = PurchaseOptionPayment.GetKudosCost();
			if (kudosCost.HasValue)
			{
				// When the CMS has no matching currency entry, only CurrencyId and CurrencyName
				// stay unset; Currency and Price are still assigned.
				if (CMSLoader.Instance.CMSData.Currencies.TryGetValue("kudos", out var value))
				{
					CurrencyId = value.Id;
					CurrencyName = value.Name.Text;
				}
				Currency = CurrencyType.Kudos;
				Price = kudosCost.Value;
			}
			int? val = PurchaseOptionPayment.GetGemsCost();
			if (val.HasValue)
			{
				if (CMSLoader.Instance.CMSData.Currencies.TryGetValue("gems", out var value2))
				{
					CurrencyId = value2.Id;
					CurrencyName = value2.Name.Text;
				}
				Currency = CurrencyType.Gems;
				Price = val.Value;
			}
			HandleConvertBundleToFree();
		}

		private void SetupIapPurchaseData(IapPurchaseDto iapPurchaseDto)
		{
			Currency = CurrencyType.InAppPurchase;
			IapId = iapPurchaseDto.IapId;
			Price = 0;
			// Falls back to "IAP" when there is no native store, its prices have not loaded, or it
			// has no price for this product id.
			if (PlatformServices.Current?.NativeStore == null || !PlatformServices.Current.NativeStore.IapProductPricesLoaded || !PlatformServices.Current.NativeStore.TryGetIapProductPrice(IapId, out IapPrice))
			{
				IapPrice = "IAP";
			}
		}

		private void SetupIapPurchaseData(IapPurchaseDto iapPurchaseDto, IapRegionPriceDto regionPrice)
		{
			Currency = CurrencyType.InAppPurchase;
			IapId = iapPurchaseDto.IapId;
			Price = 0;
			// Instead of looking the price up by product id, formats the region's ISO currency
			// code and amount through the native store.
			if (PlatformServices.Current?.NativeStore == null || !PlatformServices.Current.NativeStore.IapProductPricesLoaded || !PlatformServices.Current.NativeStore.TryGetFormattedCurrencyPrice(regionPrice.CurrencyIsoCode, regionPrice.Amount, out IapPrice))
			{
				IapPrice = "IAP";
			}
		}

		private void SetupNoPaymentData()
		{
			Currency = CurrencyType.None;
			Price = 0;
		}

		private void HandleConvertBundleToFree()
		{
			// A zero-price bundle the player does not own is shown as a plain free bundle. An
			// owned one keeps its type and currency so it still shows as owned.
			if (Price == 0 && !IsOwned)
			{
				Currency = CurrencyType.None;
				BundleType = SymphonyBundleType.Default;
				_convertedToFree = true;
			}
		}

		private void SetupAvailability(SymphonyStoreBundleDto bundle)
		{
			IsSoldOut = !bundle.Stock.HasValue || bundle.Stock.Value == 0;
			IsOwned = CheckIfPlayerOwnsAllItems();
		}

		/// <summary>
		/// Both lists must be fully owned, and an empty list counts as fully owned. A bundle with
		/// no items therefore reads as owned.
		/// </summary>
		private bool CheckIfPlayerOwnsAllItems()
		{
			if (CheckIfPlayerOwnsAllItemsInList(Cosmetics))
			{
				return CheckIfPlayerOwnsAllItemsInList(Extras);
			}
			return false;
		}

		private bool CheckIfPlayerOwnsAllItemsInList(List<BundleItem> itemList)
		{
			foreach (BundleItem item in itemList)
			{
				if (!item.IsOwned)
				{
					return false;
				}
			}
			return true;
		}

		public void HandleStockedBundleOwnedState()
		{
			// Only a stock of exactly 1 counts. In that case the bundle and every cosmetic and
			// extra are marked owned.
			if (BundleDto.HasStock && BundleDto.Stock == 1)
			{
				IsOwned = true;
				foreach (BundleItem cosmetic in Cosmetics)
				{
					cosmetic.ItemDto.DoesPlayerOwnItem = true;
				}
				{
					foreach (BundleItem extra in Extras)
					{
						extra.ItemDto.DoesPlayerOwnItem = true;
					}
					return;
				}
			}
		}

		public void DeductOwnedItemsFromBasePrice(List<BundleItem> itemList)
		{
			foreach (BundleItem item in itemList)
			{
				if (item.IsOwned)
				{
					BeforeDiscountPrice -= item.ItemDto.Cost.Value;
				}
			}
		}

		/// <summary>
		/// Marks granted cosmetics owned and recomputes ownership and price. Returns true when the
		/// owned state flipped or the price changed, and false when no cosmetic matched or
		/// Cosmetics is empty.
		/// </summary>
		public bool HandleStockedCostumeSetBundle(List<ItemAddedDto> items)
		{
			if (Cosmetics == null || Cosmetics.Count <= 0)
			{
				return false;
			}
			bool changed = false;
			foreach (ItemAddedDto item in items)
			{
				// Matches the granted ContentId against ItemId. A null ContentId never matches,
				// and only the first matching cosmetic is updated.
				BundleItem bundleItem = Cosmetics.Find((BundleItem x) => item.ContentId != null && item.ContentId.Equals(x.Item.ItemId));
				if (bundleItem != null)
				{
					// Currency items are never marked owned, so they stay in the unowned price
					// total below.
					if (bundleItem.Item.ItemType == ItemType.Currency)
					{
						continue;
					}
					bundleItem.ItemDto.DoesPlayerOwnItem = true;
					changed = true;
				}
			}
			if (!changed)
			{
				return false;
			}
			bool isOwned = IsOwned;
			// Extras must be non-null here.
			IsOwned = !Cosmetics.Exists((BundleItem x) => !x.IsOwned) && !Extras.Exists((BundleItem x) => !x.IsOwned);
			// changed now records only whether the owned state flipped; a price change is folded in
			// at the end.
			changed = !(isOwned == IsOwned);
			int price = Price;
			int newPrice = 0;
			int priceFloor = int.MaxValue;
			foreach (BundleItem cosmetic in Cosmetics)
			{
				if ((cosmetic?.ItemDto) == null)
				{
					continue;
				}
				// Null DTOs are skipped, and a null Cost counts as 0.
				int cost = cosmetic.ItemDto.Cost.GetValueOrDefault();
				if (!cosmetic.IsOwned)
				{
					newPrice += cost;
					if (cost < priceFloor)
					{
						priceFloor = cost;
					}
				}
			}
			int unownedTotal = newPrice;
			// Costume sets skip the discount subtraction; their unowned total is charged in full,
			// subject to the floor.
			if (BundleType != SymphonyBundleType.CostumeSet)
			{
				newPrice -= Discount;
			}
			// The price floor is half the cheapest unowned cosmetic, rounded down, or 0 when
			// everything is owned. For example, unowned costs of 400 and 300 with Discount 600
			// give 100, which is raised to floor(150) = 150. With Discount 200 the price is 500.
			priceFloor = ((priceFloor != int.MaxValue) ? ((int)Math.Floor(priceFloor * 0.5f)) : 0);
			if (newPrice < priceFloor)
			{
				newPrice = priceFloor;
			}
			Price = newPrice;
			// Becomes the full unowned total, even for costume sets.
			BeforeDiscountPrice = unownedTotal;
			HandleConvertBundleToFree();
			if (PurchaseDto is ItemPurchaseDto itemPurchaseDto)
			{
				// Overwrites the payment line's Quantity with the new Price, so the purchase
				// option carries the recomputed amount.
				itemPurchaseDto.Item.Quantity = Price;
			}
			if (!changed)
			{
				changed = !(price == Price);
			}
			return changed;
		}

		public bool HandlePurchasedItemsInBundles(List<ItemAddedDto> items)
		{
			bool result = false;
			// The price and ownership recomputation runs first, for these bundle types only. The
			// loop below then marks items owned across both lists for every bundle type.
			if (BundleType == SymphonyBundleType.Discount || BundleType == SymphonyBundleType.CostumeSet)
			{
				result = HandleStockedCostumeSetBundle(items);
			}
			bool hasExtras = Extras != null && Extras.Count > 0;
			bool hasCosmetics = Cosmetics != null && Cosmetics.Count > 0;
			foreach (ItemAddedDto item in items)
			{
				if (hasExtras)
				{
					BundleItem extraItem = Extras.Find((BundleItem x) => item.ContentId != null && item.ContentId.Equals(x.Item.ItemId));
					if (extraItem != null)
					{
						if (extraItem.Item.ItemType == ItemType.Currency)
						{
							// This continue also skips the cosmetic check for the same granted
							// item.
							continue;
						}
						extraItem.ItemDto.DoesPlayerOwnItem = true;
						result = true;
					}
				}
				if (hasCosmetics)
				{
					BundleItem cosmeticItem = Cosmetics.Find((BundleItem x) => item.ContentId != null && item.ContentId.Equals(x.Item.ItemId));
					if (cosmeticItem != null)
					{
						// Cosmetics are marked owned whatever their item type, unlike extras and
						// unlike HandleStockedCostumeSetBundle.
						cosmeticItem.ItemDto.DoesPlayerOwnItem = true;
						result = true;
					}
				}
			}
			if (!result)
			{
				return false;
			}
			bool isOwned = IsOwned;
			// A null or empty list counts as fully owned.
			bool extrasOwned = !hasExtras || !Extras.Exists((BundleItem x) => !x.IsOwned);
			bool cosmeticsOwned = !hasCosmetics || !Cosmetics.Exists((BundleItem x) => !x.IsOwned);
			IsOwned = extrasOwned && cosmeticsOwned;
			if (!result)
			{
				result = !(isOwned == IsOwned);
			}
			return result;
		}

		public bool ShouldDisplayRibbon()
		{
			// For bundles that are not costume sets, the ribbon needs the CMS flag and an unowned
			// bundle. A discount bundle also needs a remaining price above the discount, and a
			// bundle converted to free never shows it. BundleCMS must be non-null.
			if (BundleType != SymphonyBundleType.CostumeSet)
			{
				bool showRibbon = BundleCMS.ShowRibbonLabel && !IsOwned;
				if (showRibbon && BundleType == SymphonyBundleType.Discount)
				{
					showRibbon = BeforeDiscountPrice > Discount;
				}
				if (showRibbon && _convertedToFree)
				{
					showRibbon = false;
				}
				return showRibbon;
			}
			// A costume set hides the ribbon as soon as any cosmetic is owned.
			foreach (BundleItem cosmetic in Cosmetics)
			{
				if (cosmetic.IsOwned)
				{
					return false;
				}
			}
			if (BundleCMS.ShowRibbonLabel)
			{
				return BeforeDiscountPrice > Discount;
			}
			return false;
		}

		public bool IsBundleItemDataInvalid()
		{
			// Season passes and tier skips may have no items. Any other type with both lists empty
			// is invalid, and both lists must be non-null for the Count checks.
			bool lacksRequiredItems = BundleType != SymphonyBundleType.SeasonPass && BundleType != SymphonyBundleType.TierSkip && Cosmetics.Count == 0 && Extras.Count == 0;
			// Analytics and the error log are skipped during automated tests, but the invalid
			// result is still returned.
			if (lacksRequiredItems && !AutomatedTestUtils.IsAutomatedTest)
			{
				CatapultAnalyticsClient.Store.StoreItemsBundlesRemovedEvent.AddRemovedBundleData(this, "Cosmetics and Extras count both zero due to either CMS or assets on client, cannot display bundle " + BundleDto.BundleId + ".");
				GDbg.DebugLogError("[SymphonyStoreBundleData] Cosmetics and Extras count both zero, cannot display bundle " + BundleDto.BundleId + ".");
			}
			return lacksRequiredItems;
		}
	}
}
