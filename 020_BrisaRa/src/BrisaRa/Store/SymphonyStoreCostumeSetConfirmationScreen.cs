/*
 * Offers a costume made of an upper and a lower piece, sold either as the whole set or one piece
 * at a time. TogglePreview resolves both pieces from the bundle data and their priced entries from
 * the bundle DTO, then previews them on the plinth. The highlight handlers record which option has
 * focus and which purchase button is visible. OnConfirm routes by that highlight into a confirm
 * step, which may open a popup. It then reaches a purchase step that re-checks ownership and state
 * before passing the chosen DTOs to the store service. Most public properties read the piece
 * fields, so TogglePreview with show set must have run before they are bound.
 */
namespace BrisaRa.Store
{
    using BrisaRa.CatapultServices;
    using BrisaRa.UI.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Events;
    using FallGuys.Store.Protocol.Client.Dtos.Symphony;
    using FG.Common;
    using FG.Common.CMS;
    using BrisaRa;
    using Rennelor.Tools.ParsingUtils;
    using Rennelor.Tools.Utils;
    using MIVAREX.Utility;
    using UnityEngine;

    public class SymphonyStoreCostumeSetConfirmationScreen : SymphonyStoreConfirmationScreen
    {
        /// <summary>
        /// Assigned only in TogglePreview when showing, and only after the cosmetics check passes;
        /// the title, ownership and affordability properties read them.
        /// </summary>
        private SymphonyStoreBundleData.BundleItem _topItem;
        private SymphonyStoreBundleData.BundleItem _bottomItem;

        /// <summary>
        /// Filled by SetupItemsDTO on every TogglePreview call; First throws if the bundle DTO
        /// lacks either the upper or lower content type.
        /// </summary>
        private CostumeSetBundleDto _costumeSetBundleDto;
        private SymphonyStoreBundleItemDto _topBundleItemDto;
        private SymphonyStoreBundleItemDto _bottomBundleItemDto;

        /// <summary>
        /// Localisation keys; their text is used as the title suffix and as the popup subtitle.
        /// </summary>
        private readonly string _topKey = "upper";
        private readonly string _bottomKey = "lower";

        // Emulating the status of the costumes being highlighted
        private enum CostumeHighlighted
        {
            Full,
            Top,
            Bottom
        }
        /// <summary>
        /// Starts at Full, so confirming before any highlight handler runs buys the whole set.
        /// </summary>
        private CostumeHighlighted _costumeHighlighted = CostumeHighlighted.Full;

        /// <summary>
        /// For a DisplayName of "Knight" this yields "Knight (" plus the localised upper text plus
        /// ")".
        /// </summary>
        public string TopCostumeTitle => _topItem.Item.DisplayName + " (" + _localisedStrings.GetString(_topKey) + ")";
        public string BottomCostumeTitle => _bottomItem.Item.DisplayName + " (" + _localisedStrings.GetString(_bottomKey) + ")";

        public bool IsOwnedTopCostume => _topItem.IsOwned; 
        public bool IsOwnedBottomCostume => _bottomItem.IsOwned;
        /// <summary>
        /// Equivalent to "top piece not owned" being false only when the top is owned alone or
        /// nothing is owned; for example, top owned and bottom not gives true, both owned gives
        /// false.
        /// </summary>
        public bool IsOwnedOnlyTopOrNoneCostume => (_topItem.IsOwned && !_bottomItem.IsOwned) || IsNotOwnedAnyPartCostume;
        public bool IsOwnedOnlyBottomOrNoneCostume => (_bottomItem.IsOwned && !_topItem.IsOwned) || IsNotOwnedAnyPartCostume;
        public bool IsOwnedPartCostume => _topItem.IsOwned || _bottomItem.IsOwned;
        public bool IsNotOwnedAnyPartCostume => !_topItem.IsOwned && !_bottomItem.IsOwned;

        /// <summary>
        /// Same condition as IsNotOwnedAnyPartCostume, so the set discount shows only while neither
        /// piece is owned.
        /// </summary>
        public override bool IsDiscount => !_topItem.IsOwned && !_bottomItem.IsOwned;



        /// <summary>
        /// Cost comes from the bundle DTO entry, not from the BundleItem; a null cost or a
        /// currency-less bundle shows the free text.
        /// </summary>
        public string TopCostumePrice => GetPriceString(_topBundleItemDto.Cost);
        public string BottomCostumePrice => GetPriceString(_bottomBundleItemDto.Cost);

