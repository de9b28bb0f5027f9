using System.Collections.Generic;
using Epic.OnlineServices.RTC;
using FG.Common;
using UnityEngine;
using Epic.OnlineServices.RTCAudio;
using PlayEveryWare.EpicOnlineServices;

/// <summary>
/// This is an example to test basic voice chat elements.
/// The test aims to:
/// - Test "Muting an RTC Room" in the EOSVoiceChatManager.
/// - Test "Muting members locally"  in the EOSVoiceChatManager.
/// - Test "Talk Mode" in the EOSVoiceChatManager.
/// - Test updating devices in the EOSVoiceChatManager.
/// </summary>
public class EOSDebugVoicePartyManager : EOSVoicePartyManager
{
    /// <summary>
    /// Simulate a remote player joining the party.
    /// </summary>
    public void AddFakeRemotePlayer(IPartyMember fakePartyMember)
    {
        // Goes through the same join path as a real remote player, so the base manager's handling
        // can be tested without a second client.
        OnRemotePlayerJoinedParty(fakePartyMember);
    }

    /// <summary>
    /// Simulate a remote player leaving the party.
    /// </summary>
    public void RemoveFakeRemotePlayer(IPartyMember fakePartyMember)
    {
        OnRemotePlayerJoinOrLeftParty(fakePartyMember, PartyService.RemoteMemberLoginState.Left);
    }

    /// <summary>
    /// When a member joins an RTC room, print the status of all members.
    /// </summary>
    protected override void OnParticipantStatusChanged(ref ParticipantStatusChangedCallbackInfo callbackInfo)
    {
        // The base handling runs first, so the printed status already includes the new
        // participant.
        base.OnParticipantStatusChanged(ref callbackInfo);

        if (callbackInfo.ParticipantStatus == RTCParticipantStatus.Joined)
        {
            // Only joins trigger the printout. Other status changes are handled by the base class
            // alone.
            PrintRoomMemberStatus($"[EOSDebugVoicePartyManager] Member [{callbackInfo.ParticipantId.Obfuscate()}] joined an RTC room, showing member status: ");
        }
    }

    /// <summary>
    /// Test muting the local player in the current RTC Room.
    /// </summary>
    public override void MuteSelf(bool shouldMute, bool hasLeftVoiceChat = false)
    {
        base.MuteSelf(shouldMute, hasLeftVoiceChat);
        // Logged after the base call, so the printed flags show the state after the mute.
        PrintRoomMemberStatus("[EOSDebugVoicePartyManager] Local player muted, showing member status: ");
    }

    /// <summary>
    /// Test muting members locally.
    /// The remote player will not hear the local talking, the local player will not hear this member talking.
    /// </summary>
    public override void MuteMemberLocally(IPartyMember participant, bool shouldMute)
    {
        base.MuteMemberLocally(participant, shouldMute);
        PrintRoomMemberStatus($"[EOSDebugVoicePartyManager] Remote member [{participant.Id.Obfuscate()}] player muted, showing member status: ");
    }

    /// <summary>
    /// Test device injection to the EOSVoiceChatManager
    /// </summary>
    public override void SetupRTCRoom(string lobbyId, CrossPlatformMemberID crossProductUserId, string inputDeviceId, VoiceChatTalkMode talkMode, float outputVolume)
    {
        // Read before the base call, so _inputDeviceId still holds the previous device here.
        Debug.Log("[EOSDebugVoicePartyManager] Setting up RTC room with old input device: " + _inputDeviceId + " and new input device: " + inputDeviceId);
        base.SetupRTCRoom(lobbyId, crossProductUserId, inputDeviceId, talkMode, outputVolume);
    }

    /// <summary>
    /// Test updating devices
    /// </summary>
    public override void UpdateInputDevice(string deviceId)
    {
        // Logged before the base call, while _inputDeviceId still holds the device being replaced.
        Debug.Log($"[EOSDebugVoicePartyManager] Updating input device from: {_inputDeviceId} to: {deviceId}");
        base.UpdateInputDevice(deviceId);
    }

