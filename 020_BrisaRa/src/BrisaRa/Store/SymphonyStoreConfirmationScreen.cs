/*
 * Drives the confirmation view for one store bundle. SetData stores the bundle, derives ownership
 * and the purchase button state from it, starts the character preview and announces that the
 * screen opened. Subclasses implement OnConfirm and bracket a transaction with OnTransactionBegin,
 * then OnTransactionError or OnTransactionCompleted; both clear IsProcessing and recompute the
 * button state. GrantRewards folds a completed purchase's items into the shared _bundleData.
 * OnCancel clears the preview, optionally broadcasts that the screen closed, and hides it. Every
 * state change raises its property change by hand so bound views refresh.
 */
namespace BrisaRa.Store
{
    using BrisaRa.CatapultServices;
    using BrisaRa.UI.Core;
    using System;
    using System.Collections.Generic;

    using Events;
    using FallGuys.Store.Protocol.Client.Dtos.Symphony;
    using FG.Common;
    using MIVAREX.Utility;
    using UnityEngine;

    /// <summary>
    /// Base of the store's bundle confirmation screens: opened with the bundle's data, it previews
    /// the bundle, works out the purchase button's state and runs a purchase through the store
    /// service. What a confirm buys is decided by each screen.
    /// </summary>
    public abstract class SymphonyStoreConfirmationScreen : BasePurchaseConfirmationScreenViewModel
    {
        /// <summary>
        /// Owned and SoldOut disable the button; Refill means the wallet is short, so the button
        /// leads to the currency popup instead of the confirmation popup.
        /// </summary>
        public enum PurchaseButtonUIState
        {
            Purchase,
            Refill,
            Owned,
            SoldOut
        }

        /// <summary>
        /// GetPurchaseButtonText is the only reader; it uses this to turn _refillStringId into
        /// display text.
        /// </summary>
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField]
        protected LocalisedStrings _localisedStrings = null;

        [SerializeField] protected string _freeStringId = "store_free";
        /// <summary>
        /// GetPurchaseButtonText looks this key up when canAfford is false.
        /// </summary>
        [SerializeField] protected string _refillStringId = "store_get_currency";

        /// <summary>
        /// Stays null until SetData receives a SymphonyStoreBundleData. TogglePreview,
        /// UpdatePurchaseButtonState and UpdateOwned read it without a null check, so they rely on
        /// SetData having run first.
        /// </summary>
        protected SymphonyStoreBundleData _bundleData;

        public SymphonyStoreBundleData BundleData => _bundleData;
        public bool IsOwned { get; protected set; }
        public bool IsProcessing { get; private set; }
        public PurchaseButtonUIState PurchaseButtonState { get; private set; }
        /// <summary>
        /// True only for Owned and SoldOut; Purchase and Refill leave the button usable.
        /// </summary>
        public bool PurchaseButtonStateDisabled => PurchaseButtonState == PurchaseButtonUIState.Owned || PurchaseButtonState == PurchaseButtonUIState.SoldOut;

        /// <summary>
        /// An owned bundle never shows as discounted, even with a positive Discount. A null bundle
        /// gives false.
        /// </summary>
        public virtual bool IsDiscount => _bundleData != null && _bundleData.Discount > 0 && !IsOwned;
        public virtual bool ShowSupportReturnsButton => IsOwned;

        public override void SetData(object data)
        {
            base.SetData(data);

            // Data of any other type still reaches base.SetData, but the bundle, the button state
            // and the preview are left untouched.
            if (data is SymphonyStoreBundleData bundleData)
            {
                _bundleData = bundleData;
                SetupPurchaseButtonData();
                // Ownership has to be set before the button state, because
                // UpdatePurchaseButtonState checks IsOwned first.
                UpdateOwned(bundleData.BundleDto);
                UpdatePurchaseButtonState();
                // On opening, every cosmetic that has an item is previewed, whether or not the
                // player owns it.
                TogglePreview(true);
                Broadcaster.Instance.Broadcast(new ConfirmationScreenOpen());
            }
        }

        /// <summary>
        /// Shows (or hides) the bundle on the character; showOnlyOwnedItems leaves out the items
        /// the player has not got.
        /// </summary>
        protected virtual void TogglePreview(bool show, bool showOnlyOwnedItems = false)
        {
            if (show)
            {
                // The earlier preview is cancelled first, then one PreviewItemEvent is sent per
                // qualifying cosmetic.
                Broadcaster.Instance.Broadcast(new CancelPreviewItemEvent());
                foreach (var bundleItem in _bundleData.Cosmetics)
                {
                    // Entries without an Item are always skipped. With showOnlyOwnedItems set,
                    // unowned entries are skipped too.
                    if (bundleItem.Item != null && (!showOnlyOwnedItems || bundleItem.IsOwned))
                    {
                        Broadcaster.Instance.Broadcast(new PreviewItemEvent(bundleItem.Item, bundleItem.Quantity).SetId(PreviewEventId.Default));
                    }
                }
            }
            else
            {
                Broadcaster.Instance.Broadcast(new CancelPreviewItemEvent());
            }
        }

        protected void PreviewCostume(IItemDefinition item, int quantity)
        {
            // The single item is wrapped so both overloads share one path; a null item is skipped
            // there.
            PreviewCostume(new[] { item }, quantity);
        }

        protected void PreviewCostume(IItemDefinition[] items, int quantity)
        {
            // Every item in the array is previewed with the same quantity.
            Broadcaster.Instance.Broadcast(new CancelPreviewItemEvent());
            foreach (var item in items)
            {
                if (item != null)
                {
                    Broadcaster.Instance.Broadcast(new PreviewItemEvent(item, quantity).SetId(PreviewEventId.Default));
                }
            }
        }

