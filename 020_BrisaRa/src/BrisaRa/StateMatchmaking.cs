/*
 * Runs one client matchmaking attempt as a game state. Initialise picks a random show, works out
 * which environment profile id to send from the CMS settings, the command line and the saved
 * profile, and then starts either the solo path or party communication. Either path can be held up
 * by the region popup. HandleRegionSelected and OnPartyInfoReceived each check whether the other
 * has already run, so party matchmaking starts only once both a region and the party tokens are
 * known. BeginMatchmaking builds an FNMMSClientRemoteService, hooks its three events and starts it
 * with this state's cancellation token, and Update pumps it each frame. Success replaces this
 * state with StateConnectToGame, while failure maps the reason to a popup, records analytics and
 * an error report and returns to the main menu.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using static CatapultAnalyticsClient.Matchmaking;
using Events;
using FG.Common;
using FG.Common.AnalyticsEventTimeTracker;
using FG.Common.CMS;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.Qos;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
  /// <summary>
  /// Fields are filled in stages by Initialise, the region popup callback and the party token
  /// callback, and the solo and party begin methods assert that the region and crossplay value are
  /// set before the request starts.
  /// </summary>
  internal class StateMatchmaking : ClientMatchmakingGameState
  {
    private const string MatchmakingServiceUrl = "cloud.connected.unity3d.com/<project-id>";
    /// <summary>
    /// Each title/message pair below is passed to FailedConnectionStruct.WithPopup, and
    /// HandleMatchmakerRequestFailed or OnQosError picks the pair from the failure reason.
    /// </summary>
    private const string NoMatchFoundErrorTitle = "matchmaking_no_match_found_error_title";
    private const string NoMatchFoundErrorMessage = "matchmaking_no_match_found_error_message";
    private const string MatchmakingDisabledErrorTitle = "matchmaking_disabled_error_title";
    private const string MatchmakingDisabledErrorMessage = "matchmaking_disabled_error_message";
    private const string MatchmakingFailedAccountBannedErrorTitle = "matchmaking_failed_account_banned_error_title";
    private const string MatchmakingFailedAccountBannedErrorMessage = "matchmaking_failed_account_banned_error_message";
    private const string MatchmakingRejectedDueToThrottlingTitle = "matchmaking_rejected_due_to_throttling_title";
    private const string MatchmakingRejectedDueToThrottlingMessage = "matchmaking_rejected_due_to_throttling_message";
    private const string MatchmakingRejectedDueToInvalidShowTitle = "matchmaking_rejected_due_to_invalid_show_title";
    private const string MatchmakingRejectedDueToInvalidShowMessage = "matchmaking_rejected_due_to_invalid_show_message";
    private const string QosCheckFailedErrorTitle = "matchmaking_qos_failed_error_title";
    private const string QosCheckFailedErrorMessage = "matchmaking_qos_failed_error_message";
    private const string AuthErrorTitle = "matchmaking_authentication_error_title";
    private const string AuthErrorMessage = "matchmaking_authentication_error_message";

    private const string MemberTimeoutErrorTitle = "matchmaking_member_timeout_error_title";
    private const string MemberTimeoutErrorMessage = "matchmaking_member_timeout_error_message";

    private const string FnmmsGenericErrorTitle = "matchmaking_fnmm_generic_match_error_title";
    private const string FnmmsGenericErrorMessage = "matchmaking_fnmm_generic_match_error_message";

    private const string MsGenericErrorTitle = "matchmaking_ms_generic_match_error_title";
    private const string MsGenericErrorMessage = "matchmaking_ms_generic_match_error_message";

    private const string NoAvailableSessionErrorTitle = "matchmaking_no_available_session_error_title";
    private const string NoAvailableSessionErrorMessage = "matchmaking_no_available_session_error_message";

    /// <summary>
    /// Attribute key added to every error report from ReportMatchmakingFailedToBacktrace, and the
    /// fallback value used when the failure carries no FNMMS error code.
    /// </summary>
    private const string BacktraceFNErrorAttributeKey = "fn.matchmaker.error";
    private const string BacktraceFNErrorAttributeDefaultValue = "[not populated]";

    /// <summary>
    /// Only read when building StateConnectToGame after a successful match.
    /// </summary>
    private readonly bool _wantsToSpectate;
    private readonly QosManager _qosManager;

    private FG.Common.MatchmakingEnvironment _matchEnvironment;
    /// <summary>
    /// Created in Initialise. Its token goes to the matchmaker's Start and is cancelled in
    /// OnCancelMatchmaking, which null-checks it because a cancel can arrive before Initialise has
    /// created it.
    /// </summary>
    private CancellationTokenSource _matchCts;
    /// <summary>
    /// Stays null until BeginMatchmaking runs, so Update, OnCancelMatchmaking and Teardown all
    /// guard against null.
    /// </summary>
    private IMatchmakingWrapper _matchmaker;

    /// <summary>
    /// Set in Initialise according to whether the party has other members, and used by
    /// HandleRegionSelected to decide which path to resume.
    /// </summary>
    private MatchmakingType _matchmakingType;
    /// <summary>
    /// Null means not yet known. The solo path fills it from the client setting and the party path
    /// from the party setting, and BeginMatchmaking aborts with a popup if it is still null.
    /// </summary>
    private bool? _crossplayEnabled = null;
    /// <summary>
    /// Set by OnPartyInfoReceived and null on the solo path. When it is non-null,
    /// HandleRegionSelected knows the token callback has already arrived and can start party
    /// matchmaking itself.
    /// </summary>
    private List<string> _partyTokens;
    /// <summary>
    /// Region sent to the matchmaker and cached on the client. It comes from QoS data or an
    /// override for the leader or a solo player, and from the leader's choice for other party
    /// members.
    /// </summary>
    private string _matchRegion = string.Empty;
    private string _showId = string.Empty;
    /// <summary>
    /// True while the region popup is open, which holds back solo matchmaking and makes the
    /// leader's token callback return without starting.
    /// </summary>
    private bool _waitingForUserToSelectRegion;

    /// <summary>
    /// Seconds added by Update after Initialise resets it to zero, and reported as the
    /// time-to-finish in the success, error and cancel analytics events.
    /// </summary>
    private float _timeElapsed;
    /// <summary>
    /// Until Initialise finishes, the analytics methods report 0 instead of _timeElapsed.
    /// </summary>
    private bool _initialised;
    /// <summary>
    /// Set when the matchmaker reports a finished match. After that, cancels and failures broadcast
    /// a SessionStatusUpdateEvent instead of a MatchmakingStatusUpdateEvent.
    /// </summary>
    private bool _matchmakingFinished;

    /// <summary>
    /// Static, so it is shared by every instance and cleared before each report, which leaves it
    /// holding only the single attribute of the latest report.
    /// </summary>
    private static Dictionary<string, string> BacktraceMMErrorMetaData = new Dictionary<string, string>();
    
    public StateMatchmaking(
      FG.Common.GameStateMachine gsm,
      FG.Common.MatchmakingEnvironment matchEnv,
      bool connectAsSpectator,
      ClientGameStateData gameStateData)
      : base(gsm, gameStateData)
    {
      _matchEnvironment = matchEnv;
      _wantsToSpectate = connectAsSpectator;
      _qosManager = Singleton<GlobalGameStateClient>.Instance.QosManager;
    }

    public override void ProcessDebugInput()
    {

    }

    public override void ProcessInput()
    {
    }

    public override void Initialise()
    {
      NetworkGameData.ClearCurrentGameOptions();

      // Only a solo player or the party leader picks a show here and publishes it. Other members
      // take the leader's show in OnPartyInfoReceived.
      if (!PartyStateManager.Instance.IsInParty() || PartyStateManager.Instance.IsLocalPlayerPartyLeader())
      {
        SetSelectedShowId();
      }

      Broadcaster.Instance.Broadcast(new EnterMatchmakingStateEvent());
      // if the player has gone straight from a private lobby to matchmaking, then we need to ensure they are matchmaking into the "public" environment,
      // not their previously selected private lobby environment
      Singleton<ShowsManager>.Instance.SetSelectedGameModeToPublic();

      // Resolves the environment profile id in priority order: a locked CMS environment forces
      // null, then a -profileId name given on the command line that exists in the environment,
      // then the saved id if the environment lists it, and finally the environment's first
      // profile.
      if (CMSLoader.Instance.CMSData.SettingsEnvironment != null)
      {
        foreach (SettingsEnvironment settingsEnvironment in CMSLoader.Instance.CMSData.SettingsEnvironment.Values)
        {          
          // Only the CMS environment whose name matches the player's MatchmakingEnv is used, and
          // the loop breaks after handling it.
          if (settingsEnvironment.ClientEnvironmentName.Equals(Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnv.ToString()))
          {         
            bool environmentMatchmakingProfileSet = false;
            if (settingsEnvironment.Config.IsLocked())
            {              
              Debug.Log("Setting the MatchmakingEnvironmentProfile null as the Profile ID is locked to " + settingsEnvironment.Profiles[0].ProfileName + " on the CMS");
              environmentMatchmakingProfileSet = true;
              Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile = null;
            }

            // The command-line value is a profile name, not an id, so the matching profile's
            // ProfileId is stored. For example, -profileId X with a profile named X stores that
            // profile's id.
            if (!environmentMatchmakingProfileSet && CommandLineUtils.TryGetCommandLineValue("-profileId", out string profileName))
            {
              foreach (SettingsMatchmakingMultiplayProfiles settingsMatchmakingMultiplayProfiles in settingsEnvironment.Profiles)
              {                
                if (settingsMatchmakingMultiplayProfiles.ProfileName == profileName)
                {
                  environmentMatchmakingProfileSet = true;
                  Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile = settingsMatchmakingMultiplayProfiles.ProfileId;
                  break;                  
                }
              }

              // An unknown name is only logged, and resolution falls through to the saved-profile
              // check below.
              if (!environmentMatchmakingProfileSet)
              {
                Debug.LogError($"A Profile ID with the name set by params ({profileName}) did not exist in the environment ({Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnv.ToString()}) so we are not using it");
              }
            }

            // Keeps the saved id when the environment lists it, and otherwise replaces it with
            // Profiles[0].ProfileId.
            if (!environmentMatchmakingProfileSet)
            {
              foreach (SettingsMatchmakingMultiplayProfiles settingsMatchmakingMultiplayProfiles in settingsEnvironment.Profiles)
              {
                //search for the profile Id to match to
                if (settingsMatchmakingMultiplayProfiles.ProfileId == Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile)
                {
                  environmentMatchmakingProfileSet = true;
                  break;
                }
              }

              if (!environmentMatchmakingProfileSet)
              {
                //profile wasnt configured locked, or via params or matched to what was selected. so just use the first profileId
                Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile = settingsEnvironment.Profiles[0].ProfileId;
              }
            }
            break;
          }
        }
      }
      else
      {
        // When there are no CMS environment settings at all, the profile id is cleared to null.
        Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile = null;
      }
      
      Debug.Log("Matchmaking in " + string.Format("environment: {0} ", Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnv) + "with profileId: " + Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile);

      Singleton<GlobalGameStateClient>.Instance.AttemptingToMatchMakeIntoEpisode = true;

      Broadcaster.Instance.Broadcast(new OnServerStatusUpdate("looking_for_players"));

      // Must be created before either path can reach BeginMatchmaking, which reads its Token.
      _matchCts = new CancellationTokenSource();

      SetupPartyStatusChangedEvents();
      SetupSessionClosedEvent();

      // A party whose only member is the local player takes the solo branch.
      if (PartyStateManager.Instance.IsInPartyWithOthers())
      {
        _matchmakingType = MatchmakingType.Party;

        // Only the leader can be asked to pick a region, because members use the leader's
        // published region.
        if (PartyStateManager.Instance.IsLocalPlayerPartyLeader())
          CheckToPromptUserToSelectRegion();

        BeginPartyCommunications();
      }
      else
      {
        _matchmakingType = MatchmakingType.Solo;
        PartyStateManager.Instance.SetLocalMemberGameState(PartyService.MemberGameState.Idle);

        // Solo players hook the cancel events here, while party cancels come through the
        // OnCancelMatchmaking callback given to BeginPartyCommunication.
        SetupCancelEvents();
        CheckToPromptUserToSelectRegion();

        // Solo matchmaking cannot begin until the user has selected a region
        // If the popup is shown, we will be informed that the user has chosen to matchmake once they make this decision
        if (!_waitingForUserToSelectRegion)
          BeginSoloMatchmaking();
      }

      // The timer is reset after the paths have started, so time spent in the region popup still
      // counts toward the elapsed time reported.
      _timeElapsed = 0f;
      _initialised = true;

      // Publishes the leader's region at once when no popup is pending. When the popup is shown,
      // HandleRegionSelected publishes the region instead.
      if (PartyStateManager.Instance.IsLocalPlayerPartyLeader())
      {
        // If we aren't waiting on the users decision it means we were able
        // to select a region without getting that input from the user.
        if(_waitingForUserToSelectRegion == false)
        {
          _matchRegion = GetLocalPreferredMatchRegion();
          PartyStateManager.Instance.SetStringPartyMemberData("PreferredMatchmakingRegionId", _matchRegion);
        }
      }
    }

    /// <summary>
    /// Any QoS results type other than None, including fallback results, lets matchmaking continue.
    /// With no results, the popup is shown and HandleRegionSelected is its callback.
    /// </summary>
    private void CheckToPromptUserToSelectRegion()
    {
      var results = _qosManager.GetResultsType();

      // Nothing to check if region results exist at this stage, continue to matchmaking
      if (results != QosManager.ResultsType.None)
      {
        _waitingForUserToSelectRegion = false;
        return;
      }

      // User needs to select their region, we will be informed about this once they do
      _waitingForUserToSelectRegion = true;
      _qosManager.ShowSelectRegionPopup(HandleRegionSelected);
    }

    /// <summary>
    /// Popup callback that resumes whichever path Initialise paused. The solo path starts
    /// immediately, and the party leader publishes the region and starts only if
    /// OnPartyInfoReceived has already stored tokens.
    /// </summary>
    private void HandleRegionSelected()
    {
      _waitingForUserToSelectRegion = false;
      _matchRegion = GetLocalPreferredMatchRegion();

      if (_matchmakingType == MatchmakingType.Solo)
      {
        BeginSoloMatchmaking();
      }
      else if (_matchmakingType == MatchmakingType.Party)
      {
        PartyStateManager.Instance.SetStringPartyMemberData(
          "PreferredMatchmakingRegionId",
          _matchRegion
        );

        // If we already have the tokens, we have been waiting to receive this callback for the user to select their region
        // In this case we will now have all the information to start matchmaking.
        if (_partyTokens != null)
          BeginPartyMatchmaking();

        // If the party token callback has not yet been invoked, we must let that callback start matchmaking once the leader has given
        // the tokens.
      }
    }

    /// <summary>
    /// A region override that is not blank wins. Otherwise the region comes from
    /// GetBestRegionToPlayIn on the global QoS results.
    /// </summary>
    private string GetLocalPreferredMatchRegion()
    {
      var matchRegionId = string.Empty;

      QosResultsDto globalResults;
      string clientMatchmakingOverrideRegionId;
      MatchmakingUtils.GetMatchmakingQosData(out globalResults, out clientMatchmakingOverrideRegionId);

      bool UseMatchmakingOverride = !string.IsNullOrWhiteSpace(clientMatchmakingOverrideRegionId);

      matchRegionId = UseMatchmakingOverride ? clientMatchmakingOverrideRegionId : globalResults.GetBestRegionToPlayIn();

      return matchRegionId;
    }

    /// <summary>
    /// Next(Count) returns an index from 0 to Count-1, so each show in the built list has the same
    /// chance of being picked.
    /// </summary>
    private void SetSelectedShowId()
    {
      System.Random rnd = new System.Random();
      var showsToSelectFrom = MatchmakingUtils.BuildListOfSelectedShows();
      var randomIndex = rnd.Next(showsToSelectFrom.Count);

      _showId = showsToSelectFrom[randomIndex].ShowSelectorShow.Id;

      // Let our party members know what show id we'll be queueing up for
      PartyStateManager.Instance.SetStringPartyMemberData("SelectedShowId", _showId);
    }

    /// <summary>
    /// Party token callback from BeginPartyCommunication. The leader starts only when no popup is
    /// open and QoS results exist, and otherwise fails with the QoS popup. Members copy the
    /// leader's region and show and start right away.
    /// </summary>
    private void OnPartyInfoReceived(List<string> companionTokens)
    {
      _partyTokens = companionTokens;

      if (PartyStateManager.Instance.IsLocalPlayerPartyLeader())
      {
        if (_waitingForUserToSelectRegion)
        {
          // Tokens are already stored, so HandleRegionSelected will start party matchmaking when
          // the popup closes.
          return;
        }
        // there are some situations wherein the leader reaches this section of state matchmaking but his qos results are null and the fallback has not been
        // assigned yet or the matchmaking regions are offline causing the fallback to be the only result. In both these situations our matchmaking 
        // should be stopped, because placing people into a match without them having a way to select their region will cause matchmaking issues.
        if (_qosManager.GetResultsType() != QosManager.ResultsType.None)
        {
          Debug.Log("[StateMatchmaking] Leader - QoS results exist (accurate or fallback) or user selected a region, sending match request");
          if (string.IsNullOrEmpty(_matchRegion))
          {
            // This will happen when the user is offered to select a region,
            // but selects the QosManagers fallback results metric instead.
            _matchRegion = GetLocalPreferredMatchRegion();
            PartyStateManager.Instance.SetStringPartyMemberData("PreferredMatchmakingRegionId", _matchRegion);
          }
          BeginPartyMatchmaking();
        } else
        {
          Debug.LogError("[StateMatchmaking] Leader - We have no QoS results and the user hasn't selected a region");
          OnQosError(FailedMatchmakingResult.Reasons.NoQosResultsAndUserDidntSelectRegion, QosCheckFailedErrorTitle, QosCheckFailedErrorMessage);
        }
      }
      else
      {
        // Regardless of our QoS state, the party leaders choice of matchmaking region is the one we must try to matchmake into
        _matchRegion = PartyStateManager.Instance.MatchmakerHandler.LeaderPreferredMatchRegion;
        // Members always queue for the show the leader selected, replacing whatever this client
        // had.
        _showId = PartyStateManager.Instance.MatchmakerHandler.LeaderSelectedShowId;
        BeginPartyMatchmaking();
      }
    }

    /// <summary>
    /// Failure path used before any matchmaker exists. It returns to the main menu with the popup,
    /// broadcasts an error status, records the reason with an elapsed time of 0 and files an error
    /// report for the reason.
    /// </summary>
    private void OnQosError(FailedMatchmakingResult.Reasons reason, string title, string message)
    {
      var fcs = FailedConnectionStruct.WithPopup(
             title,
             message);

      BackToMainMenu(fcs);
      Broadcaster.Instance.Broadcast(new MatchmakingStatusUpdateEvent(MatchmakingStatusUpdateEvent.Status.Error));
      MatchmakingErrorEvent.TrackEvent(0, reason);
      ReportMatchmakingFailedToBacktrace(new FailedMatchmakingResult(reason));
    }

    /// <summary>
    /// Picks a show if Initialise did not, for example for a party member who fell through to solo.
    /// The region is read again even if the popup callback already set it.
    /// </summary>
    private void BeginSoloMatchmaking()
    {
      if(string.IsNullOrWhiteSpace(_showId))
      {
        SetSelectedShowId();
      }

      _matchRegion = GetLocalPreferredMatchRegion();
      _crossplayEnabled = Singleton<GlobalGameStateClient>.Instance.IsCrossplayMatchmakingEnabled();

      MIVAREX.Utility.GDbg.assert(_matchmakingType == MatchmakingType.Solo
        && !string.IsNullOrEmpty(_matchRegion)
        && _crossplayEnabled.HasValue);

      Debug.Log("[StateMatchmaking] Begin matchmaking solo");
      BeginMatchmaking();
    }

    /// <summary>
    /// Clears the stored game server party id, then gives the party handler OnPartyInfoReceived for
    /// the tokens and OnCancelMatchmaking for cancellation.
    /// </summary>
    private void BeginPartyCommunications()
    {
      PartyStateManager.Instance.ClearGameServerPartyID();
      IMatchmakingHandler matchMakingHandler = PartyStateManager.Instance.MatchmakerHandler;
      Debug.Log("[StateMatchmaking] Begin party communications");
      matchMakingHandler.BeginPartyCommunication(OnPartyInfoReceived, OnCancelMatchmaking);
    }

    /// <summary>
    /// The lobby event records whether this client is the host. Crossplay here comes from the party
    /// setting, not from the local client setting used by the solo path.
    /// </summary>
    private void BeginPartyMatchmaking()
    {
      if (PartyStateManager.Instance.IsLocalPlayerPartyLeader())
      {
        TriggerEOSLobbyStartedMatchmakingEvent(true);
      }
      else
      {
        TriggerEOSLobbyStartedMatchmakingEvent(false);
      }

      _crossplayEnabled = PartyStateManager.Instance.PartyIsCrossplayEnabled;

      MIVAREX.Utility.GDbg.assert(_matchmakingType == MatchmakingType.Party
        && _partyTokens != null
        && !string.IsNullOrEmpty(_matchRegion)
        && _crossplayEnabled.HasValue);

      BeginMatchmaking();
    }

    /// <summary>
    /// Shared end of both paths. The handlers are attached before Start, and the region is cached
    /// before the request. If crossplay is still unknown, the method returns to the main menu
    /// before Start, with the matchmaker already created and hooked so that Teardown can unhook it.
    /// </summary>
    private void BeginMatchmaking()
    {
      TrackMatchmakingAttempt();

      // On the solo path _partyTokens is still null and is passed as is.
      _matchmaker = new FNMMSClientRemoteService(_partyTokens, _matchRegion, _showId);

      _matchmaker.OnMatchmakingFinished += HandleMatchmakingFinishedCallbackReceived;
      _matchmaker.OnSucceeded += HandleMatchmakerRequestSucceeded;
      _matchmaker.OnFailed += HandleMatchmakerRequestFailed;

      Singleton<GlobalGameStateClient>.Instance.CacheMatchmakingRegion(_matchRegion);

      var entryCode = Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEntryCode;
      var MatchmakingEnvironmentProfileID = Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile;

      if (!_crossplayEnabled.HasValue)
      {
        // This is a terminating error - display error message and abort
        Debug.LogError("[StateMatchmaking] Trying to matchmake without setting a crossplay value.");

        var fcs = FailedConnectionStruct.WithPopup(
           FnmmsGenericErrorTitle,
           FnmmsGenericErrorMessage);

        BackToMainMenu(fcs);
        return;
      }

      // The token passed here is the one OnCancelMatchmaking cancels, alongside calling Cancel on
      // the matchmaker itself.
      _matchmaker.Start(_crossplayEnabled.Value, entryCode, MatchmakingEnvironmentProfileID, _matchCts.Token);
    }

    private void TrackMatchmakingAttempt()
    {
      Broadcaster.Instance.Broadcast(new MatchmakingStartEvent());
      AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "mm_start", "falling_connecting_to_mm");
    }

    private void HandleMatchmakerRequestSucceeded(SuccessfulMatchmakingResult result)
    {
      // ServerPort is nullable, and .Value throws if a success result carries no port.
      ConnectToGame(result.ServerIp, result.ServerPort.Value, result.EntryToken);
    }

    /// <summary>
    /// Marks the match as found. From here on, cancels and failures report a session status rather
    /// than a matchmaking status.
    /// </summary>
    private void HandleMatchmakingFinishedCallbackReceived()
    {
      Broadcaster.Instance.Broadcast(new OnServerStatusUpdate("mms_match_found"));

      _matchmakingFinished = true;

      TrackMatchmakingSuccessAnalytics();
    }

    /// <summary>
    /// Every reason except a user cancel gets a popup, failure analytics and an error report before
    /// returning to the main menu.
    /// </summary>
    private void HandleMatchmakerRequestFailed(FailedMatchmakingResult result)
    {
      var fcs = new FailedConnectionStruct();

      switch (result.Reason)
      {
        case FailedMatchmakingResult.Reasons.CancelledByUser:
          // Do nothing here since cancel what triggered this flow
          // and we don't need to resend additional cancel analytics events
          return;
        case FailedMatchmakingResult.Reasons.CancelledByServer:
          fcs = FailedConnectionStruct.WithPopup(
            NoMatchFoundErrorTitle,
            NoMatchFoundErrorMessage);
          break;

        case FailedMatchmakingResult.Reasons.MatchmakingDisabled:
          fcs = FailedConnectionStruct.WithPopup(
              MatchmakingDisabledErrorTitle,
              MatchmakingDisabledErrorMessage);
          break;

        case FailedMatchmakingResult.Reasons.AccountIsBanned:
          fcs = FailedConnectionStruct.WithPopup(
              MatchmakingFailedAccountBannedErrorTitle,
              MatchmakingFailedAccountBannedErrorMessage);
          break;

        case FailedMatchmakingResult.Reasons.RejectedDueToThrottling:
          fcs = FailedConnectionStruct.WithPopup(
              MatchmakingRejectedDueToThrottlingTitle,
              MatchmakingRejectedDueToThrottlingMessage);
          break;

        case FailedMatchmakingResult.Reasons.RejectedDueToInvalidShow:
          fcs = FailedConnectionStruct.WithPopup(
              MatchmakingRejectedDueToInvalidShowTitle,
              MatchmakingRejectedDueToInvalidShowMessage);
          break;

        case FailedMatchmakingResult.Reasons.AuthError:
        // Both auth reasons share the same popup.
        case FailedMatchmakingResult.Reasons.FNAuthError:
          fcs = FailedConnectionStruct.WithPopup(
              AuthErrorTitle,
              AuthErrorMessage);
          break;

        case FailedMatchmakingResult.Reasons.FNGenericError:
          fcs = FailedConnectionStruct.WithPopup(
            FnmmsGenericErrorTitle,
            FnmmsGenericErrorMessage);
          break;

        case FailedMatchmakingResult.Reasons.MSGenericNonRetryError:
          fcs = FailedConnectionStruct.WithPopup(
            MsGenericErrorTitle,
            MsGenericErrorMessage);
          break;

        case FailedMatchmakingResult.Reasons.FNNoAvailableSession:
          fcs = FailedConnectionStruct.WithPopup(
            NoAvailableSessionErrorTitle,
            NoAvailableSessionErrorMessage);
          break;

        case FailedMatchmakingResult.Reasons.FNPartyTimeout:
          fcs = FailedConnectionStruct.WithPopup(
            MemberTimeoutErrorTitle,
            MemberTimeoutErrorMessage);
          break;

        // Reasons not listed above use the default popup keys inherited from the base state.
        default:
          fcs = FailedConnectionStruct.WithPopup(
            DefaultConnectionErrorTitle,
            DefaultConnectionErrorMessage);
          break;
      }

      TrackMatchmakingFailedAnalytics(result.Reason);
      ReportMatchmakingFailedToBacktrace(result);
      BackToMainMenu(fcs);
    }

    /// <summary>
    /// Runs in a fixed order: the status broadcast, cancelling the token and the matchmaker,
    /// analytics timed with _timeElapsed (or 0 before Initialise finishes), and finally the base
    /// cancel handling.
    /// </summary>
    protected override void OnCancelMatchmaking(bool skipSplash = true, bool isError = false)
    {
      //Tell multiplay the matchmaking is cancelled before we take the local player out of the party
      //This is so that the leader will get that the party request has ended due to the matchmaking
      //completing or being cancelled
      if (_matchmakingFinished)
      {
        var status = isError ? SessionStatusUpdateEvent.Status.Error : SessionStatusUpdateEvent.Status.Cancel;
        Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(status));
      }
      else
      {
        var status = isError ? MatchmakingStatusUpdateEvent.Status.Error : MatchmakingStatusUpdateEvent.Status.Cancel;
        Broadcaster.Instance.Broadcast(new MatchmakingStatusUpdateEvent(status));
      }

      // Cancel any document requests/other async operations
      _matchCts?.Cancel();
      // Null-conditional because a cancel can come in while the region popup or the party token
      // wait is still holding up BeginMatchmaking.
      _matchmaker?.Cancel();

      var timeToFinish = _initialised ? _timeElapsed : 0f;

      if (isError)
      {
        // Cancels caused by errors carry no specific reason, so Unknown is recorded.
        MatchmakingErrorEvent.TrackEvent(timeToFinish, FailedMatchmakingResult.Reasons.Unknown);
        AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "matchmaking_error", null, true, FinalState.Failure, "unspecified_matchmaking_error");
      }
      else
      {
        MatchmakingCancelledEvent.TrackEvent(timeToFinish);
      }     

      base.OnCancelMatchmaking(skipSplash, isError);
    }

    private void TrackMatchmakingSuccessAnalytics()
    {
      Broadcaster.Instance.Broadcast(new MatchmakingStatusUpdateEvent(MatchmakingStatusUpdateEvent.Status.Success));
  
      // Reports 0 when the match finishes before Initialise has set _initialised, as the other
      // analytics methods do.
      var timeToFinish = _initialised ? _timeElapsed : 0f;
      MatchmakingSuccessEvent.TrackEvent(timeToFinish);    
    }

    private void ConnectToGame(string serverIPAddr, int serverPort, string entryToken)
    {
      Debug.Log("[StateMatchmaking] Found game on -> server IP: " + serverIPAddr + " port: " + serverPort.ToString());

      // Passes the server address, entry token, spectate flag, game state data and the local
      // player count to StateConnectToGame, which replaces this state.
      _gsm.ReplaceCurrentState(new StateConnectToGame(_gsm, serverIPAddr, serverPort, entryToken, _wantsToSpectate, _gameStateData, Singleton<GlobalGameStateClient>.Instance.NumberLocalPlayersToRequest(), false));
    }

    /// <summary>
    /// Picks the session or matchmaking error status from _matchmakingFinished, then records the
    /// reason with the elapsed time.
    /// </summary>
    private void TrackMatchmakingFailedAnalytics(FailedMatchmakingResult.Reasons reason)
    {
      if (_matchmakingFinished)
      {
        Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(SessionStatusUpdateEvent.Status.Error));
      }
      else
      {
        Broadcaster.Instance.Broadcast(new MatchmakingStatusUpdateEvent(MatchmakingStatusUpdateEvent.Status.Error));
      }
     
      var timeToFinish = _initialised ? _timeElapsed : 0f;
      MatchmakingErrorEvent.TrackEvent(timeToFinish, reason);

      if (reason != FailedMatchmakingResult.Reasons.MSGenericNonRetryError)
      {
        // we dont want to send a flow tracking event with Unspecified error here as this will attempt to complete the flow
        // and result in a doubled flow fired event with no time or failure reasons
        AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "matchmaking_error", null, true, FinalState.Failure, 
        MatchmakingFailedUtils.GetTrackingErrorReasonsFromMatchmakingReasons(reason));
      }
    }

    /// <summary>
    /// Reasons caused by the player or by policy are skipped. For the rest, the report title is
    /// "MatchmakingFailed - " plus the reason name. For example, FNGenericError without a code
    /// gives "MatchmakingFailed - FNGenericError" with the fallback attribute value.
    /// </summary>
    private void ReportMatchmakingFailedToBacktrace(FailedMatchmakingResult result)
    {
      // We don't want to send metric about customer errors, just send it for errors that can be actionable to us
      if (result.Reason == FailedMatchmakingResult.Reasons.CancelledByUser
          || result.Reason == FailedMatchmakingResult.Reasons.MatchmakingDisabled
          || result.Reason == FailedMatchmakingResult.Reasons.CancelledByServer
          || result.Reason == FailedMatchmakingResult.Reasons.AccountIsBanned
          || result.Reason == FailedMatchmakingResult.Reasons.RejectedDueToThrottling
          || result.Reason == FailedMatchmakingResult.Reasons.RejectedDueToInvalidShow
        )
      {
        return;
      }      

      // Must be cleared first because the dictionary is static and Add throws when the key from a
      // previous report is still present.
      BacktraceMMErrorMetaData.Clear();
      if (!string.IsNullOrEmpty(result.FNMMSErrorCode))
      {
        // if the error code is present on an error we received from the 
        // matchmakingservice, then report it to backtrace and include the metadata info
        BacktraceMMErrorMetaData.Add(BacktraceFNErrorAttributeKey, result.FNMMSErrorCode);
      }
      else
      {
        BacktraceMMErrorMetaData.Add(BacktraceFNErrorAttributeKey, BacktraceFNErrorAttributeDefaultValue);
      }      

      FGReporting.SendReportForFailedRequest("MatchmakingFailed - " + result.Reason.ToString(), result.Error, BacktraceMMErrorMetaData);
    }

    /// <summary>
    /// Pumps the matchmaker each frame and adds the frame's time to the analytics timer, which
    /// keeps running before the matchmaker exists.
    /// </summary>
    public override void Update(float deltaTime)
    {
      _matchmaker?.Update();
      _timeElapsed += deltaTime;
    }

    public override void FixedUpdate(float fixedDeltaTime)
    {
    }

    /// <summary>
    /// Unhooks all three handlers before Dispose so the disposed matchmaker keeps no references
    /// back to this state.
    /// </summary>
    public override void Teardown()
    {
      if (_matchmaker != null)
      {
        _matchmaker.OnMatchmakingFinished -= HandleMatchmakingFinishedCallbackReceived;
        _matchmaker.OnSucceeded -= HandleMatchmakerRequestSucceeded;
        _matchmaker.OnFailed -= HandleMatchmakerRequestFailed;
        _matchmaker.Dispose();
      }

      base.Teardown();
    }

    public override void OnDisconnect()
    {
      Debug.LogError("[StateMatchmaking] OnDisconnect called during matchmaking when we shouldn't have had a connection open!");
    }

    /// <summary>
    /// Combines the host flag with the analytics values from AnalyticsUtilsClient into one lobby
    /// event broadcast.
    /// </summary>
    private void TriggerEOSLobbyStartedMatchmakingEvent(bool isPartyHost)
    {
      Broadcaster.Instance.Broadcast(new EOSLobbyStartedMatchmakingEvent(isPartyHost,
                                                                         AnalyticsUtilsClient.GetDirectorId(),
                                                                         AnalyticsUtilsClient.GetMatchType(),
                                                                         AnalyticsUtilsClient.GetPreferredRegionId(),
                                                                         AnalyticsUtilsClient.GetSeasonId(),
                                                                         AnalyticsUtilsClient.GetMaxPlayersForMatch(),
                                                                         AnalyticsUtilsClient.GetMinPlayersForMatch(),
                                                                         AnalyticsUtilsClient.GetCurrentShowId()));
    }

    private enum MatchmakingType
    {
      Solo = 0,
      Party = 1,
    }
  }
}
