/*
 * Describes one store offer built from a StoreBundleDto: the item it grants, its price and
 * currency, stock state and expiry. Create copies the bundle data and resolves the first item
 * definition. It then fills price and currency from the first payment option before computing
 * isSoldOut, which reads the same bundle. A single shared Soldout instance stands for an empty
 * slot.
 */
using System;
using FG.Common.Definition;
using FallGuys.Store.Protocol.Client.Dtos;

namespace BrisaRa.Store
{
    [Serializable]
    public class StoreItemSlot
    {
        public enum TargetCurrency { Kudos, Crowns, InAppPurchase }
        
        /// <summary>
        /// Built once at type initialisation, so its ExpirationTime is fixed to that moment plus
        /// the fallback delay, and every caller of Soldout gets the same object with public,
        /// writable fields.
        /// </summary>
        private static StoreItemSlot _soldoutItem = new StoreItemSlot
        {
            ExpirationTime = DateTime.UtcNow + CatapultServices.StoreRemoteService.RefreshDelayFallback,
            isSoldOut = true
        };
        
        public static StoreItemSlot Soldout => _soldoutItem;

        public string storeId;
        public string storeSectionId;
        public IItemDefinition item;
        
        public TargetCurrency currency;
        public int price;
        public int discount;

        public bool isSoldOut;
        
        /// <summary>
        /// Each read queries the player cosmetics service; a quantity above 0 counts as owned, and
        /// a slot without an item is not owned.
        /// </summary>
        public bool IsOwned => GetIsOwned();
        
        /// <summary>
        /// This reads only the first payment option, and is null if a bundle exists but its
        /// PaymentOptions list is empty or missing.
        /// </summary>
        public PaymentDto Payment => StoreBundle?.PaymentOptions != null && StoreBundle.PaymentOptions.Count > 0 ? StoreBundle.PaymentOptions[0] : null;
        
        public StoreBundleDto StoreBundle { get; private set; }
        public DateTime ExpirationTime { get; private set; }

        /// <summary>
        /// Equals price; discount is not applied in this getter.
        /// </summary>
        public int FinalPrice => price;

        public void Refresh()
        {
        }

        private bool GetIsOwned()
        {
            if (item == null)
            {
                return false;
            }
            
            CatapultServices.CatapultServices.Instance.PlayerCosmeticsService.TryGetQuantity(item.CMSGroupID, item.ItemId, out var quantity);
            return quantity > 0;                
        }

        private bool GetIsSoldOut()
        {
            // A slot without an item is sold out; otherwise a known stock decides it, 0 or less
            // meaning sold out, and without stock data the slot is sold out only when no payment
            // option exists.
            if (item == null)
            {
                return true;
            }

            if (StoreBundle.Stock.HasValue)
                return StoreBundle.Stock.Value <= 0;
            
            return StoreBundle.PaymentOptions == null || StoreBundle.PaymentOptions.Count == 0;
        }
        
        #region Create
        
        public static StoreItemSlot Create(StoreBundleDto storeBundle, string storeId, string storeSectionId, RewardsSO rewards)
        {
            // A bundle with no AvailableTo gets DateTime.MaxValue, so the slot does not expire.
            var itemSlot = new StoreItemSlot
            {
                StoreBundle = storeBundle,
                storeId = storeId,
                storeSectionId = storeSectionId,
                ExpirationTime = storeBundle?.AvailableTo ?? DateTime.MaxValue,
                item = storeBundle.GetFirstItemDefinition(rewards)
            };

            // Runs before GetIsSoldOut; both read the bundle stored above.
            PopulatePaymentCost(itemSlot);
            itemSlot.isSoldOut = itemSlot.GetIsSoldOut();
            return itemSlot;
        }
        
        
        private static void PopulatePaymentCost(StoreItemSlot itemSlot)
        {
            // When Payment is null or of another type, price and currency keep their defaults: 0
            // and Kudos, the first enum value.
            if (itemSlot.Payment is ItemPaymentDto itemPayment)
            {
                SetupPriceForItemPayment(itemSlot, itemPayment);
            }
            else if (itemSlot.Payment is IapPaymentDto iapPayment)
            {
                SetupPriceForIAPPayment(itemSlot, iapPayment);
            }
        }
        
        private static void SetupPriceForItemPayment(StoreItemSlot itemSlot, ItemPaymentDto itemPayment)
        {
            itemSlot.discount = 0;

            // If both costs exist, crowns wins because it is assigned last; if neither exists,
            // currency and price stay as they were.
            var kudosCost = itemPayment.GetKudosCost();
            if (kudosCost.HasValue)
            {
                itemSlot.currency = TargetCurrency.Kudos;
                itemSlot.price = kudosCost.Value;
            }

            var crownsCost = itemPayment.GetCrownsCost();
            if (crownsCost.HasValue)
            {
                itemSlot.currency = TargetCurrency.Crowns;
                itemSlot.price = crownsCost.Value;
            }
        }
        
        private static void SetupPriceForIAPPayment(StoreItemSlot itemSlot, IapPaymentDto iapPayment)
        {
            itemSlot.price = 0;
            itemSlot.currency = TargetCurrency.InAppPurchase;
            itemSlot.discount = 0;
        }
        #endregion
    }
}
