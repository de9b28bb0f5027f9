/*
 * Opens, tracks and closes the report screens: a list of players to report, a single player report
 * form, and a popup for reporting a user-made level, and sends player and level reports. Each
 * screen is held in a view model field plus an open flag, which stop a second copy from opening.
 * The level popup can start from a share code download, the current round or the show highlighted
 * in the private lobby list; all three end in OpenVisualReportUGCPopup, and the in-progress flags
 * they set are cleared by ResetReportUGCInformation when the popup closes or when a failure popup
 * calls CloseVisualReportUGCPopup. Broadcaster events registered in Awake open the popup for
 * debugging and close it when the lobby is deleted.
 */
using System;
using Catapult.Protocol;
using Events;
using UnityEngine;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Fraggle;
using FG.Common.UGCNetworking;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using BrisaRa.UI.PrivateLobby;
using Rennelor;
using MIVAREX.Utility;

using BrisaRa.CatapultServices;
using FGDebug;

namespace BrisaRa
{
public class ReportManager : Singleton<ReportManager>
{
    #region Members

    private PlayerReportViewModel _playerReportViewModel = null;
    private PlayerReportListViewModel _playerReportListViewModel = null;

    public bool IsPlayerReportWindowOpen { get; private set; } = false;
    public bool IsPlayerReportListWindowOpen { get; private set; }
    
    private ReportUGCPopupViewModel _reportUGCPopupViewModel = null;
    private Action _onClosedReportScreen = null;
    
    /// <summary>
    /// Check if a request is already in progress or not 
    /// </summary>
    public bool RequestUGCReportLevelInProgress { get; private set; } = false;
    
    /// <summary>
    /// Check if a request is already in progress or not 
    /// </summary>
    public bool RequestUGCShowingLevelInfoInProgress { get; private set; } = false;
    
    /// <summary>
    /// The popup counts as open from ShowScreen until ResetReportUGCInformation clears the view
    /// model.
    /// </summary>
    public bool IsReportUGCWindowOpen => _reportUGCPopupViewModel != null;
    public enum EPlayerReportedFrom
    {
        gamePauseMenu,
        gameSpectate,
        gameVictoryScreen
    };
    /// <summary>
    /// These statics carry the last report's details and are set just before the matching
    /// TrackEvent call.
    /// </summary>
    public static string ReportedPlayerId = "";
    public static string PlayerReportReason = "";
    public static string LevelReportReason = "";
    /// <summary>
    /// Recorded only when a player report form actually opens.
    /// </summary>
    public static EPlayerReportedFrom PlayerReportedFrom = EPlayerReportedFrom.gamePauseMenu;
    #endregion
    /// <summary>
    /// Needed before OpenInGameMenuPlayerReportList, which returns without a list while the game
    /// manager is null.
    /// </summary>
    public void Initialize(ClientGameManager clientGameManager)
    {
        _clientGameManager = clientGameManager;
    }

    #region Unity_Callbacks
    /// <summary>
    /// Pairs with the deregistration in OnDestroy so the handlers stay registered only while this
    /// object exists.
    /// </summary>
    public void Awake()
    {
        Broadcaster.Instance.Register<GlobalDebug.DebugShowReportPopupEvent>(Debug_ReportPopup);
        Broadcaster.Instance.Register<FG.Common.PrivateLobbyLeftEvent>(PrivateLobbyLeftEventHandler);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        Broadcaster.Instance.Deregister<GlobalDebug.DebugShowReportPopupEvent>(Debug_ReportPopup);
        Broadcaster.Instance.Deregister<FG.Common.PrivateLobbyLeftEvent>(PrivateLobbyLeftEventHandler);
    }
    #endregion
    #region PlayerReport

