/*
 * Keeps the client's cached copy of a single lobby in step with the server. Host and participant
 * commands are checked against the current state and sent as requests, and their successful
 * results are folded into the cache by UpdateLobbyCache or HandleJoinedLobby. Pushed notifications
 * are filtered by lobby id and by sequence number before they patch the cache in place. A polling
 * coroutine, started on the first successful join, re-fetches the lobby whenever no server update
 * has been seen for the configured interval. CheckToClearLobbyState is the only place that sets
 * Lobby back to null: it stops polling, records the leave reason and broadcasts it. Other systems
 * learn about every change only through events broadcast on the global broadcaster.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Catapult;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Network.RemoteServices;
using Catapult.Network.Time;
using Catapult.Protocol;
using Catapult.Protocol.Headers;
using FG.Common;
using FG.Common.AnalyticsEventTimeTracker;
using FG.Common.CMS;
using FG.Common.Fraggle;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.ClearLobby;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using FallGuys.Lobby.Protocol.Client.GetLobby;
using FallGuys.Lobby.Protocol.Client.JoinLobby;
using FallGuys.Lobby.Protocol.Client.KickMember;
using FallGuys.Lobby.Protocol.Client.LeaveLobby;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Matchmaking;
using FallGuys.Lobby.Protocol.Client.Notifications;
using FallGuys.Lobby.Protocol.Client.SelectShows;
using FallGuys.Lobby.Protocol.Client.UnlockLobby;
using BrisaRa;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;
using Unit = UniRx.Unit;

namespace BrisaRa.CatapultServices
{
  public class LobbyService : BaseConnectionRemoteService, ILobbyService
  {
    /// <summary>
    /// Consecutive unhandled poll failures that are tolerated. HandlePollForLobbyStateFailed leaves
    /// only when the counter exceeds this value, so the third unhandled failure in a row triggers
    /// LeaveLobby.
    /// </summary>
    private const int MaxSequentialFailedLobbyUpdates = 2;

    /// <summary>
    /// Set just before a create request is sent and cleared by DoOnTerminate, so it covers the
    /// request's whole lifetime, including errors. Through IsInLobbyOrWaitingToCreateOrJoin it
    /// blocks a second create or join from starting meanwhile.
    /// </summary>
    public bool IsCreatePartyRequestActive { get; private set; } = false;
    public bool IsJoinPartyRequestActive { get; private set; } = false;
    public bool IsLobbyHost { get; private set; } = false;
    public bool IsDebugLobby { get; private set; } = false;
    /// <summary>
    /// Starts true because no leave has happened yet. CheckToClearLobbyState sets it false together
    /// with ReasonLeftLastLobby, and only MarkReasonLeftLastLobbyHandled sets it back to true.
    /// </summary>
    public bool HandledReasonLeftLastLobby { get; private set; } = true;

    private readonly IPlayerProfileService _playerProfileService;
    private Catapult.Network.Time.ITimeRemoteService _timeService;
    private FG.Common.CMS.ShowsData _showsData;

    /// <summary>
    /// Null means not in a lobby. Each successful full update replaces it wholesale, while
    /// notification handlers change its fields and member list in place.
    /// </summary>
    public FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto Lobby { get; private set; }
    public bool IsInLobby { get => Lobby != null; }
    public bool IsInLobbyOrWaitingToCreateOrJoin { get => IsInLobby || IsCreatePartyRequestActive || IsJoinPartyRequestActive; }
    public FG.Common.LeaveLobbyReason? ReasonLeftLastLobby { get; private set; }


    /// <summary>
    /// The member whose Id matches the gateway account id, found on each cache update.
    /// HandleMemberKickedNotification uses it to tell whether this client was the one kicked.
    /// Leaving the lobby does not reset it.
    /// </summary>
    private LobbyMemberDto _localPlayer;

    /// <summary>
    /// Null when no poll routine is running. HandleJoinedLobby starts one only when this is null,
    /// and CheckToClearLobbyState stops it and nulls it, so at most one poll runs at a time.
    /// </summary>
    private UnityEngine.Coroutine _pollToCheckForStartedEpisodeCoroutine = null;

    private FG.Common.UGCTemplateManager _ugcTemplateManager = new FG.Common.UGCTemplateManager();
    private bool ShouldPollToCheckIfEpisodeStarted
    {
      // Polling pauses once the state reaches EpisodeInProgress or any later enum value. It also
      // pauses while requests can't be sent.
      get { return IsInLobby && CanSendRequests && Lobby.State < LobbyState.EpisodeInProgress; }
    }

    /// <summary>
    /// Id of the next notification expected. HandleJoinedLobby sets it to 1, each full update sets
    /// it to LatestNotificationId + 1, each accepted notification moves it past that notification,
    /// and it becomes -1 after leaving.
    /// </summary>
    private int _nextNotificationId = 0;
    /// <summary>
    /// Server time of the last update that was seen. MinValue makes the poll routine fetch at its
    /// next check, which is how a gap in notification ids forces a refresh.
    /// </summary>
    private DateTime _lastServerUpdateDateTime = DateTime.MinValue;
    private int _numSequentialFailedLobbyUpdates = 0;

    /// <summary>
    /// Entry token of the last episode dispatched. Repeated notifications or polls that carry the
    /// same episode therefore don't run DispatchEpisodeStartingEvent a second time.
    /// </summary>
    private string _lastServerEntryToken;

    #region Setup / Lifecycle
    /// <summary>
    /// Subscriptions last as long as the service, so every handler must check for itself that the
    /// message belongs to the lobby currently cached.
    /// </summary>
    public LobbyService(IPlayerProfileService playerProfileService) : base()
    {
      _playerProfileService = playerProfileService;

      //Setup the message handlers
      OnIncomingMessage<Message<MemberJoinedNotificationDto>>()
        .Subscribe(HandleMemberJoinedNotification);

      OnIncomingMessage<Message<MemberLeftNotificationDto>>()
        .Subscribe(HandleMemberLeftNotification);

      OnIncomingMessage<Message<MemberKickedNotificationDto>>()
        .Subscribe(HandleMemberKickedNotification);

      OnIncomingMessage<Message<ShowsSelectedNotificationDto>>()
        .Subscribe(HandleShowSelectionChangedNotification);

      OnIncomingMessage<Message<MatchmakingFailedNotificationDto>>()
        .Subscribe(HandleMatchmakingFailedNotification);

      OnIncomingMessage<Message<EpisodeStartingNotificationDto>>()
        .Subscribe(HandleEpisodeStartingNotification);

      OnIncomingMessage<Message<LobbyClearedNotificationDto>>()
        .Subscribe(HandleLobbyClearedNotification);

      OnIncomingMessage<Message<LobbyClosedNotificationDto>>()
        .Subscribe(HandleLobbyClosedNotification);

      // An explicit cast, so it throws InvalidCastException if the broadcaster instance is of some
      // other type.
      Events.EventSystem eventSystem = (Events.EventSystem)Events.Broadcaster.Instance;
      eventSystem.Register<OnMainMenuDisplayed>(OnMainMenuDisplayed);
    }

    /// <summary>
    /// Resolves the time service lazily; UpdateLastServerUpdateDateTime and the poll routine both
    /// need it, so Load must run before any lobby request. It then drops any lobby left over from
    /// before this login and completes at once.
    /// </summary>
    public IObservable<Unit> Load()
    {
      if (_timeService == null)
      {
        _timeService = CatapultServices.Instance.TimeService;
      }

      // Leaving is only local here; no leave request is sent to the server.
      CheckToClearLobbyState(FG.Common.LeaveLobbyReason.LoggingInToCatapult);

      return Observable.ReturnUnit();
    }

    public override void OnDisconnected()
    {
      base.OnDisconnected();

      // Only the local state is dropped; nothing is sent to the server.
      CheckToClearLobbyState(FG.Common.LeaveLobbyReason.DisconnectedFromCatapult);
    }
    #endregion

    #region ILobbyService impl
    /// <summary>
    /// Rejected with an erroring observable if a lobby exists or a create or join is still pending.
    /// On success, HandleJoinedLobby caches the lobby as host. The active flag is cleared on both
    /// completion and error.
    /// </summary>
    public IObservable<Result<LobbyDto>> HostCreateLobby(LobbyType type, string showId, List<QosResultDto> qosResultsDtos, string regionIdOverride, bool crossplayEnabled, string matchmakingEnvironmentProfile, bool useGuid, string ugcAuthToken = null)
    {
      var validationError = ValidateCanCreateOrJoinLobby<Result<LobbyDto>>("Create");
      if (validationError != null)
      {
        return validationError;
      }

      if (_showsData == null)
      {
        _showsData = ((FG.Common.CMS.FallGuysCMSCommonData)FG.Common.CMS.CMSLoader.Instance.CMSData).Shows;
      }

      IsCreatePartyRequestActive = true;
      var createLobbyCommand = LobbyServiceCommandFactory.GetCreateLobbyCommandInstance(type, showId, qosResultsDtos, regionIdOverride, crossplayEnabled, matchmakingEnvironmentProfile, useGuid, ugcAuthToken);
      return SendRequest<CreateLobbyCommand, LobbyDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, createLobbyCommand.ToMessage())
        .Do(result => HandleJoinedLobby(result, true))
        .DoOnTerminate(HandleCreateLobbyRequestFinished);
    }

    private void HandleCreateLobbyRequestFinished()
    {
      IsCreatePartyRequestActive = false;
    }

    /// <summary>
    /// Only requires being in a lobby. Whether the caller is the host is left to the server. The
    /// returned lobby is merged with reason None.
    /// </summary>
    public IObservable<Result<LobbyDto>> HostKickMember(string memberId)
    {
      var validationError = ValidateInLobby<Result<LobbyDto>>("HostKickMember");
      if (validationError != null)
      {
        return validationError;
      }

      var kickMemberCommand = LobbyServiceCommandFactory.GetKickMemberCommandInstance(Lobby.Id, memberId);
      return SendRequest<KickMemberCommand, LobbyDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, kickMemberCommand.ToMessage())
        .Do(result => UpdateLobbyCache(result, LobbyUpdatedReason.None));
    }

    /// <summary>
    /// On success the returned lobby replaces the cache, and an update event fires if its state or
    /// notification id differ from before.
    /// </summary>
    public IObservable<Result<LobbyDto>> HostClearLobby()
    {
      var validationError = ValidateInLobby<Result<LobbyDto>>("HostClearLobby");
      if (validationError != null)
      {
        return validationError;
      }

      var clearLobbyCommand = LobbyServiceCommandFactory.GetClearLobbyCommandInstance(Lobby.Id);
      return SendRequest<ClearLobbyCommand, LobbyDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, clearLobbyCommand.ToMessage())
        .Do(result => UpdateLobbyCache(result, LobbyUpdatedReason.LobbyCleared));
    }

    /// <summary>
    /// A null showIds is passed to the factory unchanged. The returned lobby updates the cache with
    /// reason MatchmakingStarted.
    /// </summary>
    public IObservable<Result<LobbyDto>> HostStartMatchmaking(List<string> showIds = null)
    {
      var validationError = ValidateInLobby<Result<LobbyDto>>("StartMatchmaking");
      if (validationError != null)
      {
        return validationError;
      }

      var startMatchmakingCommand = LobbyServiceCommandFactory.GetStartMatchmakingCommandInstance(Lobby.Id, showIds);
      return SendRequest<StartMatchmakingCommand, LobbyDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, startMatchmakingCommand.ToMessage())
        .Do(result => UpdateLobbyCache(result, LobbyUpdatedReason.MatchmakingStarted));
    }

    public IObservable<Result<LobbyDto>> HostUnlockLobby()
    {
      var validationError = ValidateInLobby<Result<LobbyDto>>("UnlockLobby");
      if (validationError != null)
      {
        return validationError;
      }

      var unlockLobbyCommand = LobbyServiceCommandFactory.GetUnlockLobbyCommandInstance(Lobby.Id);
      return SendRequest<UnlockLobbyCommand, LobbyDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, unlockLobbyCommand.ToMessage())
        .Do(result => UpdateLobbyCache(result, LobbyUpdatedReason.LobbyUnlocked));
    }

    /// <summary>
    /// The whole cached Lobby goes to the factory along with the optional overrides, so the command
    /// is built from the state held at the moment of the call.
    /// </summary>
    public IObservable<Result<LobbyDto>> HostChangeSelectedShows(List<string> selectedShowIds, string ugcAuthToken = null, int? minParticipants = null, int? maxParticipants = null, int? numBots = null)
    {
      var validationError = ValidateInLobby<Result<LobbyDto>>("SelectedShows");
      if (validationError != null)
      {
        return validationError;
      }

      var selectNextShowCommand = LobbyServiceCommandFactory.GetSelectNextShowCommandInstance(selectedShowIds, Lobby, ugcAuthToken, minParticipants, maxParticipants, numBots);
      return SendRequest<SelectNextShowCommand, LobbyDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, selectNextShowCommand.ToMessage())
        .Do(result => UpdateLobbyCache(result, LobbyUpdatedReason.ShowsSelected));
    }

    /// <summary>
    /// Uses the same guard and active-flag pattern as HostCreateLobby. A successful join is cached
    /// with the host flag set to false.
    /// </summary>
    public IObservable<Result<LobbyDto>> ParticipantJoinLobby(string entryCode, bool crossplayEnabled, bool isAutoRejoin = false)
    {
      var validationError = ValidateCanCreateOrJoinLobby<Result<LobbyDto>>("Join");
      if (validationError != null)
      {
        return validationError;
      }

      IsJoinPartyRequestActive = true;
      var joinLobbyCommand = LobbyServiceCommandFactory.GetJoinLobbyCommandInstance(entryCode, crossplayEnabled, isAutoRejoin);
      return SendRequest<JoinLobbyCommand, LobbyDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, joinLobbyCommand.ToMessage())
        .Do(result => HandleJoinedLobby(result, false))
        .DoOnTerminate(HandleJoinLobbyRequestFinished);
    }

    private void HandleJoinLobbyRequestFinished()
    {
      IsJoinPartyRequestActive = false;
    }

    /// <summary>
    /// Only queries the lobby and never touches the cache. Callers merge the result themselves
    /// through UpdateLobbyCache.
    /// </summary>
    private IObservable<Result<LobbyDto>> GetLobby()
    {
      var validationError = ValidateInLobby<Result<LobbyDto>>("Get");
      if (validationError != null)
      {
        return validationError;
      }

      var lobbyQuery = LobbyServiceCommandFactory.GetLobbyQueryInstance(Lobby.Id);
      return SendRequest<GetLobbyQuery, LobbyDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, lobbyQuery.ToMessage());
    }

    /// <summary>
    /// Changes only the local state, back to Populating. It is skipped if a newer episode or
    /// matchmaking has already been recorded, so later server state is not overwritten.
    /// </summary>
    public void OnEpisodeFinished()
    {
      if (!IsInLobby)
      {
        return;
      }

      if (Lobby.Episode != null || Lobby.State == LobbyState.Matchmaking)
      { 
        Debug.LogWarning("[LobbyService] The next episode has already started or matchmaking for it has begun, not resetting state");
        return;
      }

      Lobby.State = LobbyState.Populating;
    }

    public IObservable<Result> LeaveLobby(LeaveLobbyReason reason)
    {
      var validationError = ValidateInLobby<Result>("Leave");
      if (validationError != null)
      {
        return validationError;
      }

      // Built before the state is cleared, because CheckToClearLobbyState sets Lobby to null.
      var leaveLobbyCommand = LobbyServiceCommandFactory.GetLeaveLobbyCommandInstance(Lobby.Id);

      // Local state is cleared straight away, whatever the outcome of the leave request that
      // follows.
      CheckToClearLobbyState(reason);
      return SendRequest<LeaveLobbyCommand>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, leaveLobbyCommand.ToMessage());
    }
    #endregion

    #region Notification helpers
    /// <summary>
    /// Applies the member to the cache whether or not the sequence check accepted the notification,
    /// and always broadcasts MemberJoined.
    /// </summary>
    private void HandleMemberJoinedNotification(Message<MemberJoinedNotificationDto> message)
    {
      var notification = message.Body;
      if (!IsNotificationForCurrentLobby(notification.LobbyId, "MemberJoined"))
      {
        return;
      }

      OnNotificationReceivedFromServer(notification.NotificationId, message);

      // Add the player name to the name cache dictionary
      if (PlatformServices.Current != null && PlatformServices.Current.PlayerDetailsService != null)
      {
        PlatformServices.Current.PlayerDetailsService.AddOrUpdatePlayer(
          PlayerDetailsService.NameSource.PrivateLobby, 
          notification.Member.PlatformId,
          notification.Member.ExternalAccountName, 
          notification.Member.InternalAccountName.PlayerName,
          false,
          null);
      }

      // A negative index means the member is absent. A repeated join replaces the existing entry,
      // so the same member never appears twice.
      int memberIndex = Lobby.GetMemberIndex(notification.Member.Id);
      if (memberIndex >= 0)
      {
        //member was already in lobby, so just update him/her
        Lobby.Members[memberIndex] = notification.Member;
      }
      else
      {
        // The list may arrive null from the server and is created with room for MaxSize members.
        if (Lobby.Members == null)
        {
          Lobby.Members = new List<LobbyMemberDto>(Lobby.MaxSize);
        }

        Lobby.Members.Add(notification.Member);
      }

      var lobbyUpdated = new PrivateLobbyUpdatedEvent()
      {
        UpdateReason = LobbyUpdatedReason.MemberJoined,
        AffectedMemberId = notification.Member.Id
      };
      Events.Broadcaster.Instance.Broadcast(lobbyUpdated);
    }

    private void HandleMemberLeftNotification(Message<MemberLeftNotificationDto> message)
    {
      var notification = message.Body;
      if (!IsNotificationForCurrentLobby(notification.LobbyId, "MemberLeft"))
      {
        return;
      }

      OnNotificationReceivedFromServer(notification.NotificationId, message);
      RemoveMemberFromLobby(notification.MemberId, LobbyUpdatedReason.MemberLeft);
    }

    /// <summary>
    /// An unknown member id only logs a warning and returns, and no update event is broadcast.
    /// </summary>
    private void RemoveMemberFromLobby(string memberId, LobbyUpdatedReason updateReason)
    {
      int indexToRemove = Lobby.GetMemberIndex(memberId);
      if (indexToRemove >= 0)
      {
        Lobby.Members.RemoveAt(indexToRemove);
      }
      else
      {
        Debug.LogWarning("[LobbyService] Unable to find dto for user to remove them");
        return;
      }

      var lobbyUpdated = new PrivateLobbyUpdatedEvent()
      {
        UpdateReason = updateReason,
        AffectedMemberId = memberId.ToString()
      };

      Events.Broadcaster.Instance.Broadcast(lobbyUpdated);
    }

    private void HandleMemberKickedNotification(Message<MemberKickedNotificationDto> message)
    {
      var notification = message.Body;
      if (!IsNotificationForCurrentLobby(notification.LobbyId, "MemberKicked"))
      {
        return;
      }

      OnNotificationReceivedFromServer(notification.NotificationId, message);
      if (_localPlayer == null)
      {
        //Note: Shouldn't get here based on flow, but keep check just in case
        Debug.LogWarning("[LobbyService] _localPlayer isn't set, so we can't check if they were kicked and presume it's a different user");
      }

      var kickedMemberId = notification.MemberId;
      // Kicking the local player tears down the whole lobby state. Any other member is just
      // removed from the list.
      if (_localPlayer != null && _localPlayer.Id == kickedMemberId)
      {
        CheckToClearLobbyState(FG.Common.LeaveLobbyReason.KickedFromLobby);
      }
      else
      {
        RemoveMemberFromLobby(kickedMemberId, LobbyUpdatedReason.MemberKicked);
      }
    }

    private void HandleShowSelectionChangedNotification(Message<ShowsSelectedNotificationDto> message)
    {
      var notification = message.Body;
      if (!IsNotificationForCurrentLobby(notification.LobbyId, "ShowSelectionChanged"))
      {
        return;
      }

      OnNotificationReceivedFromServer(notification.NotificationId, message);

      // Only the config matching the notified lobby type is patched. Any other type leaves both
      // configs as they are.
      switch (notification.LobbyType)
      {
        case LobbyType.Debug:
          Lobby.DebugLobbyConfig = notification.DebugLobbyConfig;
          break;
        case LobbyType.Private:
          Lobby.PrivateLobbyConfig = notification.PrivateLobbyConfig;
          break;
      }

      //Fetch the lobby for the new shows config / ugc templates
      GetLobby().Subscribe(
        (Result<LobbyDto> result) => UpdateLobbyCache(result, LobbyUpdatedReason.ShowsSelected),
        (Exception error) => Debug.LogWarning("[LobbyService] Failed to GetLobby() after show selection changed"));

      var lobbyUpdated = new PrivateLobbyUpdatedEvent()
      {
        UpdateReason = LobbyUpdatedReason.ShowsSelected
      };
      Events.Broadcaster.Instance.Broadcast(lobbyUpdated);
    }

    /// <summary>
    /// Changes nothing in the cache; it only broadcasts a failure event built from the
    /// notification.
    /// </summary>
    private void HandleMatchmakingFailedNotification(Message<MatchmakingFailedNotificationDto> message)
    {
      if (!IsNotificationForCurrentLobby(message.Body.LobbyId, "MatchmakingFailed"))
      {
        return;
      }

      OnNotificationReceivedFromServer(message.Body.NotificationId, message);

      StartMatchmakingFailedPrivateLobbyEvent startMatchmakingFailed = StartMatchmakingFailedPrivateLobbyEvent.CreateFromServerNotification();
      Events.Broadcaster.Instance.Broadcast(startMatchmakingFailed);
    }

    private void HandleEpisodeStartingNotification(Message<EpisodeStartingNotificationDto> message)
    {
      var notification = message.Body;
      if (!IsNotificationForCurrentLobby(notification.LobbyId, "EpisodeStarting"))
      {
        return;
      }

      OnNotificationReceivedFromServer(notification.NotificationId, message);

      Lobby.Episode = notification.Episode;
      Lobby.State = LobbyState.EpisodeInProgress;

      // Always records the episode and the state, but dispatches the starting flow only for an
      // entry token not seen before. The update event is broadcast in either case.
      if (Lobby.Episode.ServerEntryToken != _lastServerEntryToken)
      {
        DispatchEpisodeStartingEvent();
      }

      var lobbyUpdated = new PrivateLobbyUpdatedEvent()
      {
        UpdateReason = LobbyUpdatedReason.EpisodeStarting
      };
      Events.Broadcaster.Instance.Broadcast(lobbyUpdated);
    }

    /// <summary>
    /// Broadcasts the received event first. It then resolves the port: "7777" parses to 7777, while
    /// an empty or non-numeric value leaves the port null.
    /// </summary>
    private void DispatchEpisodeStartingEvent()
    {
      Events.Broadcaster.Instance.Broadcast(new FG.Common.LobbyEpisodeStartingReceived());

      //Check to see if we want to override the server to use something else
      int? serverPort = null;
      if (Int32.TryParse(Lobby.Episode.ServerPort, out int portNumber))
      {
        serverPort = portNumber;
      }

      //replace the ip address
      if (FGDebug.GlobalDebug.DebugUseLocalServerForLobbies)
      {
        string localIp = MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.ServerAddress;
        if (string.IsNullOrEmpty(localIp))
        {
          Debug.LogError("[LobbyService] Unable to override the server to use a local server instead, no ip was set");
        }
        else
        {
          Debug.LogWarning("[LobbyService] Overriding the server to use a local server instead");
          Lobby.Episode.ServerIp = localIp;
          serverPort = MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.ServerPort;
        }
      }

      // Recorded before the level lookup, so a failed lookup is not retried for the same episode.
      _lastServerEntryToken = Lobby.Episode.ServerEntryToken;

      AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "private_lobby_host_started", "falling_connecting_to_server", false);

      LevelInfoDto level = default(LevelInfoDto);
      // Private playlist lobbies delay LobbyEpisodeStartingEvent until the level metadata arrives.
      // All other lobbies broadcast it at once.
      if (Lobby.LobbyType == LobbyType.Private && Lobby.PrivateLobbyConfig != null && Lobby.PrivateLobbyConfig.ShowType == LobbyShowType.Playlist)
      {
        // A missing playlist config or JSON passes null along the null-conditional chain. If the
        // token parse then fails, HandleMetadataFailure runs.
        if (PlaylistDto.TryGetLevelFromAuthTokenPlaylistJson(Lobby.PrivateLobbyConfig.PlaylistShowConfig?.PlaylistJson?.Value, out level))
        {
          LevelLookupKey request = new LevelLookupKey(level.ShareCode, level.Version);
          MIVAREX.Utility.Singleton<FraggleCommonManager>.Instance.FraggleLevelRepository.RequestFraggleLevelData(request, OnLevelMetadataRetrieved, OnLevelMetadataRetrieveFailed);
        }
        else
        {
          HandleMetadataFailure();
        }
      }
      else
      {
        FG.Common.LobbyEpisodeStartingEvent episodeStarting = new FG.Common.LobbyEpisodeStartingEvent(Lobby.Episode, serverPort);
        Events.Broadcaster.Instance.Broadcast(episodeStarting);
      }
    }

    private void OnLevelMetadataRetrieveFailed(Exception e)
    {
      HandleMetadataFailure();
    }

    /// <summary>
    /// A null level counts as a failure. Otherwise the port is parsed again from the current
    /// episode, and the level is cached as a template before the starting event is broadcast.
    /// </summary>
    private void OnLevelMetadataRetrieved(FraggleLevelData levelData)
    {
      if (levelData == null)
      {
        HandleMetadataFailure();
        return;
      }

      int? serverPort = null;
      if (Int32.TryParse(Lobby.Episode.ServerPort, out int portNumber))
      {
        serverPort = portNumber;
      }
      
      //Cache the level metadata so we can use it as a template
      FG.Common.LevelInfoDto levelInfoDto = levelData.LevelInfoDto;
      _ugcTemplateManager.CreateAndCache(levelInfoDto, FG.Common.UGCTemplateManager.ShowType.Default);

      FG.Common.LobbyEpisodeStartingEvent episodeStarting = new FG.Common.LobbyEpisodeStartingEvent(Lobby.Episode, serverPort);
      Events.Broadcaster.Instance.Broadcast(episodeStarting);
    }

    /// <summary>
    /// Does not clear the lobby itself. It logs, records an error flow event, and broadcasts
    /// LeavePrivateLobbyEvent with ErrorGettingUGCLevelData so that listeners perform the leave.
    /// </summary>
    private void HandleMetadataFailure()
    {
      Debug.LogError("[LobbyService] Error while retrieving level metadata");

      AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "private_lobby_error", null, true, FinalState.Error, "ugc_metadata_request_error");

      LeavePrivateLobbyEvent leavePrivateLobbyEvent = new LeavePrivateLobbyEvent()
      {
        Reason = LeaveLobbyReason.ErrorGettingUGCLevelData
      };
      Events.Broadcaster.Instance.Broadcast(leavePrivateLobbyEvent);
    }

    private void HandleLobbyClosedNotification(Message<LobbyClosedNotificationDto> message)
    {
      if (!IsNotificationForCurrentLobby(message.Body.LobbyId, "LobbyClosed"))
      {
        return;
      }

      // Tears down without the notification-sequence step, since the lobby is being dropped
      // anyway.
      CheckToClearLobbyState(FG.Common.LeaveLobbyReason.LobbyClosed);
    }

    private void HandleLobbyClearedNotification(Message<LobbyClearedNotificationDto> message)
    {
      var notification = message.Body;
      if (!IsNotificationForCurrentLobby(notification.LobbyId, "LobbyCleared"))
      {
        return;
      }

      //We only want to handle this notification directly if the persons a host, since the only player who can send a command to clear the lobby is the host
      //  which is needed to keep in sync the updated lobby state if a player disconnected while the host is clearing the lobby
      if (IsLobbyHost)
      {
        OnNotificationReceivedFromServer(notification.NotificationId, message);
        Lobby.Members.Clear();

        Events.Broadcaster.Instance.Broadcast(new PrivateLobbyUpdatedEvent());
      }
      else
      {
        //We aren't the host, so instead clear our lobby state so we return back (temp client workaround)
        CheckToClearLobbyState(FG.Common.LeaveLobbyReason.LobbyMembersCleared);
      }
    }
    #endregion Notification helpers

    #region Private Methods
    /// <summary>
    /// A failed result does nothing here; the active flag is reset by the caller's DoOnTerminate.
    /// </summary>
    private void HandleJoinedLobby(Result<LobbyDto> result, bool isHost)
    {
      if (result.IsSuccess)
      {
        // Set before UpdateLobbyCache, which then overwrites it with LatestNotificationId + 1.
        // Because the previous state is null, that call always broadcasts LocalUserJoined.
        _nextNotificationId = 1;

        UpdateLobbyCache(result, LobbyUpdatedReason.LocalUserJoined);
        IsLobbyHost = isHost;
        IsDebugLobby = MIVAREX.Utility.Singleton<ShowsManager>.Instance.DebugLobbyFlag && result.Body.LobbyType == LobbyType.Debug;

        //Start up our poll routine if our timer requests it
        if (_pollToCheckForStartedEpisodeCoroutine == null)
        {
          // Runs on the global state object so that it outlives this call. It stays running until
          // CheckToClearLobbyState stops it.
          _pollToCheckForStartedEpisodeCoroutine = GlobalGameStateClient.Instance.StartCoroutine(PollToCheckForStartedEpisodeRoutine());
        }

        //Add initial players name to the name cache dictionary
        if (Lobby != null && Lobby.Members != null && PlatformServices.Current != null && PlatformServices.Current.PlayerDetailsService != null)
        {
          string localSdkId;
          // The return value is ignored. The id is only compared with member ids to mark the local
          // player in the name cache.
          CatapultGatewayConnection.Instance.TryGetAccountId(out localSdkId);

          for (int i = 0; i < Lobby.Members.Count; i++)
          {
            FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto lobbyMember = Lobby.Members[i];
            string playerKey = PlayerDetailsService.MakePlayerKey(lobbyMember.PlatformId, lobbyMember.ExternalAccountName);

            // Only players who are not cached yet are added. The member-joined handler, by
            // contrast, always adds or updates.
            if (PlatformServices.Current != null && !PlatformServices.Current.PlayerDetailsService.ContainsPlayerWithKey(playerKey))
            {
              PlatformServices.Current.PlayerDetailsService.AddOrUpdatePlayer(
                PlayerDetailsService.NameSource.PrivateLobby,
                lobbyMember.PlatformId,
                lobbyMember.ExternalAccountName,
                lobbyMember.InternalAccountName.PlayerName,
                localSdkId == lobbyMember.Id,
                null);
            }
          }
        }

        JoinedPrivateLobbyEvent joinedLobby = new JoinedPrivateLobbyEvent()
        {
          IsHost = isHost
        };
        Events.Broadcaster.Instance.Broadcast(joinedLobby);
      }
    }

    /// <summary>
    /// Failed results are ignored, and a Closed or Unknown lobby tears everything down. Otherwise
    /// the lobby is replaced, and an update event fires only on a first load or when the state or
    /// the next notification id changed. For example, with the next id at 5 and state Populating, a
    /// fetched LatestNotificationId of 4 broadcasts nothing, while 6 sets the next id to 7 and
    /// broadcasts.
    /// </summary>
    private void UpdateLobbyCache(Result<LobbyDto> result, LobbyUpdatedReason updateReason)
    {
      if (!result.IsSuccess)
      {
        return;
      }
      else if (result.Body.State == LobbyState.Closed || result.Body.State == LobbyState.Unknown)
      {
        CheckToClearLobbyState(FG.Common.LeaveLobbyReason.LobbyClosed);
      }
      else
      {
        var prevState = Lobby?.State;
        var prevNotificationId = _nextNotificationId;

        Lobby = result.Body;

        _nextNotificationId = Lobby.LatestNotificationId + 1;
        UpdateLastServerUpdateDateTime(result);

        //Note: Should only get here if we loaded after the lobby has started
        if (Lobby.State == LobbyState.EpisodeInProgress && Lobby.Episode != null && Lobby.Episode.ServerEntryToken != _lastServerEntryToken)
        {
          DispatchEpisodeStartingEvent();
        }

        //Update the local player if we have one set
        string sdkId;
        // The first member whose Id matches the account id becomes the local player. If none
        // matches, the previous value is kept.
        if (Lobby != null && Lobby.Members != null && CatapultGatewayConnection.Instance != null && CatapultGatewayConnection.Instance.TryGetAccountId(out sdkId))
        {
          for (int i = 0; i < Lobby.Members.Count; i++)
          {
            if (Lobby.Members[i].Id == sdkId)
            {
              _localPlayer = Lobby.Members[i];
              break;
            }
          }
        }

        //Send an update event if data changed locally
        if (!prevState.HasValue || prevState.Value != Lobby.State || prevNotificationId != _nextNotificationId) //The state changed so update
        {
          var lobbyUpdated = new PrivateLobbyUpdatedEvent()
          {
            UpdateReason = updateReason
          };
          Events.Broadcaster.Instance.Broadcast(lobbyUpdated);
        }
      }
    }

    /// <summary>
    /// With 5 expected: id 5 moves the next id to 6 and refreshes the update time; id 7 moves it to
    /// 8 and resets the update time to MinValue, so the poll fetches at once; id 3 changes nothing.
    /// Callers still apply the notification's contents in every case.
    /// </summary>
    private void OnNotificationReceivedFromServer(int notificationId, Message result)
    {
      var notificationIncompleteDataLoss = notificationId > _nextNotificationId;
      var notificationIgnored = notificationId <= _nextNotificationId - 1;

      if (!notificationIgnored)
      {
        _nextNotificationId = notificationId + 1;

        if (Lobby != null)
        {
          Lobby.LatestNotificationId = notificationId;
        }
      }

      if (notificationIncompleteDataLoss)
      {
        _lastServerUpdateDateTime = DateTime.MinValue;
        Debug.Log("[LobbyService] Received notification id which wasn't the next one we expected, forcing an update");
      }
      else if (!notificationIgnored)
      {
        UpdateLastServerUpdateDateTime(result);
      }

    }

    /// <summary>
    /// Prefers the message's timestamp header. Without one it uses the current server time, which
    /// needs the time service that Load set up.
    /// </summary>
    private void UpdateLastServerUpdateDateTime(Message result)
    {
      if (result.TryGetHeader<TimestampHeader>(out var headerTimestamp))
      {
        _lastServerUpdateDateTime = headerTimestamp.Utc;
      }
      else
      {
        _lastServerUpdateDateTime = _timeService.GetCurrentServerTime();
      }
    }

    /// <summary>
    /// Checks every half second of real time and queries only when the configured interval has
    /// passed since the last server update. If the setting is 5 and the last update was at T,
    /// checks before T+5 skip. A failed query leaves the update time unchanged, so it is retried
    /// half a second later.
    /// </summary>
    private IEnumerator PollToCheckForStartedEpisodeRoutine()
    {
      var waitBetweenTimeChecks = Rennelor.Tools.Utils.CoroutineUtils.WaitForSecondsRealtime.Get(0.5f);
      var timeBetweenUpdates = TimeSpan.FromSeconds(CMSGlobalSettings.PollLobbyForEpisodeStartedFrequencyInSecs);

      while (true)
      {
        yield return waitBetweenTimeChecks;

        if (!ShouldPollToCheckIfEpisodeStarted || _timeService.GetCurrentServerTime() < _lastServerUpdateDateTime + timeBetweenUpdates)
        {
          continue;
        }

        // With false, errors are stored in HasError and Error instead of being thrown. A result
        // that is not a success therefore passes a null error, which the handler treats as
        // unhandled.
        var getPromise = GetLobby().ToYieldInstruction(false);
        yield return getPromise;

        if (!getPromise.HasError && getPromise.Result.IsSuccess)
        {
          _numSequentialFailedLobbyUpdates = 0;
          UpdateLobbyCache(getPromise.Result, LobbyUpdatedReason.ServerUpdateRequest);
        }
        else
        {
          HandlePollForLobbyStateFailed(getPromise.Error);
        }
      }
    }

    /// <summary>
    /// The counter also rises for the listed server codes, but those leave through
    /// CheckToClearLobbyState, which resets it to 0. Any other error or a null error only logs
    /// until the threshold is passed.
    /// </summary>
    private void HandlePollForLobbyStateFailed(System.Exception error)
    {
      _numSequentialFailedLobbyUpdates++;

      bool handledError = false;
      if (error is ErrorResultException errorResult && errorResult.ServerCode.HasValue)
      {
        switch (errorResult.ServerCode)
        {
          case 906000000:
          case 906000006:
            CheckToClearLobbyState(FG.Common.LeaveLobbyReason.LobbyClosed);
            handledError = true;
            break;
          case 906000003:
            CheckToClearLobbyState(FG.Common.LeaveLobbyReason.RemovedFromLobby);
            handledError = true;
            break;
        }
      }

      if (!handledError)
      {
        Debug.Log("[LobbyService] Failed GetLobbyQuery request");

        if (_numSequentialFailedLobbyUpdates > MaxSequentialFailedLobbyUpdates)
        {
          // Leaving clears the state and stops this poll coroutine. A failed leave request is only
          // logged.
          LeaveLobby(FG.Common.LeaveLobbyReason.RepeatedErrorsPollingForUpdates)
            .SubscribeWithOnError(HandleLeaveLobbyRequestFailed);
        }
      }
    }

    private void HandleLeaveLobbyRequestFailed(Exception error)
    {
      Debug.Log("[LobbyService] Failed to leave lobby");
    }

    /// <summary>
    /// Polling is stopped even when no lobby is cached. Without a lobby it returns there, so repeat
    /// calls broadcast nothing and don't overwrite the recorded leave reason.
    /// </summary>
    private void CheckToClearLobbyState(FG.Common.LeaveLobbyReason reason)
    {
      if (_pollToCheckForStartedEpisodeCoroutine != null)
      {
        GlobalGameStateClient.Instance.StopCoroutine(_pollToCheckForStartedEpisodeCoroutine);
        _pollToCheckForStartedEpisodeCoroutine = null;
      }

      if (Lobby == null)
      {
        return;
      }

      Debug.Log($"[LobbyService] Lobby Left, clearing lobby state. Reason: {reason}");

      //Clear the state
      _nextNotificationId = -1;
      _numSequentialFailedLobbyUpdates = 0;
      Lobby = null;

      IsLobbyHost = false;

      ReasonLeftLastLobby = reason;
      HandledReasonLeftLastLobby = false;

      var lobbyLeft = new PrivateLobbyLeftEvent()
      {
        Reason = reason
      };
      Events.Broadcaster.Instance.Broadcast(lobbyLeft);
    }

    /// <summary>
    /// Returns null when the check passes. Callers return a non-null result as-is, and it errors
    /// only when subscribed to.
    /// </summary>
    private IObservable<TResult> ValidateInLobby<TResult>(string action)
    {
      if (!IsInLobby)
      {
        return Observable.Throw<TResult>(new Exception($"Not currently in a lobby, can't perform action: {action}"));
      }

      return null;
    }

    /// <summary>
    /// Same contract as ValidateInLobby. It also refuses while a create or join request is still
    /// pending.
    /// </summary>
    private IObservable<TResult> ValidateCanCreateOrJoinLobby<TResult>(string action)
    {
      if (IsInLobbyOrWaitingToCreateOrJoin)
      {
        return Observable.Throw<TResult>(new Exception($"Already in a lobby or creating/joining one, can't perform action: {action}"));
      }

      return null;
    }
    #endregion

    private bool IsNotificationForCurrentLobby(string lobbyId, string notificationType)
    {
      // Notifications that arrive after leaving, or that belong to another lobby, are logged and
      // dropped before they can touch the sequence counter.
      var isForCurrentLobby = IsInLobby && Lobby.Id == lobbyId;
      if (!isForCurrentLobby)
      {
        Debug.Log($"[LobbyService] Received notification for a lobby which we are no longer in. Type: {notificationType}, LobbyId: {lobbyId}, CurrentLobbyId: {Lobby?.Id}");
      }

      return isForCurrentLobby;
    }

    public void MarkReasonLeftLastLobbyHandled()
    {
      HandledReasonLeftLastLobby = true;
    }

    /// <summary>
    /// A new sender with the default error-handling policy is built for each request.
    /// </summary>
    private IRequestSender CreateRequestSender()
    {
      return new RequestSenderWithErrorHandling(CatapultServicesManager.CreateDefaultErrorHandlingPolicy());
    }

    /// <summary>
    /// Cached level templates are dropped whenever the main menu is shown.
    /// </summary>
    private void OnMainMenuDisplayed(OnMainMenuDisplayed ev)
    {
      _ugcTemplateManager.CleanCache();
    }
  }
}
