/// <summary>
/// Joins a party's EOS lobby voice room but keeps voice chat switched off. Initialize caches the
/// lobby and RTC audio interfaces from EOSManager, and SetupRTCRoom needs both of them.
/// SetupRTCRoom resolves the lobby's room name and stores it with the local user id. MuteSelf later
/// sends those two values with each audio-status update. Joins, leaves and sending results are
/// passed on to the base-class notifications, while device, push-to-talk and enable calls do
/// nothing here.
/// </summary>
public class EOSVoiceDisabledPartyManager: BrisaRa.BaseVoicePartyManager
{
    protected Epic.OnlineServices.Lobby.LobbyInterface _lobbyInterface;
    protected Epic.OnlineServices.RTCAudio.RTCAudioInterface _audioInterface;
    protected string _roomName;
    protected Epic.OnlineServices.ProductUserId _localUserId;

    public override void Initialize()
    {
        _lobbyInterface = PlayEveryWare.EpicOnlineServices.EOSManager.Instance?.GetEOSLobbyInterface();
        _audioInterface = PlayEveryWare.EpicOnlineServices.EOSManager.Instance?.GetEOSRTCInterface()?.GetAudioInterface();
        ResetAnalyticsCounters();
    }

    public override void SetupRTCRoom(string lobbyId, CrossPlatformMemberID crossProductUserId, string inputDeviceId, FG.Common.VoiceChatTalkMode talkMode, float outputVolume)
    {
        // The flag is cleared before the null check, so it stays false even when setup returns
        // early.
        _isVoiceChatEnabled = false;
        if (_audioInterface == null || _lobbyInterface == null)
            return;

        // The cross-platform id is converted once and used both for the room lookup and as the
        // stored local user.
        var productUserId = Epic.OnlineServices.ProductUserId.FromString(crossProductUserId);
        _roomName = ResolveRoomName(lobbyId, productUserId);
        _localUserId = productUserId;
        
        SubscribePartyCallbacks();
        DisableVoiceChat();

        CallOnInitialize();
    }

    public override void MuteSelf(bool shouldMute, bool hasLeftVoiceChat = false)
    {
        var status = shouldMute ? Epic.OnlineServices.RTCAudio.RTCAudioStatus.Disabled : Epic.OnlineServices.RTCAudio.RTCAudioStatus.Enabled;
        // Leaving voice chat takes priority over the mute choice: shouldMute=false with
        // hasLeftVoiceChat=true still yields NotListeningDisabled.
        status = hasLeftVoiceChat ? Epic.OnlineServices.RTCAudio.RTCAudioStatus.NotListeningDisabled : status;
            
        var updateSendingOptions = new Epic.OnlineServices.RTCAudio.UpdateSendingOptions
        {
            LocalUserId = _localUserId,
            RoomName = _roomName,
            AudioStatus = status,
        };

        // This depends on the interface, user id and room name that Initialize and SetupRTCRoom
        // stored earlier.
        _audioInterface.UpdateSending(ref updateSendingOptions, null, OnUpdateSending);
    }

    protected virtual void OnUpdateSending(ref Epic.OnlineServices.RTCAudio.UpdateSendingCallbackInfo updateSendingCallbackInfo)
    {
        var localParticipant = GetLocalPlayer();
        // Listeners are notified only when a local participant exists.
        if (localParticipant != null)
            CallOnMemberUpdateReceiving(localParticipant);
    }

    protected override void OnRemotePlayerJoinedParty(FG.Common.IPartyMember member)
    {
        CallOnMemberJoined(member);
        // MuteMemberLocally is empty in this class, so this call only has an effect in a subclass
        // that overrides it.
        MuteMemberLocally(member, true);
    }

    protected virtual string ResolveRoomName(string lobbyId, Epic.OnlineServices.ProductUserId productUserId)
    {
        var options = new Epic.OnlineServices.Lobby.GetRTCRoomNameOptions
        {
            LobbyId = lobbyId,
            LocalUserId = productUserId,
        };

        // The room name arrives through the out parameter, and the call's return value is not
        // inspected.
        _lobbyInterface.GetRTCRoomName(ref options, out var roomName);
        return roomName;
    }

    public override void LeaveParty()
    {
        base.LeaveParty();
        //Ensure party state is set to not in party anymore
        _partyStateManager.LeaveParty(FG.Common.PartyService.LeaveReason.LocalLeave);
    }

    public override void MuteMemberLocally(FG.Common.IPartyMember participant, bool shouldMute)
    {}

    public override void UpdateOutputDevice(string deviceId, float volume)
    {}

    public override void UpdateInputDevice(string deviceId)
    {}

    public override void EnableVoiceChat()
    {}

    public override void OnPushToTalkPressed(bool pressed)
    {}

    protected override void OnPlayerDetailsUpdated(FG.Common.IPartyMember partyMember)
    {}
}
