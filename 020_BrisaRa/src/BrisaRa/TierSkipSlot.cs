/*
 * Acts as the view model for one tier-skip slot in a season-pass store list. SetData unpacks a
 * TierSkipSlotData into the bundle, option, indexes and parent TierSkipViewModel, then derives the
 * price text, the "+N" skip label, the title key and the CMS corner banner. Alpha drops to 0.15
 * when the player cannot pay, when the skip would pass the last fame tier, or when fame is already
 * at its maximum. Alpha is recomputed on set-up and again after any bundle purchase in the
 * "currency" category. Awake registers the broadcaster handlers that OnDestroy removes, and
 * OnClick sends the skip quantity to the parent unless the slot is out of range.
 */
using FallGuys.Player.Protocol.Client.Seasons;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using BrisaRa.CatapultServices;
using BrisaRa.UI;
using UnityEngine;
using FG.Common.CMS;
using Localisation;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

namespace BrisaRa
{
    public class TierSkipSlot : ViewModel
    {
        /// <summary>
        /// Title holds one of these localisation keys rather than display text, so the view is
        /// expected to resolve it.
        /// </summary>
        private const string kTierTitleSingleLocalisationKey = "tier_skip_slot_title_single";
        private const string kTierTitleMultipleLocalisationKey = "tier_skip_slot_title_multiple";

        public string SkipTile { get; private set; }
        public string Price { get; private set; }

        public SymphonyStoreBundleDto SymphonyStoreBundleDto { get; private set; }
        
        public SeasonPassBundleDto SeasonPassBundleDto { get; private set; }
        public SeasonPassOptionDto SeasonPassOptionDto { get; private set; }
        public SymphonyStoreSectionDto SymphonyStoreSectionDto { get; private set; }
        
        public int GlobalIndex { get; private set; }
        public int ItemIndex { get; private set; }

        
        /// <summary>
        /// Slots start fully opaque until UpdateAlpha runs from SetData.
        /// </summary>
        private float _alpha = 1f;
        private bool _valuable = false;
        private bool _showCornerLabel = false;
        private string _cornerLabelText = string.Empty;

        private const float kAlphaWhenNotAffordable = 0.15f;

        private TierSkipViewModel _tierSkipVM;
        /// <summary>
        /// Evaluated when the object is constructed, so it keeps the season that was current then;
        /// it is null if any service in the chain is missing.
        /// </summary>
        private string _seasonId = CatapultServices.CatapultServices.Instance?.PlayerSeasonService?.PlayerSeason?.CurrentSeason?.SeasonId;

