/*
 * Builds the player report window: a list of complaint reasons grouped under category headers, a
 * confirmation popup and a result popup. SetData sets up faders and resolves the reported player's
 * name and account id. The first OnOpened builds the rows, and later opens re-localise them. A
 * reason row stores its choice through SetReason and can open the confirmation. Confirming sends
 * the report through ReportManager, both callbacks open the result popup, and closing that popup
 * closes the whole window only after a successful report.
 */
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Definition;
using BrisaRa.UI.Core;
using Rennelor.Tools.ParsingUtils;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// Input for SetData. PlayerKey is used to look up player details, PlatformId to prefix the
    /// name, and PlayerAccountId is sent with the report.
    /// </summary>
    public class PlayerReportViewModelData
    {
        public string PlayerKey;
        public string PlayerAccountId;
        public string PlatformId;
    }
    
    public class PlayerReportViewModel : ScreenViewModel
    {
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField] private LocalisedStrings _localisedStrings = null;
        [DefaultToFirstInstance(typeof(PlayerComplaintsCategoriesSO))]
        [SerializeField] private PlayerComplaintsCategoriesSO _playerComplaintsCategoriesSO = null;
        [DefaultToFirstInstance(typeof(PlayerComplaintsSO))]
        [SerializeField] private PlayerComplaintsSO _playerComplaintsSO = null;
        
        [SerializeField] private GameObject _headerElementPrefab = null;
        [SerializeField] private GameObject _reasonElementPrefab = null;
        [SerializeField] private Transform _reasonsParentObject = null;
        [SerializeField] private GameObject _confirmationPopUp = null;
        [SerializeField] private GameObject _resultPopUp = null;
        /// <summary>
        /// Fetched in Setup from this GameObject; each reason row built in CreateUI is registered
        /// with it.
        /// </summary>
        private SettingsInputHandler _inputHandler = null;

        private string _reportedPlayerAccountId = null;
        /// <summary>
        /// Holds the complaint dictionary key of the chosen row; this is the value sent to
        /// ReportManager.
        /// </summary>
        private string _complaintType = null;
        /// <summary>
        /// Holds the localised description of the chosen row. OpenConfirmationPopUp uses it both as
        /// its guard and in the body text.
        /// </summary>
        private string _reasonDescription = null;
        /// <summary>
        /// Set by the report callbacks. It picks the result texts and decides whether closing the
        /// result popup also closes the window.
        /// </summary>
        private bool _succeeded = false;
        /// <summary>
        /// Set at the end of CreateUI so the rows are built only once; later opens re-localise them
        /// instead.
        /// </summary>
        private bool _isInitialised = false;

        /// <summary>
        /// Records for every created header and row. They keep text ids, not localised text, so
        /// ReApplyLocalisation can look the strings up again.
        /// </summary>
        private List<PlayerReportComplaintCategoryData> _complaintCategoriesData = new List<PlayerReportComplaintCategoryData>();
        private List<PlayerReportComplaintData> _complaintsData = new List<PlayerReportComplaintData>();

        private string ReportedPlayerName
        {
            get
            {
                return _reportedPlayerName;
            }
            set
            {
                _reportedPlayerName = value;
                // The name is passed as an argument to the localised label format, so each new
                // name rebuilds the label and raises its change notification.
                ReportedPlayerLabel = _localisedStrings.GetString(kPlayerNameLabel, value);
            }
        }

        public string ReportedPlayerLabel
        {
            get
            {
                return _reportedPlayerLabel;
            }
            set
            {
                _reportedPlayerLabel = value;
                RaisePropertyChanged("ReportedPlayerLabel", _reportedPlayerLabel);
            }
        }

        public string ConfirmationPopUpBodyText
        {
            get
            {
                return _confirmationPopUpBodyText;
            }
            set
            {
                _confirmationPopUpBodyText = value;
                RaisePropertyChanged("ConfirmationPopUpBodyText", _confirmationPopUpBodyText);
            }
        }

        public string ResultPopUpHeader
        {
            get
            {
                return _resultPopUpHeader;
            }
            set
            {
                _resultPopUpHeader = value;
                RaisePropertyChanged("ResultPopUpHeader", _resultPopUpHeader);
            }
        }

        public string ResultPopUpBody
        {
            get
            {
                return _resultPopUpBody;
            }
            set
            {
                _resultPopUpBody = value;
                RaisePropertyChanged("ResultPopUpBody", _resultPopUpBody);
            }
        }
        
        private string _reportedPlayerName = null;
        private string _reportedPlayerLabel = null;
        private string _confirmationPopUpBodyText = null;
        private string _resultPopUpHeader = null;
        private string _resultPopUpBody = null;
        
        private const string kPlayerNameLabel = "report_window_player_name";
        private const string kConfirmationPopUpBody = "report_confirmation_body";
        private const string kReportReceivedPopUpHeader = "report_received_header";
        private const string kReportReceivedPopUpBody = "report_received_body";
        private const string kReportErrorPopUpHeader = "report_error_header";
        private const string kReportErrorPopUpBody = "report_error_body";
        
        #region Overrides
        
        public override void SetData(object data)
        {
            base.SetData(data);
            // Setup runs before the type check, so the faders are set up even when data is not a
            // PlayerReportViewModelData.
            Setup();
            PlayerReportViewModelData dataCast = data as PlayerReportViewModelData;
            if (dataCast != null)
            {
                // The name is resolved in one of three ways: by subscription when the details ask
                // for it, as a one-time value otherwise, or as the placeholder "..." when services
                // or details are unavailable.
                if (PlatformServices.Current != null
                    && PlatformServices.Current.PlayerDetailsService != null
                    && PlatformServices.Current.PlayerDetailsService.TryGetPlayerDetails(dataCast.PlayerKey, out PlayerDetailsService.PlayerDetails playerDetails, true))
                {
                    if (playerDetails.ShouldSubscribeToName())
                    {
                        // The crossplay flag is read once, when the subscription is made, and each
                        // later name update reuses that value.
                        var isCrossplayEnabled = GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled();
                        // TakeUntilDisable ends the subscription when this component is disabled,
                        // so name updates stop while the window is inactive.
                        playerDetails.Name.TakeUntilDisable(this)
                            .Subscribe(newName =>
                            {
                                var platformPrependedPlayerName = PlatformUtils.PrependPlatformSpriteToPlayerNameIfNecessary(newName, dataCast.PlatformId, isCrossplayEnabled);
                                ReportedPlayerName = platformPrependedPlayerName;
                                RaisePropertyChanged("ReportedPlayerName");
                            });
                    }
                    else
                    {
                        // On this path the name is used as it is, with no platform prefix.
                        ReportedPlayerName = playerDetails.Name.Value;
                    }
                }
                else
                {
                    ReportedPlayerName = "...";
                }
                
                // Stored whether or not the name lookup succeeded, so a report can still be sent
                // with the placeholder name.
                _reportedPlayerAccountId = dataCast.PlayerAccountId;
            }
        }

        /// <summary>
        /// Sets up the main fader and both popup faders with the same values. The asserts report a
        /// missing popup in development builds, while the null checks let the window keep working
        /// without it.
        /// </summary>
        private void Setup()
        {
            _inputHandler = GetComponent<SettingsInputHandler>();

            CanvasGroupFader fader = GetComponent<CanvasGroupFader>();
            if (fader != null)
            {
                fader.initialiseFader(0f, 1f, 0f, 1f, null);
            }

            Debug.Assert(_confirmationPopUp != null, "_confirmationPopUp is null in PlayerReportViewModel");
            if (_confirmationPopUp != null)
            {
                CanvasGroupFader confirmationPopUpFader = _confirmationPopUp.GetComponent<CanvasGroupFader>();
                if (confirmationPopUpFader != null)
                {
                    confirmationPopUpFader.initialiseFader(0f, 1f, 0f, 1f, null);
                }
            }

            Debug.Assert(_resultPopUp != null, "_resultPopUp is null in PlayerReportViewModel");
            if (_resultPopUp != null)
            {
                CanvasGroupFader resultPopUpFader = _resultPopUp.GetComponent<CanvasGroupFader>();
                if (resultPopUpFader != null)
                {
                    resultPopUpFader.initialiseFader(0f, 1f, 0f, 1f, null);
                }
            }
        }       
        
        protected override void OnOpened()
        {
            base.OnOpened();

            // Rows are built on the first open only. Later opens just re-resolve their text, so a
            // language change made in between shows up.
            if (!_isInitialised)
            {
                CreateUI();
            }
            else
            {
                ReApplyLocalisation();
            }
        }
        
        protected override void OnClosed()
        {
            // Open popups are closed before the base close. Closing the confirmation with false
            // sends no report and restores the previous input map.
            if (_resultPopUp != null && _resultPopUp.activeSelf)
            {
                CloseResultPopUp();
            }

            if (_confirmationPopUp != null && _confirmationPopUp.activeSelf)
            {
                CloseConfirmationPopUp(false);
            }

            base.OnClosed();
        }
        
        #endregion
        
        #region Private methods

        private void CreateUI()
        {
            // CreateUI only appends to these lists, so they must be empty here or rows would be
            // listed twice.
            Debug.Assert(_complaintCategoriesData.Count == 0);
            Debug.Assert(_complaintsData.Count == 0);

            // Create the UI
            foreach (KeyValuePair<string, PlayerComplaintCategories> categoryPair in _playerComplaintsCategoriesSO.PlayerComplaintsCategories)
            {
                PlayerComplaintCategories category = categoryPair.Value;

                GameObject complaintHeaderObj = Instantiate(_headerElementPrefab, _reasonsParentObject);
                PlayerReportElementHeaderViewModel complaintHeaderViewModel = complaintHeaderObj.GetComponent<PlayerReportElementHeaderViewModel>();
                if (complaintHeaderViewModel != null)
                {
                    complaintHeaderViewModel.Init(_localisedStrings.GetString(category.ComplaintCategoryTextId.Id));
                }

                _complaintCategoriesData.Add(new PlayerReportComplaintCategoryData()
                {
                    ComplaintGO = complaintHeaderObj,
                    NameString = category.ComplaintCategoryTextId.Id
                });

                foreach (KeyValuePair<string, PlayerComplaint> complaintPair in _playerComplaintsSO.PlayerComplaints)
                {
                    PlayerComplaint complaint = complaintPair.Value;

                    if (complaint.ComplaintCategory.Id != categoryPair.Key)
                    {
                        continue;
                    }

                    GameObject complaintObj = Instantiate(_reasonElementPrefab, _reasonsParentObject);

                    SettingConfigurationViewModel reasonSettingConfigurationViewModel = complaintObj.GetComponent<SettingConfigurationViewModel>();
                    // A row is registered for input only when both the handler and its
                    // configuration view model exist.
                    if (_inputHandler != null && reasonSettingConfigurationViewModel != null)
                    {
                        reasonSettingConfigurationViewModel.SetInputHandler(_inputHandler);
                        _inputHandler.AddSettingElement(reasonSettingConfigurationViewModel, false);
                    }

                    PlayerReportElementReasonViewModel reasonViewModel = complaintObj.GetComponent<PlayerReportElementReasonViewModel>();
                    if (reasonViewModel != null)
                    {
                        // complaintPair.Key becomes the complaint type sent with the report; the
                        // text and description go in already localised.
                        reasonViewModel.Init(complaintPair.Key, _localisedStrings.GetString(complaint.ComplaintTextId.Id), _localisedStrings.GetString(complaint.ComplaintDescriptionId.Id), this);
                    }

                    _complaintsData.Add(new PlayerReportComplaintData()
                    {
                        ComplaintGO = complaintObj,
                        NameString = complaint.ComplaintTextId.Id,
                        DescriptionString = complaint.ComplaintDescriptionId.Id
                    });
                }
            }

            _isInitialised = true;
        }

        private void ReApplyLocalisation()
        {
            // Headers and rows are refreshed from their stored ids and GameObjects. Rows keep
            // their complaint type and owner.
            for (int i = 0; i < _complaintCategoriesData.Count; i++)
            {
                GameObject complaintObj = _complaintCategoriesData[i].ComplaintGO;

                PlayerReportElementHeaderViewModel complaintHeaderViewModel = complaintObj.GetComponent<PlayerReportElementHeaderViewModel>();
                if (complaintHeaderViewModel != null)
                {
                    complaintHeaderViewModel.Init(_localisedStrings.GetString(_complaintCategoriesData[i].NameString));
                }
            }

            for (int i = 0; i < _complaintsData.Count; i++)
            {
                GameObject complaintObj = _complaintsData[i].ComplaintGO;

                PlayerReportElementReasonViewModel reasonViewModel = complaintObj.GetComponent<PlayerReportElementReasonViewModel>();
                if (reasonViewModel != null)
                {
                    reasonViewModel.ReApplyLocalisation(_localisedStrings.GetString(_complaintsData[i].NameString), _localisedStrings.GetString(_complaintsData[i].DescriptionString));
                }
            }
        }

        #endregion

        #region Public methods

        public void CloseWindow()
        {
            ReportManager.Instance.ClosePlayerReportWindow();
        }
        
        /// <summary>
        /// Called by every row on select and on click; the most recent call wins.
        /// </summary>
        public void SetReason(string complaintType, string reasonDescription)
        {
            _reasonDescription = reasonDescription;
            _complaintType = complaintType;
        }

        public void OpenConfirmationPopUp()
        {
            // Returns without opening anything when no reason has been chosen, or when the chosen
            // description is empty.
            if (string.IsNullOrEmpty(_reasonDescription))
            {
                return;
            }

            if (_confirmationPopUp != null)
            {
                global::AudioManager.PlayOneShot(global::AudioManager.EventMasterData.GenericPopUpAppears, Vector3.zero);

                ConfirmationPopUpBodyText = _localisedStrings.GetString(kConfirmationPopUpBody, ReportedPlayerName, _reasonDescription);
                _confirmationPopUp.SetActive(true);
                // Switches on the UI_CONFIRM input map if it is not already on. It is restored
                // when the confirmation is cancelled, or later when the result popup closes.
                if (Singleton<global::RewiredManager>.Instance.IsMapEnabled((int)REWIRED_ACTION_MAP.UI_CONFIRM) == false)
                {
                    Singleton<global::RewiredManager>.Instance.SetActiveMap((int)REWIRED_ACTION_MAP.UI_CONFIRM);
                }
            }
        }
        
        public void CloseConfirmationPopUp(bool wasOk)
        {
            global::AudioManager.PlayOneShot(wasOk ? global::AudioManager.EventMasterData.GenericAccept : global::AudioManager.EventMasterData.GenericCancel, Vector3.zero);
            
            _confirmationPopUp.SetActive(false);

            // Confirming sends the report and leaves the UI_CONFIRM map on, so it is still on
            // while the result popup is shown.
            if (wasOk)
            {
                SendReport();
            }
            else
            {
                if (Singleton<global::RewiredManager>.Instance.IsMapEnabled((int)REWIRED_ACTION_MAP.UI_CONFIRM))
                {
                    Singleton<global::RewiredManager>.Instance.RestorePreviousMapState();
                }
            }
        }
        
        private void SendReport()
        {
            // ReportPlayer returns an observable; the success and error callbacks both end by
            // opening the result popup.
            ReportManager.Instance.ReportPlayer(_complaintType, _reportedPlayerAccountId).Subscribe(OnPlayerReportConfirmationReceived, OnPlayerReportConfirmationError);
        }

        private void OnPlayerReportConfirmationReceived(Result result)
        {
            // A reply that arrives but reports failure counts the same as an error.
            _succeeded = result.IsSuccess;
            OpenResultPopUp();
        }
        
        private void OnPlayerReportConfirmationError(System.Exception result)
        {
            _succeeded = false;
            OpenResultPopUp();
        }
        
        public void OpenResultPopUp()
        {
            if (_resultPopUp != null)
            {
                global::AudioManager.PlayOneShot(global::AudioManager.EventMasterData.GenericPopUpAppears, Vector3.zero);

                // Success shows the received texts, and anything else shows the error texts.
                ResultPopUpHeader = _localisedStrings.GetString(_succeeded ? kReportReceivedPopUpHeader : kReportErrorPopUpHeader);
                ResultPopUpBody = _localisedStrings.GetString(_succeeded ? kReportReceivedPopUpBody : kReportErrorPopUpBody);
                _resultPopUp.SetActive(true);
            }
        }
        
        public void CloseResultPopUp()
        {
            global::AudioManager.PlayOneShot(global::AudioManager.EventMasterData.GenericAccept, Vector3.zero);
            
            if (Singleton<global::RewiredManager>.Instance.IsMapEnabled((int)REWIRED_ACTION_MAP.UI_CONFIRM))
            {
                Singleton<global::RewiredManager>.Instance.RestorePreviousMapState();
            }

            _resultPopUp.SetActive(false);

            // After a failure the window stays open and the last chosen reason is still stored, so
            // the same report can be confirmed again.
            if (_succeeded)
            {
                CloseWindow();
            }
        }

        #endregion
    }
}
