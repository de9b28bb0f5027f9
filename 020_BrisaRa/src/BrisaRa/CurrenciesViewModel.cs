/*
 * Exposes wallet amounts and currency display flags for binding. A wallet can arrive in three
 * ways. Enabling the component reads the local Catapult wallet, and `WalletUpdateEvent` delivers
 * one; both happen only when `_updateWithLocalData` is set. `SetData` from outside also delivers
 * one. Each path ends in `SetWallet`, which stores the wallet, refreshes the hard currency icon
 * name and raises change notifications for every property. `Start` registers for wallet updates
 * and `OnDestroy` deregisters.
 */
using Events;
using FallGuys.Player.Protocol.Client.Wallet;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using BrisaRa.Store;
using UnityEngine;
using Rennelor.Tools.MVVM;

namespace BrisaRa
{
    public class CurrenciesViewModel : ViewModel
    {
        [Tooltip("If true, the view model will update automatically with local data")]
        [SerializeField] private bool _updateWithLocalData = true;
        
        private WalletDto _wallet;

        private string _hardCurrencySpriteName = string.Empty;
        
        private Events.EventSystem.Handle? _onWalletUpdateHandle;

        /// <summary>
        /// These read the wallet last passed to `SetWallet`.
        /// </summary>
        public string Kudos => _wallet.KudosAsString();
        public string Crowns => _wallet.CrownsAsString();
        public string CrownShards => _wallet.CrownShardsAsString();
        public string Gems => _wallet.GemsAsString();
        
        public string HardCurrencyDisplaySpriteName
        {
            get { return _hardCurrencySpriteName; }
            private set { _hardCurrencySpriteName = value; }
        }

        public bool ShowHardCurrency => PlayerTargetSettings.HardCurrencyEnabled;
        /// <summary>
        /// Crowns are shown only when hard currency is off. With both settings enabled, only hard
        /// currency is shown.
        /// </summary>
        public bool ShowCrownsCurrency => PlayerTargetSettings.CrownWalletEnabled && !ShowHardCurrency;
        public bool ShowCurrencyButtons => ShouldShowCurrencyButtons();
        
        void Start()
        {
            _onWalletUpdateHandle = Broadcaster.Instance.Register<WalletUpdateEvent>(OnWalletUpdate);
        }

        protected override void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_onWalletUpdateHandle);
        }

        void OnEnable()
        {
            if (_updateWithLocalData)
            {
                RefreshViewWithLocalData();    
            }
        }

        void OnWalletUpdate(WalletUpdateEvent evt)
        {
            // With local updates off, the wallet changes only through `SetData` or direct
            // `SetWallet` calls.
            if (!_updateWithLocalData)
                return;
            SetWallet(evt.Wallet);
        }

        public void RefreshViewWithLocalData()
        {
            // The null-conditional chain means missing services or wallet leave the current wallet
            // unchanged.
            WalletDto catapultWalletDto = CatapultServices.CatapultServices.Instance?.PlayerWalletService?.Wallet;
            if (catapultWalletDto != null)
                SetWallet(catapultWalletDto);
        }
        
        public override void SetData(object data)
        {
            base.SetData(data);
            // Data that is not a `WalletDto` is handled by the base only and does not change the
            // wallet.
            WalletDto walletData = data as WalletDto;
            if (walletData != null)
            {
                SetWallet(walletData);
            }
        }

        private void SetHardCurrencyIcon()
        {
            if(!ShowHardCurrency)
                return;

            // The icon name comes from the "gems" currency entry. If CMS is not loaded or the
            // entry is absent, the previous sprite name stays.
            if (CMSLoader.Instance != null && CMSLoader.Instance.CMSData != null && CMSLoader.Instance.CMSData.Currencies.TryGetValue("gems", out Currencies currencySchema))
            {
                HardCurrencyDisplaySpriteName = currencySchema.IconName;
            }
        }

        public void SetWallet(WalletDto wallet)
        {
            _wallet = wallet;
            SetHardCurrencyIcon();
            RaiseAllPropertiesChanged();
        }

        public void ShowHardCurrencyPopup()
        {
            // In cabin mode the disabled purchase message is shown instead of the store screen.
            if (CabinModeStatusHelper.IsUserInCabinMode())
            {
                CabinModeStatusHelper.ShowDisabledIAPMessage();
                return;
            }
            
            SymphonyStoreCurrencyScreenViewModel.ShowScreen("gems");
        }

        private bool ShouldShowCurrencyButtons()
        {
            return PlayerTargetSettings.CurrencyDisplayButtonEnabled;
        }
    }
}