        /// <summary>
        /// Each check passes the bundle plus a one- or two-element list of piece DTOs, so the full
        /// set is tested against the summed pieces.
        /// </summary>
        public bool AffordTopCostume => SymphonyStoreService.CheckIfEnoughCurrency(_bundleData, new List<SymphonyStoreBundleItemDto> { _topItem.ItemDto });
        public bool AffordBottomCostume => SymphonyStoreService.CheckIfEnoughCurrency(_bundleData, new List<SymphonyStoreBundleItemDto> { _bottomItem.ItemDto });
        public bool AffordFullCostume => SymphonyStoreService.CheckIfEnoughCurrency(_bundleData, new List<SymphonyStoreBundleItemDto> { _topItem.ItemDto, _bottomItem.ItemDto });

        public string TopCostumeBttText => GetPurchaseButtonText(AffordTopCostume);
        public string BottomCostumeBttText => GetPurchaseButtonText(AffordBottomCostume);
        public string FullCostumeBttText => GetPurchaseButtonText(AffordFullCostume);

        private int _defaultItemPreviewQuantity = 1;

        public bool ShowFullCostumeButton { get; private set; }

        public bool ShowTopCostumeButton { get; private set; }

        public bool ShowBottomCostumeButton { get; private set; }

        /// <summary>
        /// The support returns button appears as soon as either piece is owned.
        /// </summary>
        public override bool ShowSupportReturnsButton => IsOwnedPartCostume;

        protected override void TogglePreview(bool show, bool showOnlyOwnedItems = false)
        {
            // Runs before the show/hide branch so the DTO-based prices resolve in both cases.
            SetupItemsDTO();
            if (show)
            {
                // As we show the Unlock gear, we unlock separately in the preview
                Broadcaster.Instance.Broadcast(new CancelPreviewItemEvent());
                // Cancels any earlier preview, then switches the plinth rig to the character state
                // before the pieces are previewed.
                Broadcaster.Instance.Broadcast(new MainMenuPlinthRigSetStateEvent(true, false));
                PlinthController.CreatePlinthSetStateEvent(PlinthController.State.Character);

                // Requires at least two cosmetics with loaded items; on failure it returns early
                // and the property-change notifications at the end are skipped.
                if (_bundleData.Cosmetics.Count < 2 || _bundleData.Cosmetics[0].Item == null || _bundleData.Cosmetics[1].Item == null)
                {
                    Debug.LogError("Symphony Store - Costume set screen, the cosmetic items were not loaded properly");
                    return;
                }

                // Pieces are matched by CMS group id, not by list position, so bundle order does
                // not matter.
                _topItem = _bundleData.Cosmetics.Find(x => x.Item.CMSGroupID == "costumes_upper");
                _bottomItem = _bundleData.Cosmetics.Find(x => x.Item.CMSGroupID == "costumes_lower");

                // Preview both segments of the costume
                if (!showOnlyOwnedItems || (showOnlyOwnedItems && _topItem.IsOwned))
                {
                    // When showOnlyOwnedItems is true only owned pieces are previewed; for
                    // example, with only the bottom owned just one preview event, for the bottom,
                    // is sent.
                    Broadcaster.Instance.Broadcast(new PreviewItemEvent(_topItem.Item, _defaultItemPreviewQuantity).SetId(PreviewEventId.Default));
                }

                if (!showOnlyOwnedItems || (showOnlyOwnedItems && _bottomItem.IsOwned))
                {
                    Broadcaster.Instance.Broadcast(new PreviewItemEvent(_bottomItem.Item, _defaultItemPreviewQuantity).SetId(PreviewEventId.Default));
                }
            }
            else
            {
                Broadcaster.Instance.Broadcast(new MainMenuPlinthRigSetStateEvent(false, false));
            }
            // Ownership-derived properties are re-announced after both showing and hiding.
            RaiseCostumeSetPropertyChanged();
        }

        private void SetupItemsDTO()
        {
            // The cast assumes the bundle DTO is a costume set; any other type throws
            // InvalidCastException.
            _costumeSetBundleDto = (CostumeSetBundleDto)_bundleData.BundleDto;
            _topBundleItemDto = _costumeSetBundleDto.Cosmetics.First(x => x.ContentType == "costumes_upper");
            _bottomBundleItemDto = _costumeSetBundleDto.Cosmetics.First(x => x.ContentType == "costumes_lower");
        }

        private string GetPriceString(int? price)
        {
            // For a cost of 800 in a paid currency this returns "800"; otherwise it returns the
            // localised free string.
            if(_bundleData.Currency == SymphonyStoreBundleData.CurrencyType.None || !price.HasValue)
            {
                return _localisedStrings.GetString(_freeStringId);
            }
            return price.ToString();
        }

