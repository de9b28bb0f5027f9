/*
 * Runs the popup for reporting a user-made round or, in the player variant, a player. SetData
 * first calls Setup, which binds Rewired player 0, initialises the faders and hides the result
 * popup. It then stores the round's title, share code and version and picks the localised header.
 * Option elements register the chosen option through SelectReportOptionElement. OnSubmitReport
 * then either opens the in-game player report list or sends ReportViolationParameters through
 * ReportManager. While the popup has focus, the back and accept actions are polled every update.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Rennelor.Tools.MVVM;
using BrisaRa;
using BrisaRa.UI.Core;
using Rewired;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using MIVAREX.Utility;
using System;
using Localisation;
using FG.Common.CMS;

/// <summary>
/// Input for SetData. Title and ShareCode must both be non-empty for the round to be stored.
/// </summary>
public struct ReportUGCPopupViewModelData
{
    public string Title;
    public string ShareCode;
    public int Version;
    public bool IsReportPlayerVariant;

    public ReportUGCPopupViewModelData(string title, string shareCode, int version, bool isReportPlayerVariant)
    {
        this.Title = title;
        this.Version = version;
        this.ShareCode = shareCode;
        this.IsReportPlayerVariant = isReportPlayerVariant;
    }
}

public class ReportUGCPopupViewModel : ScreenViewModel ,IPointerEnterHandler
{
    /// <summary>
    /// Localisation keys. The header key is chosen by IsReportPlayerVariant.
    /// </summary>
    const string _kReportTitleDefault = "wle_reporting_ugc_header_round";
    const string _kReportTitlePlayerVariant = "wle_reporting_ugc_header";
    const string _kRoundNameLabel = "wle_reporting_ugc_course_name";
    const string _kReportSubmittedPopUpHeader = "report_received_header";
    const string kReportSubmittedPopUpBody = "report_received_body";
    const string kReportErrorPopUpHeader = "report_error_header";
    const string kReportErrorPopUpBody = "report_error_body";
    /// <summary>
    /// Rewired action ids polled in ProcessInput.
    /// </summary>
    const int _kBackActionId = 42;
    const int _kAcceptActionId = 41;

    /// <summary>
    /// Which part of the level an option reports. Player combined with the player variant opens the
    /// player report list instead of sending a level report.
    /// </summary>
    public enum ReportPopupSection
    {
        RoundName = 0,
        CreatorName,
        Player,
        LevelDescription,
        LevelContent,
        LevelThumbnail
    }

    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField] private LocalisedStrings _localisedStrings = null;

    [SerializeField] protected DelayedButton _acceptButton = null;
    [SerializeField] private GameObject _resultPopUp = null;
    [SerializeField] private ReportUGCPopupInputHandler _popupInputHandler = null;

    /// <summary>
    /// Assigned in Setup, so ProcessInput relies on SetData having run first.
    /// </summary>
    private Rewired.Player _rewiredPlayer;

    /// <summary>
    /// Stays null until SetData gets both a title and a share code. OnSubmitReport sends nothing
    /// while it is empty.
    /// </summary>
    private string _reportRoundShareCode = null;
    private int _reportRoundVersion = 0;
    private ReportUGCConfigurationElementViewModel _currentSelectedElement = null;
    /// <summary>
    /// Set in OnOpened and never cleared in this class.
    /// </summary>
    private bool _isPopupOpen = false;
    private string _reportRoundName = null;
    private string _reportRoundLabel = null;
    private string _reportTitle = null;
    private bool _isReportPlayerVariant = false;
    private string _resultPopUpHeader = null;
    private string _resultPopUpBody = null;

    /// <summary>
    /// Setting the name also builds ReportRoundLabel by passing the name into the localised label
    /// string. Only the label raises a change.
    /// </summary>
    public string ReportRoundName
    {
        get => this._reportRoundName;
        set
        {
            this._reportRoundName = value;
            this.ReportRoundLabel = _localisedStrings.GetString(_kRoundNameLabel, value);
        }
    }
    
    public bool IsThumbnailReportingEnabled
    {
        get
        {
            return PlayerTargetSettings.UGCThumbnailReportingEnabled;
        }
    }

    public string ReportRoundLabel
    {
        get { return this._reportRoundLabel; }
        set
        {
            this._reportRoundLabel = value;
            this.RaisePropertyChanged("ReportRoundLabel", this._reportRoundLabel);
        }
    }

    public string ReportTitle
    {
        get { return this._reportTitle; }
        set
        {
            this._reportTitle = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Raises a change for ReportTitle rather than for itself, so the bound header refreshes.
    /// SetData assigns ReportTitle right after.
    /// </summary>
    public bool IsReportPlayerVariant
    {
        get => this._isReportPlayerVariant;
        set 
        {
            this._isReportPlayerVariant = value;
            this.RaisePropertyChanged(nameof(ReportTitle));
        }
    }

    public string ResultPopUpHeader
    {
        get { return this._resultPopUpHeader; }
        set
        {
            this._resultPopUpHeader = value;
            this.RaisePropertyChanged();
        }
    }

    public string ResultPopUpBody
    {
        get { return this._resultPopUpBody; }
        set
        {
            this._resultPopUpBody = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Called on every SetData, so the result popup is hidden and both faders are initialised again
    /// each time data is set.
    /// </summary>
    void Setup()
    {
        _rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);

        CanvasGroupFader bgFader = GetComponent<CanvasGroupFader>();

        if (bgFader != null)
        {
            bgFader.initialiseFader(0, 1, 0, 1, null);
        }

        Debug.Assert(_resultPopUp != null, "_resultPopUp is null in ReportUGCPopupViewModel");
        if (_resultPopUp != null)
        {
            CanvasGroupFader resultPopUpFader = _resultPopUp.GetComponent<CanvasGroupFader>();
            if (resultPopUpFader != null)
            {
                resultPopUpFader.initialiseFader(0, 1, 0, 1, null);
            }
            _resultPopUp.SetActive(false);
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        Setup();

        if (data != null && data is ReportUGCPopupViewModelData dataModel)
        {
            this.IsReportPlayerVariant = dataModel.IsReportPlayerVariant;

            string reportTitle =  this.IsReportPlayerVariant ?
                _localisedStrings.GetString(_kReportTitlePlayerVariant) : _localisedStrings.GetString(_kReportTitleDefault);

            // An empty localisation result falls back to an empty title.
            this.ReportTitle = !string.IsNullOrEmpty(reportTitle) ? reportTitle : string.Empty;

            bool hasTitle = !string.IsNullOrEmpty(dataModel.Title);
            bool hasShareCode = !string.IsNullOrEmpty(dataModel.ShareCode);

            // Both fields are needed. If either is missing, the stored round data stays as it was.
            // On first use the share code is then null, so submitting sends nothing.
            if(hasTitle && hasShareCode)
            {
                ReportRoundName = dataModel.Title;
                _reportRoundShareCode = dataModel.ShareCode;
                _reportRoundVersion = dataModel.Version;
            }
            else
            {
                GDbg.DebugLogError($"Report UGC popup doesn't take level information");
            }
        }
    }

    public void SelectReportOptionElement(ReportUGCConfigurationElementViewModel elem)
    {
        _currentSelectedElement = elem;
    }

    protected override void OnOpened()
    {
        base.OnOpened();
        _isPopupOpen = true;
    }

    /// <summary>
    /// The Back prompt closes the popup through ReportManager, and the Select prompt has no action.
    /// Focus then moves to the option the input handler currently holds, which must not be null.
    /// </summary>
    public override void OnGainFocus()
    {
        base.OnGainFocus();

        Dictionary<NavPrompt, System.Action> navPrompts = new Dictionary<NavPrompt, System.Action>()
        {
            {NavPrompt.Select, null},
            {NavPrompt.Back, ReportManager.Instance.CloseVisualReportUGCPopup},
        };

        Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged(navPrompts));

        EventSystem.current.SetSelectedGameObject(_popupInputHandler.GetCurrentSelected().gameObject);

        _acceptButton.ResetElements();
    }

    /// <summary>
    /// Used when the mouse enters while another screen is on top: the popup is brought to the front
    /// and focus jumps to the first option.
    /// </summary>
    private void NavigateToReportPopup()
    {
        UIManager.Instance.BringScreenToFront<ReportUGCPopupViewModel>(this);
        _popupInputHandler.SelectSettingIndex(0, true);
        EventSystem.current.SetSelectedGameObject(_popupInputHandler.GetCurrentSelected().gameObject);
    }

    protected override void InFocusUpdate()
    {
        base.InFocusUpdate();
        ProcessInput();
    }

    /// <summary>
    /// Both checks run in the same frame. If both buttons go down together, close runs first and
    /// submit still applies its own checks.
    /// </summary>
    private void ProcessInput()
    {
        if (_rewiredPlayer.GetButtonDown(_kBackActionId) == true)
        {
            CloseWindow();
        }

        if (_rewiredPlayer.GetButtonDown(_kAcceptActionId) == true)
        {
            OnSubmitReport();
        }
    }

    public override void OnLoseFocus()
    {
        base.OnLoseFocus();
        Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
    }

    public void OnSubmitReport()
    {
        // A popup that is being removed or not yet opened only resets the accept button and sends
        // nothing.
        if (IsBeingRemoved || !_isPopupOpen)
        {
            _acceptButton.ResetElements();
            return;
        }

        // Nothing is sent without a stored share code and a chosen option, and the accept button
        // is not reset on this path.
        if(string.IsNullOrEmpty(this._reportRoundShareCode) || this._currentSelectedElement == null)
            return;

        // Player report through in game report menu
        if (!ReportManager.Instance.RequestUGCReportLevelInProgress && this._currentSelectedElement.ReportPopupSection == ReportPopupSection.Player && this._isReportPlayerVariant)
        {
            ReportManager.Instance.OpenInGameMenuPlayerReportList(true);
        }
        else
        {
            // The lower-cased language code is sent with the share code, the version and the
            // option's violation code.
            string langCode = LocalisationUtils.LanguageCode.ToLower();
            ReportManager.Instance.SubmitReportLevelVersion(new FG.Common.UGCNetworking.ReportViolationParameters(this._reportRoundShareCode, this._reportRoundVersion, langCode, this._currentSelectedElement.ReportViolationCode));
        }
    }

    /// <summary>
    /// Does nothing when there is no result popup. The input handler is disabled while the result
    /// shows, so the options cannot be navigated.
    /// </summary>
    public void OpenResultPopUp(bool success)
    {
        if (_resultPopUp != null)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears, Vector3.zero);

            ResultPopUpHeader = success ? _localisedStrings.GetString(_kReportSubmittedPopUpHeader) : _localisedStrings.GetString(kReportErrorPopUpHeader);
            ResultPopUpBody = success ? _localisedStrings.GetString(kReportSubmittedPopUpBody) : _localisedStrings.GetString(kReportErrorPopUpBody);

            _popupInputHandler.enabled = false;
            _resultPopUp.SetActive(true);
        }
    }

    /// <summary>
    /// Re-enables option input and also closes the whole report window, so dismissing the result
    /// ends the flow.
    /// </summary>
    public void CloseResultPopUp()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);

        this._popupInputHandler.enabled = true;
        _resultPopUp.SetActive(false);

        CloseWindow();
    }

    public void CloseWindow()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel, Vector3.zero);
        ReportManager.Instance.CloseVisualReportUGCPopup();
    }

    protected override void OnClosed()
    {
        // If the window closes while the result shows, CloseResultPopUp runs first to re-enable
        // input. It also calls CloseWindow, so ReportManager's close is requested again and both
        // the accept and cancel sounds play.
        if (_resultPopUp != null && _resultPopUp.activeSelf)
        {
            this.CloseResultPopUp();
        }

        base.OnClosed();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering the popup while another screen is on top brings it forward.
        if (!IsViewOnTop)
        {
            this.NavigateToReportPopup();
        }
    }
}
