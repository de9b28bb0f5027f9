/*
 * Drives the profile settings submenu: terms of service items, the support ID toggle, and linking
 * or unlinking an Amazon account through LWAManager. Linking is a chain of manager events.
 * ToggleAmazonLink starts a login; OnDeviceAuthorizationSuccess shows a popup with the activation
 * link and user code; OnAmazonAccountLinked hides that popup and, in the main menu, offers to
 * reload the game. Unlinking asks for confirmation, then OnAmazonAccountUnlinked or OnAmazonError
 * reports the result. In cabin mode the Amazon option is disabled and no manager events are
 * subscribed.
 */
using BrisaRa.UI;
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;
using FG.Common.CMS;
using Catapult.Network.Gateway;
using FG.Common.Definition;
using static CatapultAnalyticsClient.Settings;
using Amazon.PrimeGaming;
using Events;

namespace BrisaRa
{
    public class ProfileOptionsViewModel : OptionsViewModel
    {
        [DefaultToFirstInstance(typeof(PlayerProfile))]
        [SerializeField]
        private PlayerProfile _playerProfile = null;

        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField]
        private LocalisedStrings _localisedStrings = null;

        [SerializeField]
        private SupportIDViewModel _supportIDViewModel = null;

        /// <summary>
        /// Supplies the OnCancel action that is bound to the Back prompts on focus.
        /// </summary>
        [SerializeField]
        private SettingsInputHandler _screenInputHandler = null;

        /// <summary>
        /// Object holding the Amazon link option; used only in cabin mode, to disable its
        /// SettingConfigurationViewModel.
        /// </summary>
        [SerializeField]
        private GameObject _linkAmazon = null;

        /// <summary>
        /// Set only when the device code popup was actually shown. It is cleared when that popup
        /// closes or when the account gets linked, so OnAmazonAccountLinked can hide the popup if
        /// it is still open.
        /// </summary>
        private ModalMessageBaseViewModel _deviceCodePopup = null;
        /// <summary>
        /// True from the start of a link or unlink request until a manager event or a cancelled
        /// confirmation ends it; ToggleAmazonLink and ToggleSupportID both check it.
        /// </summary>
        private bool _waitingForAmazonRequest = false;
        /// <summary>
        /// True while a popup opened by this flow is up. It is set after each Show call and cleared
        /// by that popup's close callback.
        /// </summary>
        private bool _showingLWAPopups = false;
        private bool _amazonEnabled = false;
        private bool _amazonLinked = false;
        private string _amazonButtonText = string.Empty;

        public List<TOSItem> Items { get; private set; } = new List<TOSItem>();

        public bool AmazonEnabled
        {
            get => _amazonEnabled;
            set
            {
               _amazonEnabled = value;
               RaisePropertyChanged(nameof(AmazonEnabled));
            }
        }

        public bool AmazonLinked
        {
            get => _amazonLinked;
            set
            {
                _amazonLinked = value;
                // AmazonOptionText is derived from the linked state, so both notifications are
                // raised together.
                RaisePropertiesChanged(nameof(AmazonLinked), nameof(AmazonOptionText));
            }
        }

        public string AmazonOptionText
        {
            // Reads localised text on every access, so _localisedStrings must be set before
            // bindings read this property.
            get => _amazonLinked ? _localisedStrings.GetString(AmazonUnlinkKey) : _localisedStrings.GetString(AmazonLinkKey);
        }

        public string AmazonButtonText
        {
            get
            {
                return _amazonButtonText;
            }

            set
            {
                _amazonButtonText = value;
                RaisePropertyChanged(nameof(AmazonButtonText));
            }
        }

        private const string AmazonLinkKey = "settings_link_account";
        private const string AmazonUnlinkKey = "profile_settings_amazon_unlink";
        private const string ConfirmLogOutPopupTitle = "profile_settings_fg_log_out";
        private const string ConfirmLogOutPopupMessage = "profile_settings_fg_log_confirm";
        private const string LoggedOutPopupTitle = "logged_out_title";
        private const string LoggedOutPopupMessage = "logged_out_message";
        private const string LogOutErrorPopupTitle = "log_out_error_title";
        private const string LogOutErrorPopupMessage = "log_out_error_message";