        public override void OnCancel(bool broadcastClosedEvent = true, bool hidePreview = true)
        {
            base.OnCancel(broadcastClosedEvent, hidePreview);
            UIManager.Instance.HideScreenImmediate(this);
        }

        public override void OnConfirm()
        {
            // Does nothing while the purchase button is disabled; otherwise dispatches on the
            // option last highlighted.
            if (PurchaseButtonStateDisabled) return;
            switch (_costumeHighlighted)
            {
                case CostumeHighlighted.Full:
                    OnConfirmFullCostume();
                    break;
                case CostumeHighlighted.Top:
                    OnConfirmTopCostume();
                    break;
                case CostumeHighlighted.Bottom:
                    OnConfirmBottomCostume();
                    break;
            }                
        }

        #region Full costume purchase lifecycle

        public void OnConfirmFullCostume()
        {
            // The full set is offered only when no piece is owned and this screen is on top. In
            // the Refill state the purchase starts directly; otherwise the popup calls
            // OnPurchaseFullCostume when confirmed.
            if (!IsProcessing && IsNotOwnedAnyPartCostume && IsViewOnTop &&!PurchaseButtonStateDisabled)
            {
                if(PurchaseButtonState == PurchaseButtonUIState.Refill)
                {
                    OnPurchaseFullCostume();
                }
                else
                {
                    ShowPurchaseConfirmation(OnPurchaseFullCostume);
                }
            }
        }


        private void OnPurchaseFullCostume()
        {
            // Conditions are checked again because the popup callback can run after state has
            // changed.
            if (!IsProcessing && IsNotOwnedAnyPartCostume && !PurchaseButtonStateDisabled)
            {
                // Every cosmetic entry in the bundle DTO is sent, which for a costume set means
                // both pieces.
                var itemsToPurchase = _costumeSetBundleDto.Cosmetics.ToList();
                PurchaseBundleItems(itemsToPurchase);
            }
        }
        #endregion

        #region Top costume purchase lifecycle
        public void OnConfirmTopCostume()
        {
            if (!IsProcessing && !IsOwnedTopCostume && IsViewOnTop && !PurchaseButtonStateDisabled)
            {
                if (PurchaseButtonState == PurchaseButtonUIState.Refill)
                {
                    OnPurchaseTopCostume();
                }
                else
                {
                    // The popup receives the top piece, its title and the localised upper label as
                    // subtitle.
                    ShowPurchaseConfirmation(_topItem, TopCostumeTitle, _localisedStrings.GetString(_topKey), OnPurchaseTopCostume);
                }
            }
        }

        private void OnPurchaseTopCostume()
        {
            // Same re-check as the full set, narrowed to the top piece.
            if (!IsProcessing && !IsOwnedTopCostume && !PurchaseButtonStateDisabled)
            {
                // Just the top as a separate entitlement back-end-wise:
                List<SymphonyStoreBundleItemDto> itemsToPurchase = new List<SymphonyStoreBundleItemDto>(capacity: 1) { _topBundleItemDto };
                PurchaseBundleItems(itemsToPurchase);
            }
        }
        #endregion

        #region Bottom costume purchase lifecycle

        public void OnConfirmBottomCostume()
        {
            if (!IsProcessing && !IsOwnedBottomCostume && IsViewOnTop && !PurchaseButtonStateDisabled)
            {
                if (PurchaseButtonState == PurchaseButtonUIState.Refill)
                {
                    OnPurchaseBottomCostume();
                }
                else
                {
                    ShowPurchaseConfirmation(_bottomItem, BottomCostumeTitle, _localisedStrings.GetString(_bottomKey), OnPurchaseBottomCostume);
                }
            }
        }

        private void OnPurchaseBottomCostume()
        {
            // Same re-check as the full set, narrowed to the bottom piece.
            if (!IsProcessing && !IsOwnedBottomCostume && !PurchaseButtonStateDisabled)
            {
                // Just the bottom as a separate entitlement back-end-wise:
                List<SymphonyStoreBundleItemDto> itemsToPurchase = new List<SymphonyStoreBundleItemDto>(capacity: 1) { _bottomBundleItemDto };
                PurchaseBundleItems(itemsToPurchase);
            }
        }
        #endregion

        private void PurchaseBundleItems(List<SymphonyStoreBundleItemDto> itemDtos)
        {
            SymphonyStoreService SymphonyStoreService = CatapultServices.Instance?.SymphonyStoreService;
            // The same bundle is always passed; the itemDtos list decides whether one piece or
            // both are bought, and the completion callback forwards the bundle to
            // OnTransactionCompleted.
            SymphonyStoreService.PurchaseBundle(_bundleData, OnTransactionBegin, GrantRewards, OnTransactionError, () => OnTransactionCompleted(_bundleData), itemDtos);
        }

