/*
 * Opens a currency-purchase popup that shows only the bundles for one currency. ShowScreen
 * broadcasts an open event and pushes this view model with SymphonyStoreCurrencyScreenData.
 * SetData keeps that data, takes the first store and its CMS entry, and sets the title text. It
 * then builds the storefront at once, or through a coroutine that waits for native in-app prices
 * with input blocked. SetCurrencyScreen trims the CMS-named currency storefront to the single
 * section matching the currency before wrapping it for display. Disabling broadcasts a closed
 * event and runs the caller's close callback.
 */
namespace BrisaRa.Store
{
    using FallGuys.Store.Protocol.Client.Dtos.Symphony;
    using BrisaRa.CatapultServices;
    using BrisaRa.UI.Core;
    using System;
    using System.Collections;

    using Events;
    using FallGuys.Common;
    using FG.Common;
    using FG.Common.CMS;
    using Rennelor.Tools.ParsingUtils;
    using Rennelor.Tools.Utils;
    using MIVAREX.Utility;
    using UnityEngine;
    using BrisaRa;

    /// <summary>
    /// Payload handed to SetData: the currency to show and an optional callback run when the screen
    /// is disabled.
    /// </summary>
    public class SymphonyStoreCurrencyScreenData
    {
        public string CurrencyId;
        public Action OnCloseScreen;

        public SymphonyStoreCurrencyScreenData(string currencyId, Action onCloseScreen)
        {
            CurrencyId = currencyId;
            OnCloseScreen = onCloseScreen;
        }
    }

    public class SymphonyStoreCurrencyScreenViewModel : ScreenViewModel
    {
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField] private LocalisedStrings _localisedStrings;

        [SerializeField] private SymphonyStoreInputHandler _symphonyInputHandler;

        public SymphonyStorefrontData Storefront { get; private set; }

        /// <summary>
        /// The title is formatted with the localised name of the current currency.
        /// </summary>
        private const string _titleKey = "select_your_bundle";
        private SymphonyStoreCurrencyScreenData _data;
        private bool _isLoading = false;
        private SymphonyStorefrontDto _currencyStorefront = null;
        private Coroutine _setupCoroutine = null;
        private SymphonyStoreDto _store = null;
        private CMSStoreSymphonyStoresSchema _currencyStoreCMS = null;
        private string _iapDisclaimerLS;

        /// <summary>
        /// With no data yet, a null currency id is passed to the currency text lookup.
        /// </summary>
        public string Title => _localisedStrings.GetString(_titleKey, SymphonyDtoUtils.GetCurrencyLocalisedText(_data?.CurrencyId));

        public string IapDisclaimerText => _iapDisclaimerLS;

        public string CurrencyId
        {
            get
            {
                return _data?.CurrencyId;
            }
        }