        [SerializeField][DefaultToFirstInstance] [Header("References")]
        private TermsOfServiceSO _termsOfService;
        /// <summary>
        /// Version number copied from the terms of service data in SetTOSData.
        /// </summary>
        public int ToSVersion;
        private TOSItem _tosData;

        private void OnEnable()
        {
            AmazonButtonText = _localisedStrings.GetString("profile_settings_amazon_action");

            // The link state is read from the manager each time the menu opens, so the option text
            // matches the account even if it changed while the menu was closed.
            AmazonLinked = LWAManager.Instance.IsLinkedToAmazon();
             
            // Cabin mode both disables the option and skips the event subscription; OnDisable
            // checks cabin mode again to decide whether to unsubscribe.
            if (CabinModeStatusHelper.IsUserInCabinMode())
            {
                AmazonEnabled = false;

                // When players are in cabin mode we are using our own constrained layout that doesn't support vertical layouts easily
                // Hiding with the EnabledWithVerticalLayout configuration resuts in a broken looking layout where whitespace is leftover 
                // this patch creates a more consistent layout
                if (_linkAmazon.TryGetComponent(out SettingConfigurationViewModel settingConfigurationViewModel))
                {
                    settingConfigurationViewModel.ElementEnabled = false;
                }
            }
            else
            {
                AmazonEnabled = LWAManager.Instance.Enabled;
                SubscribeToAmazonEvents();
            }

            // Items are loaded first because SetToSViewModelData pairs child item view models with
            // Items by index.
            SetTOSData(TermsOfService.TermsOfServiceSchema);
            SetToSViewModelData();

            CatapultAnalytics.NavigationEvent.TrackEvent("settings/profile");
        }

        private void OnDisable()
        {
            if (!CabinModeStatusHelper.IsUserInCabinMode())
            {
                UnSubscribeFromAmazonEvents();
            }

            // Both flags are reset so that a request or popup left open when the menu closed does
            // not block the option the next time it opens.
            _waitingForAmazonRequest = false;
            _showingLWAPopups = false;
        }

        public void SetTOSData(TermsOfServiceSchema tosData)
        {
            // Clears the list before copying, so a repeat call replaces the items rather than
            // appending to them.
            Items.Clear();
            foreach (TOSItem item in tosData.Items)
            {
                Items.Add(item);
            }

            ToSVersion = tosData.ToS_Version;

            RaisePropertyChanged(nameof(Items));
        }

        public void SetToSViewModelData()
        {
            TermsOfServiceItemViewModel[] itemVMs = GetComponentsInChildren<TermsOfServiceItemViewModel>();
            if (itemVMs.Length != Items.Count)
            {
                GDbg.DebugLogWarning("Failed to set TermsOfServiceViewModel data. Number of items does not match number of TermsOFServiceViewModel instances");
            }

            // Stops at the shorter of the two lists. For example, with 3 child view models and 5
            // items, the first 3 items are set and the other 2 are left out after the warning
            // above.
            for (int i = 0; i < itemVMs.Length && i < Items.Count; ++i)
            {
                itemVMs[i].SetData(Items[i]);
            }
        }

        public void ToggleAmazonLink()
        {
            if (CabinModeStatusHelper.IsUserInCabinMode())
            {
                CabinModeStatusHelper.ShowDisabledAmazonLinkMessage();
                return;
            }

            // Ignored while a request is pending or a popup from this flow is open, so repeated
            // presses cannot start overlapping requests.
            if (_waitingForAmazonRequest || _showingLWAPopups)
                return;

            // Stays set until OnDeviceAuthorizationSuccess, OnAmazonAccountUnlinked, OnAmazonError
            // or a cancelled confirmation clears it.
            _waitingForAmazonRequest = true;

            if (AmazonLinked)
            {
                ShowAmazonLogoutConfirmationPopup();
            }
            else
            {
                LWAManager.Instance.LoginWithAmazon();
            }
        }