    private ClientGameManager _clientGameManager;
    /// <summary>
    /// Builds a list entry for every player except the local one, each with a callback that opens
    /// the report form as from the pause menu; does nothing when reporting is disabled or no player
    /// list exists.
    /// </summary>
    public void OpenInGameMenuPlayerReportList(bool playSound = true)
    {
        if (!PlayerTargetSettings.PlayerReportEnabled)
        {
            return;
        }
        
        var allPlayers = _clientGameManager?.AllPlayers;
        if (allPlayers == null)
        {
            return;
        }
        
        // Sized for every entry in AllPlayers and trimmed after the loop to the players actually
        // added, so the local player being absent or present leaves no null slot.
        var playerListData = new PlayerReportListData[allPlayers.Count];

        var index = 0;
        foreach (var player in allPlayers)
        {
            //no, no, no, I can't report me
            if (_clientGameManager.IsMyLocalPlayer(player.remotePlayerID))
            {
                continue;
            }
            
            // add player
            var reportListData = new PlayerReportListData
            {
                PlayerKey = player.playerKey,
                PlayerAccountId = player.accountID,
                PlatformId = player.platformID,
                ReportCallback = (reportListData) =>
                {
                    // A press while a report form is open is ignored, so forms cannot stack.
                    if (ReportManager.Instance.IsPlayerReportWindowOpen)
                    {
                        return;
                    }

                    OpenPlayerReportWindow(reportListData.PlayerKey, reportListData.PlayerAccountId, EPlayerReportedFrom.gamePauseMenu, reportListData.PlatformId);
                },
            };
            playerListData[index] = reportListData;
            index++;
        }

        // For 8 players with the local one among them, index ends at 7 and the array shrinks from
        // 8 to 7 entries.
        Array.Resize(ref playerListData, index);
        OpenPlayerReportList(playerListData, playSound);
    }
    
    
    public void OpenPlayerReportList(PlayerReportListData[] playerReportListData, bool playSound = true)
    {
        // Only one list can be open; while its view model exists the call is ignored, so
        // ClosePlayerReportListWindow must run before the list can reopen.
        if (!PlayerTargetSettings.PlayerReportEnabled || _playerReportListViewModel != null)
        {
            return;
        }
        
        if (playSound)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);
        }

        var screenMetaData = new ScreenMetaData()
        {
            ScreenStack = ScreenStackType.Popup,
            Transition = ScreenTransitionType.FadeInAndOut,
            TransitionTime = 0.3f,
            UseScrim = true,
            Data = playerReportListData,
            RewiredMap = 7
        };
        