        public bool IsKudosCurrency => CurrencyId == "kudos";
        public bool IsGemsCurrency => CurrencyId == "gems";

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                // Notifies only on a real change, so repeated SetLoadingState calls with the same
                // value stay quiet.
                if(_isLoading != value)
                {
                    _isLoading = value;
                    RaisePropertyChanged(nameof(IsLoading));
                }
            }
        }

        public static void ShowScreen(string currencyId, Action onCloseScreen = null)
        {
            // The open event is broadcast before the screen is requested.
            Broadcaster.Instance.Broadcast(new CurrencyScreenOpen());

            UIManager.Instance.ShowScreen<SymphonyStoreCurrencyScreenViewModel>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup,
                RewiredMap = InputMap.SymphonyStoreTab,
                Transition = ScreenTransitionType.FadeInAndOut,
                Data = new SymphonyStoreCurrencyScreenData(currencyId, onCloseScreen),
                InputHandlerType = InputHandlersManager.InputHandlerType.SymphonyStoreCurrencyPopup,
                UseScrim = true,
            });
        }

        private void OnEnable()
        {
            // Falls back to a handler on the same GameObject when none is assigned.
            if (_symphonyInputHandler == null)
            {
                _symphonyInputHandler = GetComponent<SymphonyStoreInputHandler>();
            }
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Broadcast(new CurrencyScreenClosed());
            // Runs on every disable; _data is set by SetData, and the callback itself may be null.
            _data.OnCloseScreen?.Invoke();
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is SymphonyStoreCurrencyScreenData currencyData)
            {
                _data = currencyData;
                // Always uses the first store in the service's list.
                _store = CatapultServices.Instance.SymphonyStoreService.SymphonyStores.Stores[0];
                _currencyStoreCMS = GetCurrencyStoreCMS(_store.Id);
                SetupTitleText();
                
                // The wait path is taken only when platform services exist and prices are not
                // loaded. Any earlier wait is stopped so that only one coroutine is pending; with
                // no platform services the screen is built immediately.
                if (PlatformServices.Current != null && !PlatformServices.Current.NativeStore.IapProductPricesLoaded)
                {
                    if (_setupCoroutine != null)
                    {
                        StopCoroutine(_setupCoroutine);
                    }
                    _setupCoroutine = StartCoroutine(SetCurrencyScreenWithWaitCoroutine());
                }
                else
                {
                    SetCurrencyScreen();
                }
            }
        }

        public void OnCancel()
        {
            // Ignored once the screen is already being removed; otherwise it stops a pending wait
            // and disables input before hiding.
            if (IsBeingRemoved)
                return;

            if (_setupCoroutine != null)
            {
                StopCoroutine(_setupCoroutine);
            }
            _symphonyInputHandler.enabled = false;
            HideScreen();
        }

        private CMSStoreSymphonyStoresSchema GetCurrencyStoreCMS(string storeId)
        {
            // Returns null when the CMS has no entry for the store id, which makes
            // SetCurrencyScreen skip all of its work.
            if (CMSLoader.Instance.CMSData.SymphonyStores.TryGetValue(storeId, out var storeCms))
            {
                return storeCms;
            }
            return null;
        }

        private IEnumerator SetCurrencyScreenWithWaitCoroutine()
        {
            // Loading stays on until SetCurrencyScreen clears it after prices arrive.
            SetLoadingState(true);

            yield return CoroutineUtils.WaitUntil(() => PlatformServices.Current.NativeStore.IapProductPricesLoaded);
            SetCurrencyScreen();
        }

        private void SetCurrencyScreen()
        {
            // Everything below, including clearing the loading state, runs only when the CMS entry
            // names a currency storefront.
            CMSStoreSymphonyStorefrontsSchema currencyStorefrontCMS = _currencyStoreCMS?.CurrencyStorefront;
            if (currencyStorefrontCMS != null)
            {
                _currencyStorefront = _store.Storefronts.Find(sf => sf.Id == currencyStorefrontCMS.Id);

                if (_currencyStorefront != null)
                {
                    // From the storefront, we get only the section for the currency we are interested in
                    SymphonyStorefrontDto displayStorefront = GetDisplayStorefront(_currencyStorefront);

                    // Refresh to make sure the popup analytics are OK
                    if (displayStorefront != null)
                    {
                        // The removed-bundles analytics event is cleared before the display data
                        // is built and tracked right after it under the currencyPopup label.
                        CatapultAnalyticsClient.Store.StoreItemsBundlesRemovedEvent.ClearData();
                        Storefront = new SymphonyStorefrontData(bundlesFocused: true, displayStorefront, _store.Id, _currencyStoreCMS.UnfocusedStorefrontOpacity);
                        CatapultAnalyticsClient.Store.StoreItemsBundlesRemovedEvent.TrackEvent("currencyPopup");
                    }
                }
                else
                {
                    GDbg.DebugLogError($"[{nameof(SymphonyStoreCurrencyScreenViewModel)}] Currency storefront {currencyStorefrontCMS.Id} doesn't exist in the storefronts set up in the store.");
                }

                // Input for bundles is loaded only when valid storefront data exists; otherwise an
                // error is logged, and loading is cleared in both cases.
                if (Storefront != null && Storefront.IsDataValid())
                {
                    RaiseAllPropertiesChanged();
                    _symphonyInputHandler.LoadBundlesInputNextFrame();
                }
                else
                {
                    GDbg.DebugLogError($"[{nameof(SymphonyStoreCurrencyScreenViewModel)}] Currency storefront {currencyStorefrontCMS.Id} has no valid sections.");
                }

                SetLoadingState(false);
            }
        }

        private void SetupTitleText()
        {
            _iapDisclaimerLS = PlatformServices.Current?.NativeStore.PlatformDisclaimerText;
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(IapDisclaimerText));
        }

        private SymphonyStorefrontDto Clone(SymphonyStorefrontDto dto)
        {
            // A shallow copy that shares the Sections list, so GetDisplayStorefront assigns a new
            // list instead of editing this one, leaving the service's storefront unchanged.
            SymphonyStorefrontDto clone = new SymphonyStorefrontDto
            {
                Id = dto.Id,
                Sections = dto.Sections,
                TargetingResult = dto.TargetingResult
            };
            return clone;
        }

        private SymphonyStoreSectionDto GetDisplaySection(SymphonyStorefrontDto storefront)
        {
            if(storefront?.Sections != null)
            {
                // Picks the first section with at least one bundle whose first bundle's first
                // content id equals the currency id; for "gems", a section starting with a gems
                // bundle is chosen.
                return storefront.Sections.Find(s =>
                    s.Bundles != null && s.Bundles.Count > 0 &&
                    SymphonyDtoUtils.GetFirstContentIdFromBundle(s.Bundles[0]) == _data.CurrencyId);
            }
            else
            {
                return null;
            }
        }

        private SymphonyStorefrontDto GetDisplayStorefront(SymphonyStorefrontDto originalStorefront)
        {
            SymphonyStoreSectionDto displaySection = GetDisplaySection(originalStorefront);
            if(displaySection != null)
            {
                // If we have a valid section the we clone the originalStorefront
                // and crete our display storefront with just our Section
                SymphonyStorefrontDto displayStorefront = Clone(originalStorefront);
                displayStorefront.Sections = new System.Collections.Generic.List<SymphonyStoreSectionDto> { displaySection };
                return displayStorefront;
            }
            else
            {
                GDbg.DebugLogError($"[{nameof(SymphonyStoreCurrencyScreenViewModel)}] The currency storefront {originalStorefront.Id} doesn't contain a section for {_data.CurrencyId}");
                return null;
            }
        }

        private void SetLoadingState(bool loading)
        {
            IsLoading = loading;
            // Input is blocked for as long as the loading state is on.
            _symphonyInputHandler.SetBlockInput(loading);
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            // The platform store icon is shown while the popup has focus and hidden again in
            // OnLoseFocus.
            ShowNativePlatformStoreIcon(true);

            // Both the back prompt and the touch back prompt route to OnCancel.
            var navPrompts = new System.Collections.Generic.Dictionary<NavPrompt, Action>
            {
                { NavPrompt.Back, OnCancel },
                { NavPrompt.TouchBack, OnCancel }
            };
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(navPrompts));
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            ShowNativePlatformStoreIcon(false);

            // Clear the nav prompts
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        private void ShowNativePlatformStoreIcon(bool show)
        {
            PlatformServices platformServices = PlatformServices.Current;
            // Skips the icon toggle when there is no platform service or no native store.
            if (platformServices != null && platformServices.NativeStore != null)
            {
                platformServices.NativeStore.ShowPlatformStoreIcon(show);
            }
        }
    }
}