        public void ShowAmazonLogoutConfirmationPopup()
        {
            PopupManager.Instance.Show(PopupInteractionType.Query,
                 new ModalMessageData
                 {
                     Title = "profile_settings_amazon_unlink_confirmation_title",
                     Message = "profile_settings_amazon_unlink_confirmation_body",
                     LocaliseMessage = UIModalMessage.LocaliseOption.Localised,
                     ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                     OkButtonType = UIModalMessage.OKButtonType.Disruptive,
                     OnCloseButtonPressed = wasOk => HandleAmazonLogoutConfirmationPopup(wasOk)
                 });
            HandleIsShowingLWAPopups(true);
        }

        private void HandleAmazonLogoutConfirmationPopup(bool wasOk)
        {
            // On OK both flags stay set; OnAmazonAccountUnlinked or OnAmazonError then clears the
            // request flag and shows a popup whose close clears the popup flag. Cancel clears both
            // flags here.
            if (wasOk)
            {
                LWAManager.Instance.LogoutFromAmazon();
            }
            else
            {
                _waitingForAmazonRequest = false;
                HandleIsShowingLWAPopups(false);
            }
        }

        public void ToggleSupportID()
        {
            // Blocked while an Amazon request is pending or the support ID is already shown.
            if (_waitingForAmazonRequest || _supportIDViewModel.IsShowing)
                return;

            _supportIDViewModel.ToggleSupportID(false);
        }

        private void SubscribeToAmazonEvents()
        {
            // Each handler added here is removed in UnSubscribeFromAmazonEvents, which OnDisable
            // calls under the same cabin mode condition.
            LWAManager.Instance.OnDeviceAuthorizationRequestSuccess += OnDeviceAuthorizationSuccess;
            LWAManager.Instance.OnAmazonAccountLinked += OnAmazonAccountLinked;
            LWAManager.Instance.OnAmazonAccountUnlinked += OnAmazonAccountUnlinked;
            LWAManager.Instance.OnErrorReceived += OnAmazonError;
        }

        private void UnSubscribeFromAmazonEvents()
        {
            // Skips removal when the manager instance is null.
            if(LWAManager.Instance != null)
            {
                LWAManager.Instance.OnDeviceAuthorizationRequestSuccess -= OnDeviceAuthorizationSuccess;
                LWAManager.Instance.OnAmazonAccountLinked -= OnAmazonAccountLinked;
                LWAManager.Instance.OnAmazonAccountUnlinked -= OnAmazonAccountUnlinked;
                LWAManager.Instance.OnErrorReceived -= OnAmazonError;
            }
        }

        private void OnDeviceAuthorizationSuccess()
        {
            // The request ends once the code arrives; the popup flag set below then keeps further
            // presses blocked until the code popup closes.
            _waitingForAmazonRequest = false;

            string uri = PrimeGamingHandler.Instance.ActivationURI;
            string userCode = PrimeGamingHandler.Instance.UserCode;

            // Format the popup message with the returned user code
            string popupMessage = _localisedStrings.GetString("amazon_account_popup_message");
            // The localised template takes the activation link as {0} and the user code as {1}.
            // The link is wrapped in a TextMeshPro link tag, so for a uri U the first argument
            // becomes <link="U">U</link>.
            popupMessage = string.Format(popupMessage, $"<link=\"{uri}\">{uri}</link>", userCode);

            ModalMessageData modalMessageData = new ModalMessageData
            {
                Title = "amazon_account_popup_title",
                Message = popupMessage,
                LocaliseMessage = UIModalMessage.LocaliseOption.NotLocalised,
                OnClosed = wasOk =>
                {
                    // Closing the popup forgets it and clears the popup flag.
                    _deviceCodePopup = null; HandleIsShowingLWAPopups(false); 
                },
                ModalType = UIModalMessage.ModalType.MT_OK,
                UseTMPLink = true
            };

            HandleIsShowingLWAPopups(true);
            // The popup is kept only if Show reports success, since ActivePopup is read right
            // after.
            if(PopupManager.Instance.Show(PopupInteractionType.Info, modalMessageData))
            {
                _deviceCodePopup = PopupManager.Instance.ActivePopup;
            }
        }