        private bool _outOfRange;
        /// <summary>
        /// SetData writes _outOfRange directly, so this setter is the only path that raises a
        /// change for it.
        /// </summary>
        public bool OutOfRange
        {
            get { return _outOfRange; }
            set
            {
                if (_outOfRange != value)
                {
                    _outOfRange = value;
                    RaisePropertyChanged("OutOfRange");
                }
            }
        }

        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    RaisePropertyChanged("Selected");
                }
            }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged("Title");
                }
            }
        }

        public float Alpha
        {
            get => _alpha;
            set
            {
                if (_alpha != value)
                {
                    _alpha = value;
                    RaisePropertyChanged("Alpha");
                }
            }
        }

        public bool Valuable
        {
            get => _valuable;
            set
            {
                if (_valuable != value)
                {
                    _valuable = value;
                    RaisePropertyChanged("Valuable");
                }
            }
        }
        
        public bool ShowCornerLabel
        {
            get => _showCornerLabel;
            set
            {
                if (_showCornerLabel != value)
                {
                    _showCornerLabel = value;
                    RaisePropertyChanged("ShowCornerLabel");
                }
            }
        }
        
        public string CornerLabelText
        {
            get => _cornerLabelText;
            set
            {
                if (_cornerLabelText != value)
                {
                    _cornerLabelText = value;
                    RaisePropertyChanged("CornerLabelText");
                }
            }
        }


        /// <summary>
        /// Only assigned when SetData finds a payment line, so it stays unset for slots without
        /// one.
        /// </summary>
        private CurrencyPanelViewModel.CurrencyPanelData _currencyPanelData;
        public CurrencyPanelViewModel.CurrencyPanelData CurrencyPanelData
        {
            get => _currencyPanelData;
            private set
            {
                if (value != _currencyPanelData)
                {
                    _currencyPanelData = value;
                    RaisePropertyChanged("CurrencyPanelData");
                }
            }
        }

        private FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto _currentSeason;
        private BrisaRa.FameTierInfo _tierInfo;

        /// <summary>
        /// These registrations must stay paired with the deregistrations in OnDestroy.
        /// </summary>
        private void Awake()
        {
            Events.Broadcaster.Instance.Register<CatapultServices.SymphonyBundlePurchasedEvent>(OnSymphonyBundlePurchased);
            Events.Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGameEvent);
        }

        protected override void OnDestroy()
        {
            Events.Broadcaster.Instance.Deregister<CatapultServices.SymphonyBundlePurchasedEvent>(OnSymphonyBundlePurchased);
            Events.Broadcaster.Instance.Deregister<ReloadGameEvent>(OnReloadGameEvent);

            base.OnDestroy();
        }

        /// <summary>
        /// Purchases in any other category leave Alpha as it is.
        /// </summary>
        private void OnSymphonyBundlePurchased(CatapultServices.SymphonyBundlePurchasedEvent e)
        {
            if (e.Bundle.CategoryName == "currency") // Category for Fame
            {
                UpdateAlpha();
            }
        }

        /// <summary>
        /// The Title setter raises a change, so bound views clear their text on reload.
        /// </summary>
        private void OnReloadGameEvent(ReloadGameEvent evt)
        {
            Title = string.Empty;
        }

        /// <summary>
        /// Affordability comes from the wallet service, tier info from the season looked up by
        /// _seasonId, and the tier count from SeasonPass.Instance. For example, with 10 tiers and
        /// FameTierIndex 7, a quantity of 3 gives 10 ≤ 10 and stays opaque, while a quantity of 4
        /// gives 11 and dims.
        /// </summary>
        private void UpdateAlpha()
        {
            FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto paymentLineDto = SymphonyDtoUtils.GetItemPaymentLineFromBundle(SeasonPassBundleDto, SeasonPassOptionDto.Index);
            IPlayerWalletService playerWalletService = CatapultServices.CatapultServices.Instance.PlayerWalletService;

            _currentSeason = CatapultServices.CatapultServices.Instance?.PlayerSeasonService?.GetSeasonById(_seasonId);
            _tierInfo = _currentSeason.GetTierInfoForFame(_currentSeason.AccruedFame);

            Alpha = (paymentLineDto != null && playerWalletService.CheckIfEnoughCurrency(paymentLineDto) && _tierInfo.FameTierIndex + GetQuantity <= SeasonPass.Instance.CurrentSeason.FameTiers.Length && _currentSeason.AccruedFame < _currentSeason.GetMaxFameRequired()) 
                ? 1f
                : kAlphaWhenNotAffordable;

            // This raises a change even when the Alpha setter skipped it because the value was
            // equal.
            RaisePropertyChanged("Alpha");
        }

        /// <summary>
        /// Any data that is not a TierSkipSlotData is ignored and the slot keeps its previous
        /// state.
        /// </summary>
        public override void SetData(object data)
        {
            TierSkipSlotData tierSkipSlotData = data as TierSkipSlotData;
            if (tierSkipSlotData != null)
            {
                SymphonyStoreBundleDto = tierSkipSlotData.SymphonyStoreBundleDto;
                // Bundles that are not SeasonPassBundleDto skip the price, currency panel,
                // Valuable flag and the later UpdateAlpha call.
                SeasonPassBundleDto symBundleDto = SymphonyStoreBundleDto as SeasonPassBundleDto;

                if (symBundleDto != null)
                {
                    SeasonPassBundleDto = symBundleDto;
                    SeasonPassOptionDto = tierSkipSlotData.SeasonPassOptionDto;
                    var paymentLine = SymphonyDtoUtils.GetItemPaymentLineFromBundle(SeasonPassBundleDto, SeasonPassOptionDto.Index);
                    // Price falls back to "0" when there is no payment line or it carries no
                    // quantity; otherwise the quantity is formatted for the current culture.
                    Price = paymentLine?.Quantity.HasValue == true ? paymentLine.Quantity.Value.ToLocalizedCultureString() : "0";
                    RaisePropertyChanged("Price", Price);

                    if (paymentLine != null)
                    {
                        CurrencyPanelData = new CurrencyPanelViewModel.CurrencyPanelData(paymentLine.Id, Price);
                    }
                    Valuable = tierSkipSlotData.TireSkipValuable;
                }
                // This assignment happens again here so that GetQuantity has an option even for
                // bundles that are not season-pass bundles.
                SeasonPassOptionDto = tierSkipSlotData.SeasonPassOptionDto;
                ItemIndex = tierSkipSlotData.ItemIndex;
                GlobalIndex = tierSkipSlotData.GlobalIndex;
                SymphonyStoreSectionDto = tierSkipSlotData.SymphonyStoreSectionDto;
                _outOfRange = tierSkipSlotData.TireSkipOutOfRange;
                _tierSkipVM = tierSkipSlotData.TierSkipVM;

                // The slot registers with the parent on every SetData call, so the parent receives
                // the same slot again if data is reapplied.
                _tierSkipVM.RegisterTierSkipSlot(this);

                // An option item with quantity 5 gives the label "+5".
                SkipTile = $"+{GetQuantity}";
                
                // Get CMS bundle ref and set banner values
                CMSStoreSymphonyBundlesSchema storeSymBundleRef;
                // If the bundle id is missing from the CMS data, the out value is null and the
                // corner label keeps its earlier values.
                CMSLoader.Instance.CMSData.SymphonyStoreBundles.TryGetValue(SymphonyStoreBundleDto.BundleId, out storeSymBundleRef);
                if (storeSymBundleRef != null)
                {
                    ShowCornerLabel = storeSymBundleRef.ShowCornerLabel;
                    CornerLabelText = storeSymBundleRef.CornerLabelText;
                }

                RaisePropertyChanged("SkipTile", SkipTile);

                // A quantity of 1 selects the single key, and anything above 1 selects the
                // multiple key.
                Title = GetQuantity > 1 ? kTierTitleMultipleLocalisationKey : kTierTitleSingleLocalisationKey;

                // This guard is false only for slots never given a season-pass bundle, because
                // SetData never clears it.
                if (SeasonPassBundleDto != null)
                {
                    UpdateAlpha();
                }
            }
        }

        public void Select()
        {
            Selected = true;
        }

        public void Deselect()
        {
            Selected = false;
        }

        /// <summary>
        /// Out-of-range slots ignore clicks entirely, and selection state is left to the parent.
        /// </summary>
        public void OnClick()
        {
            if (_outOfRange)
            {
                return;
            }

            _tierSkipVM.OnTierSkipSelected(GetQuantity);
        }

        /// <summary>
        /// This reads the option item at ItemIndex and unwraps its nullable Quantity, so it relies
        /// on SetData having set SeasonPassOptionDto and ItemIndex first.
        /// </summary>
        private int GetQuantity
        {
            get => SeasonPassOptionDto.Items.ElementAtOrDefault(ItemIndex).Quantity.Value;
        }
    }
}
