/*
 * Runs one client matchmaking attempt from authentication to a game server address. The
 * constructor starts loading a services environment in a coroutine and registers for debug
 * commands. Start requests a matchmaking auth token; on success the token and endpoint fields are
 * filled in and the base class's websocket is connected. Incoming JSON status messages move _state
 * through Waiting, Queued, SessionAssigned and Matched, and OnQueueStatusUpdated is raised when
 * counts or the estimated wait change. A Play message starts polling match status until it reports
 * Successful, which raises OnSucceeded. On every failure path shown, _state becomes Failed,
 * OnFailed is raised and the object is disposed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Catapult.Protocol;
using DateTime = System.DateTime;
using Exception = System.Exception;
using Events;
using FG.Common;
using FG.Common.AnalyticsEventTimeTracker;
using FG.Common.CatapultServices;
using BrisaRa.CatapultServices;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.ResourceManagement.ResourceProviders;
using Rennelor.Tools;
using Rennelor.Tools.Utils;

namespace BrisaRa
{

  public class FNMMSClientRemoteService : FG.Common.Network.FNMMSRemoteServiceBase, IMatchmakingWrapper
  {
    /// <summary>
    /// Prefix placed between the scheme word and the payload when _authToken is built.
    /// </summary>
    private const string AuthType = "mms-player ";
    /// <summary>
    /// Broadcast as the queued-players text once a Play message arrives.
    /// </summary>
    private const string ConnectingToServer = "Not in queue: Connecting to Server";

    private PlayerProfile _playerProfile;
    private ServicesEnvironment _servicesEnvironment;
    private IMatchmakingService _matchmakingService;
    /// <summary>
    /// One instance is reused and passed to every OnQueueStatusUpdated listener, so listeners see
    /// later changes to the same object.
    /// </summary>
    private FNMMQueueStatus _queueStatus;
    private State _state;
    private List<string> _otherPartyMembers;
    private string _regionId;
    private string _showId;
    /// <summary>
    /// Closed when a match status request goes out and reopened only by a still-waiting response;
    /// GetMatchStatusRoutine will not send the next request until it is open again.
    /// </summary>
    private bool _matchStatusPollAvailable;
    /// <summary>
    /// False while the environment loads; GetMatchStatusRoutine waits on it. It becomes true even
    /// when loading failed.
    /// </summary>
    private bool _servicesEnvironmentRequestCompleted;
    /// <summary>
    /// One-shot flags so the player-count broadcast and the actor-connected analytics event each
    /// fire at most once per instance.
    /// </summary>
    private bool _matchPlayerCountBroadcasted;
    private bool _matchActorConnectedBroadcasted;
    private EventSystem.Handle? _debugCommandEventHandle;
    /// <summary>
    /// Reused event object; only its status is changed before each broadcast.
    /// </summary>
    private OnServerStatusUpdate _onServerStatusUpdate = new OnServerStatusUpdate(string.Empty);
    private DebugFNMMSPlayersQueuingUpdate _debugFNMMSPlayersQueuingUpdate = default;
    public event Action<SuccessfulMatchmakingResult> OnSucceeded;
    public event Action<FailedMatchmakingResult> OnFailed;
    public event Action<FNMMQueueStatus> OnQueueStatusUpdated;
    public event Action OnMatchmakingFinished;

    public class FNMMQueueStatus
    {
      public int ConnectedPartyMembers;
      public int TotalPartyMembers;
      public double EstimatedWaitSec;
    }

    public enum State
    {
      Connecting,
      Waiting,
      Queued,
      SessionAssigned,
      Matched,
      Successful,
      Failed
    }

    public FNMMSClientRemoteService(
        List<string> otherPartyMembers,
        string regionId,
        string showId)
    {
      _matchmakingService = CatapultServices.CatapultServices.Instance.MatchmakingService;

      _otherPartyMembers = otherPartyMembers;
      _regionId = regionId;
      _showId = showId;

      _matchStatusPollAvailable = true;
      _playerProfile = Singleton<GlobalGameStateClient>.Instance.PlayerProfile;
      // The -1 values can never match real counts or waits, so the first Waiting or Queued payload
      // always raises OnQueueStatusUpdated.
      _queueStatus = new FNMMQueueStatus
      {
        ConnectedPartyMembers = -1,
        EstimatedWaitSec = -1,
        TotalPartyMembers = -1
      };

      // The coroutine's subscription is kept in _subscriptions with the other subscriptions of
      // this instance.
      IDisposable load_sub = Observable.FromCoroutine(_ => LoadServicesEnvironmentRoutine()).Subscribe();
      _subscriptions.Add(load_sub);
      // The handle is stored so that Dispose can deregister it exactly once.
      _debugCommandEventHandle = Broadcaster.Instance.Register<DebugFNMMSCommand>(OnFNNMSCommandReceived);
    }

    System.Collections.IEnumerator LoadServicesEnvironmentRoutine()
    {
      // The load runs only once; if an environment is already present, the routine just marks the
      // request complete.
      if (_servicesEnvironment == null)
      {
        _servicesEnvironmentRequestCompleted = false;
        // Which environment is loaded comes from the player's matchmaking server setting.
        ClientServicesEnvironmentLoader loader = new ClientServicesEnvironmentLoader(_playerProfile.serverSettings.MatchmakingEnv);
        ResourceRequest request = loader.LoadAsync();
        // Waits frame by frame until the request has finished.
        while (!request.isDone)
        {
          yield return null;
        }

        _servicesEnvironment = request.asset as ServicesEnvironment;

        // A missing asset, or one that is not a ServicesEnvironment, leaves the field null; the
        // attempt then fails with EnvironmentNotLoaded and is cancelled.
        if (_servicesEnvironment == null)
        {
          InvokeFailedEvent(MatchmakingFailedReason.EnvironmentNotLoaded);
          Cancel();
        }
      }

      // Set on both the success and the failure path, so anything waiting on this flag resumes
      // either way.
      _servicesEnvironmentRequestCompleted = true;
    }

    void OnFNNMSCommandReceived(DebugFNMMSCommand ev)
    {
      // Empty or null commands are ignored; any other command is wrapped in an ExecDto, serialized
      // to JSON and sent over the websocket.
      if (!string.IsNullOrEmpty(ev.command))
      {
        Network.Matchmaking.Messages.ExecDto queue_message = new Network.Matchmaking.Messages.ExecDto(ev.command);
        _websocketClient.SendMessage(JsonConvert.SerializeObject(queue_message));
      }
    }

    public void Start(bool crossplayEnabled, string matchmackingEntryCode, string matchmakingEnvironmentProfile, CancellationToken token = default(CancellationToken))
    {
      List<string> shows = new List<string> { _showId };
      // The request covers a single show and the other party members; the result goes to
      // OnAuthenticationSucceeded and any error goes to OnAuthenticationFailed.
      var subscription = _matchmakingService.GetPlayerMatchmakingAuthToken(crossplayEnabled, _regionId, shows, matchmackingEntryCode, matchmakingEnvironmentProfile, _otherPartyMembers)
          .Subscribe(OnAuthenticationSucceeded, OnAuthenticationFailed);

      _subscriptions.Add(subscription);
    }

    void OnAuthenticationSucceeded(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> result)
    {
      Broadcaster.Instance.Broadcast(new MatchmakingMetadataReceived(result.Body.MetaDataToken));
      AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "mm_auth_token_received", "falling_connecting_to_mm");
      _state = State.Connecting;
      // The header is the scheme word, a space, AuthType directly followed by the payload, a space
      // and the signature; payload "P" and signature "S" give "<scheme> mms-player P S".
      _authToken = $"Epic-Signed {AuthType}{result.Body.Payload} {result.Body.Signature}";
      _mmsEndpoint = result.Body.ConnectionString;

      // The payload is base64-encoded UTF-8 JSON. It is decoded here only to fill the debug event
      // and the log line.
      byte[] base64EncodedBytes = Convert.FromBase64String(result.Body.Payload);
      string serializedData = Encoding.UTF8.GetString(base64EncodedBytes);
      FGDebug.DebugFNMMSTokenPayload tokenPayload = JsonConvert.DeserializeObject<FGDebug.DebugFNMMSTokenPayload>(serializedData);

      string debugFNMMSAuthTokenPayload = JsonConvert.SerializeObject(tokenPayload, Newtonsoft.Json.Formatting.Indented);
      string preferredSubRegion = string.Empty;
      string subRegions = string.Empty;
      string[] subregionArray = null;

      tokenPayload.Attributes.TryGetValue("player.preferredSubregion", out preferredSubRegion);
      tokenPayload.Attributes.TryGetValue("player.subregions", out subRegions);

      // The subregions attribute is comma-separated, so "a,b" becomes ["a","b"]; if it is empty,
      // subregionArray stays null.
      if (subRegions.IsNullOrEmpty() == false)
        subregionArray = subRegions.Split(',');

      DebugFNMMSAuthTokenReceived debugEvent = new DebugFNMMSAuthTokenReceived()
      {
        accountID = tokenPayload.PlayerId,
        bucketID = tokenPayload.BucketId,
        partyPlayerIDs = tokenPayload.PartyPlayerIds.ToArray(),
        preferredSubRegion = preferredSubRegion,
        subRegions = subregionArray,
      };

      Broadcaster.Instance.Broadcast(debugEvent);

      Debug.Log($"[FNMMSClientRemoteService] Auth token payload: \n{debugFNMMSAuthTokenPayload}");

      // The connection is opened only after the auth token and endpoint fields above have been
      // set.
      ConnectToWebsocket();
    }

    void OnAuthenticationFailed(Exception ex)
    {
      // ex?.Message lets a null exception through as a null message, so the wrapped exception then
      // carries only its fixed prefix.
      MatchmakingAuthTokenRetrievalFailureException failureException = new MatchmakingAuthTokenRetrievalFailureException(ex?.Message);
      InvokeFailedEvent(MatchmakingFailedUtils.FindMatchmakingFailedReasonFromError(failureException), failureException);
      Cancel();
    }

    protected override void OnConnectionSucceeded(Unit u)
    {
      // The base handling runs before the analytics event is recorded.
      base.OnConnectionSucceeded(u);
      AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "mm_connected", "falling_connecting_to_mm");
    }

    protected override void OnConnectionFailed(Exception ex)
    {
      InvokeFailedEvent(MatchmakingFailedUtils.FindMatchmakingFailedReasonFromError(ex), ex);
      Cancel();
    }

    protected override void OnMessageReceivedFailed(Exception e)
    {
      InvokeFailedEvent(MatchmakingFailedUtils.FindMatchmakingFailedReasonFromError(e), e);
      Cancel();
    }

    protected override System.Collections.IEnumerator WaitForDisconnectReasonRoutine()
    {
      float timePassed = 0f;

      // The loop waits up to about five seconds of frame time for the disconnect reason, and
      // leaves early once a Play message has set State.Matched.
      while (timePassed <= 5f)
      {
        timePassed += Time.deltaTime;
        if (_state == State.Matched)
        {
          //We receive a "Play" message which means we need to connect to the GS. We don't need to wait for anything anymore
          Debug.Log($"[FNMMSClientRemoteService] We no longer need to wait since we received the Play message");
          break;
        }
        yield return null;
      }

      //if we timeout without receiving the disconnect reason dispose the whole MMS
      if (timePassed >= 5f)
      {
        Debug.Log($"[FNMMSClientRemoteService] We didn't receive the message that triggered the remote disconnection so we Dispose the matchmaker to prevent the player from falling forever");
        Cancel();
      }
    }

    protected override void ProcessMessageReceived(string jsonMessage)
    {
      // The JSON is parsed once as a StatusDto to read Name and Payload.State, then parsed again
      // into the specific DTO for that message.
      Network.Matchmaking.Messages.StatusDto statusDto = JsonConvert.DeserializeObject<Network.Matchmaking.Messages.StatusDto>(jsonMessage);
      Debug.Log($"[FNMMSClientRemoteService] Message received: {JsonConvert.SerializeObject(statusDto, Newtonsoft.Json.Formatting.Indented)}");
      switch (statusDto.Name)
      {
        case "Play":
          UpdateQueuedPlayers(ConnectingToServer);
          Network.Matchmaking.Messages.PlayDto playDto = JsonConvert.DeserializeObject<Network.Matchmaking.Messages.PlayDto>(jsonMessage);
          // _state must become Matched before HandlePlayMessage runs, because the polling loop it
          // starts keeps running only while the state is Matched.
          _state = State.Matched;
          HandlePlayMessage(playDto);
          break;
        case "StatusUpdate":
          if (statusDto.Payload != null)
          {
            if (statusDto.Payload.State == "SessionAssignment")
            {
              // The session assignment DTO is parsed, but only the state change is used.
              Network.Matchmaking.Messages.SessionAssignmentDto sessionAssignmentDto = JsonConvert.DeserializeObject<Network.Matchmaking.Messages.SessionAssignmentDto>(jsonMessage);
              _state = State.SessionAssigned;
            }
            else if (statusDto.Payload.State == "Queued")
            {
              Network.Matchmaking.Messages.QueuedDto status = JsonConvert.DeserializeObject<Network.Matchmaking.Messages.QueuedDto>(jsonMessage);
              HandleQueuedMessage(status);
            }
            else if (statusDto.Payload.State == "Waiting")
            {
              Network.Matchmaking.Messages.WaitingDto waitingStatus = JsonConvert.DeserializeObject<Network.Matchmaking.Messages.WaitingDto>(jsonMessage);
              HandleWaitingMessage(waitingStatus);
            }
            else
            {
              Debug.LogWarningFormat("Received Message of type {0} but it was ignored.", statusDto.Payload.State);
            }

            // This runs for every state, recognised or not; blank text is skipped inside
            // UpdateQueuedPlayers.
            UpdateQueuedPlayers(statusDto.Payload.QueuedPlayers);
          }

          break;
        case "Error":
          UpdateQueuedPlayers("Error");
          FG.Common.Network.Matchmaking.Messages.ErrorMessageDto errorMessage = JsonConvert.DeserializeObject<FG.Common.Network.Matchmaking.Messages.ErrorMessageDto>(jsonMessage);
          // The server's error is reported first, then the attempt is cancelled.
          InvokeFailedFNEvent(errorMessage);
          Cancel();
          break;
        default:
          Debug.LogWarningFormat("Received Message of type {0} but it was ignored.", statusDto.Name);
          break;
      }
    }

    private void HandleQueuedMessage(Network.Matchmaking.Messages.QueuedDto queued)
    {
      // With a null payload, no event or analytics is raised, but the state still becomes Queued
      // below.
      if (queued?.Payload != null)
      {
        // Listeners are notified only when the estimate changes; for example, 30 followed by 30
        // raises one event.
        if (queued.Payload.EstimatedWaitSec != _queueStatus.EstimatedWaitSec)
        {
          _queueStatus.EstimatedWaitSec = queued.Payload.EstimatedWaitSec;
          OnQueueStatusUpdated?.Invoke(_queueStatus);
        }
        // The analytics event marks the first entry into the queue; repeated Queued messages do
        // not record it again.
        if (_state != State.Queued)
        {
          AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "mm_queue_entered", "falling_connecting_to_mm");
        }
        Broadcaster.Instance.Broadcast(new DebugFNMMSMatchmakeQueued());
      }
      _state = State.Queued;
    }

    void UpdateQueuedPlayers(string queuedPlayers)
    {
      // Blank text is ignored, so the last broadcast value stays in place.
      if (!string.IsNullOrWhiteSpace(queuedPlayers))
      {
        _debugFNMMSPlayersQueuingUpdate.playersQueuing = queuedPlayers;
        Broadcaster.Instance.Broadcast(_debugFNMMSPlayersQueuingUpdate);
      }
    }

    private void HandleWaitingMessage(Network.Matchmaking.Messages.WaitingDto waiting)
    {
      if (waiting != null && waiting.Payload != null)
      {
        // A change in either the connected count or the total count raises one update carrying
        // both new values.
        if (waiting.Payload.ConnectedPlayers != _queueStatus.ConnectedPartyMembers || waiting.Payload.TotalPlayers != _queueStatus.TotalPartyMembers)
        {
          _queueStatus.ConnectedPartyMembers = waiting.Payload.ConnectedPlayers;
          _queueStatus.TotalPartyMembers = waiting.Payload.TotalPlayers;
          OnQueueStatusUpdated?.Invoke(_queueStatus);
        }
      }
      _state = State.Waiting;
    }

    private void HandlePlayMessage(Network.Matchmaking.Messages.PlayDto play)
    {
      // Listeners learn that matchmaking finished before match status polling begins.
      OnMatchmakingFinished?.Invoke();
      AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "mm_match_made", "falling_match_found");
      IDisposable load_sub = Observable.FromCoroutine(_ => GetMatchStatusRoutine(play)).Subscribe();
      _subscriptions.Add(load_sub);
    }

    private System.Collections.IEnumerator GetMatchStatusRoutine(Network.Matchmaking.Messages.PlayDto play)
    {
      // Polling waits for the environment because the polling interval is read from it.
      while (_servicesEnvironmentRequestCompleted == false)
      {
        yield return null;
      }

      WaitForSeconds frequency = CoroutineUtils.WaitForSeconds.Get((float)_servicesEnvironment.MatchStatusPollingFrequencySeconds);

      // Each pass sends one request, closes the gate, waits one interval, then waits for a
      // response to reopen the gate. The loop ends when a response moves the state to Successful
      // or Failed, and the object is then disposed.
      while (_state == State.Matched)
      {
        var matchStatus = _matchmakingService
        .GetMatchStatus(play.Payload.SessionId)
        .Subscribe(OnMatchStatusSucceeded, OnMatchStatusFailed);

        _matchStatusPollAvailable = false;
        _subscriptions.Add(matchStatus);
        yield return frequency;

        yield return CoroutineUtils.WaitUntil(() => _matchStatusPollAvailable);
      }
      Dispose();
      yield return null;
    }

    private void OnMatchStatusSucceeded(Result<FallGuys.Match.Protocol.Client.MatchStatus.MatchStatusDto> result)
    {
      if (_matchPlayerCountBroadcasted == false)
      {
        _matchPlayerCountBroadcasted = true;
        Broadcaster.Instance.Broadcast(new OnMatchStatusUpdate("mms_match_found_player_count", result.Body.PlayerCount));
      }

      if (_matchActorConnectedBroadcasted == false)
      {
        _matchActorConnectedBroadcasted = true;
        AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "match_actor_connected", "falling_waiting_for_a_server");
      }

      FallGuys.Match.Protocol.Client.MatchStatus.MatchStatus status = result.Body.MatchStatus;
      // Status values 0 and 1 count as still waiting and reopen the poll gate. Any other value
      // except Successful leaves the gate closed, so the loop keeps waiting.
      if ((int)status <= 1)
      {
        _onServerStatusUpdate.status = "mms_waiting_server";
        Broadcaster.Instance.Broadcast(_onServerStatusUpdate);
        _matchStatusPollAvailable = true;
      }
      else if (status == FallGuys.Match.Protocol.Client.MatchStatus.MatchStatus.Successful)
      {
        // Leaving State.Matched ends the polling loop at its next check.
        _state = State.Successful;
        SuccessfulMatchmakingResult successfulResult = new SuccessfulMatchmakingResult
        {
          ServerIp = result.Body.IpAddress,
          ServerPort = result.Body.Port,
          EntryToken = result.Body.GameServerToken
        };
        AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "game_server_ip_received", "falling_connecting_to_server");
        _onServerStatusUpdate.status = "mms_connecting_server";
        Broadcaster.Instance.Broadcast(_onServerStatusUpdate);
        OnSucceeded?.Invoke(successfulResult);
        Dispose();
      }
    }

    private void OnMatchStatusFailed(Exception e)
    {
      // Setting Failed also stops the polling loop from sending more requests.
      _state = State.Failed;
      FailedMatchmakingResult.Reasons reason = MatchmakingFailedUtils.GetReasonsForMSFailure(e);
      FailedMatchmakingResult failedResult = new FailedMatchmakingResult(reason, e);
      AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "match_actor_error", null, true, FinalState.Error, "match_status_request_failed");
      OnFailed?.Invoke(failedResult);
      Dispose();
    }

    private void InvokeFailedFNEvent(FG.Common.Network.Matchmaking.Messages.ErrorMessageDto errorMessage)
    {
      _state = State.Failed;
      FailedMatchmakingResult.Reasons reason = MatchmakingFailedUtils.GetReasonsForFNFailure(errorMessage);
      string errorMessageText = string.Empty;
      // The reason text is used only when it is present. Otherwise the empty string becomes both
      // the exception message and the error text.
      if (errorMessage != null && errorMessage.Payload != null && !errorMessage.Payload.Reason.IsNullOrEmpty())
      {
        errorMessageText = errorMessage.Payload.Reason;
      }
      GDbg.DebugLog($"[FNMMSClientRemoteService] ErrorMessage received, ErrorCode: {errorMessage?.Payload?.Code}");
      Exception e = new Exception(errorMessageText);
      // The reason text is passed as the third argument, which FailedMatchmakingResult stores as
      // FNMMSErrorCode.
      FailedMatchmakingResult failedResult = new FailedMatchmakingResult(reason, e, errorMessageText);
      OnFailed?.Invoke(failedResult);
    }

    private void InvokeFailedEvent(MatchmakingFailedReason catapultReason, Exception error = null)
    {
      _state = State.Failed;
      // The service-level reason is mapped to a FailedMatchmakingResult reason; error may be null.
      FailedMatchmakingResult.Reasons reason = MatchmakingFailedUtils.GetReasonForFailure(catapultReason);
      FailedMatchmakingResult failedResult = new FailedMatchmakingResult(reason, error);
      OnFailed?.Invoke(failedResult);
    }

    public void Update()
    {
    }

    public void Cancel()
    {
      Dispose();
    }

    /// <summary>
    /// The base class disposes first. The handle is then cleared so that a later Dispose call does
    /// not deregister it again.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      if (_debugCommandEventHandle.HasValue)
      {
        Broadcaster.Instance.Deregister(_debugCommandEventHandle);
        _debugCommandEventHandle = null;
      }
    }

    protected override void ProcessError(Exception e)
    {
      // Errors are reported the same way as a failed connection: mapped to a reason, raised
      // through OnFailed, then the attempt is cancelled.
      InvokeFailedEvent(MatchmakingFailedUtils.FindMatchmakingFailedReasonFromError(e), e);
      Cancel();
    }
  }
}