        private void OnAmazonAccountLinked()
        {
            AmazonLinked = true;

            // Hide the popup if the players login request is still open
            if (_deviceCodePopup)
            {
                PopupManager.Instance.Hide(_deviceCodePopup);
                _deviceCodePopup = null;
            }

            // Check if the user is in the main menu and needs to get the Prime Gaming Rare item
            if (Singleton<GlobalGameStateClient>.Instance.IsInState<StateMainMenu>())
            {
                ShowReloadGamePopup();
            }
        }

        private void OnAmazonAccountUnlinked()
        {
            // Ends the unlink request begun from the confirmation popup and shows an info popup
            // whose close clears the popup flag.
            AmazonLinked = false;
            _waitingForAmazonRequest = false;

            PopupManager.Instance.Show(PopupInteractionType.Info,
                 new ModalMessageData
                 {
                     Title = "profile_settings_amazon_unlink_confirmation_title",
                     Message = "profile_settings_amazon_unlinked",
                     LocaliseMessage = UIModalMessage.LocaliseOption.Localised,
                     ModalType = UIModalMessage.ModalType.MT_OK,
                     OnClosed = wasOk => HandleIsShowingLWAPopups(false)
                 });
            HandleIsShowingLWAPopups(true);
        }

        private void OnAmazonError(LWAManager.Method method, string error)
        {
            // Only a failed link resets the linked state; errors from other methods leave it as it
            // was.
            if(method is LWAManager.Method.Link)
            {
                AmazonLinked = false;
            }
            
            _waitingForAmazonRequest = false;
            Debug.LogErrorFormat("Amazon error received");
            PopupManager.Instance.Show(PopupInteractionType.Error,
                 new ModalMessageData
                 {
                     Title = "amazon_account_popup_title",
                     Message = "amazon_account_link_error",
                     LocaliseMessage = UIModalMessage.LocaliseOption.Localised,
                     ModalType = UIModalMessage.ModalType.MT_OK,
                     OnClosed = wasOk => HandleIsShowingLWAPopups(false)
                 });
            HandleIsShowingLWAPopups(true);
        }

        private void ShowReloadGamePopup()
        {
            // If the login was successful prompt the player to reset the game to refresh the command of arms item
            PopupManager.Instance.Show(PopupInteractionType.Info,
                 new ModalMessageData
                 {
                     Title = "amazon_account_popup_title",
                     Message = "profile_settings_amazon_reload",
                     ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                     Priority = PopupMessagePriority.ReturnToSplash,
                     OnCloseButtonPressed = HandlePopupClosed,
                     OnClosed = wasOk => HandleIsShowingLWAPopups(false)
                 });
            // Accepting runs HandlePopupClosed, and OnClosed clears the popup flag.
            HandleIsShowingLWAPopups(true);
        }

        private void HandlePopupClosed(bool accepted)
        {
            if (accepted)
            {
                DisconnectAndClearSession();
            }
        }

        private void HandleIsShowingLWAPopups(bool value)
        {
            _showingLWAPopups = value;        
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            // Select is shown with no action, while Back and TouchBack both route to the input
            // handler's OnCancel.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, System.Action>()
            {
                { NavPrompt.Select, null },
                { NavPrompt.Back, _screenInputHandler.OnCancel },
                { NavPrompt.TouchBack, _screenInputHandler.OnCancel}
            }));
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            // An empty NavPromptChanged is raised to clear the prompts set on focus.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        /// <summary>
        /// Reached only when the reload prompt is accepted. The submenu is exited before the
        /// connection is torn down and the reload is broadcast.
        /// </summary>
        private void DisconnectAndClearSession()
        {
            Close();
            CatapultGatewayConnection.Instance.DisconnectAndClearSession("AmazonAccountLink", false);
            Broadcaster.Instance.Broadcast(new ReloadGameEvent(false));
        }
    }
}