        _playerReportListViewModel = UIManager.Instance.ShowScreen<PlayerReportListViewModel>(screenMetaData);
        IsPlayerReportListWindowOpen = true;
    }

    /// <summary>
    /// Both the open flag and the view model guard against a second form; the error log below is
    /// reached only when the view model remains set while the flag is false.
    /// </summary>
    public void OpenPlayerReportWindow(string playerKey, string playerAccountId, EPlayerReportedFrom playerReportedFrom, string platformId)
    {
        if (!PlayerTargetSettings.PlayerReportEnabled)
        {
            return;
        }
        
        if (IsPlayerReportWindowOpen)
        {
            return;
        }
        
        if (_playerReportViewModel == null)
        {
            var screenMetaData = new ScreenMetaData()
            {
                ScreenStack = ScreenStackType.Popup,
                KeepInStackDuringRemoveAll = true, //this must be in a stack that is not removed during match cleanup
                Data = new PlayerReportViewModelData
                {
                    PlayerKey = playerKey,
                    PlayerAccountId = playerAccountId,
                    PlatformId = platformId
                },
                RewiredMap = 16
            };

            _playerReportViewModel = UIManager.Instance.ShowScreen<PlayerReportViewModel>(screenMetaData);
            
            PlayerReportedFrom = playerReportedFrom;
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears, Vector3.zero);
            IsPlayerReportWindowOpen = true;
        }
        else
        {
            GDbg.DebugLogError("[ReportManager.OpenPlayerReportWindow] ERROR. _playerReportViewModel already visible...");
        }
    }

    /// <summary>
    /// The flag is cleared first, so repeated calls return early and the cancel sound plays only on
    /// the call that actually closes.
    /// </summary>
    public void ClosePlayerReportWindow()
    {
        if (!IsPlayerReportWindowOpen)
        {
            return;
        }

        IsPlayerReportWindowOpen = false;

        if (_playerReportViewModel != null)
        {
            UIManager.Instance.HideScreen(_playerReportViewModel);
            _playerReportViewModel = null;
        }

        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel, Vector3.zero);
    }
    
    public void ClosePlayerReportListWindow()
    {
        if (!IsPlayerReportListWindowOpen)
        {
            return;
        }

        IsPlayerReportListWindowOpen = false;

        if (_playerReportListViewModel != null)
        {
            UIManager.Instance.HideScreen(_playerReportListViewModel);
            _playerReportListViewModel = null;
        }

        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel, Vector3.zero);
    }

    /// <summary>
    /// Returns the report service's observable as is; handling the result is left to the caller.
    /// </summary>
    public IObservable<Result> ReportPlayer(string complaintType, string accountId)
    {
        ReportedPlayerId = accountId;
        PlayerReportReason = complaintType;
        // Tracking event before reporting player to catapult, so we don't lose any previous players ID
        CatapultAnalyticsClient.PrivateLobby.PlayerReportingEvent.TrackEvent();
        return CatapultServices.CatapultServices.Instance.PlayerReportService.ReportPlayer(complaintType,accountId);
    }

    private void Debug_ReportPopup(GlobalDebug.DebugShowReportPopupEvent obj)
    {
        LoadAndOpenUGCReportPopupRequest(obj.LevelShareCode, obj.LevelVersion, obj.IsReportPopupPlayerVariant);
    }
    #endregion

    #region UGC Report Popup

    /// <summary>
    /// Only one level lookup may run at a time; the flag set here stays true until
    /// ResetReportUGCInformation, which runs when the popup closes or when a failure popup's
    /// callback calls CloseVisualReportUGCPopup.
    /// </summary>
    public void LoadAndOpenUGCReportPopupRequest(string shareCode, int? version = null, bool IsReportPopupPlayerVariant = false)
    {
        if (RequestUGCShowingLevelInfoInProgress)
        {
            GDbg.DebugLog("Level Loading Request in progress. Please wait");
            return;
        }
        
        RequestUGCShowingLevelInfoInProgress = true;

        var downloadLevelRequest = new DownloadLevelParameters(shareCode, version);
        UGCNRequestManager.Instance.CreateManagedUGCNRequest<DownloadLevelParameters>(
            this,
            UGCNetworkRequests.CreateDownloadLevelRequest,
            downloadLevelRequest,
            (result) =>
            {
                // A response of any other type counts as a failed download, handled after this
                // block.
                if (result.Response is UGCNetworkAzure.WebResponse webResponse)
                {
                    if (!webResponse.success)
                    {
                        FragglePopupUtil.ShowPopup(FragglePopupUtil.PopupType.FailedToDownloadLevel, value => CloseVisualReportUGCPopup());
                        GDbg.DebugLogError("<color=magenta>ReportManager:</color> Could not get published level from server: " + webResponse.errorSummary);
                        return;
                    }

                    try
                    {
                        // The level is used only with both a title and a share code, since both go
                        // into the popup's data.
                        var json = CreativeModeJSONObject<LevelJsonRoot>.DeserializeObject(webResponse.text);
                        if (json == null 
                            || json.Level == null
                            || string.IsNullOrEmpty(json.Level.Title)
                            || string.IsNullOrEmpty(json.Level.ShareCode))
                        {
                            FragglePopupUtil.ShowPopup(FragglePopupUtil.PopupType.FailedToDownloadLevel, value => CloseVisualReportUGCPopup());
                            GDbg.DebugLogError("<color=magenta>ReportManager:</color> failed to found level information from Json");
                            return;
                        }
                        
                        OpenVisualReportUGCPopup(json.Level.Title, json.Level.ShareCode, json.Level.Version, IsReportPopupPlayerVariant);

                    }
                    catch (Exception e)
                    {
                        // A parsing exception shows the failed-to-report popup rather than the
                        // failed-to-download one.
                        FragglePopupUtil.ShowPopup(FragglePopupUtil.PopupType.FailedToReport, value => CloseVisualReportUGCPopup());
                        GDbg.DebugLogError("<color=magenta>ReportManager:</color> " + e.Message);
                    }
                    
                    return;
                }
                
                FragglePopupUtil.ShowPopup(FragglePopupUtil.PopupType.FailedToDownloadLevel, value => CloseVisualReportUGCPopup());
                GDbg.DebugLogError($"<color=magenta>ReportManager:</color> failed to cast result to UGCNetworkAzure.WebResponse {result}");
            }
            );
    }

    /// <summary>
    /// The callback is stored before any check can fail, so a failure popup that calls
    /// CloseVisualReportUGCPopup also runs it and resets the flags.
    /// </summary>
    public void OpenUGCReportPopupCurrentRound(Action callbackWhenCloseReportPopup = null)
    {
        if (RequestUGCShowingLevelInfoInProgress)
        {
            GDbg.DebugLog("Level Loading Request in progress. Please wait");
            return;
        }

        _onClosedReportScreen = callbackWhenCloseReportPopup;
        RequestUGCShowingLevelInfoInProgress = true;
        
        var currentRound = FraggleCommonManager.Instance.TryGetCurrentRound();
        // Either the round or its scene data may be missing; a null or invalid level ends with the
        // failed-to-report popup.
        var currentRoundDlcLevel = currentRound?.SceneData?.DlcLevel;
        if(currentRoundDlcLevel == null || !currentRoundDlcLevel.IsValid())
        {
            FragglePopupUtil.ShowPopup(FragglePopupUtil.PopupType.FailedToReport, value => CloseVisualReportUGCPopup());
            GDbg.DebugLogError("ReportManager: Can't open the report popup because couldn't find the current round");
            return;
        }

        // The round's display name is kept as the title fallback for when the level data request
        // fails.
        var roundName = (string)currentRound.DisplayName;
        var lookupKey = new LevelLookupKey(currentRoundDlcLevel.ShareCode, currentRoundDlcLevel.Version);
        FraggleCommonManager.Instance.FraggleLevelRepository.RequestFraggleLevelData(lookupKey,
            data =>
            {
                //Getting the round display name from the levelInfoDto, because the round name has been translated
                roundName = data.LevelInfoDto.Title;
                OpenVisualReportUGCPopup(roundName, currentRoundDlcLevel.ShareCode, currentRoundDlcLevel.Version, true /*IsReportPopupPlayerVariant*/);
            },
            exception =>
            {
                GDbg.DebugLogError("ReportManager: Can't find the LevelInfoDto for the current round. " + exception.Message);
                OpenVisualReportUGCPopup(roundName, currentRoundDlcLevel.ShareCode, currentRoundDlcLevel.Version, true /*IsReportPopupPlayerVariant*/);
            });
    }

    /// <summary>
    /// Works only while the private lobby list screen exists and is active; otherwise nothing
    /// changes, not even the stored callback.
    /// </summary>
    public void OpenUGCReportPopupFromCreativeTab(Action callbackWhenCloseReportPopup)
    {
        var privateLobbyScreen = UIManager.Instance.GetScreen<PrivateLobbyShowListViewModel>(ScreenStackType.Default);
        if (!privateLobbyScreen || !privateLobbyScreen.isActiveAndEnabled)
        {
            return;
        }

        if (RequestUGCShowingLevelInfoInProgress)
        {
            GDbg.DebugLog("ReportManager: Level Loading Request in progress. Please wait");
            return;
        }

        _onClosedReportScreen = callbackWhenCloseReportPopup;
        RequestUGCShowingLevelInfoInProgress = true;

        var fraggleManager = FragglePlobbiesManager.Instance;
        // A highlighted show that is not a level clears the flag here and shows no popup.
        if (!(fraggleManager.CurrentHighlightedShow is FragglePlobbiesLevelData currentHighlightedShow))
        {            
            RequestUGCShowingLevelInfoInProgress = false;
            GDbg.DebugLogError($"ReportManager: the current HighlightedShow in {fraggleManager.gameObject.name} isn't fraggle/ugc level");
            return;
        }

        // An empty share code leaves the flag set until the content-missing popup's callback
        // resets it through CloseVisualReportUGCPopup.
        if (string.IsNullOrEmpty(currentHighlightedShow.ShareCode))
        {
            GDbg.DebugLogError($"ReportManager: the current HighlightedShow in {fraggleManager.gameObject.name} hasn't a shareCode");
            FragglePopupUtil.ShowPopup(FragglePopupUtil.PopupType.ContentDoesNotExist,value => CloseVisualReportUGCPopup());
            return;
        }
        
        GDbg.DebugLog($"ReportManager: Found to report the current HighlightedShow in {fraggleManager.gameObject.name} with ID: {currentHighlightedShow.ShowId} - Name: {currentHighlightedShow.ShowName} - ShareCode: {currentHighlightedShow.ShareCode}");
        OpenVisualReportUGCPopup(currentHighlightedShow.ShowName, currentHighlightedShow.ShareCode, currentHighlightedShow.Version, false);
    }

    /// <summary>
    /// Common end of the three opening paths. Its OnClosedAction runs the caller's callback and
    /// then clears the fields and both in-progress flags, so a new lookup or report can start only
    /// after the popup closes.
    /// </summary>
    private void OpenVisualReportUGCPopup(string title, string shareCode, int version, bool isReportPopupPlayerVariant)
    {
        if (IsReportUGCWindowOpen)
        {
            GDbg.DebugLog("Report popup is already opened;");
            return;
        }
                
        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears, Vector3.zero);

        _reportUGCPopupViewModel = UIManager.Instance.ShowScreen<ReportUGCPopupViewModel>(new ScreenMetaData
        {
            ScreenStack = ScreenStackType.Popup,
            UseScrim = false,
            Data = new ReportUGCPopupViewModelData(title, shareCode, version, isReportPopupPlayerVariant),
            Transition = ScreenTransitionType.FadeInAndOut,
            OnClosedAction = () =>
            {
                _onClosedReportScreen?.Invoke();
                ResetReportUGCInformation();
            }
        });
    }

    /// <summary>
    /// With the popup open, any player report form and list are closed first and the popup is
    /// hidden; the callback and reset then come from the OnClosedAction set in
    /// OpenVisualReportUGCPopup. With no popup open, they run here directly, which is how failure
    /// popups clear the in-progress flags.
    /// </summary>
    public void CloseVisualReportUGCPopup()
    {
        if (IsReportUGCWindowOpen)
        {
            if (IsPlayerReportWindowOpen)
            {
                ClosePlayerReportWindow();
            }
            
            if (IsPlayerReportListWindowOpen)
            {
                ClosePlayerReportListWindow();
            }

            _reportUGCPopupViewModel.HideScreen();
        }
        else
        {
            _onClosedReportScreen?.Invoke();
            ResetReportUGCInformation();
        }
    }

    private void ResetReportUGCInformation()
    {
        _reportUGCPopupViewModel = null;
        _onClosedReportScreen = null;
        RequestUGCShowingLevelInfoInProgress = false;
        RequestUGCReportLevelInProgress = false;
    }
    #endregion

    #region UGC
    /// <summary>
    /// Only one level report is sent at a time; RequestUGCReportLevelInProgress is cleared by
    /// ResetReportUGCInformation when the popup closes, not when the request returns.
    /// </summary>
    public void SubmitReportLevelVersion(ReportViolationParameters reportLevelRequest)
    {
        if (RequestUGCReportLevelInProgress)
        {
            GDbg.DebugLog("Another Report Request in progress. Please wait");
            return;
        }
        
        GDbg.DebugLog($"Report {reportLevelRequest.ShareCode}, {reportLevelRequest.Version}, {reportLevelRequest.Language}, {reportLevelRequest.Reason}");
        RequestUGCReportLevelInProgress = true;
        // An empty share code shows a failed result without sending anything.
        if (reportLevelRequest.ShareCode == string.Empty)
        {
            _reportUGCPopupViewModel.OpenResultPopUp(false);
            GDbg.DebugLogError($"ReportManager: can't submit the UGC report because the share code is missing");
            return;
        }

        UGCNRequestManager.Instance.CreateManagedUGCNRequest<ReportViolationParameters>(
            this,
            UGCNetworkRequests.CreateReportLevelVersionRequest,
            reportLevelRequest,
            (result) =>
            {
                if (result.Response is UGCNetworkAzure.WebResponse webResponse)
                {
                    if (!webResponse.success)
                    {
                        RequestUGCShowingLevelInfoInProgress = false;
                        GDbg.DebugLogError($"ReportManager: can't submit the UGC report because occured an error from server: {webResponse.errorSummary}");
                    }
                    // The result popup and the level report tracking run for both success and
                    // server failure, with the reason stored statically before tracking.
                    _reportUGCPopupViewModel.OpenResultPopUp(webResponse.success);
                    LevelReportReason = reportLevelRequest.Reason;
                    CatapultAnalyticsClient.PrivateLobby.LevelReportingEvent.TrackEvent();
                    return;
                }
                
                // A response of another type shows a failed result without tracking.
                GDbg.DebugLogError($"ReportManager: can't submit the UGC report because failed to cast result to UGCNetworkAzure.WebResponse {result}");
                _reportUGCPopupViewModel.OpenResultPopUp(false);
            }
        );
    }
    #endregion

    #region GameEvent
    /// <summary>
    /// Only a deleted lobby closes the popup and resets report state; other leave reasons leave it
    /// as it is.
    /// </summary>
    private void PrivateLobbyLeftEventHandler(FG.Common.PrivateLobbyLeftEvent eventData)
    {
        //Handling potential issue with escape action
        if (eventData.Reason == LeaveLobbyReason.LobbyDeleted)
        {
            CloseVisualReportUGCPopup();
        }
    }

    #endregion
    
}
}
