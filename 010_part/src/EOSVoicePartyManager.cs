/*
 * Connects the party system to Epic Online Services voice rooms. It looks up the RTC room for a
 * lobby, subscribes to room, participant and audio-device notifications, and turns their callbacks
 * into updates on party members and events raised through the base class. Initialize must run
 * first to fetch the lobby, RTC and audio interfaces. SetupRTCRoom then reads saved preferences
 * and stores the room name and local user id that every later sending and receiving call targets.
 * Turning voice on after a join is deferred through TryEnableVoice, which waits on permission
 * loading, the main menu and the next participant-joined status. ReleaseUnmanagedResources undoes
 * the subscriptions and registrations.
 */
using Epic.OnlineServices;
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.Lobby;
using Epic.OnlineServices.RTC;
using Epic.OnlineServices.RTCAudio;
using Epic.OnlineServices.UI;
using Events;
using FG.Common;
using static FG.Common.PartyService;
using BrisaRa;
using BrisaRa.UI;
using MIVAREX.Utility;
using PlayEveryWare.EpicOnlineServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EOSVoicePartyManager : BaseVoicePartyManager
{
    // Epic Online Services interfaces
    private LobbyInterface _lobbyInterface;
    /// <summary>
    /// These interfaces are fetched in Initialize and cleared in ReleaseUnmanagedResources. If any
    /// of them is null, SetupRTCRoom stops after reading preferences.
    /// </summary>
    private RTCAudioInterface _audioInterface;
    private RTCInterface _rtcInterface;

    // State
    private string _roomName;
    /// <summary>
    /// Set together with _roomName in SetupRTCRoom, and used by every UpdateSending and
    /// UpdateReceiving call. LeaveRTCRoom clears the room name but keeps this id.
    /// </summary>
    private ProductUserId _localUserId;
    /// <summary>
    /// Persisted under the key below. Once true, TryEnableVoice no longer auto-enables voice in the
    /// opt-in case.
    /// </summary>
    private bool _hasEverEnabledVoice;
    /// <summary>
    /// True while TryEnableVoice is hooked to OnLoadedPermissions, so repeat calls return early
    /// instead of adding the handler twice.
    /// </summary>
    private bool _waitingForPermissions = false;
    /// <summary>
    /// Records that voice was on when CheckHasVoicePermission switched it off during permission
    /// loading, so TryEnableVoice can turn it back on. OnLoadedVoicePermissions clears it after
    /// that retry.
    /// </summary>
    private bool _wasVoiceChatEnabledBeforeWaitingForPermissions = false;
    /// <summary>
    /// Set on a local or remote join. The next Joined status from the room runs TryEnableVoice and
    /// clears it.
    /// </summary>
    private bool _enableVoiceAfterMemberJoinedParty = false;
    private bool _isInMainMenu = false;
    /// <summary>
    /// Set when TryEnableVoice ran outside the main menu. TryEnableVoiceFromGameState retries once
    /// the menu is reported.
    /// </summary>
    private bool _waitingToLoadMainMenu = false;

    /// <summary>
    /// Notification handles. A value means the subscription is live:
    /// SubscribeToRTCRoomNotifications skips a second add, and unsubscribing knows what to remove.
    /// </summary>
    private ulong? _onDisconnectedCallbackId;
    private ulong? _onParticipantUpdatedCallbackId;
    private ulong? _onAudioDevicesChangedCallbackId;
    private ulong? _onParticipantStatusChangedCallbackId;

    /// <summary>
    /// Compared with 1 in IsVoiceChatEnabledByDefault, so with 0 that method returns false.
    /// </summary>
    private const int _defaultVoiceChatEnabled = 0;
    private const string _PrefsIdHasEverEnabledVoice = "HasEverEnabledVoice";

    /// <summary>
    /// False when there is no party state or no local player, so outside a party the local user
    /// never reports as muted.
    /// </summary>
    public override bool IsLocalUserMuted => _partyStateManager != null && _partyStateManager.PartyLocalPlayer != null && _partyStateManager.PartyLocalPlayer.IsMutedSelf;

    /// <summary>
    /// Must run before SetupRTCRoom. The null-conditional calls leave the interfaces null when
    /// EOSManager has no instance, and SetupRTCRoom checks for that.
    /// </summary>
    public override void Initialize()
    {
        _lobbyInterface = EOSManager.Instance?.GetEOSLobbyInterface();
        _rtcInterface = EOSManager.Instance?.GetEOSRTCInterface();
        _audioInterface = _rtcInterface?.GetAudioInterface();

        ResetAnalyticsCounters();
        Broadcaster.Instance.Register<PlayerProfileSettingsLoadedEvent>(OnPlayerProfileChanged);
        VoiceChatEnableHandler.RegisterEvents();
        VoiceChatPermissionsHandler.RegisterEvents();
    }

    /// <summary>
    /// Applies talk mode and volume from a loaded profile. When the profile or its audio settings
    /// are missing, it falls back to open mic and a volume of 50.
    /// </summary>
    private void OnPlayerProfileChanged(PlayerProfileSettingsLoadedEvent evt)
    {
        PlayerProfile playerProfile = evt.PlayerProfile;
        if (playerProfile != null)
        {
            BrisaRa.AudioSettings audioSettings = playerProfile.AudioSettings;
            if (audioSettings != null)
            {
                SetTalkMode(audioSettings.VoiceChatTalkMode);
                SetOutputVolume(audioSettings.VoiceChatVolume);
                audioSettings.ApplySettings();
                return;
            }
        }

        SetTalkMode(VoiceChatTalkMode.OpenMic);
        SetOutputVolume(50f);
    }

    public override void SetupRTCRoom(string lobbyId, CrossPlatformMemberID crossProductUserId, string inputDeviceId, VoiceChatTalkMode talkMode, float outputVolume)
    {
        // Preferences are read before the interface check, so the enabled flags are current even
        // when the room cannot be set up.
        _isVoiceChatEnabled = PlayerPrefsUtils.GetBool("VoiceChatEnabled", false);
        _hasEverEnabledVoice = PlayerPrefsUtils.GetBool(_PrefsIdHasEverEnabledVoice, false);
        if (_audioInterface == null || _lobbyInterface == null || _rtcInterface == null)
        {
            return;
        }

        // The cross-platform member id is parsed as a product user id and stored as the local user
        // for later sending and receiving calls.
        ProductUserId productUserId = ProductUserId.FromString(crossProductUserId);
        _roomName = ResolveRoomName(lobbyId, productUserId);
        _localUserId = productUserId;
        // SubscribeToRTCRoomNotifications skips each notification that is already live, so running
        // setup again does not duplicate handlers.
        SubscribePartyCallbacks();
        SubscribeToRTCRoomNotifications(_roomName, productUserId);

        _outputVolume = outputVolume;
        _inputDeviceId = inputDeviceId;
        // With voice off, it is disabled outright. With voice on, CheckHasVoicePermission switches
        // it off again if permission is missing.
        if (!_isVoiceChatEnabled)
        {
            DisableVoiceChat();
        }
        else
        {
            CheckHasVoicePermission();
        }
        CallOnInitialize();
    }

    private string ResolveRoomName(string lobbyId, ProductUserId productUserId)
    {
        GetRTCRoomNameOptions options = new GetRTCRoomNameOptions()
        {
            LobbyId = lobbyId,
            LocalUserId = productUserId,
        };
        // The Utf8String out value is turned into a string when it is returned.
        _lobbyInterface.GetRTCRoomName(ref options, out Utf8String outRTCRoomName);
        return outRTCRoomName;
    }

    /// <summary>
    /// Returns the permission state and, when permission is missing but voice is on, switches voice
    /// off. If permissions are still loading, it first records that voice was on, so TryEnableVoice
    /// can restore it once loading ends.
    /// </summary>
    public override bool CheckHasVoicePermission()
    {
        bool hasPermission = VoiceChatPermissionsHandler.HasPermission(false);
        if (!hasPermission && IsVoiceChatEnabled())
        {
            if (VoiceChatPermissionsHandler.IsLoadingPermissions)
            {
                _wasVoiceChatEnabledBeforeWaitingForPermissions = true;
            }
            DisableVoiceChat();
        }

        return hasPermission;
    }

    /// <summary>
    /// Unsubscribes with the stored local id. If no room was ever set up, that id is null and
    /// unsubscribing only logs a warning.
    /// </summary>
    public override void LeaveParty()
    {
        base.LeaveParty();
        UnsubscribeToRTCRoomNotifications(_localUserId);
    }

    /// <summary>
    /// The enabled and ever-enabled flags are saved before any audio call, so a later SetupRTCRoom
    /// reads voice as on.
    /// </summary>
    public override void EnableVoiceChat()
    {
        _isVoiceChatEnabled = true;
        _hasEverEnabledVoice = true;
        PlayerPrefsUtils.SetBool("VoiceChatEnabled", true);
        PlayerPrefsUtils.SetBool(_PrefsIdHasEverEnabledVoice, true);
        PlayerPrefsWrapper.Save();

        // Unmutes everyone locally, then restores the saved self-mute. In push-to-talk the mic
        // starts muted: a saved unmuted state with PushToTalk still gives isMutedSelf true until
        // the key is pressed.
        MuteAllMembersLocally(false);
        bool isMutedSelf = PlayerPrefsUtils.GetBool("VoiceChatIsMutedSelf", false) || _talkMode == VoiceChatTalkMode.PushToTalk;
        MuteSelf(isMutedSelf, false);
        UpdateDetailsOfAllMembers();
        base.EnableVoiceChat();
    }

    public override void DisableVoiceChat()
    {
        // The base implementation runs first, then every member's details are sent again.
        base.DisableVoiceChat();
        UpdateDetailsOfAllMembers();
    }

    /// <summary>
    /// Clears the room name, so later mute calls carry an empty room, and drops the notifications
    /// for the local user.
    /// </summary>
    private void LeaveRTCRoom()
    {
        _roomName = "";
        UnsubscribeToRTCRoomNotifications(_localUserId);
    }

    /// <summary>
    /// Each notification is added only when its handle is empty, so repeated calls keep one
    /// subscription each. The room-connection notification uses empty options, while the
    /// participant ones are scoped to this room and user. The platform audio user is registered on
    /// every call.
    /// </summary>
    public void SubscribeToRTCRoomNotifications(string roomName, ProductUserId productUserId)
    {
        if (!_onDisconnectedCallbackId.HasValue)
        {
            AddNotifyRTCRoomConnectionChangedOptions addNotifyRTCRoomConnectionChangedOptions = new AddNotifyRTCRoomConnectionChangedOptions();
            _onDisconnectedCallbackId = _lobbyInterface?.AddNotifyRTCRoomConnectionChanged(ref addNotifyRTCRoomConnectionChangedOptions, null, OnConnectionChanged);
        }

        if (!_onParticipantUpdatedCallbackId.HasValue)
        {
            AddNotifyParticipantUpdatedOptions addNotifyParticipantUpdatedOptions = new AddNotifyParticipantUpdatedOptions()
            {
                LocalUserId = productUserId,
                RoomName = roomName,
            };
            _onParticipantUpdatedCallbackId = _audioInterface?.AddNotifyParticipantUpdated(ref addNotifyParticipantUpdatedOptions, null, OnParticipantUpdated);
        }

        if (!_onAudioDevicesChangedCallbackId.HasValue)
        {
            AddNotifyAudioDevicesChangedOptions addNotifyAudioDevicesChangedOptions = new AddNotifyAudioDevicesChangedOptions();
            _onAudioDevicesChangedCallbackId = _audioInterface?.AddNotifyAudioDevicesChanged(ref addNotifyAudioDevicesChangedOptions, null, OnAudioDevicesChanged);
        }

        if (!_onParticipantStatusChangedCallbackId.HasValue)
        {
            AddNotifyParticipantStatusChangedOptions statusNotifyOptions = new AddNotifyParticipantStatusChangedOptions()
            {
                LocalUserId = productUserId,
                RoomName = roomName,
            };
            _onParticipantStatusChangedCallbackId = _rtcInterface?.AddNotifyParticipantStatusChanged(ref statusNotifyOptions, null, OnParticipantStatusChanged);
        }

        // productUserId must not be null here, since ToString is called on it directly.
        var registerPlatformOptions = new RegisterPlatformAudioUserOptions
        {
            UserId = productUserId.ToString()
        };
        _audioInterface?.RegisterPlatformAudioUser(ref registerPlatformOptions);
    }

    /// <summary>
    /// Removes each live notification and clears its handle so a later subscribe can add it again,
    /// then unregisters the platform audio user. It returns early, leaving the handles set, when
    /// the EOS platform interface is gone or the user id is null.
    /// </summary>
    private void UnsubscribeToRTCRoomNotifications(ProductUserId productUserId)
    {
        if (EOSManager.Instance == null || EOSManager.Instance.GetEOSPlatformInterface() == null)
        {
            Debug.LogError("EOS: Tried unsubscribing from room notifications but failed to get a valid platform interface");
            return;
        }

        if (productUserId == null)
        {
            UnityEngine.Debug.LogWarning("[EOSVoicePartyManager] Trying to unsubscribe with a null puid (expected if app is quitting)");
            return;
        }

        if (_onDisconnectedCallbackId.HasValue)
        {
            _lobbyInterface?.RemoveNotifyRTCRoomConnectionChanged(_onDisconnectedCallbackId.Value);
            _onDisconnectedCallbackId = null;
        }

        if (_onParticipantUpdatedCallbackId.HasValue)
        {
            _audioInterface?.RemoveNotifyParticipantUpdated(_onParticipantUpdatedCallbackId.Value);
            _onParticipantUpdatedCallbackId = null;
        }

        if (_onAudioDevicesChangedCallbackId.HasValue)
        {
            _audioInterface?.RemoveNotifyAudioDevicesChanged(_onAudioDevicesChangedCallbackId.Value);
            _onAudioDevicesChangedCallbackId = null;
        }

        if (_onParticipantStatusChangedCallbackId.HasValue)
        {
            _rtcInterface?.RemoveNotifyParticipantStatusChanged(_onParticipantStatusChangedCallbackId.Value);
            _onParticipantStatusChangedCallbackId = null;
        }

        var unregisterPlatformOptions = new UnregisterPlatformAudioUserOptions
        {
            UserId = productUserId.ToString()
        };
        _audioInterface?.UnregisterPlatformAudioUser(ref unregisterPlatformOptions);
    }

    /// <summary>
    /// Raises the device-changed event, then enumerates devices again and re-applies the stored
    /// output volume and input device.
    /// </summary>
    protected virtual void OnAudioDevicesChanged(ref AudioDevicesChangedCallbackInfo audioDevicesChangedCallbackInfo)
    {
        CallOnAudioDevicesChanged();
        RefreshInputAndOutputDevices();
    }

    private IEnumerator XBoxDevicesChangedCoroutine()
    {
        Debug.Log("[EOSVoicePartyManager] XBoxDevicesChanged");
        WaitForSeconds waitTime = new WaitForSeconds(0.2f);
        yield return waitTime;
        Debug.Log("[EOSVoicePartyManager] XBoxDevicesChanged - MuteAllMembersLocally(true)");
        MuteAllMembersLocally(true);
        yield return waitTime;
        Debug.Log("[EOSVoicePartyManager] XBoxDevicesChanged - EnableVoiceChat");
        EnableVoiceChat();
    }

    /// <summary>
    /// Completion of the UpdateReceiving call made in MuteMemberLocally. The participant's local
    /// mute mirrors the audio flag the SDK reports. Ids not found among remote members resolve to
    /// the local player through GetParticipant.
    /// </summary>
    private void OnUpdateReceivingOptions(ref UpdateReceivingCallbackInfo info)
    {
        IPartyMember participant = GetParticipant(info.ParticipantId);
        if (participant == null)
        {
            return;
        }   
        participant.IsMutedLocally = !info.AudioEnabled;
        CallOnMemberUpdateReceiving(participant);
    }

    /// <summary>
    /// Completion of the UpdateSending call made in MuteSelf. Only Enabled counts as unmuted.
    /// NotListeningDisabled also marks the local player as having left voice chat.
    /// </summary>
    private void OnUpdateSending(ref UpdateSendingCallbackInfo updateSendingCallbackInfo)
    {
        IPartyMember localPlayer = GetLocalPlayer();
        if (localPlayer != null)
        {
            localPlayer.IsMutedLocally = !(updateSendingCallbackInfo.AudioStatus == RTCAudioStatus.Enabled);
            localPlayer.HasLeftVoiceChat = (updateSendingCallbackInfo.AudioStatus == RTCAudioStatus.NotListeningDisabled);
            CallOnMemberUpdateReceiving(localPlayer);
        }
    }

    /// <summary>
    /// Forwards the room connection state reported by the lobby notification for the local member.
    /// </summary>
    private void OnConnectionChanged(ref RTCRoomConnectionChangedCallbackInfo callbackinfo)
    {
        CallOnLocalMemberRTCRoomConnectionChanged(callbackinfo.IsConnected);
    }

    /// <summary>
    /// Maps the SDK audio status onto the member. Disabled means self-muted, and
    /// NotListeningDisabled means both self-muted and left. Speaking is cleared whenever
    /// DisplayAsMuted is true, so a member shown as muted never appears to speak.
    /// </summary>
    private void OnParticipantUpdated(ref ParticipantUpdatedCallbackInfo callbackInfo)
    {
        IPartyMember participant = GetParticipant(callbackInfo.ParticipantId);
        if (participant == null)
        {
            return;
        }
        bool hasLeftVoiceChat = callbackInfo.AudioStatus == RTCAudioStatus.NotListeningDisabled;
        participant.IsMutedSelf = (callbackInfo.AudioStatus == RTCAudioStatus.Disabled) || hasLeftVoiceChat;
        participant.HasLeftVoiceChat = hasLeftVoiceChat;
        participant.IsSpeaking = callbackInfo.Speaking && !participant.DisplayAsMuted;
        CallOnMemberDetailsUpdated(participant,  false);
    }

    /// <summary>
    /// Does nothing when GetParticipant returns null. On a Joined status for the local member,
    /// devices are applied again, and if the local player had left voice chat everyone is muted
    /// locally. Any Joined status also runs a pending TryEnableVoice once.
    /// </summary>
    protected virtual void OnParticipantStatusChanged(ref ParticipantStatusChangedCallbackInfo callbackInfo)
    {
        IPartyMember participant = GetParticipant(callbackInfo.ParticipantId);
        if (participant == null)
        {
            //new party member
        }
        else
        {
            if (callbackInfo.ParticipantStatus == RTCParticipantStatus.Joined)
            {
                if (participant.IsLocal)
                {
                    RefreshInputAndOutputDevices();
                    if (participant.HasLeftVoiceChat)
                    {
                        MuteAllMembersLocally(true);
                    }
                }
                if (_enableVoiceAfterMemberJoinedParty)
                {
                    TryEnableVoice();
                    _enableVoiceAfterMemberJoinedParty = false;
                }
            }

            // Remote members are muted locally when the SDK puts them in the blocklist or when the
            // local player has left voice chat. A local player must exist here, since its
            // HasLeftVoiceChat is read directly.
            if (!participant.IsLocal)
            {
                participant.IsBlocked = callbackInfo.ParticipantInBlocklist;
                IPartyMember localPlayer = GetLocalPlayer();
                MuteMemberLocally(participant, localPlayer.HasLeftVoiceChat || participant.IsBlocked);
            }

            CallOnMemberDetailsUpdated(participant, false);
        }      
    }

    /// <summary>
    /// Device lists are enumerated before settings are applied. The output call passes a null
    /// device id with the stored volume, and the stored input id is sent again.
    /// </summary>
    protected virtual void RefreshInputAndOutputDevices()
    {
        EnumerateOutputDevices();
        EnumerateInputDevices();

        UpdateOutputDevice(null, _outputVolume);
        UpdateInputDevice(_inputDeviceId);
    }

    /// <summary>
    /// Does nothing outside a party. Otherwise it sends details for the local player, then for each
    /// remote member.
    /// </summary>
    private void UpdateDetailsOfAllMembers()
    {
        if (!PartyStateManager.Instance.IsInParty())
        {
            return;
        }
        IPartyMember localPlayer = GetLocalPlayer();
        CallOnMemberDetailsUpdated(localPlayer, false);
        foreach (IPartyMember remoteMember in _partyStateManager.PartyRemoteMembers.Values)
        {
            CallOnMemberDetailsUpdated(remoteMember, false);
        }
    }

    /// <summary>
    /// Records whether the main menu is showing. Only entering the menu while a request is pending
    /// retries TryEnableVoice.
    /// </summary>
    public override void TryEnableVoiceFromGameState(bool isInMainMenu)
    {
        _isInMainMenu = isInMainMenu;
        if (_isInMainMenu && _waitingToLoadMainMenu)
        {
            _waitingToLoadMainMenu = false;   
            TryEnableVoice();
        }
    }

    /// <summary>
    /// On join, restores the saved self-mute when it differs from the member's current state,
    /// keeping its left-voice status. Voice itself is not enabled here but on the next Joined
    /// status.
    /// </summary>
    protected override void OnLocalPlayerJoinParty()
    {
        IPartyMember localPlayer = GetLocalPlayer();
        bool wasMuted = PlayerPrefsUtils.GetBool("VoiceChatIsMutedSelf", false);
        if (localPlayer.IsMutedSelf != wasMuted)
        {
            MuteSelf(wasMuted, localPlayer.HasLeftVoiceChat);
        }
        base.OnLocalPlayerJoinParty();
        // wait to enable voice after member joined party callback
        _enableVoiceAfterMemberJoinedParty = true; 
    }

    protected override void OnRemotePlayerJoinedParty(IPartyMember member)
    {
        base.OnRemotePlayerJoinedParty(member);
        // wait to enable voice after member joined party callback
        _enableVoiceAfterMemberJoinedParty = true;
    }

    /// <summary>
    /// The checks run in order: a wait already in progress returns, loading permissions defers to
    /// OnLoadedPermissions, and being outside the main menu defers to TryEnableVoiceFromGameState.
    /// After that, voice is enabled only with permission and when it is already on, was on before
    /// loading, or the opt-in case applies.
    /// </summary>
    private void TryEnableVoice()
    {
        if (_waitingForPermissions || _waitingToLoadMainMenu)
        {
            return;
        }

        if (VoiceChatPermissionsHandler.IsLoadingPermissions)
        {
            _waitingForPermissions = true;
            VoiceChatPermissionsHandler.OnLoadedPermissions += OnLoadedVoicePermissions;
            return;
        }

        if (!_isInMainMenu)
        {
            _waitingToLoadMainMenu = true;
            return;
        }

        bool hasVoicePermissions = VoiceChatPermissionsHandler.HasPermission(false);
        bool isPartyLargerThanOne = _partyStateManager.IsInPartyWithOthers();
        bool shouldOptInToVoice = VoiceChatEnableHandler.ShouldDisplayOptIn();
        // Example: the opt-in is shown, voice was never enabled, the party has two members and
        // permission is granted, so SetEnabled runs with the auto flag true even though voice is
        // currently off.
        bool shouldAutoEnableVoice = shouldOptInToVoice && !_hasEverEnabledVoice && isPartyLargerThanOne;
        bool isVoiceChatEnabled = IsVoiceChatEnabled();

        if (hasVoicePermissions && (shouldAutoEnableVoice || isVoiceChatEnabled ||_wasVoiceChatEnabledBeforeWaitingForPermissions))
        {
            VoiceChatEnableHandler.SetEnabled(true, null, shouldAutoEnableVoice);
        }
    }

    /// <summary>
    /// Clears the waiting flag and unhooks itself before retrying, so TryEnableVoice can hook again
    /// if still needed. The restore flag is cleared only after the retry has read it.
    /// </summary>
    private void OnLoadedVoicePermissions()
    {
        _waitingForPermissions = false;
        VoiceChatPermissionsHandler.OnLoadedPermissions -= OnLoadedVoicePermissions;
        TryEnableVoice();
        _wasVoiceChatEnabledBeforeWaitingForPermissions = false;
    }

    /// <summary>
    /// Base handling runs before the room is left.
    /// </summary>
    protected override void OnLocalPlayerLeftParty(LeaveReason reason)
    {
        base.OnLocalPlayerLeftParty(reason);
        LeaveRTCRoom();
    }

    /// <summary>
    /// Returns the local player when it leads. Otherwise it returns the first remote member the
    /// state manager marks as leader, or null if none is.
    /// </summary>
    private IPartyMember ResolvePartyLeader()
    {
        if (_partyStateManager.IsLocalPlayerPartyLeader())
        {
            return _partyStateManager.PartyLocalPlayer;
        }
        else
        {
            foreach (KeyValuePair<CrossPlatformMemberID, IPartyMember> partyRemoteMember in _partyStateManager.PartyRemoteMembers)
            {
                if (_partyStateManager.IsMemberPartyLeader(partyRemoteMember.Key))
                    return partyRemoteMember.Value;
            }
            return null;
        }
    }

    /// <summary>
    /// Until a leader is known, the incoming member's update is not forwarded. Instead the leader
    /// is looked up, flagged and sent. Once _hasLeader is set, every update is forwarded with the
    /// flag true.
    /// </summary>
    protected override void OnPlayerDetailsUpdated(IPartyMember partyMember)
    {
        if (_hasLeader)
        {
            CallOnMemberDetailsUpdated(partyMember, true);
        }
        else
        {
            IPartyMember partyLeader = ResolvePartyLeader();
            if (partyLeader != null)
            {
                partyLeader.IsLeader = true;
                CallOnMemberDetailsUpdated(partyLeader, true);
                _hasLeader = true;
            }
        }
    }

    /// <summary>
    /// Looks the id up among remote members by its string form. Any id not found there, the local
    /// user's included, resolves to the local player.
    /// </summary>
    private IPartyMember GetParticipant(ProductUserId id)
    {
        if (_partyStateManager == null || _partyStateManager.PartyRemoteMembers == null || id == null)
        {
            return null;
        }

        if (_partyStateManager.PartyRemoteMembers.TryGetValue(id.ToString(), out IPartyMember member))
        {
            return member;
        }   
        return _partyStateManager.PartyLocalPlayer;
    }

    /// <summary>
    /// Builds the receive update from the stored room and local id. The mute counters change only
    /// while voice is enabled, but the SDK call is made either way. Its result arrives in
    /// OnUpdateReceivingOptions.
    /// </summary>
    public override void MuteMemberLocally(IPartyMember participant, bool shouldMute)
    {
        var updateReceivingOptions = new UpdateReceivingOptions()
        {
            LocalUserId = _localUserId,
            RoomName = _roomName,
            ParticipantId = ProductUserId.FromString(participant.Id),
            AudioEnabled = !shouldMute,
        };

        if (_isVoiceChatEnabled)
        {
            if (shouldMute)
            {
                RemoteUserMutedCount++;
            }
            else
            {
                RemoteUserUnmutedCount++;
            }
        }
       _audioInterface.UpdateReceiving(ref updateReceivingOptions, null, OnUpdateReceivingOptions);
    }

    /// <summary>
    /// Reads the device count, then each device by index. An index the SDK returns nothing for is
    /// logged and skipped, so the list can hold fewer entries than the count.
    /// </summary>
    public override IReadOnlyList<VoiceChatAudioDevice> EnumerateInputDevices()
    {
        GetAudioInputDevicesCountOptions options = new GetAudioInputDevicesCountOptions();
        uint deviceCount = _audioInterface.GetAudioInputDevicesCount(ref options);
        List<VoiceChatAudioDevice> devices = new List<VoiceChatAudioDevice>();
        for (uint i = 0; i < deviceCount; i++)
        {
            GetAudioInputDeviceByIndexOptions audioInputDeviceByIndexOptions = new GetAudioInputDeviceByIndexOptions { DeviceInfoIndex = i };
            AudioInputDeviceInfo? audioInputDeviceInfo = _audioInterface.GetAudioInputDeviceByIndex(ref audioInputDeviceByIndexOptions);
            if (!audioInputDeviceInfo.HasValue)
            {
                Debug.LogError($"GetAudioInputDeviceByIndex failed at index {i}");
                continue;
            }
            devices.Add(new VoiceChatAudioDevice()
            {
                DeviceId = audioInputDeviceInfo.HasValue ? audioInputDeviceInfo.Value.DeviceId : null,
                DeviceName = audioInputDeviceInfo.HasValue ? audioInputDeviceInfo.Value.DeviceName : null,
                IsDefaultDevice = audioInputDeviceInfo.HasValue ? audioInputDeviceInfo.Value.DefaultDevice : false
            });
        }
        return devices.AsReadOnly();
    }

    /// <summary>
    /// Follows the same steps as EnumerateInputDevices, for output devices.
    /// </summary>
    public override IReadOnlyList<VoiceChatAudioDevice> EnumerateOutputDevices()
    {
        GetAudioOutputDevicesCountOptions options = new GetAudioOutputDevicesCountOptions();
        uint deviceCount = _audioInterface.GetAudioOutputDevicesCount(ref options);
        List<VoiceChatAudioDevice> devices = new List<VoiceChatAudioDevice>();
        for (uint i = 0; i < deviceCount; i++)
        {
            GetAudioOutputDeviceByIndexOptions audioInputDeviceByIndexOptions = new GetAudioOutputDeviceByIndexOptions { DeviceInfoIndex = i };
            AudioOutputDeviceInfo? audioOutputDeviceInfo = _audioInterface.GetAudioOutputDeviceByIndex(ref audioInputDeviceByIndexOptions);
            if (!audioOutputDeviceInfo.HasValue)
            {
                Debug.LogError($"GetAudioOutputDeviceByIndex failed at index {i}");
                continue;
            }
            devices.Add(new VoiceChatAudioDevice()
            {
                DeviceId = audioOutputDeviceInfo.HasValue ? audioOutputDeviceInfo.Value.DeviceId : null,
                DeviceName = audioOutputDeviceInfo.HasValue ? audioOutputDeviceInfo.Value.DeviceName : null,
                IsDefaultDevice = audioOutputDeviceInfo.HasValue ? audioOutputDeviceInfo.Value.DefaultDevice : false
            });
        }
        return devices.AsReadOnly();
    }

    public override void UpdateOutputDevice(string deviceId, float volume)
    {
        // Output volume is stored as given and halved and capped at 50 only when sent, so a slider
        // value of 100 becomes 50 and 60 becomes 30. RefreshInputAndOutputDevices passes the stored
        // value back through here and gets the same result each time.
        _outputVolume = volume;

        SetAudioOutputSettingsOptions options = new SetAudioOutputSettingsOptions()
        {
            LocalUserId = EOSManager.Instance.GetProductUserId(),
            DeviceId = deviceId,
            Volume = Mathf.Min(_outputVolume / 2f, 50f)
        };
        // A failed result is only logged, and _outputVolume keeps the new value.
        Result setAudioOutputSettingsResult = _audioInterface.SetAudioOutputSettings(ref options);
        if (setAudioOutputSettingsResult != Result.Success)
        {
            Debug.LogError($"SetAudioOutputSettings failed. Result: {setAudioOutputSettingsResult}");
        }
    }

    /// <summary>
    /// Stores the id and applies it at an input volume of 100 with PlatformAEC false. A failure is
    /// logged, but the stored id is kept.
    /// </summary>
    public override void UpdateInputDevice(string deviceId)
    {
        _inputDeviceId = deviceId;

        SetAudioInputSettingsOptions options = new SetAudioInputSettingsOptions()
        {
            LocalUserId = EOSManager.Instance.GetProductUserId(),
            DeviceId = _inputDeviceId,
            Volume = 100f,
            PlatformAEC = false
        };
        Result setAudioInputSettingsResult = _audioInterface.SetAudioInputSettings(ref options);
        if (setAudioInputSettingsResult != Result.Success)
        {
            Debug.LogError($"SetAudioInputSettings failed. Result: {setAudioInputSettingsResult}");
        }
    }

    /// <summary>
    /// Leaves the room while the interfaces still exist, since leaving uses them. Only then are the
    /// interfaces cleared and the event and party registrations removed.
    /// </summary>
    protected override void ReleaseUnmanagedResources()
    {
        LeaveRTCRoom();
        base.ReleaseUnmanagedResources();
        _audioInterface = null;
        _lobbyInterface = null;
        _rtcInterface = null;
        Broadcaster.Instance.Deregister<PlayerProfileSettingsLoadedEvent>(OnPlayerProfileChanged);
        VoiceChatEnableHandler.DeregisterEvents();
        VoiceChatPermissionsHandler.DeregisterEvents();
        UnsubscribePartyCallbacks();
    }

    /// <summary>
    /// Ignored unless talk mode is push-to-talk.
    /// </summary>
    public override void OnPushToTalkPressed(bool pressed)
    {
        if (_talkMode != VoiceChatTalkMode.PushToTalk)
        {
            return;
        }

        // if not enabled, assume that the talk mode value is used for new set it will enable with
        // if it stops pressing, that will mute the mic
        bool shouldBeMuted = !pressed;
        // Releasing the key mutes and pressing it unmutes. While voice is disabled, MuteSelf sends
        // NotListeningDisabled instead and leaves the saved mute preference alone.
        MuteSelf(shouldBeMuted, !_isVoiceChatEnabled);
    }

    /// <summary>
    /// hasLeftVoiceChat overrides the mute choice: when it is true, NotListeningDisabled is sent.
    /// For example, MuteSelf(false, true) still sends NotListeningDisabled and does not save the
    /// preference.
    /// </summary>
    public override void MuteSelf(bool shouldMute, bool hasLeftVoiceChat = false)
    {
        RTCAudioStatus status = shouldMute ? RTCAudioStatus.Disabled : RTCAudioStatus.Enabled;
        status = hasLeftVoiceChat ? RTCAudioStatus.NotListeningDisabled : status;
        UpdateSendingOptions updateSendingOptions = new UpdateSendingOptions()
        {
            LocalUserId = _localUserId,
            RoomName = _roomName,
            AudioStatus = status
        };
        if (!hasLeftVoiceChat)
        {
            // If player has left voice chat due to being blocked we do not want to save that to user preferences.
            PlayerPrefsUtils.SetBool("VoiceChatIsMutedSelf", shouldMute);
        }
        
        // The counters change only while voice is enabled. The SDK call is made either way and
        // completes in OnUpdateSending.
        if (_isVoiceChatEnabled)
        {
            if (shouldMute)
            {
                LocalUserMutedCount++;
            }
            else
            {
                LocalUserUnmutedCount++;
            }
        }

        _audioInterface.UpdateSending(ref updateSendingOptions, null, OnUpdateSending);
    }

    public override bool IsVoiceChatEnabled()
    {
        return _isVoiceChatEnabled;
    }

    public override bool IsVoiceChatEnabledByDefault()
    {
        return _defaultVoiceChatEnabled == 1;
    }

    public override bool IsVoiceChatIncludedInBuild()
    {
        return true;
    }

    public override bool IsVoiceChatEnabledInCMS()
    {
        return VoiceChatPermissionsHandler.HasCMSPermission;
    }

    /// <summary>
    /// Maps the product user id to an Epic account id through the connect interface, then opens the
    /// report overlay for that account. An empty id, a failed mapping and an invalid account id
    /// each end in the report-failed popup. Only the mapping failure passes its result code along.
    /// </summary>
    public override void ReportUser(string accountId)
    {
        if (accountId.IsNullOrEmpty())
        {
            Debug.LogError("[EOSVoicePartyManager] Trying to report a player with a null/empty accountId");
            ShowErrorOccurredDuringReport();
            return;
        }

        ConnectInterface connectInterface = EOSManager.Instance.GetEOSConnectInterface();
        GetProductUserIdMappingOptions optionss = new GetProductUserIdMappingOptions()
        {
            AccountIdType = ExternalAccountType.Epic,
            LocalUserId = EOSManager.Instance.GetProductUserId(),
            TargetProductUserId = ProductUserId.FromString(accountId)
        };
        Result result = connectInterface.GetProductUserIdMapping(ref optionss, out Utf8String accountMapping);
        if (result != Result.Success)
        {
            Debug.LogWarning($"[EOSVoicePartyManager] Failed to get puid mapping, result: {result}");
            ShowErrorOccurredDuringReport(result);
            return;
        }

        EpicAccountId reportedUserId = EpicAccountId.FromString(accountMapping);
        if (reportedUserId.IsValid())
        {
            Debug.Log($"[EOSVoicePartyManager] Trying to report user");
            ShowReportOverlayForUser(reportedUserId);
        }
        else
        {
            Debug.LogWarning($"[EOSVoicePartyManager] Received invalid EpicAccountId for ProductUserId");
            ShowErrorOccurredDuringReport();
            return;
        }    
    }

    private void ShowReportOverlayForUser(EpicAccountId targetUserId)
    {
        EOSUtilities.ShowReportOverlay(targetUserId, OnShowReportOverlayResult);
    }

    /// <summary>
    /// A Canceled result shows nothing. Any other result attaches its code to the popup, and a call
    /// with no result shows the popup without error details.
    /// </summary>
    private void ShowErrorOccurredDuringReport(Result? result = null)
    {
        ErrorPopupInfo errorInfo = null;
        if (result.HasValue)
		{
            switch (result.Value)
		    {
                case Result.Canceled:
                    return;
                default:
                    errorInfo = new ErrorPopupInfo(ErrorArea.Eos_ReportPlayer, (int)result.Value);
                    break;
           }
        }

		ModalMessageData modalMessageData = new ModalMessageData()
        {
            Title = "report_failed_header",
            Message = "report_failed_body",
            ModalType = UIModalMessage.ModalType.MT_OK,
            OkButtonType = UIModalMessage.OKButtonType.Default,
            ErrorInfo = errorInfo
        };
        Singleton<PopupManager>.Instance.Show(PopupInteractionType.Standard, modalMessageData);
    }

    /// <summary>
    /// Success and AlreadyPending end quietly. Any other code is passed to
    /// ShowErrorOccurredDuringReport, which shows the failure popup unless the code is Canceled.
    /// </summary>
    private void OnShowReportOverlayResult(ref OnShowReportPlayerCallbackInfo info)
    {
        Debug.Log($"[EOSVoicePartyManager] ShowReportOverlay result: {info.ResultCode} when reporting");

        switch (info.ResultCode)
        {
            case Result.Success:
            case Result.AlreadyPending:
                break;
            default:
                ShowErrorOccurredDuringReport(info.ResultCode);
                break;
        }
    }
}