        protected void ShowPurchaseConfirmation(SymphonyStoreBundleData.BundleItem chosenItem, string chosenItemTitle, string chosenItemSubtitle,
            Action onPurchaseConfirmed)
        {
            // Builds the popup payload for a single piece, then opens it as a fading popup with
            // scrim and the store popup input map through the base overload.
            var purchaseConfirmationPopupData = new PurchaseConfirmationPopupData
            {
                BundleData = _bundleData,
                ChosenItem = chosenItem,
                ChosenItemTitle = chosenItemTitle,
                ChosenItemSubtitle = chosenItemSubtitle,
                OnPurchaseConfirmed = onPurchaseConfirmed
            };

            ScreenMetaData screenMetaData = new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup,
                Transition = ScreenTransitionType.FadeInAndOut,
                Data = purchaseConfirmationPopupData,
                RewiredMap = InputMap.SymphonyStorePopup,
                UseScrim = true,
            };

            ShowPurchaseConfirmation(screenMetaData);
        }

        protected override void UpdateOwned(SymphonyStoreBundleDto bundleDto)
        {
            // Ownership of the whole bundle is taken from _bundleData rather than from the passed
            // DTO.
            IsOwned = _bundleData.IsOwned;
            RaiseCostumeSetPropertyChanged();
        }

        public void OnFullCostumeHighlighted()
        {
            // Each highlight handler previews the relevant piece or pieces, updates the visible
            // button and records the highlight that OnConfirm will use.
            PreviewCostume(new IItemDefinition[] { _topItem.Item, _bottomItem.Item }, _defaultItemPreviewQuantity);
            UpdateButtonDisplay(true, false, false);
            _costumeHighlighted = CostumeHighlighted.Full;
        }

        public void OnTopCostumeHighlighted()
        {
            PreviewCostume(_topItem.Item, _defaultItemPreviewQuantity);
            UpdateButtonDisplay(false, true, false);
            _costumeHighlighted = CostumeHighlighted.Top;
        }

        public void OnBottomCostumeHighlighted()
        {
            PreviewCostume(_bottomItem.Item, _defaultItemPreviewQuantity);
            UpdateButtonDisplay(false, false, true);
            _costumeHighlighted = CostumeHighlighted.Bottom;
        }

        protected override void OnTransactionCompleted(SymphonyStoreBundleData bundleData)
        {
            base.OnTransactionCompleted(bundleData);
            // After a transaction all three buttons are hidden until the next highlight recomputes
            // them.
            UpdateButtonDisplay(false, false, false);
        }

        private void UpdateButtonDisplay(bool fullCostume, bool topCostume, bool bottomCostume)
        {
            // A button shows only when its option is highlighted and still purchasable. For
            // example, with only the bottom owned and the top highlighted, the top button shows
            // and the full button does not.
            ShowFullCostumeButton = IsNotOwnedAnyPartCostume && fullCostume;
            ShowTopCostumeButton = IsOwnedOnlyBottomOrNoneCostume && topCostume;
            ShowBottomCostumeButton = IsOwnedOnlyTopOrNoneCostume && bottomCostume;
            RaisePropertyChanged(nameof(ShowTopCostumeButton));
            RaisePropertyChanged(nameof(ShowBottomCostumeButton));
            RaisePropertyChanged(nameof(ShowFullCostumeButton));
        }
        private void RaiseCostumeSetPropertyChanged()
        {
            RaisePropertyChanged(nameof(IsDiscount));
            RaisePropertyChanged(nameof(IsOwned));
            RaisePropertyChanged(nameof(IsOwnedPartCostume));
            RaisePropertyChanged(nameof(IsOwnedTopCostume));
            RaisePropertyChanged(nameof(IsOwnedBottomCostume));
            RaisePropertyChanged(nameof(IsNotOwnedAnyPartCostume));
            RaisePropertyChanged(nameof(IsOwnedOnlyTopOrNoneCostume));
            RaisePropertyChanged(nameof(IsOwnedOnlyBottomOrNoneCostume));
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            // These are computed properties without their own notifications, so gaining focus
            // re-announces them to make bindings read fresh affordability.
            RaisePropertyChanged(nameof(TopCostumeBttText));
            RaisePropertyChanged(nameof(BottomCostumeBttText));
            RaisePropertyChanged(nameof(FullCostumeBttText));
            RaisePropertyChanged(nameof(AffordFullCostume));
            RaisePropertyChanged(nameof(AffordTopCostume));
            RaisePropertyChanged(nameof(AffordBottomCostume));

        }
    }
}