    /// <summary>
    /// Test updating devices
    /// </summary>
    public override void UpdateOutputDevice(string deviceId, float volume)
    {
        Debug.Log($"[EOSDebugVoicePartyManager] Updating output device to: {deviceId}");
        base.UpdateOutputDevice(deviceId, volume);
    }

    protected override void OnAudioDevicesChanged(ref AudioDevicesChangedCallbackInfo audioDevicesChangedCallbackInfo)
    {
        // This logs the type name of the callback struct, not the devices, and it uses the base
        // class's log tag.
        Debug.Log("[EOSVoicePartyManager] OnAudioDevicesChanged: " + audioDevicesChangedCallbackInfo.GetType());
        base.OnAudioDevicesChanged(ref audioDevicesChangedCallbackInfo);
    }

    /// <summary>
    /// Refresh the input and output devices and device lists.
    /// </summary>
    protected override void RefreshInputAndOutputDevices()
    {
        base.RefreshInputAndOutputDevices();
        // The status is printed after the base refresh, so it reflects the refreshed devices.
        PrintRoomMemberStatus("[EOSDebugVoicePartyManager] Refreshing Input and Output devices, showing member status: ");
    }

    /// <summary>
    /// Get the list of audio input devices
    /// </summary>
    public override IReadOnlyList<VoiceChatAudioDevice> EnumerateInputDevices()
    {
        var audioDevices = base.EnumerateInputDevices();

        Debug.Log("[EOSDebugVoicePartyManager] Enumerating input devices: " + audioDevices.Count);

        foreach (var device in audioDevices)
        {
            // A device is marked selected when its id equals the current input device id.
            var isSelected = _inputDeviceId == device.DeviceId;
            Debug.Log("[EOSDebugVoicePartyManager] Input device found with id: " + device.DeviceId + " name: " + device.DeviceName + " isSelected: " + isSelected);
        }

        return audioDevices;
    }

    /// <summary>
    /// Get the list of audio output devices
    /// </summary>
    public override IReadOnlyList<VoiceChatAudioDevice> EnumerateOutputDevices()
    {
        var audioDevices = base.EnumerateOutputDevices();

        Debug.Log("[EOSDebugVoicePartyManager] Enumerating output devices: " + audioDevices.Count);

        foreach (var device in audioDevices)
        {
            // This selection value is computed against the input device id and is never logged.
            var isSelected = _inputDeviceId == device.DeviceId;
            Debug.Log("[EOSDebugVoicePartyManager] Output device found with id: " + device.DeviceId + " name: " + device.DeviceName);
        }

        return audioDevices;
    }

    private void PrintRoomMemberStatus(string message)
    {
        var localPlayer = GetLocalPlayer();

        Debug.Log(message);

        if (localPlayer != null)
        {
            PrintMemberInfo(localPlayer);
        }

        // Remote members are only printed when the party state manager and its member collection
        // both exist. The local player is printed on its own, before them.
        if (_partyStateManager != null && _partyStateManager.PartyRemoteMembers != null && _partyStateManager.PartyRemoteMembers.Count > 0)
        {
            foreach (var remotePlayer in _partyStateManager.PartyRemoteMembers)
            {
                PrintMemberInfo(remotePlayer.Value);
            }
        }
    }

    private void PrintMemberInfo(IPartyMember member)
    {
        Debug.Log($"[EOSDebugVoicePartyManager] Member:\n" +
            $" - ID: {member.Id.Obfuscate()}\n" +
            $" - Platform ID: {member.PlatformId}\n" +
            $" - Platform Account ID: {member.PlatformAccountId.Obfuscate()}\n" +
            $" - GameState: {member.GameState}\n" +
            $" - Is Local? {member.IsLocal}\n" +
            $" - Is Leader? {member.IsLeader}\n" +
            $" - Is Muted Self? {member.IsMutedSelf}\n" +
            $" - Is Muted Locally? {member.IsMutedLocally}\n" +
            $" - Is Blocked? {member.IsBlocked}\n" +
            $" - Has Left The Voice Chat? {member.HasLeftVoiceChat}\n");
    }
}