        /// <summary>
        /// Passing false keeps the preview on the character or skips the ConfirmationScreenClosed
        /// broadcast. The screen is hidden either way.
        /// </summary>
        public virtual void OnCancel(bool broadcastClosedEvent = true, bool hidePreview = true)
        {
            if (hidePreview)
            {
                TogglePreview(false);
            }

            if (broadcastClosedEvent)
            {
                Broadcaster.Instance.Broadcast(new ConfirmationScreenClosed { Screen = this });
            }

            HideScreen();
        }

        public abstract void OnConfirm();

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            // Back leaves the screen for the store.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action> { { NavPrompt.Back, () => OnCancel() } }));
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            // An empty prompt map clears the Back action registered in OnGainFocus.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        /// <summary>
        /// The checks run in priority order: owned beats sold out, which beats affordability.
        /// Affordability is checked only for bundles priced in a currency other than None or
        /// InAppPurchase, so free and real-money bundles go straight to Purchase. Example: an
        /// unowned, in-stock bundle priced in a wallet currency the player is short of becomes
        /// Refill.
        /// </summary>
        protected void UpdatePurchaseButtonState()
        {
            if (IsOwned)
            {
                PurchaseButtonState = PurchaseButtonUIState.Owned;
            }
            else if (_bundleData.IsSoldOut)
            {
                PurchaseButtonState = PurchaseButtonUIState.SoldOut;
            }
            else if (_bundleData.Currency != SymphonyStoreBundleData.CurrencyType.None &&
                     _bundleData.Currency != SymphonyStoreBundleData.CurrencyType.InAppPurchase &&
                     !SymphonyStoreService.CheckIfEnoughCurrency(_bundleData, null))
            {
                PurchaseButtonState = PurchaseButtonUIState.Refill;
            }
            else
            {
                PurchaseButtonState = PurchaseButtonUIState.Purchase;
            }

            // Both notifications are needed because PurchaseButtonStateDisabled is derived from
            // PurchaseButtonState and has no setter of its own.
            RaisePropertyChanged(nameof(PurchaseButtonState));
            RaisePropertyChanged(nameof(PurchaseButtonStateDisabled));
        }

        /// <summary>
        /// When the bundle is unaffordable, this returns the localised refill text. Otherwise the
        /// text comes from _purchaseButtonStrings, chosen by whether the bundle is an in-app
        /// purchase; it is null if _purchaseButtonStrings is null.
        /// </summary>
        protected string GetPurchaseButtonText(bool canAfford)
        {
            if (!canAfford)
            {
                return _localisedStrings.GetString(_refillStringId);
            }

            return _bundleData.Currency == SymphonyStoreBundleData.CurrencyType.InAppPurchase
                ? _purchaseButtonStrings?.IapPurchaseButtonText
                : _purchaseButtonStrings?.NormalPurchaseButtonText;
        }

        /// <summary>
        /// Asks the player to confirm buying the whole bundle.
        /// </summary>
        protected void ShowPurchaseConfirmation(Action onPurchaseConfirmed)
        {
            // The popup receives the bundle and the callback, and opens on the popup stack with a
            // scrim and the store popup input map.
            ShowPurchaseConfirmation(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup,
                Transition = ScreenTransitionType.FadeInAndOut,
                Data = new PurchaseConfirmationPopupData { BundleData = _bundleData, OnPurchaseConfirmed = onPurchaseConfirmed },
                RewiredMap = InputMap.SymphonyStorePopup,
                UseScrim = true,
            });
        }

        protected void ShowPurchaseConfirmation(ScreenMetaData screenMetaData)
        {
            UIManager.Instance.ShowScreen<PurchaseConfirmationScreenViewModel>(screenMetaData);
        }

        protected void OnTransactionBegin()
        {
            // Set when a transaction starts; only OnTransactionError and OnTransactionCompleted
            // clear it.
            IsProcessing = true;
            RaisePropertyChanged(nameof(IsProcessing));
        }

        /// <summary>
        /// Marks what the purchase granted as owned in the bundle's data.
        /// </summary>
        protected void GrantRewards(SymphonyCompletedPurchaseDto completedPurchase)
        {
            // If the purchase or its item list is missing, ownership is still refreshed from the
            // bundle's current data.
            if (completedPurchase?.Items != null)
            {
                _bundleData.HandlePurchasedItemsInBundles(completedPurchase.Items);
            }
            UpdateOwned(_bundleData.BundleDto);
        }

        protected void OnTransactionError(Exception error)
        {
            // Processing ends and the button is recomputed from the bundle, which is unchanged. A
            // wallet that is still short therefore shows Refill again.
            IsProcessing = false;
            RaisePropertyChanged(nameof(IsProcessing));
            UpdatePurchaseButtonState();
        }

        protected virtual void OnTransactionCompleted(SymphonyStoreBundleData bundleData)
        {
            IsProcessing = false;
            RaisePropertyChanged(nameof(IsProcessing));
            // Ownership is refreshed before the button state, so a bought bundle ends on Owned.
            UpdateOwned(bundleData.BundleDto);
            UpdatePurchaseButtonState();
            Broadcaster.Instance.Broadcast(new StoreTransactionCompletedEvent());
        }

        protected virtual void UpdateOwned(SymphonyStoreBundleDto bundleDto)
        {
            // IsOwned is always read from _bundleData; overrides also receive the bundle dto.
            IsOwned = _bundleData.IsOwned;
            RaisePropertyChanged(nameof(IsOwned));
        }
    }
}
